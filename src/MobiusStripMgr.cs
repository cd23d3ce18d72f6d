/*
 * Drives a three-level runway minigame as a numbered UI flow: an intro page, a level picker, one
 * of three stages, a stage-clear screen and a victory screen. FlowPathFun shows the screen for the
 * current step and then advances Index by one, so a call with -1 moves on to the next step. Start
 * wires the buttons and shows the first step. ChangeRunway scrolls the picker between
 * RunwayTargets positions. ToRunCool starts the selected level when its lock is inactive, unlocks
 * the next level and picks that level's MousePlayer and Animator. Starting the third level sets
 * isFinish, which sends the stage-clear confirm to the victory step instead of back to the picker.
 */
using DG.Tweening;
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MobiusStripMgr : MonoBehaviour
{
    #region 单例/实例引用

    /// <summary>
    /// Assigned in Awake to the instance that awoke most recently; nothing else sets it.
    /// </summary>
    public static MobiusStripMgr Instance { get; private set; }

    #endregion

    #region 物件实例与函式

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// RunwayTarget is cached on the first ChangeRunway call, which comes from OnEnable, and Unity
    /// runs OnEnable before Start. RunwayIndex is the picker position, kept in
    /// 0..RunwayTargets.Length-1, and ToRunCool reuses it to choose the level.
    /// </summary>
    RectTransform RunwayTarget;
    int RunwayIndex;
    /// <summary>
    /// Anchored positions for RunwayTarget, one per level. RunwayObj holds the stage objects and
    /// RunwayUI the picker entries with a lock child; both share the same level index, and the code
    /// uses indexes 0 to 2 of each.
    /// </summary>
    public Vector3[] RunwayTargets;
    public Transform[] RunwayObj;
    public Transform[] RunwayUI;

    MousePlayer mousePlayer;

    /// <summary>
    /// Index always points one past the step last shown, because FlowPathFun increments it after
    /// showing a screen.
    /// </summary>
    public int Index;
    /// <summary>
    /// Animator of the active level's map; ToRunCool replaces it and the OpenGame button restarts
    /// it. It is null-checked because it is unset until a level starts.
    /// </summary>
    [HideInInspector]
    public Animator MouseMap;
    /// <summary>
    /// Becomes true only when the third level is started and is never reset here.
    /// </summary>
    bool isFinish;

    public void Start()
    {
        // With Index at its default 0, the FlowPathFun(-1) at the end of Start shows the intro
        // page and leaves Index at 1. This exit button therefore advances to step 1, the level
        // picker.
        TransformHelper.RenvaDexButtonFindChild(this.transform, "page_1_InteractExit").onClick.AddListener(delegate ()
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_1_Interact").Hide();
            FlowPathFun(-1);
        }
            );

        TransformHelper.RenvaDexButtonFindChild(this.transform, "StartGoBut").onClick.AddListener(delegate ()
            {
                ToRunCool();
            }
        );

        TransformHelper.RenvaDexButtonFindChild(this.transform, "OpenGame").onClick.AddListener(delegate ()
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "OpenGame").Hide();
            if (MouseMap)
            {
                // Resetting playbackTime and playing "PaoDao" on layer 0 at normalized time 0
                // restarts the map animation from its beginning on every press.
                MouseMap.playbackTime = 0;
                MouseMap.Play("PaoDao", 0, 0);
            }
            // mousePlayer is set only in ToRunCool, so this button works only after a level has
            // been started from the picker; on completion step 5 shows the StageClear screen.
            mousePlayer.Open(delegate ()
            {
                FlowPathFun(5);
            });
        }
        );

        TransformHelper.RenvaDexButtonFindChild(this.transform, "StageClearConfirm").onClick.AddListener(delegate ()
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "StageClear").Hide();
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Game").Hide();

            // Trace: after a stage step and the run's FlowPathFun(5), Index is 6. Confirm then
            // jumps explicitly to step 1, the picker, leaving Index at 2, or to step 6 once
            // isFinish is set.
            if (!isFinish)
            {
                FlowPathFun(1);
            }
            else
            {
                FlowPathFun(6);
            }
        }
        );

        TransformHelper.RenvaDexButtonFindChild(this.transform, "InteractiveEndTryAgain").onClick.AddListener(delegate ()
        {
            // Both end buttons dispatch TitlePadSignal with true before handing control to
            // GameMain, the opposite of the false sent in step 6.
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        }
        );

        TransformHelper.RenvaDexButtonFindChild(this.transform, "ReturnHomePage").onClick.AddListener(delegate ()
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        }
        );

        FlowPathFun(-1);
    }

    /// <summary>
    /// ChangeRunway(0) changes no position. It clamps the index, refreshes the side buttons and
    /// tweens the strip back to the current level each time the object is enabled.
    /// </summary>
    public void OnEnable()
    {
        ChangeRunway(0);
    }

    public void OnDisable()
    {
        
    }
    /// <summary>
    /// The default -1 keeps Index as it is, and any value of 0 or more jumps there first. Values
    /// outside 0..6 show nothing but still increment Index.
    /// </summary>
    public void FlowPathFun(int index = -1)
    {
        if (index >= 0)
            Index = index;

        switch (Index)
        {
            case 0:
                //导览
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_1_Interact").Show();
                break;
            case 1:
                //选关
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_2_Start").Show();
                break;
            case 2:
                //阶段1
                TransformHelper.RenvaDexFindChild(RunwayObj[0].root, "StartMen").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(RunwayObj[0].root, "FinalMen").gameObject.SetActive(false);
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Game").Show();
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "OpenGame").Show();
                RunwayObj[0].gameObject.SetActive(true);
                RunwayObj[1].gameObject.SetActive(false);
                RunwayObj[2].gameObject.SetActive(false);
                break;
            case 3:
                //阶段2
                TransformHelper.RenvaDexFindChild(RunwayObj[1].root, "StartMen").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(RunwayObj[1].root, "FinalMen").gameObject.SetActive(false);
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Game").Show();
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "OpenGame").Show();
                RunwayObj[0].gameObject.SetActive(false);
                RunwayObj[1].gameObject.SetActive(true);
                RunwayObj[2].gameObject.SetActive(false);
                break;
            case 4:
                //阶段3
                TransformHelper.RenvaDexFindChild(RunwayObj[2].root, "StartMen").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(RunwayObj[2].root, "FinalMen").gameObject.SetActive(false);
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_3_Game").Show();
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "OpenGame").Show();
                RunwayObj[0].gameObject.SetActive(false);
                RunwayObj[1].gameObject.SetActive(false);
                RunwayObj[2].gameObject.SetActive(true);
                break;
            // Reached from the MousePlayer.Open callback when a run completes.
            case 5:
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "StageClear").Show();
                break;
            // Step 6 ends the flow. Afterwards Index is 7, which matches no case, so a further
            // FlowPathFun(-1) shows nothing.
            case 6:
                Signals.Get<TitlePadSignal>().Dispatch(false);
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "GameVictory").Show();
                break;
        }

        // Incrementing after the switch is what lets FlowPathFun(-1) step forward through the
        // flow.
        Index++;
    }

    /// <summary>
    /// index is a relative step added to RunwayIndex, not an absolute level number.
    /// </summary>
    public void ChangeRunway(int index)
    {
        if (RunwayTarget == null)
        {
            RunwayTarget = TransformHelper.RenvaDexFindChild(this.transform, "Runway").GetComponent<RectTransform>();
        }

        // Example: with three targets and RunwayIndex 2, ChangeRunway(1) gives Clamp(3, 0, 2) = 2.
        // The strip stays put and RightBut is hidden.
        RunwayIndex = Mathf.Clamp(RunwayIndex + index, 0, RunwayTargets.Length - 1);

        // At either end only the button on that end is hidden. Between the ends both buttons are
        // shown again.
        if (RunwayIndex == 0)
        {
            TransformHelper.RenvaDexFindChild(this.transform, "LeftBut").gameObject.SetActive(false);
        }
        else if (RunwayTargets.Length - 1 == RunwayIndex)
        {
            TransformHelper.RenvaDexFindChild(this.transform, "RightBut").gameObject.SetActive(false);
        }
        else
        {
            TransformHelper.RenvaDexFindChild(this.transform, "RightBut").gameObject.SetActive(true);
            TransformHelper.RenvaDexFindChild(this.transform, "LeftBut").gameObject.SetActive(true);
        }

        // DOTween animates anchoredPosition to the target over 0.5 seconds.
        RunwayTarget.DOAnchorPos(RunwayTargets[RunwayIndex], 0.5f);
    }

    public void ToRunCool()
    {
        // A level is playable only when its lock object exists and is not active in the hierarchy;
        // otherwise the press does nothing.
        if (TransformHelper.RenvaDexFindChild(RunwayUI[RunwayIndex], "lock") != null && TransformHelper.RenvaDexFindChild(RunwayUI[RunwayIndex], "lock").gameObject.activeInHierarchy == false)
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_2_Start").Hide();

            // Each branch takes the MousePlayer from that level's RunwayObj, shows the matching
            // Explain_ and MouseMap_ objects, and takes MouseMap from the shown map.
            if (RunwayIndex == 0)
            {
                mousePlayer = RunwayObj[0].GetComponentInChildren<MousePlayer>();
                FlowPathFun(2);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_1").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_2").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_3").gameObject.SetActive(false);
                MouseMap = TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_0").gameObject.GetComponentInChildren<Animator>();
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_0").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_1").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_2").gameObject.SetActive(false);
                // Levels unlock when the previous level is started, not when it is cleared: level
                // 0 hides level 1's lock here, and level 1 hides level 2's lock below.
                TransformHelper.RenvaDexFindChild(RunwayUI[1], "lock").gameObject.SetActive(false);
            }

            if (RunwayIndex == 1)
            {
                mousePlayer = RunwayObj[1].GetComponentInChildren<MousePlayer>();
                TransformHelper.RenvaDexFindChild(RunwayUI[2], "lock").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_1").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_2").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_3").gameObject.SetActive(false);
                MouseMap = TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_1").gameObject.GetComponentInChildren<Animator>();
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_0").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_1").gameObject.SetActive(true);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_2").gameObject.SetActive(false);
                FlowPathFun(3);
            }

            if (RunwayIndex == 2)
            {
                mousePlayer = RunwayObj[2].GetComponentInChildren<MousePlayer>();
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_1").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_2").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "Explain_3").gameObject.SetActive(true);
                MouseMap = TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_2").gameObject.GetComponentInChildren<Animator>();
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_0").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_1").gameObject.SetActive(false);
                TransformHelper.RenvaDexFindChild(this.transform, "MouseMap_2").gameObject.SetActive(true);
                // Set before FlowPathFun(4), so this run's stage-clear confirm leads to the
                // victory step.
                isFinish = true;
                FlowPathFun(4);
            }
        }
    }

    #endregion
}
