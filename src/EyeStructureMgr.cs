/*
 * Drives a page sequence for this activity. FlowPathFun shows the panel for the current Index and
 * then advances Index. Start wires each exit and choice button to hide its panel and call
 * FlowPathFun again. The three choice buttons jump straight to stages 3, 5 and 7. Each of those
 * stages shows the shared page_4_DaQiang panel plus its own panels, and rebinds
 * BaZiMgr.SucceedEvent so that success hides page_4_DaQiang and steps on. Success in stages 3 and
 * 5 returns to the selection page, and success in stage 7 leads to the victory page. Retry and
 * home buttons dispatch TitlePadSignal with true before calling GameMain, while stage 8 dispatches
 * false.
 */
using DG.Tweening;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.GraphicsBuffer;

public class EyeStructureMgr : MonoBehaviour
{
    /// <summary>
    /// Index is the stage the next FlowPathFun(-1) call shows, which is one past the stage last
    /// shown.
    /// </summary>
    int Index;
    bool ZhengChang_bool = false;
    bool JinShi_bool = false;
    bool YuanShi_bool = false;
    BaZiMgr baZiMgr;

    public void Awake()
    {
       
    }
    // Start is called before the first frame update
    public void Start()
    {
        FlowPathFun(-1);
        // baZiMgr is assigned after the first FlowPathFun call. That order works because case 0
        // does not read baZiMgr, but stages 3, 5 and 7 need it set.
        baZiMgr = transform.GetComponentInChildren<BaZiMgr>();
      
        TransformHelper.RenvaDexButtonFindChild(transform, "InteractiveEndTryAgain").onClick.AddListener(delegate
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "ReturnHomePage").onClick.AddListener(delegate
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });
        // GetComponentsInChildren with no argument skips inactive objects. Only buttons active at
        // this moment get the click sound, which they get alongside their own listeners.
        AudioPlayer audioPlayer = TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "buttonAudio");
        foreach (var item in transform.GetComponentsInChildren<Button>())
        {
            item.onClick.AddListener(delegate
            {
                audioPlayer.Play();
            });
        }

       

        // The exit buttons of the first two pages hide their page and advance. From Index 1 the
        // call shows page_2_JingZhuangTi, and from Index 2 it shows page_3_Select.
        TransformHelper.RenvaDexButtonFindChild(transform, "page_1_InteractExit").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_1_Interact").Hide();
            FlowPathFun(-1);
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "page_2_InteractExit").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_2_JingZhuangTi").Hide();
            FlowPathFun(-1);
        });


        // Choice buttons pass an explicit stage, so they can be pressed in any order. For example,
        // JinShi_But runs case 5 and leaves Index at 6, so its later success returns to the
        // selection page through case 6.
        TransformHelper.RenvaDexButtonFindChild(transform, "ZhengChang_But").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Select").Hide();
            FlowPathFun(3);
        });


        TransformHelper.RenvaDexButtonFindChild(transform, "JinShi_But").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Select").Hide();
            FlowPathFun(5);
        });

        TransformHelper.RenvaDexButtonFindChild(transform, "YuanShi_But").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Select").Hide();
            FlowPathFun(7);
        });

    }

    public void OnEnable()
    {

    }
    public void OnDisable()
    {

    }
    // Update is called once per frame
    public void Update()
    {
       
    }
    public void FixedUpdate()
    {

    }
    public void OnDestroy()
    {

    }


    /// <summary>
    /// Any index other than -1 jumps to that stage, while -1 reuses Index. Index is incremented
    /// after the switch in every case, so each -1 call steps forward by one. Start shows stage 0
    /// and leaves Index at 1. Values without a case, such as 9, show nothing but still advance
    /// Index.
    /// </summary>
    public void FlowPathFun(int index=-1)
    {
        if (index != -1)
        {
            Index = index;
        }

        switch (Index)
        {
            case 0:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").Show();
                break;
            case 1:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_JingZhuangTi").Show();
                break;
            case 2:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_3_Select").Show();
                break;
            case 3:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "ZhengChang_JieShao").Show();
                // RemoveAllListeners clears the runtime handler of the previous stage, so a
                // success only runs the handler of the stage now shown.
                baZiMgr.SucceedEvent.RemoveAllListeners();
                baZiMgr.SucceedEvent.AddListener(delegate
                {
                    // The callback is scheduled through GameUtility.SetDelay with 1f. It runs
                    // FlowPathFun(-1) with Index already at 4, so stage 4 shows page_3_Select
                    // again.
                    GameUtility.SetDelay(this, 1f, delegate
                    {
                        TransformHelper.RenvaDexShowHideFindChild(transform, "JinShiJieSuo").Hide();
                        TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Hide();
                        FlowPathFun(-1);
                    });
                });

                break;
            case 4:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_3_Select").Show();
                break;
            case 5:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "JineShiPlane").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "JineShi_JieShao").Show();
                baZiMgr.SucceedEvent.RemoveAllListeners();
                baZiMgr.SucceedEvent.AddListener(delegate
                {
                    GameUtility.SetDelay(this, 1f, delegate
                    {
                        TransformHelper.RenvaDexShowHideFindChild(transform, "YuanShiJieSuo").Hide();
                        TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Hide();
                        FlowPathFun(-1);
                    });
                });
                break;
            case 6:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_3_Select").Show();
                break;
            case 7:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "YuanShiPlane").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "YuanShi_JieShao").Show();
                baZiMgr.SucceedEvent.RemoveAllListeners();
                baZiMgr.SucceedEvent.AddListener(delegate
                {
                    GameUtility.SetDelay(this, 1f, delegate
                    {
                        TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_DaQiang").Hide();
                        FlowPathFun(-1);
                    });
                });
                break;
            case 8:
                 // Stage 8 is reached from stage 7's success handler. It dispatches false, where
                 // the retry and home buttons dispatch true.
                 Signals.Get<TitlePadSignal>().Dispatch(false);
                TransformHelper.RenvaDexShowHideFindChild(transform, "GameVictory").Show();
                break;

        }

        Index++;
    }
}
