/*
 * Runs a staged, tutorial-like Unity scene in which each stage shows tip badges and text, enables
 * the matching panel from Ops, and waits for a drag, a MoveToRect completion or a button press
 * before moving on. Control starts when the description exit button calls Step0. Update handles
 * the two drag-driven stages through _step and draglen. After that, each StepN method wires
 * listeners and chains to the next through tween OnComplete callbacks, ending in End. Each stage
 * removes the previous stage's listeners before it wires its own. savedParent and _soundId carry
 * state across stages.
 */
using System.Collections.Generic;
using DG.Tweening;
using HighlightingSystem;
using TMPro;
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RenvaDex.Game;

/// <summary>
/// Holds scene references assigned in the Inspector; the step methods toggle, place and tween them.
/// Arrays such as Ops, OpAnimations, moveItems, step4pads and step4padmoverects are addressed by
/// fixed indices, so their Inspector order must match the indices used below.
/// </summary>
public class Logic_AR_5 : MonoBehaviour
{
    public Camera mainCamera;
    public Camera uiCamera;
    public GameObject gameDesc;
    public Button gameDescExitBtn;
    public GameObject gameEnd;
    public Button close;
    public Button retry;

    public GameObject opTip;

    public TextMeshProUGUI opTipContent;

    public GameObject opTipStep;
    public RectTransform opTipBg;

    /// <summary>
    /// Pool of badge objects created lazily by SetOpTips and reused when a later stage switches to
    /// another tip list; extra badges are deactivated rather than destroyed.
    /// </summary>
    private List<GameObject> _opTipSteps;
    private int _tipsCount;
    /// <summary>
    /// Index into _currentTips of the tip whose text is shown, kept clamped to the list's range.
    /// </summary>
    private int _tipIndex;
    private string[] _currentTips;

    public GameObject iconTip;

    public ShowHide IconTipShowHide;
    public Image iconTipImage;
    public TextMeshProUGUI iconTipName;

    public Sprite[] iconTipIcons;

    public GameObject ppTipTexBg;
    public TextMeshProUGUI ppTipTex;

    public GameObject[] Ops;
    public Animation[] OpAnimations;

    public ObjectMarkerUISync model0;
    public GameObject modelCuoni;

    public ObjectMarkerUISync model1;

    public GameObject ronglu;

    public GameObject luoxuan;
    public MeshRenderer luoxuanRender;

    public GameObject posui;
    public MoveToRect[] moveItems;

    public GameObject mutan;
    public ParticleSystem smoke;
    public ParticleSystem fire;
    public GameObject hui;

    public GameObject tieqiao;

    public GameObject step30p;

    public GameObject step31p;

    public GameObject step32p;

    public GameObject step30pUp;
    public GameObject step30pDown;

    public MoveToRect step3Mag;

    public Button step3sub0;
    public Button step3sub1;
    public Button step3add0;
    public Button step3add1;

    public TextMeshProUGUI step3num0;
    public TextMeshProUGUI step3num1;

    public Button step3next;

    public Image step3blendImage;

    public MoveToRect step32Move;

    public GameObject knowladge;
    public Button knowladgeNext;

    public GameObject gufengji;
    
    public GameObject[] step4pads;
    public MoveToRect[] step4padmoverects;

    public Highlighter taoguanHighter;

    public SpriteRenderer liuchu;
    public Highlighter liuchuHighter;

    public GameObject tiechui;
    public GameObject tieqian;
    public GameObject tiezao;
    public GameObject rongyan;

    public GameObject tiekuai;
    public GameObject tiekuai2;
    public GameObject shitou;
    public GameObject rl_lz;
    
    /// <summary>
    /// Current stage; -1 before Step0 runs. Update acts only on 0 and 1, and Op0DragBegin starts
    /// its loop sound only on 0 and 1.
    /// </summary>
    private int _step = -1;

    /// <summary>
    /// Holds the original parent of tiekuai and later tiekuai2 while they are temporarily childed
    /// to tieqian. It is set before each re-parenting and read back once the carrying sequence
    /// ends.
    /// </summary>
    private Transform savedParent;

    /// <summary>
    /// Part counts for the two mixing inputs in stage 3, reset to 1 in Step3 and clamped to 1..10
    /// by DoBlend.
    /// </summary>
    public int step3Num0;
    public int step3Num1;

    private string[] _opTips1 = {
        "<b>制作粘土条：</b>\n粘土放入水中，打浆成泥，混入碎草，搓成细条。",
        "<b>制作炉坯：</b>\n挖一个圆形浅坑，泥条围出炉壁外形，底部侧面开一个口。",
        "<b>烧制炉坯：</b>\n阳光下晾干，填充木碳，点燃烧结，取出炭灰。"
    };

    private string[] _opTips2 =
    {
        "利用磁石寻找含铁量高的沙砾，研磨成矿石粉。", "矿石粉与灰石粉按2:1进行混合成原料粉。", "将原料粉送入熔炉。"
    };

    private string[] _opTips3 =
    {
        "将鼓风设备通过耐热的陶管连接到熔炉上。", "木炭从熔炉的顶部开始装填，直到填满。",
        "点火并开始鼓风，等炉温达到一定程度就可以开始熔炼了。", "添加原料粉和木碳。",
        "熔点较低的一些金属和杂质就会以矿渣的形式流至炉底，在底部打开一个小口可让矿渣流出。",
        "打破熔炉，扒开不能熔化的矿渣和炭灰，就取得了白热的海棉状粗炼铁块。"
    };

    private string[] _opTips4 =
    {
        "白热的海棉铁块用凿和锤切分成块。",
        "铁块在炉内被烧至白热，然后趁热打铁，放于锻台上锤打成条或片。"
    };

    private string[] iconTipNames =
    {
        "造炉", "选矿", "熔炼", "锻造"
    };


    private string[] _opTipStrings = {
        "上下滑动，将泥块搓成细条。",
        "在浅坑处打圈，将泥条围出壁炉外形。",
        "根据提示操作，完成造炉。",
        "选取矿石粉和灰石粉混合出原料粉。",
        "用工具在底部发光处打一个开口。",
        "用工具打破熔炉。",
        "用工具取出铁块。",
        "将切好的铁块放入炉中，烧至白热取出。",
        "放于锻台上捶打成条或者片。",
    };

    /// <summary>
    /// Target scale of modelCuoni at the end of the first drag stage; the second drag stage shrinks
    /// it from here to zero.
    /// </summary>
    private Vector3 op0Scale = new Vector3(7, 0.2f, 0.2f);
    private Vector2 op0dragBegin;
    /// <summary>
    /// Accumulated drag amount in pixels that Update converts into stage progress; reset to 0 when
    /// each drag stage finishes.
    /// </summary>
    private float draglen = 0;
    /// <summary>
    /// Id of the looping drag sound, so the next drag start, Step1 and Step2 can stop it.
    /// </summary>
    private int _soundId = 0;

    /// <summary>
    /// Created in Step1 and reused each frame during stage 1 to set the _xianshi shader value on
    /// luoxuanRender.
    /// </summary>
    private MaterialPropertyBlock _block;

    /// <summary>
    /// Lays out one badge per tip in a horizontal row, 144 units apart relative to the current
    /// index. Badges are instantiated only when the pool is short, and pool entries past the list
    /// are hidden. The text of the selected tip is then shown. Example with 3 tips at index 0:
    /// badges sit at x 0, 144 and 288 with alpha 1, 0.75 and 0.5.
    /// </summary>
    private void SetOpTips(string[] tips, int index)
    {
        if (_opTipSteps == null)
        {
            _opTipSteps = new List<GameObject>();
        }

        _currentTips = tips;
        // A null list leaves _currentTips null, which also makes later MoveToTipStep calls return
        // early.
        if (_currentTips == null)
        {
            return;
        }

        _tipsCount = _currentTips.Length;

        int badgeCount = _opTipSteps.Count;
        //获取最大索引
        int maxCount = System.Math.Max(_tipsCount, badgeCount);
        for (int i = 0; i < maxCount; i++)
        {
            if (i < _tipsCount) //有数据的时候
            {
                GameObject badge = null;
                if (_opTipSteps.Count > i)
                {
                    badge = _opTipSteps[i];
                }

                // A pooled slot that was destroyed compares equal to null in Unity, so it is also
                // replaced here.
                if (badge == null)
                {
                    badge = GameObject.Instantiate(opTipStep, opTipBg);
                    _opTipSteps.Add(badge);
                }

                RectTransform rect = badge.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2((144 * (i - index)), 0);

                // Lower tip numbers get higher sibling indices, so they draw after, and therefore
                // over, the badges that follow them.
                rect.SetSiblingIndex(_tipsCount - i);
                // Alpha drops by 1/(count+1) per position after the current one. For 6 tips at
                // index 0, the last badge gets 1 - 5/7 ≈ 0.29.
                badge.GetComponent<CanvasGroup>().alpha = 1 - ((i - index) * 1.0f / (_tipsCount + 1));
                badge.GetComponentInChildren<TextMeshProUGUI>().text = "Step " + (i + 1);
                // Badges before the current index are hidden. Every call in this class passes
                // index 0, so all badges of a new list start visible.
                badge.SetActive(i >= index);
            }
            else if (i < _opTipSteps.Count)
            {
                _opTipSteps[i].SetActive(false);
            }
        }

        _tipIndex = Mathf.Clamp(index, 0, _currentTips.Length - 1);
        opTipContent.text = _currentTips[_tipIndex];
    }

    /// <summary>
    /// Advances the badge row to another tip with 0.3 s tweens instead of re-laying it out. Badges
    /// before the new index slide to x -1000 and fade to 0. The rest keep 144-unit spacing starting
    /// half of opTipBg's width left of its local origin. No badges are created or activated here,
    /// so it relies on a prior SetOpTips for the same list.
    /// </summary>
    private void MoveToTipStep(int index)
    {
        if (_currentTips == null)
        {
            return;
        }

        _tipIndex = Mathf.Clamp(index, 0, _currentTips.Length - 1);

        for (int i = 0; i < _opTipSteps.Count; i++)
        {
            var badge = _opTipSteps[i];

            var rect = badge.GetComponent<RectTransform>();
            var canvasGroup = badge.GetComponent<CanvasGroup>();

            float targetX = (i - _tipIndex) < 0 ? -1000 : -opTipBg.rect.width / 2 + 144 * (i - _tipIndex);
            // Same fade rule as SetOpTips. For 6 tips moving to index 2, badge 3 fades to 1 - 1/7
            // ≈ 0.86 and badge 2 to 1.
            float targetAlpha = (i - _tipIndex) < 0 ? 0 : 1 - ((i - _tipIndex) * 1.0f / (_tipsCount + 1));

            rect.DOLocalMoveX(targetX, 0.3f);
            canvasGroup.DOFade(targetAlpha, 0.3f);
        }

        opTipContent.text = _currentTips[_tipIndex];
    }

    /// <summary>
    /// index selects both the sprite and the name, so iconTipIcons must have at least as many
    /// entries as iconTipNames (four). SetNativeSize resizes the image to each sprite.
    /// </summary>
    private void ShowIconTip(int index)
    {
        iconTipImage.sprite = iconTipIcons[index];
        iconTipImage.SetNativeSize();
        iconTipName.text = iconTipNames[index];
        IconTipShowHide.Show();
    }

    private void HideIconTip()
    {
        IconTipShowHide.Hide();
    }


    /// <summary>
    /// Shows one of the nine per-action instruction strings in the bottom text panel; callers pass
    /// 0 through 8 in order as the stages advance.
    /// </summary>
    private void ShowOpTipTex(int index)
    {
        ppTipTex.text = _opTipStrings[index];
        ppTipTexBg.SetActive(true);
    }

    private void HideOpTipTex()
    {
        ppTipTexBg.SetActive(false);
    }

    /// <summary>
    /// Button listeners are wired once here, while stage listeners are added inside the step
    /// methods as each stage begins.
    /// </summary>
    void Awake()
    {
        gameDescExitBtn.onClick.AddListener(Step0);
        close.onClick.AddListener(Close);
        retry.onClick.AddListener(Retry);
    }

    /// <summary>
    /// Each enable shows the game description and hides the tip bar, so the player has to press the
    /// description's exit button (Step0) to begin.
    /// </summary>
    private void OnEnable()
    {
        iconTip.SetActive(true);
        
        gameDesc.SetActive(true);
        opTip.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (_step == 0)
        {
            // Progress reaches 1 after 10000 px of accumulated drag. At 1000 px (t > 0.1) the hint
            // animation is hidden. Vector3.Lerp clamps t, so the scale stops at op0Scale.
            float t = draglen / 10000;

            if (t > 0.1f)
            {
                OpAnimations[0].gameObject.SetActive(false);
            }

            modelCuoni.transform.localScale = Vector3.Lerp(Vector3.one * 4, op0Scale, t);

            // Step1 sets _step to 1 and resets draglen first, so the stage-1 block below runs in
            // this same frame with t = -1 and the newly created _block.
            if (t >= 1)
            {
                draglen = 0;
                Step1();
            }
        }

        if (_step == 1)
        {
            // Maps draglen onto the shader range starting at -1. modelCuoni finishes shrinking at
            // 50000 px (t + 1 = 1). The hint hides past 5000 px. The stage ends at t >= 0.154,
            // that is about 57700 px.
            float t = draglen / 50000 - 1;

            luoxuanRender.GetPropertyBlock(_block);
            _block.SetFloat("_xianshi", t);
            luoxuanRender.SetPropertyBlock(_block);

            modelCuoni.transform.localScale = Vector3.Lerp(op0Scale, Vector3.zero, t + 1);

            if (t + 1 > 0.1f)
            {
                OpAnimations[1].gameObject.SetActive(false);
            }

            if (t >= 0.154f)
            {
                draglen = 0;
                Step2();
            }
        }
    }

    void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
    }

    private void Close()
    {
        
        ClickSound();
        SingletonMono<GameMain>.Instance.BackHome(); 
    }

    private void Retry()
    {
        
        ClickSound();
        SingletonMono<GameMain>.Instance.ReTry();
    }

    /// <summary>
    /// Starts stage 0: the description closes, the first tip list and icon appear, and model0's
    /// drag events are routed into Op0DragBegin and Op0Drag. From then on Update measures progress
    /// from draglen.
    /// </summary>
    private void Step0()
    {
        ClickSound();
        gameDesc.SetActive(false);

        opTip.SetActive(true);
        Ops[0].SetActive(true);
        _step = 0;
        
        SetOpTips(_opTips1,0);
        ShowIconTip(0);

        ShowOpTipTex(0);
        
        model0.gameObject.SetActive(true);

        model0.onDragBegin.AddListener(Op0DragBegin);
        model0.onDrag.AddListener(Op0Drag);

        modelCuoni.SetActive(true);
        OpAnimations[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Shared by both drag steps. The loop sound id is kept so that the next drag, Step1 and Step2
    /// can stop it.
    /// </summary>
    private void Op0DragBegin(Vector2 pos)
    {
        op0dragBegin = pos;
        SingletonMono<SimpleAudioMgr>.Instance.StopSfx(_soundId);
        if(_step==0){
            _soundId = SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("搓泥条",0,1,true);
        }
        if(_step==1){
            _soundId = SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("搓泥条",0,1,true);
        }
    }

    /// <summary>
    /// Adds the distance from the drag's start point to the current position on every drag event,
    /// not the distance moved since the last event. Events at (100,0) then (200,0) after a start at
    /// (0,0) add 100 + 200 = 300, so holding far from the start keeps adding quickly.
    /// </summary>
    private void Op0Drag(Vector2 pos)
    {
        draglen += (pos - op0dragBegin).magnitude;
    }

    /// <summary>
    /// Moves the drag handlers from model0 to model1 so the same accumulation drives stage 1, and
    /// shows the luoxuan object whose shader Update animates.
    /// </summary>
    private void Step1()
    {
        SingletonMono<SimpleAudioMgr>.Instance.StopSfx(_soundId);
        _step = 1;

        MoveToTipStep(1);

        HideOpTipTex();
        ShowOpTipTex(1);

        model0.onDragBegin.RemoveListener(Op0DragBegin);
        model0.onDrag.RemoveListener(Op0Drag);
        model0.gameObject.SetActive(false);
        Ops[0].SetActive(false);

        Ops[1].SetActive(true);

        // Must exist before Update's stage-1 branch runs later in this same frame; that branch
        // calls GetPropertyBlock on it.
        _block= new MaterialPropertyBlock();
        luoxuan.SetActive(true);

        model1.onDragBegin.AddListener(Op0DragBegin);
        model1.onDrag.AddListener(Op0Drag);

        OpAnimations[1].gameObject.SetActive(true);
    }

    /// <summary>
    /// Ends the drag stages and sets up three MoveToRect items that must be completed in order.
    /// Only the first is interactable, and each completion unlocks the next in OnMoveItemDone.
    /// </summary>
    private void Step2()
    {
        SingletonMono<SimpleAudioMgr>.Instance.StopSfx(_soundId);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("盘泥条");
        _step = 2;
        MoveToTipStep(2);

        HideOpTipTex();
        ShowOpTipTex(2);


        modelCuoni.SetActive(false);
        model1.onDragBegin.RemoveListener(Op0DragBegin);
        model1.onDrag.RemoveListener(Op0Drag);
        
        luoxuan.SetActive(false);

        ronglu.SetActive(true);

        Ops[1].SetActive(false);
        Ops[2].SetActive(true);

        for (int i = 0; i < moveItems.Length; i++)
        {
            var item = moveItems[i];
            item.onSelected.AddListener(() =>
            {
                OpAnimations[2].gameObject.SetActive(false);
            });
            // Copies the loop variable so each completion lambda passes its own item index rather
            // than a shared final value.
            int index = i;
            item.onComplete.AddListener(() => { OnMoveItemDone(index); });

            moveItems[i].interactable = false;
        }

        moveItems[0].interactable = true;
    }

    private void SmokeDie()
    {
        fire.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles the three ordered item drops. Index 0 drops mutan and unlocks item 1. Index 1 starts
    /// fire and smoke and unlocks item 2. Index 2 plays a tool sequence that ends in Step3. Each
    /// dropped item shrinks to zero scale.
    /// </summary>
    private void OnMoveItemDone(int index)
    {
        moveItems[index].transform.DOScale(Vector3.zero, 0.3f);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
        if (index == 0)
        {
            mutan.SetActive(true);
            mutan.transform.localPosition = new Vector3(-0.89f, 4.55f, 16.30f);
            mutan.transform.localRotation = Quaternion.Euler(0, -74.49f, -73.53f);
            mutan.transform.DOLocalMove(new Vector3(0.18f, 2.29f, 16.30f), 0.5f);
            moveItems[1].interactable = true;
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("装炭");
        }

        if (index == 1)
        {
            fire.gameObject.SetActive(true);
            smoke.gameObject.SetActive(true);

            fire.transform.localPosition = new Vector3(0.12f, 1.00f, 15.63f);
            fire.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            fire.transform.DOLocalMove(new Vector3(0.12f, 1.51f, 15.63f), 2.0f);

            smoke.transform.localPosition = new Vector3(0.07f, 2.01f, 16.03f);
            smoke.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            smoke.transform.DOLocalMove(new Vector3(0.07f, 3.47f, 16.03f), 2.0f);

            moveItems[2].interactable = true;
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("火燃烧");
        }

        if (index == 2)
        {
            SmokeDie();
            tieqiao.gameObject.SetActive(true);
            tieqiao.transform.localScale=Vector3.zero;
            tieqiao.transform.localPosition = new Vector3(1.89f, 4.91f, 16.59f);
            tieqiao.transform.localRotation = Quaternion.Euler(44.976f, 225.099f, -15.54f);

            // Timeline: scale-in 0–0.3 s; move and rotate 0.3–0.8 s; hui appears at 0.8 s, when
            // the sequence length so far ends. The second move and rotate run 0.8–1.3 s, followed
            // by a move 1.3–1.8 s and scale-out 1.8–2.1 s. Step3 is then called.
            Sequence sequence = DOTween.Sequence();

            sequence.Append(tieqiao.transform.DOScale(Vector3.one*3,0.3f));
            
            sequence.Insert(0.3f,tieqiao.transform.DOLocalMove(new Vector3(1.14f, 3.43f, 16.59f), 0.5f));
            sequence.Insert(0.3f,tieqiao.transform.DOLocalRotate(new Vector3(26.820f, 237.090f, -0.957f),0.5f));
            
            sequence.AppendCallback(() => { hui.SetActive(true); });
            
            sequence.Insert(0.8f,tieqiao.transform.DOLocalMove(new Vector3(-0.3f, 4.64f, 16.59f), 0.5f));
            sequence.Insert(0.8f,tieqiao.transform.DOLocalRotate(new Vector3(11.594f, 242.105f, 6.461f),0.5f));

            sequence.Append(tieqiao.transform.DOLocalMove(new Vector3(-0.339f, 4.64f, 16.59f), 0.5f));
            sequence.Append(tieqiao.transform.DOScale(Vector3.zero,0.3f));

            sequence.AppendCallback(() =>
            {
                Step3();
            });
            
            sequence.Play();

            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("铲炭灰");
        }
    }

    /// <summary>
    /// Starts stage 3 with a new tip list and icon. The magnet drop, four counter buttons and the
    /// next button are wired here. The magnet completion swaps step30p for step31p, and the next
    /// button leads to NextStep.
    /// </summary>
    private void Step3()
    {
        _step = 3;

        SetOpTips(_opTips2,0);
        ShowIconTip(1);

        HideOpTipTex();
        
        mutan.SetActive(false);
        fire.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);
        tieqiao.gameObject.SetActive(false);
        ronglu.SetActive(true);

        Ops[2].SetActive(false);
        Ops[3].SetActive(true);

        step30p.SetActive(true);
        step31p.SetActive(false);
        step32p.SetActive(false);

        step3Mag.onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("吸铁石");
            step3Mag.transform.DOScale(Vector3.zero, 0.3f);
            // The panel swap and tip advance wait for this half-second move to finish, while
            // step30pDown hides immediately.
            step30pUp.transform.DOLocalMove(Vector3.zero, 0.5f)
                .OnComplete((() =>
                {
                    step30p.SetActive(false);
                    step31p.SetActive(true);
                    MoveToTipStep(1);

                    ShowOpTipTex(3);
                })); 
            step30pDown.SetActive(false);
        }));

        step3Num0 = 1;
        step3Num1 = 1;

        step3add0.onClick.AddListener((() =>
        {
            ClickSound();
            step3Num0++;
            DoBlend();
        }));

        step3add1.onClick.AddListener((() =>
        {
            ClickSound();
            step3Num1++;
            DoBlend();
        }));

        step3sub0.onClick.AddListener((() =>
        {
            ClickSound();
            step3Num0--;
            DoBlend();
        }));

        step3sub1.onClick.AddListener((() =>
        {
            ClickSound();
            step3Num1--;
            DoBlend();
        }));

        DoBlend();

        step3next.onClick.AddListener(NextStep);
    }

    /// <summary>
    /// Clamps both part counts to 1..10, updates their labels, and maps the ratio p = a/b onto the
    /// _hunhe1 material value. Below 2 the value is p/2; from 2 upward it is 1 + (p - 2)/8.
    /// Examples: 1:1 gives 0.5, 2:1 gives 1, 10:1 gives 2. Next is enabled only when p is exactly
    /// 2, such as 2:1, 4:2 or 10:5.
    /// </summary>
    private void DoBlend()
    {
        step3Num0 = Mathf.Clamp(step3Num0, 1, 10);
        step3Num1 = Mathf.Clamp(step3Num1, 1, 10);
        step3num0.text = string.Format("{0}份", step3Num0);
        step3num1.text = string.Format("{0}份", step3Num1);
        float p = (float) step3Num0 / step3Num1;
        // co selects the branch: 1 when p < 2, else 0. Multiplying each Lerp by co or 1 - co keeps
        // just one of them.
        int co = p - 2 < 0 ? 1 : 0;
        float cot = co * Mathf.Lerp(0, 1, p * 0.5f) + (1 - co) * Mathf.Lerp(1, 2, (p - 2) / (10-2));
        step3blendImage.material.SetFloat("_hunhe1", cot);

        step3next.interactable = p == 2;
    }

    /// <summary>
    /// Switches to the final stage-3 panel. The step32Move drop then opens the knowledge panel,
    /// whose next button starts Step4.
    /// </summary>
    private void NextStep()
    {
        ClickSound();
        step30p.SetActive(false);
        step31p.SetActive(false);
        step32p.SetActive(true);

        MoveToTipStep(2);
        HideOpTipTex();

        step32Move.onComplete.AddListener(ShowKnowlodge);
    }

    private void ShowKnowlodge()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
        ClickSound();
        knowladge.SetActive(true);
        knowladgeNext.onClick.AddListener(Step4);
    }

    /// <summary>
    /// Starts stage 4 with the six-tip list. Pad 0's drop brings in gufengji and chains to Step41.
    /// Later substeps each advance the tip row and swap to the next entry of step4pads.
    /// </summary>
    private void Step4()
    {
        ClickSound();
        _step = 4;

        SetOpTips(_opTips3,0);
        ShowIconTip(2);

        HideOpTipTex();
        
        ronglu.SetActive(true);

        Ops[3].SetActive(false);
        Ops[4].SetActive(true);

        // The taoguan highlight animates until pad 0's drop completes.
        taoguanHighter.tween = true;
        OpAnimations[4].gameObject.SetActive(true);
        
        step4pads[0].SetActive(true);
        step4padmoverects[0].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[0].onComplete.AddListener((() =>
        {
            taoguanHighter.tween = false;
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[0].transform.DOScale(Vector3.zero, 0.3f);

            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("安装");


            gufengji.SetActive(true);
            gufengji.transform.localScale=Vector3.one*3;
            gufengji.transform.localPosition=new Vector3(-11f,-5f,7.47f);
            gufengji.transform.localRotation= Quaternion.Euler(0f,153.3f,0f);
            gufengji.transform.DOLocalMove(new Vector3(-3.81f,-5.09f,11.32f),1f);
            gufengji.transform.DOLocalRotate(new Vector3(0,-183.40f,0),1f);
            // Scale starts and ends at 3, so this tween changes nothing and only delays Step41 for
            // 1.5 s, half a second after the move and rotation finish.
            gufengji.transform.DOScale(Vector3.one*3,1.5f).OnComplete((Step41));
        }));
    }

    /// <summary>
    /// Stage 4 substep pattern: hide the finished pad, show the next, clear the finished mover's
    /// listeners, advance the tip, re-show the hint animation, and wire the next mover. Here a drop
    /// of mover 1 places mutan, and its move completion calls Step42.
    /// </summary>
    private void Step41()
    {
        step4pads[0].SetActive(false);
        step4pads[1].SetActive(true);
        
        step4padmoverects[0].onComplete.RemoveAllListeners();
        step4padmoverects[0].onSelected.RemoveAllListeners();

        MoveToTipStep(1);
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[1].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[1].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[1].transform.DOScale(Vector3.zero, 0.3f);

            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("装炭");
            mutan.SetActive(true);
            mutan.transform.localPosition = new Vector3(-0.89f, 4.55f, 16.30f);
            mutan.transform.localRotation = Quaternion.Euler(0, -74.49f, -73.53f);

            mutan.transform.DOLocalMove(new Vector3(0.18f, 2.29f, 16.30f), 0.5f)
                .OnComplete((Step42));
        }));
    }
    
    /// <summary>
    /// Mover 2's drop plays the gufengji "Chui" animation and restarts fire and smoke from their
    /// start positions. Step43 waits for the 2 s smoke move to finish.
    /// </summary>
    private void Step42()
    {
        step4pads[1].SetActive(false);
        step4pads[2].SetActive(true);
        
        step4padmoverects[1].onComplete.RemoveAllListeners();
        step4padmoverects[1].onSelected.RemoveAllListeners();

        MoveToTipStep(2);
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[2].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[2].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[2].transform.DOScale(Vector3.zero, 0.3f);
            
            gufengji.GetComponent<Animator>().Play("Chui");
            
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("鼓风");


            fire.gameObject.SetActive(true);
            smoke.gameObject.SetActive(true);

            fire.transform.localPosition = new Vector3(0.12f, 1.00f, 15.63f);
            fire.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            fire.transform.DOLocalMove(new Vector3(0.12f, 1.51f, 15.63f), 2.0f);

            smoke.transform.localPosition = new Vector3(0.07f, 2.01f, 16.03f);
            smoke.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            smoke.transform.DOLocalMove(new Vector3(0.07f, 3.47f, 16.03f), 2.0f)
                .OnComplete(Step43);
        }));
    }
    /// <summary>
    /// Wires two movers that may be completed in either order. Both call Step44 after their shrink
    /// tween, and Step44 proceeds only once both report isComplete.
    /// </summary>
    private void Step43()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("火燃烧");
        step4pads[2].SetActive(false);
        step4pads[3].SetActive(true);
        
        step4padmoverects[2].onComplete.RemoveAllListeners();
        step4padmoverects[2].onSelected.RemoveAllListeners();

        MoveToTipStep(3);
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[3].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[3].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("装炭");
            step4padmoverects[3].transform.DOScale(Vector3.zero, 0.3f).OnComplete(Step44);
        }));
        step4padmoverects[4].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("装原料粉");
            step4padmoverects[4].transform.DOScale(Vector3.zero, 0.3f).OnComplete(Step44);
        }));
    }

    /// <summary>
    /// The first of the two completions to arrive finds the other incomplete and does nothing. The
    /// second clears both movers and sets up mover 5, whose drop animates liuchu's _xianshi from -1
    /// to 0 over 1 s and then calls Step45.
    /// </summary>
    private void Step44()
    {
        if (step4padmoverects[3].isComplete && step4padmoverects[4].isComplete)
        {
            step4pads[3].SetActive(false);
            step4pads[4].SetActive(true);
        
            step4padmoverects[3].onComplete.RemoveAllListeners();
            step4padmoverects[3].onSelected.RemoveAllListeners();
            step4padmoverects[4].onComplete.RemoveAllListeners();
            step4padmoverects[4].onSelected.RemoveAllListeners();

            MoveToTipStep(4);
            OpAnimations[4].gameObject.SetActive(true);
            liuchuHighter.tween = true;
            step4padmoverects[5].onSelected.AddListener(() =>
            {
                OpAnimations[4].gameObject.SetActive(false);
            });
            step4padmoverects[5].onComplete.AddListener((() =>
            {
                SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");

                tiechui.transform.localPosition=new Vector3(3.455f,-4.91f,14.893f);
                tiechui.transform.localRotation=Quaternion.Euler(-19.402f,-255.535f,89.298f);
                tiechui.transform.localScale=Vector3.one*3;
                SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("锤子");
                tiechui.SetActive(true);
                liuchu.gameObject.SetActive(true);

                step4padmoverects[5].transform.DOScale(Vector3.zero, 0.3f);
                liuchu.material.SetFloat("_xianshi", -1);
                liuchu.material.DOFloat(0f, "_xianshi", 1.0f)
                    .OnComplete((Step45));
            }));
            HideOpTipTex();
            ShowOpTipTex(4);
        }
    }

    /// <summary>
    /// Mover 7 is made non-interactable so mover 6 must be done first. Mover 6's drop hides the
    /// fire, shows and lowers tiechui, and continues to Step46, which re-enables mover 7.
    /// </summary>
    private void Step45()
    {
        tiechui.gameObject.SetActive(false);
        liuchuHighter.tween = false;
        step4pads[4].SetActive(false);
        step4pads[5].SetActive(true);
        
        step4padmoverects[5].onComplete.RemoveAllListeners();
        step4padmoverects[5].onSelected.RemoveAllListeners();

        MoveToTipStep(5);
        OpAnimations[4].gameObject.SetActive(true);

        step4padmoverects[7].interactable = false;
        
        step4padmoverects[6].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[6].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("锤子");
            SmokeDie();
            step4padmoverects[6].transform.DOScale(Vector3.zero, 0.3f);

            tiechui.transform.localPosition=new Vector3(0.35f,-0.10f,11.84f);
            tiechui.transform.localRotation=Quaternion.Euler(-19.402f,-207.06f,89.298f);
            tiechui.transform.localScale=Vector3.one*4;
            tiechui.SetActive(true);
            tiechui.transform.DOLocalMove(new Vector3(0.35f,-2.54f,11.84f), 1f)
                .OnComplete((Step46));
        }));
        HideOpTipTex();
        ShowOpTipTex(5);
    }

    /// <summary>
    /// Clears the furnace scene (gufengji, tiechui, fire, smoke, mutan, ronglu), shows posui and
    /// rongyan, and enables mover 7. Its drop runs a tieqian carrying sequence that ends in Step51.
    /// </summary>
    private void Step46()
    {
        gufengji.gameObject.SetActive(false);
        tiechui.SetActive(false);

        fire.gameObject.SetActive(false);
        smoke.gameObject.SetActive(false);

        mutan.SetActive(false);
        
        HideOpTipTex();
        ShowOpTipTex(6);
        
        posui.SetActive(true);
        rongyan.SetActive(true);
        
        ronglu.SetActive(false);
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[7].interactable = true;
        step4padmoverects[7].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[7].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[7].transform.DOScale(Vector3.zero, 0.3f);
            
            tieqian.transform.localPosition=new Vector3(-6.74f,-0.45f,12.61f);
            tieqian.transform.localRotation=Quaternion.Euler(-6.21f,48.345f,-17.007f);
            tieqian.transform.localScale=Vector3.one*5;
            tieqian.SetActive(true);
            
            // Captured before the sequence childs tiekuai to tieqian, so Step51 can put it back
            // under its original parent.
            savedParent = tiekuai.transform.parent;
            
            Sequence sequence = DOTween.Sequence();
            sequence.Append(tieqian.transform.DOLocalMove(new Vector3(-1.6f,-1.859f,12.41f), 0.5f));
            sequence.AppendCallback(() =>
            {
                // While childed, tiekuai follows tieqian's later moves.
                tiekuai.transform.SetParent(tieqian.transform);
                tiekuai.SetActive(true);
            });
            sequence.Append(tieqian.transform.DOLocalMove(new Vector3(-6.74f,-0.45f,12.61f), 0.5f));
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() =>
            {
                shitou.SetActive(true);
                posui.SetActive(false);
            });
            sequence.Append(tieqian.transform.DOLocalMove(new Vector3(-1.6f,-1.859f,12.41f), 0.5f));
            sequence.OnComplete(() =>
            {
                Step51();
            });
        }));
    }

    /// <summary>
    /// Restores tiekuai's parent and switches to the final two-tip list and icon 3. Mover 8's drop
    /// shows tiezao, tiechui and tiekuai2 and plays the hammer animation. After a 2 s delay tiezao
    /// shrinks, and Step52 follows.
    /// </summary>
    private void Step51()
    {
        tiekuai.transform.SetParent(savedParent);
        step4pads[5].SetActive(false);
        step4pads[6].SetActive(true);
        
        SetOpTips(_opTips4,0);
        ShowIconTip(3);

        HideOpTipTex();

        tieqian.SetActive(false);
        
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[8].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[8].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[8].transform.DOScale(Vector3.zero, 0.3f);
            
            tiezao.transform.localPosition=new Vector3(0.332f,-0.226f,13.41f);
            // Euler angles past 360 wrap around, so -454.397 acts as -94.397 about X.
            tiezao.transform.localRotation=Quaternion.Euler(-454.397f,0f,90f);
            tiezao.transform.localScale=Vector3.one*3;
            tiezao.SetActive(true);
            
            tiechui.transform.localPosition=new Vector3(0.761f,1.214f,12.46f);
            tiechui.transform.localRotation=Quaternion.Euler(76.39301f,-41.065f,70.089f);
            tiechui.transform.localScale=Vector3.one*4;
            tiechui.SetActive(true);
            tiechui.GetComponent<Animation>().Play("tiechui2");
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("锤凿");

            tiekuai2.SetActive(true);
            
            tiezao.transform.DOScale(Vector3.zero,0.3f).SetDelay(2).OnComplete((() =>
            {
                Step52();
            }));
        }));
    }

    /// <summary>
    /// Second tip of the final list. Mover 10 stays locked until Step53. Mover 9's drop carries
    /// tiekuai2 on tieqian forward in z from 12.61 to 15.81 and back, with a 0.5 s pause, and then
    /// calls Step53.
    /// </summary>
    private void Step52()
    {
        tiekuai.SetActive(false);
        tiezao.SetActive(false);
        tiechui.SetActive(false);

        step4pads[6].SetActive(false);
        step4pads[7].SetActive(true);

        MoveToTipStep(1);
        ShowOpTipTex(7);
        
        rl_lz.SetActive(true);
        // savedParent is reused for tiekuai2; tiekuai's parent was already restored in Step51.
        savedParent=tiekuai2.transform.parent;
        
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[10].interactable = false;
        step4padmoverects[9].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[9].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[9].transform.DOScale(Vector3.zero, 0.3f);
            
            tieqian.transform.localPosition=new Vector3(-1.6f,-1.859f,12.61f);
            tieqian.transform.localRotation=Quaternion.Euler(-6.21f,48.345f,-17.007f);
            tieqian.transform.localScale=Vector3.one*5;
            tieqian.SetActive(true);
            tiekuai2.transform.SetParent(tieqian.transform);
            
            Sequence sequence = DOTween.Sequence();

            sequence.Append(tieqian.transform.DOLocalMove(new Vector3(-1.6f,-1.859f,15.81f), 0.5f));
            
            sequence.AppendInterval(0.5f);
            
            sequence.Append(tieqian.transform.DOLocalMove(new Vector3(-1.6f,-1.859f,12.61f), 0.5f));
            
            sequence.AppendCallback(() =>
            {
                Step53();
            });
            sequence.Play();
        }));
    }

    /// <summary>
    /// Restores tiekuai2's parent, unlocks mover 10, and shows the last instruction. Mover 10's
    /// drop plays the hammer animation and flattens tiekuai2 to scale (2, 0.3, 1) over 2 s, then
    /// calls End.
    /// </summary>
    void Step53()
    {
        tiekuai2.transform.SetParent(savedParent);
        
        tieqian.SetActive(false);

        HideOpTipTex();
        ShowOpTipTex(8);
        
        rl_lz.SetActive(true);
        OpAnimations[4].gameObject.SetActive(true);
        step4padmoverects[10].interactable = true;
        step4padmoverects[10].onSelected.AddListener(() =>
        {
            OpAnimations[4].gameObject.SetActive(false);
        });
        step4padmoverects[10].onComplete.AddListener((() =>
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
            step4padmoverects[10].transform.DOScale(Vector3.zero, 0.3f);

            tiechui.transform.localPosition=new Vector3(0.40f,-0.86f,12.61f);
            tiechui.transform.localRotation=Quaternion.Euler(76.39301f,-41.065f,70.089f);
            tiechui.transform.localScale=Vector3.one*4;
            tiechui.SetActive(true);
            tiechui.GetComponent<Animation>().Play("tiechui2");
            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("打铁");
            tiekuai2.transform.DOScale(new Vector3(2f,0.3f,1f),2f).OnComplete((End));
        }));
    }
    /// <summary>
    /// Final stage: dispatches TitlePadSignal with false and shows the end panel, whose close and
    /// retry buttons were wired in Awake.
    /// </summary>
    void End()
    {
        ClickSound();
        Signals.Get<TitlePadSignal>().Dispatch(false);
        gameEnd.SetActive(true);
    }
}
