/*
 * Runs a fixed five-stage flow. Each FlowPathFun call shows the stage selected by Index and then
 * advances it, so the stages run in order: intro, structure page, structure texts, rocket page and
 * victory. Start shows stage 0 and wires the buttons that move the flow on. The retry and home
 * buttons dispatch TitlePadSignal true before handing off to GameMain. Structure_NextStep pages
 * through the structure texts inside stage 2, and the launch button plays the rocket sequence
 * before reaching victory.
 */
using DG.Tweening;
using Supyrb;
using TMPro;
using UnityEngine;
using RenvaDex.Game;
using static DG.Tweening.DOTweenModuleUI;

public class HydrogenRocketMgr : MonoBehaviour
{
    public static HydrogenRocketMgr Instance { get; private set; }

    /// <summary>
    /// Next stage for FlowPathFun; any call advances it, whichever button made the call.
    /// </summary>
    private int Index = 0;

    public TextMeshProUGUI[] Structure_Introduce_texts;
    public ShowHide[] Structure_Introduce_ShowHide;
    /// <summary>
    /// Text currently shown in the structure stage; it starts at 0 and Structure_NextStep raises
    /// it.
    /// </summary>
    public int Structure_Introduce_Index = 0;

    public Animator HuoJianFaShe;

    public void Awake()
    {
        // Each Awake overwrites Instance, so it refers to the most recently awakened manager.
        Instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        FlowPathFun();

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
        transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(() =>
        {
            FlowPathFun();
        });
        transform.RenvaDexButtonFindChild("UnderstandStructure_But").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("UnderstandStructure_But").Hide();
            FlowPathFun();
        });
        transform.RenvaDexButtonFindChild("Structure_NextStep_But").onClick.AddListener(() =>
        {
            Structure_NextStep();
        });
        transform.RenvaDexButtonFindChild("Rocket_But").onClick.AddListener(() =>
        {
            // Disabling the button at once lets the sequence start only one time. After 3.5 s the
            // launch audio, animator and exhaust objects start; 24 s later the audio stops and
            // FlowPathFun moves on, normally to victory.
            transform.RenvaDexButtonFindChild("Rocket_But").interactable = false;
            this.SetDelay(3.5f, () =>
            {
                transform.RenvaDexFindChild<AudioPlayer>("FaSheAudio").Play();
                transform.RenvaDexShowHideFindChild("page_Rocket").Hide();
                HuoJianFaShe.enabled = true;
                HuoJianFaShe.transform.RenvaDexFindChild("tuowei_ps").gameObject.SetActive(true);
                HuoJianFaShe.transform.RenvaDexFindChild("penqi_ps").gameObject.SetActive(true);
                this.SetDelay(24, () =>
                {
                    transform.RenvaDexFindChild<AudioPlayer>("FaSheAudio").Stop();
                    FlowPathFun();
                });
            });
        });
        transform.RenvaDexButtonFindChild("QiangWang_Rocket_But").onClick.AddListener(() =>
        {
            // Advances to the rocket stage and stops the engine audio started at the end of
            // Structure_NextStep.
            FlowPathFun();
            transform.RenvaDexFindChild<AudioPlayer>("QingQiFaDongJiAudio").Stop();
        });
    }

    public void Structure_NextStep()
    {
        // Pre-increment: with three texts, clicks give 1 and 2, relabelling the button on 2 as the
        // last, and the third click reaches 3 and ends the walkthrough.
        int index = ++Structure_Introduce_Index;
        if (index >= Structure_Introduce_texts.Length)
        {
            // Past the last text, the button is disabled, the structure views are hidden, the
            // engine audio plays and the rocket button is shown.
            transform.RenvaDexButtonFindChild("Structure_NextStep_But").interactable = false;
            transform.RenvaDexShowHideFindChild("YuanLiZhanShi").Hide();
            transform.RenvaDexFindChild<AudioPlayer>("QingQiFaDongJiAudio").Play();
            transform.RenvaDexShowHideFindChild("Structure_Introduce").Hide();
            transform.RenvaDexShowHideFindChild("Structure_NextStep_But").Hide();
            transform.RenvaDexShowHideFindChild("QiangWang_Rocket_But").Hide();
            transform.RenvaDexShowHideFindChild("QiangWang_Rocket_But").Show();
            return;
        }
        // Shows only the text at index and continues its ShowHide, hiding every other;
        // Structure_Introduce_ShowHide must be at least as long as the texts.
        for (int i = 0; i < Structure_Introduce_texts.Length; i++)
        {
            if (i == index)
            {
                Structure_Introduce_ShowHide[i].ShowContinue();
                Structure_Introduce_texts[i].gameObject.SetActive(true);
            }
            else
            {
                Structure_Introduce_ShowHide[i].HideContinue();
                Structure_Introduce_texts[i].gameObject.SetActive(false);
            }
        }
        if(index == Structure_Introduce_texts.Length - 1)
        {
            transform.RenvaDexTextMeshProFindChild("Structure_NextStep_But_Text").text = "启动运行";
        }
    }

    public void FlowPathFun()
    {
        switch (Index)
        {
            case 0:
                transform.RenvaDexShowHideFindChild("page_1_Interact").Show();
                break;
            case 1:
                transform.RenvaDexShowHideFindChild("page_1_Interact").Hide();
                transform.RenvaDexShowHideFindChild("page_Structure").Show();
                transform.RenvaDexShowHideFindChild("UnderstandStructure_But").Show();
                transform.RenvaDexShowHideFindChild("YuanLiZhanShi").Show();
                
                break;
            case 2:
                // Enters the texts at Structure_Introduce_Index, which is 0 unless it was changed
                // before this stage.
                for (int i = 0; i < Structure_Introduce_texts.Length; i++)
                {
                    if (i == Structure_Introduce_Index)
                    {
                        Structure_Introduce_ShowHide[i].ShowContinue();
                        Structure_Introduce_texts[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Structure_Introduce_ShowHide[i].HideContinue();
                        Structure_Introduce_texts[i].gameObject.SetActive(false);
                    }
                }   
                transform.RenvaDexShowHideFindChild("Structure_Introduce").Show();
                transform.RenvaDexShowHideFindChild("YuanLiZhanShi_Bg").Show();
                transform.RenvaDexShowHideFindChild("Structure_NextStep_But").Show();
                
                break;
            case 3:
                transform.RenvaDexShowHideFindChild("page_Structure").Hide();
                transform.RenvaDexShowHideFindChild("page_Rocket").Show();
                HuoJianFaShe.gameObject.SetActive(true);
                break;
            case 4:
                // The title pad signal is dispatched false on reaching victory, the opposite of
                // the retry and home buttons.
                Signals.Get<TitlePadSignal>().Dispatch(false);
                transform.RenvaDexShowHideFindChild("GameVictory").Show();
                break;
        }

        // Index keeps growing past 4, so later calls match no case and show nothing.
        Index++;
    }
}
