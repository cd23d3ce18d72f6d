/*
 * Runs a staged teaching sequence for a lantern-and-jet scene. It shows and hides named UI
 * children of this object and toggles objects and animators under SpllcingLantern_Target. Start
 * wires every button once, and most buttons just call FlowPathFun, which performs the step stored
 * in Index and then advances it. So the order in which buttons become visible decides which step
 * each click runs, while two buttons jump to a fixed step instead. SplicingLantern keeps its own
 * counter for the lantern assembly and hands control back to FlowPathFun once the last part is
 * placed.
 */
using DG.Tweening;
using System;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LanternAndJetMgr : MonoBehaviour
{
    /// <summary>
    /// 流程阶段
    /// </summary>
    int Index = 0;

    public Transform SpllcingLantern_Target;
    /// <summary>
    /// Static handle set in Awake; if more than one instance awakes, the last one assigned is the
    /// one returned.
    /// </summary>
    public static LanternAndJetMgr Instance { get; private set; }
    public void Awake()
    {
        Instance = this;
    }
    public void Start()
    {
        // With Index at 0 this runs the selection page step and leaves Index at 1 before any
        // button can be clicked.
        FlowPathFun();
        //交互结束重新挑战
        transform.RenvaDexButtonFindChild("InteractiveEndTryAgain").onClick.AddListener(() =>
        {
            // 点击时候显示
            Signals.Get<TitlePadSignal>().Dispatch(true);
            // TitlePadSignal is dispatched before ReTry so the title pad is shown again in the
            // same click; the return-home button below does the same before BackHome.
            GameMain.Instance.ReTry();
        });
        //交互结束返回主页
        transform.RenvaDexButtonFindChild("ReturnHomePage").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });
        //走马灯探索完毕，点击探究汽轮机
        transform.RenvaDexButtonFindChild("ZouMaoDeng_But").onClick.AddListener(() =>
        {
            // Passes 1 explicitly so the lantern stage restarts from its first step whatever Index
            // holds, e.g. after returning to the selection page Index is 7 and this resets it.
            FlowPathFun(1);
        });

        //走马灯拼图完毕按钮
        transform.RenvaDexButtonFindChild("PenQiJi_But").onClick.AddListener(() =>
        {
        });
        //走马灯拼图理论按钮
        transform.RenvaDexButtonFindChild("TrottingHorseLamp_Theory_But").onClick.AddListener(() =>
        {
            // Canvas_1 under the lantern target is hidden while the theory panel is up; step 1 of
            // FlowPathFun turns it back on.
            SpllcingLantern_Target.RenvaDexFindChild("Canvas_1").gameObject.SetActive(false);
            transform.RenvaDexShowHideFindChild("TrottingHorseLamp_Theory").Show();
        });
        //走马灯理论继续按钮
        transform.RenvaDexButtonFindChild("TrottingHorseLamp_Theory_Continue_But").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("TrottingHorseLamp_Theory").Hide();
            // Index is 3 here, since the finished puzzle ran step 2, so this call runs step 3 and
            // shows the display principle and the start button.
            FlowPathFun();
        });
        //启动走马灯按钮
        transform.RenvaDexButtonFindChild("ZouMaDeng_But").onClick.AddListener(() =>
        {
            SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_ Guang").gameObject.SetActive(true);
            SpllcingLantern_Target.transform.RenvaDexFindChild<Animator>("SplicingLantern_Mayingzi_Anim").enabled = true;
            // Starting the lantern turns on its light and shadow animation and reveals the next
            // button, but does not advance Index.
            transform.RenvaDexShowHideFindChild("RanQiWoLun_But").ShowContinue();
        });
        //启动燃气涡轮按钮
        transform.RenvaDexButtonFindChild("RanQiWoLun_But").onClick.AddListener(() =>
        {
            // The engine button is re-enabled here because its own click disables it, so each pass
            // through this step allows one more engine click.
            transform.RenvaDexButtonFindChild("RanQiLunJi_But").interactable = true;
            transform.RenvaDexShowHideFindChild("RanQiLunJi_But").ShowContinue();
            transform.RenvaDexShowHideFindChild("PrincipleOfDisplay_2_JieShao").ShowContinue();
            SpllcingLantern_Target.RenvaDexFindChild("WoLun").GetComponentInChildren<Animator>().enabled = true;
            SpllcingLantern_Target.RenvaDexFindChild("wolun_Jiantou").gameObject.SetActive(true);
        });
        //展示发动机按钮
        transform.RenvaDexButtonFindChild("RanQiLunJi_But").onClick.AddListener(() =>
        {
            SpllcingLantern_Target.RenvaDexFindChild("FaDongJi_QiLiu").gameObject.SetActive(true);
            transform.RenvaDexButtonFindChild("RanQiLunJi_But").interactable = false;
            // The flow advances to step 4, the engine theory panel, only after the delay, so the
            // airflow object stays visible meanwhile; the disabled button blocks a second
            // scheduled advance.
            GameUtility.SetDelay(this, 2, () =>
            {
                FlowPathFun();
            });
        });
        //发动机理论继续按钮
        transform.RenvaDexButtonFindChild("Engine_Theory_Continue_But").onClick.AddListener(() =>
        {
            // Runs step 5, which hides the engine theory, removes the lampshade and shows the
            // plane panel.
            FlowPathFun();
        });
        //走马灯拼图返回主菜单
        transform.RenvaDexButtonFindChild("TrottingHorseLamp_Finish").onClick.AddListener(() =>
        {
            // Runs step 6, closing the lantern page and returning to the selection page, after
            // which Index is 7.
            FlowPathFun();
        });
        //穿戴装置
        transform.RenvaDexButtonFindChild("PenQiJi_But").onClick.AddListener(() =>
        {
            // Jumps straight to step 7 so the plane interaction page opens from the selection page
            // regardless of Index, leaving Index at 8.
            FlowPathFun(7);
        });
        transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(() =>
        {
            // When reached after the jump to 7 this runs step 8, hiding the plane interaction page
            // and showing PlaneGame.
            FlowPathFun();
        });
    }
    //流程
    public void FlowPathFun(int index = -1)
    {
        // Only a positive index overrides the stored stage, so passing 0 or the default -1 runs
        // whatever step Index holds; FlowPathFun(0) therefore cannot return to step 0.
        if (index > 0)
        {
            Index = index;
        }
        // Index outside 0 to 9 matches no case, so such a call only increments it.
        switch (Index)
        {
            case 0:
                transform.RenvaDexShowHideFindChild("page_Select").Show();
                break;
            case 1:
                // Step 1 resets the lantern for a fresh puzzle: all three hint markers return, the
                // engine airflow and horse animation are switched off, and the first target and
                // hint text are shown through OpenSplicingLantern.
                transform.RenvaDexFindChild("TiShi_1").gameObject.SetActive(true);
                transform.RenvaDexFindChild("TiShi_2").gameObject.SetActive(true);
                transform.RenvaDexFindChild("TiShi_3").gameObject.SetActive(true);
                SpllcingLantern_Target.transform.RenvaDexFindChild("FaDongJi_QiLiu").gameObject.SetActive(false);
                SpllcingLantern_Target.transform.RenvaDexFindChild<Animator>("SplicingLantern_MaAnim").enabled = false;
                SpllcingLantern_Target.RenvaDexFindChild("Canvas_1").gameObject.SetActive(true);
                OpenSplicingLantern();
                transform.RenvaDexShowHideFindChild("page_TrottingHorseLamp").Show();
                transform.RenvaDexShowHideFindChild("TrottingHorseLamp_Jigsaw").Show();
                break;
            case 2:
                SpllcingLantern_Target.RenvaDexFindChild("WoLun").GetComponentInChildren<Animator>().enabled = false;
                SpllcingLantern_Target.RenvaDexFindChild("wolun_Jiantou").gameObject.SetActive(false);
                transform.RenvaDexShowHideFindChild("TrottingHorseLamp_Theory_But").Show();
                break;
            case 3:
                transform.RenvaDexShowHideFindChild("TrottingHorseLamp_PrincipleOfDisplay").Show();
                transform.RenvaDexShowHideFindChild("ZouMaDeng_But").Show();
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_ Guang").gameObject.SetActive(false);
                SpllcingLantern_Target.transform.RenvaDexFindChild<Animator>("SplicingLantern_Mayingzi_Anim").enabled = false;
                break;
            case 4:
                transform.RenvaDexShowHideFindChild("Engine_Theory").Show();
                break;
            case 5:
                transform.RenvaDexShowHideFindChild("Engine_Theory").Hide();
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_ Lampshade").gameObject.SetActive(false);
                transform.RenvaDexShowHideFindChild("TrottingHorseLamp_Plane").Show();
                break;
            case 6:
                transform.RenvaDexShowHideFindChild("page_TrottingHorseLamp").Hide();
                transform.RenvaDexShowHideFindChild("page_Select").Show();
                break;
            case 7:
                transform.RenvaDexShowHideFindChild("page_Plane_Interact").Show();
                break;
            case 8:
                transform.RenvaDexShowHideFindChild("page_Plane_Interact").Hide();
                transform.RenvaDexShowHideFindChild("PlaneGame").Show();
                break;
            case 9:
                // Copies the text currently on the plane game's clock into the victory panel
                // before showing it, so the panel keeps the time at that moment.
                AR_33_PlanePlayerMgr.Instance.GameVictory_Time.text = AR_33_PlanePlayerMgr.Instance.m_ClockText.text;
                transform.RenvaDexShowHideFindChild("GameVictory").Show();
                break;
        }
        // Incrementing after the switch leaves Index on the next step, e.g. FlowPathFun(7) runs
        // step 7 and leaves 8.
        Index++;
    }
    /// <summary>
    /// 开启走马灯拼图
    /// </summary>
    [ContextMenu("开启走马灯拼图")]
    public void OpenSplicingLantern()
    {
        transform.RenvaDexShowHideFindChild("Zhou_Target").Show();
        transform.RenvaDexShowHideFindChild("TiShi_1_Text").Show();
    }
    /// <summary>
    ///开启拼图
    /// </summary>
    int SplicingLantern_Index;
    /// <summary>
    /// Each call advances the assembly by one step using SplicingLantern_Index: steps 0 to 2 hide
    /// the current target, show the next one and turn on one more lantern part, and steps 1 and 2
    /// also swap the hint text and hide the matching hint marker.
    /// </summary>
    public void SplicingLantern()
    {
        switch (SplicingLantern_Index)
        {
            case 0:
                transform.RenvaDexShowHideFindChild("Zhou_Target").Hide();
                transform.RenvaDexShowHideFindChild("LaZhu_Target").Show();
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_Ma").gameObject.SetActive(true);
                break;
            case 1:
                transform.RenvaDexShowHideFindChild("TiShi_1_Text").Hide();
                transform.RenvaDexShowHideFindChild("TiShi_2_Text").Show();
                transform.RenvaDexFindChild("TiShi_1").gameObject.SetActive(false);

                transform.RenvaDexShowHideFindChild("LaZhu_Target").Hide();
                transform.RenvaDexShowHideFindChild("HuoChai_Target").Show();
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_LaZhu").gameObject.SetActive(true);
                break;
            case 2:
                transform.RenvaDexShowHideFindChild("TiShi_2_Text").Hide();
                transform.RenvaDexShowHideFindChild("TiShi_3_Text").Show();
                transform.RenvaDexFindChild("TiShi_2").gameObject.SetActive(false);

                transform.RenvaDexShowHideFindChild("HuoChai_Target").Hide();
                transform.RenvaDexShowHideFindChild("WaiZhao_Target").Show();
                // Step 2 starts the horse animation together with the flame; step 1 of FlowPathFun
                // disables that animator again when the puzzle is reopened.
                SpllcingLantern_Target.transform.RenvaDexFindChild<Animator>("SplicingLantern_MaAnim").enabled = true;
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_LaZhu_Fire").gameObject.SetActive(true);
                break;
            case 3:
                transform.RenvaDexShowHideFindChild("WaiZhao_Target").Hide();
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_ Lampshade").gameObject.SetActive(true);
                // The temporary parts are switched off once the lampshade is on; a later pass
                // through steps 0 to 2 turns them on again.
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_LaZhu_Fire").gameObject.SetActive(false);
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_LaZhu").gameObject.SetActive(false);
                SpllcingLantern_Target.transform.RenvaDexFindChild("SplicingLantern_Ma").gameObject.SetActive(false);
                // The counter resets before handing off so a later puzzle starts at step 0, and
                // the early return skips the increment below, which would otherwise leave it at 1.
                SplicingLantern_Index = 0;
                // Hands back to the main flow, which with Index at 2 shows the theory button.
                FlowPathFun();
                return;
        }
        SplicingLantern_Index++;
    }
}
