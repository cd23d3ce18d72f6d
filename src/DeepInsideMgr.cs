/*
 * Runs a dive scene. A vertical drag moves TheCurrentLevel through SubmarineDiveDataArr, and
 * CameraDive tweens the camera, the submarine and a displayed depth to that level's values. Index
 * drives a two-step flow: FlowPathFun shows the interaction page at Start and the victory screen
 * on its next call. The JudgeExit button makes that call only once all five named show objects are
 * active. Fish clicks from MarineFishItem reach MarineFishIntroduce, which reveals the current
 * level's fish and marks that fish as seen. Dragging does nothing until SetIsCameraDive(true) is
 * called.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenvaDex.Game;

/// <summary>
/// 大深海！！！
/// </summary>
public class DeepInsideMgr : MonoBehaviour
{
    /// <summary>
    /// Every fish transform; MarineFishIntroduce hides all of them before showing the current
    /// level's subset.
    /// </summary>
    public Transform[] MarineFishTans;
    /// <summary>
    /// 进度条高度
    /// </summary>
    public RectTransform JinDu_Tiao;
    /// <summary>
    /// Step counter for FlowPathFun: 0 shows the interaction page, 1 shows victory, and higher
    /// values still increment but do nothing.
    /// </summary>
    private int Index = 0;
    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static DeepInsideMgr Instance { get; private set; }
    private Animator animator;
    /// <summary>
    /// One entry per dive level, indexed by TheCurrentLevel. DeepV is the target for the depth
    /// label, and MarineFishName must equal the name a clicked fish passes.
    /// </summary>
    [Serializable]
    public class SubmarineDiveData
    {
        public float DeepV;
        public Vector3 CameraPos;
        public Vector3 SubmarinePos;
        public string MarineFishName;
        public ShowHide showHide;
        public Transform[] MarineFish;
    }
    public SubmarineDiveData[] SubmarineDiveDataArr;
    public Transform TargetCamera;
    public Transform SubmarineDive;
    public void Awake()
    {
        // MarineFishItem clicks reach this object only through Instance.
        Instance = this;
    }

    /// <summary>
    /// Handles to the camera, submarine and depth tweens, so a new dive can stop the previous one
    /// midway.
    /// </summary>
    private Tweener Tweener_1;
    private Tweener Tweener_2;
    private Tweener Tweener_3;
    /// <summary>
    /// 当前深度值
    /// </summary>
    private float DeepV;
    /// <summary>
    /// Current dive level, kept within 0 to Length-1 by the clamps in OnDrop.
    /// </summary>
    public int TheCurrentLevel = 0;
    /// <summary>
    /// 是否下潜
    /// </summary>
    public bool isCameraDive = false;
    public void Start()
    {
        animator = SubmarineDive.GetComponent<Animator>();
        for (int i = 0; i < MarineFishTans.Length; i++)
        {
            MarineFishTans[i].gameObject.SetActive(false);
        }
        // Both leave buttons dispatch TitlePadSignal(true) first; the victory path dispatches
        // false instead.
        TransformHelper.RenvaDexButtonFindChild(transform, "InteractiveEndTryAgain").onClick.AddListener(() =>
        {
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "ReturnHomePage").onClick.AddListener(() =>
        {
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "JudgeExit").onClick.AddListener(() =>
        {
            // All five show objects must be active in the hierarchy, and each is shown when its
            // fish is clicked. Otherwise the hint JudgeTiShi appears.
            if (TransformHelper.RenvaDexShowHideFindChild(this.transform, "QiEr_Show").gameObject.activeInHierarchy &&
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "MoXiangJing_Show").gameObject.activeInHierarchy &&
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "DuJiaoJing_Show").gameObject.activeInHierarchy &&
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "OShi_Show").gameObject.activeInHierarchy &&
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "BoLiZhangYu_Show").gameObject.activeInHierarchy)
            {
                FlowPathFun();
                   
            }
            else
            {
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "JudgeTiShi").ShowContinue();
            }
        });
        JinDu_Tiao = TransformHelper.RenvaDexFindChild<RectTransform>(transform, "JinDu_Tiao");
        // The first call sees Index 0, shows page_1_Interact and moves Index to 1, so the later
        // JudgeExit call leads to victory.
        FlowPathFun();
        var buttonAudio = TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "buttonAudio");
        // Adds the click sound to every child Button found at Start, including the three wired
        // above. Buttons inactive at this point are skipped by the default call.
        foreach (var item in transform.GetComponentsInChildren<Button>())
        {
            item.onClick.AddListener(() =>
            {
                buttonAudio.Play();
            });
        }
    }

    public void OnEnable()
    {

    }

    public void OnDisable()
    {

    }

    public void Update()
    {
        // Input is polled every frame; OnDrop returns at once unless diving is enabled.
        OnDrop();
    }

    public void FixedUpdate()
    {

    }

    public void OnDestroy()
    {

    }
    public void FlowPathFun()
    {
        switch (Index)
        {
            case 0:
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_1_Interact").Show();
                break;
            case 1:
                // Diving is switched off before the victory screen, so drags no longer change the
                // level.
                SetIsCameraDive(false);
                Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "GameVictory").Show();
                break;
        }
        Index++;
    }
    public void SetIsCameraDive(bool dive)
    {
        isCameraDive = dive;
    }
    [ContextMenu("下潜")]
    public void _CameraDive()
    {
        // Snaps straight to the current level's poses without tweening; this can be run from the
        // component's context menu.
        TargetCamera.localPosition = SubmarineDiveDataArr[TheCurrentLevel].CameraPos;
        SubmarineDive.localPosition = SubmarineDiveDataArr[TheCurrentLevel].SubmarinePos;
    }

    /// <summary>
    /// 下潜
    /// </summary>
    public void CameraDive()
    {
        if (TheCurrentLevel < SubmarineDiveDataArr.Length && TheCurrentLevel >= 0)
        {
            animator.enabled = true;
            // If the camera is already within 1 unit of the target, the dive is skipped: no tweens
            // restart and the progress bar does not update.
            if (Vector3.Distance(SubmarineDiveDataArr[TheCurrentLevel].CameraPos, TargetCamera.localPosition) > 1)
            {
                Tweener_1.Kill();
                Tweener_2.Kill();
                Tweener_3.Kill();
                Tweener_1 = TargetCamera.DOLocalMove(SubmarineDiveDataArr[TheCurrentLevel].CameraPos, 3);
                // The depth counts from its current value to the target over 5 s and rewrites the
                // SeaDeep text on each update, rounded to whole metres: 123.6 shows as "124m".
                Tweener_3 = DOTween.To(() => DeepV, x => DeepV = x, SubmarineDiveDataArr[TheCurrentLevel].DeepV, 5).OnUpdate(() =>
                {
                    TransformHelper.RenvaDexTextMeshProFindChild(this.transform, "SeaDeep").text = DeepV.ToString("F0") + "m";
                });

                Tweener_2 = SubmarineDive.DOLocalMove(SubmarineDiveDataArr[TheCurrentLevel].SubmarinePos, 5).OnComplete(() =>
                {
                    // Only levels above 8 show the fish introduction when the submarine arrives.
                    if (TheCurrentLevel > 8)
                    {
                        TransformHelper.RenvaDexShowHideFindChild(this.transform, "MarineFishIntroduce").ShowContinue();
                        SubmarineDiveDataArr[TheCurrentLevel].showHide.ShowContinue();
                    }
                });
                // The completion plane shows only at the last level and is hidden at every other
                // level.
                if (TheCurrentLevel == SubmarineDiveDataArr.Length - 1)
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "WanCheng_Plane").ShowContinue();
                }
                else
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "WanCheng_Plane").HideContinue();
                }
                // The bar width starts at 10 and adds 146/13 per level: level 0 → 10, level 13 →
                // 156. The height stays 8.
                JinDu_Tiao.sizeDelta = new Vector2(10 + ((float)TheCurrentLevel / 13f) * 146, 8);
            }
        }
    }
    private Vector2 pressPosition;
    public void OnDrop()
    {
        if (isCameraDive == false)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // The press position is stored on mouse-down and compared on release.
            pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Vertical moves under 10 pixels count as taps and are ignored. Moves between 10 and
            // 100 also fall through with no change.
            if (Mathf.Abs(Input.mousePosition.y - pressPosition.y) < 10)
            {
                return;
            }
            // A downward drag of more than 100 pixels goes one level deeper, an upward one back up.
            if (Input.mousePosition.y - pressPosition.y < -100)
            {
                // The introduction panel is hidden only when a deeper level exists.
                if ((TheCurrentLevel + 1) < SubmarineDiveDataArr.Length)
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "MarineFishIntroduce").HideContinue();
                }
                // Pre-increment, then clamp: at the last level the level stays put, and CameraDive
                // is called with the same level.
                TheCurrentLevel = Mathf.Clamp(++TheCurrentLevel, 0, SubmarineDiveDataArr.Length - 1);
                CameraDive();
            }
            else if (Input.mousePosition.y - pressPosition.y > 100)
            {
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "MarineFishIntroduce").HideContinue();
                // An upward drag at level 0 keeps level 0.
                TheCurrentLevel = Mathf.Clamp(--TheCurrentLevel, 0, SubmarineDiveDataArr.Length - 1);
                CameraDive();
            }
        }
    }

    public void MarineFishIntroduce(string MarineFishName)
    {
        // Fish are shown only when the clicked name matches the current level's MarineFishName. A
        // click from another level still reaches the switch below.
        if (TheCurrentLevel >= 0 && TheCurrentLevel < SubmarineDiveDataArr.Length)
        {
            if (SubmarineDiveDataArr[TheCurrentLevel].MarineFishName == MarineFishName)
            {
                for (int i = 0; i < MarineFishTans.Length; i++)
                {
                    MarineFishTans[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < SubmarineDiveDataArr[TheCurrentLevel].MarineFish.Length; i++)
                {
                    SubmarineDiveDataArr[TheCurrentLevel].MarineFish[i].gameObject.SetActive(true);
                }
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "MarineFishIntroduce").ShowContinue();
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "MarineFishIntroduce_Bg").ShowContinue();
                SubmarineDiveDataArr[TheCurrentLevel].showHide.ShowContinue();
            }
        }
        // Marks the fish as seen whether or not the level matched; these five objects are the ones
        // JudgeExit checks. Names not listed change nothing here.
        switch (MarineFishName)
        {
            case "帝企鹅":
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "QiEr_Show").ShowContinue();
                }
                break;
            case "蓝鲸":
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "MoXiangJing_Show").ShowContinue();
                }
                break;
            case "独角鲸":
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "DuJiaoJing_Show").ShowContinue();
                }
                break;
            case "欧氏尖吻鲛":
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "OShi_Show").ShowContinue();
                }
                break;
            case "玻璃章鱼":
                {
                    TransformHelper.RenvaDexShowHideFindChild(this.transform, "BoLiZhangYu_Show").ShowContinue();
                }
                break;
        }
    }

    public void OceanDepthJudgment(float Depth)
    {

    }

}
