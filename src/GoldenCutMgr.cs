/*
 * Steps an intro sequence through FlowPathFun, which acts on the current Index and then increments
 * it. Start runs step 0 and wires the failure buttons and the continue button. Steps 0 and 1
 * attach the exit listener for their own panel when they run, so each exit can advance the
 * sequence only after its panel has been shown. The continue button calls FlowPathFun whatever
 * Index is, so it runs step 3 only when pressed after step 2.
 */
using DG.Tweening;
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenvaDex.Game;
/// <summary>
/// 黄金分割管理
/// </summary>
public class GoldenCutMgr : MonoBehaviour
{
    //流程
    private int Index = 0;
    public void Awake()
    {
    }
    public void Start()
    {
        FlowPathFun();
        
        #region 失败
        // Both failure buttons dispatch TitlePadSignal true before retrying or returning home.
        transform.RenvaDexButtonFindChild("InteractiveEndTryAgain").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        transform.RenvaDexButtonFindChild("ReturnHomePage").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });
        #endregion
        transform.RenvaDexButtonFindChild("page_3_MengNaLiSha_JiXu_But").onClick.AddListener(() => {
            /*进入简介框*/
            FlowPathFun();
        });

    }
    // 当对象被启用时执行
    public void OnEnable()
    {
    }
    // 当对象被禁用时执行
    public void OnDisable()
    {
    }
    public void Update()
    {
    }
    public void FixedUpdate()
    {
    }
    // 当对象被销毁时执行
    public void OnDestroy()
    {

    }
    /// <summary>
    /// 流程框架
    /// </summary>
    public void FlowPathFun()
    {
        switch (Index)
        {
            case 0:
                transform.RenvaDexShowHideFindChild("page_1_Interact").Show();
                // This listener is added when case 0 runs, which happens once because Index only
                // increases.
                transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(() =>
                {
                    transform.RenvaDexShowHideFindChild("page_1_Interact").Hide();
                    FlowPathFun();
                });
                break;
            case 1:
                /*选择框*/
                transform.RenvaDexShowHideFindChild("page_2_Select").Show();
                transform.RenvaDexShowHideFindChild("JieShao").Show();
                transform.RenvaDexButtonFindChild("JieShaoExit").onClick.AddListener(() =>
                {
                    transform.RenvaDexShowHideFindChild("JieShao").Hide();
                    FlowPathFun();
                });
                break;
            case 2:
                /*点击继续*/
                transform.RenvaDexShowHideFindChild("FangZi").Show();
                break;
            case 3:
                /*进入拖拽环节*/
                Signals.Get<TitlePadSignal>().Dispatch(false);
                break;
        }

        Index++;
    }
}
