/*
 * Drives a four-step truck assembly lesson, using callbacks wired once in Awake and a visible
 * state reset in OnEnable for each run. Step 1 is a start button; an intro timeline then plays,
 * and its stopped event opens step 2. In step 2, every hotspot must be visited before a long press
 * on the figure opens step 3, where the model can be rotated. Step 4 chains swipes that pan a
 * background, a drag-to-target stage and a train run whose timeline is stepped by hand in Update,
 * then shows the end panel with retry and home.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Rendering;
//卡车拼装
public class Logic_AR_25 : MonoBehaviour
{
    [Header("UI")] public Camera mainCamera;
    public GameObject pop;
    public Button popExitButton;
    public GameObject bg0;
    public GameObject bg1;
    public GameObject model;
    public Animator modelAnimator;
    public Animator metAnimator;
    public ObjectMarkerUISync modelUI;
    /// <summary>
    /// Seconds of train running, advanced only while the train timeline plays.
    /// </summary>
    private float _time;

    [Header("Step1")] public GameObject step1;
    public Button step1Spot;

    [Header("Step2")] public PlayableDirector enterStep2;
    public GameObject step2;
    public GameObject step2Spots;
    /// <summary>
    /// One visited flag per step 2 hotspot button, matched by index.
    /// </summary>
    private bool[] step2Clicks;
    private CanvasGroup[] step2SpotsCanvas;
    public GameObject step2title;
    public GameObject step2tip0;
    public GameObject step2tip1;
    public GameObject step2PopDesc;
    public Image step2PopDescTitle;
    public TextMeshProUGUI step2PopDescText;
    public Button step2PopDescClose;
    public Sprite[] step2Titles;
    public string[] step2Descs;
    public CanvasGroup step2Figue;
    public AutoRotate step2FigueRotate;
    public Animation step2FigueAnimation;
    public TouchClick step2FiguePress;

    [Header("Step3")] public GameObject step3;
    public GameObject step3hotspot;
    public Button step3Next;

    [Header("Step4")] 
    
    public GameObject step4;
    public RawImage step4Bg0;
    public RawImage step4Bg;
    public RawImage train;
    public PlayableDirector trainGo;
    public AutoRotate[] wheels;
    public GameObject step4Tip0;
    public Button step4TipBtn0;
    public GameObject step4TipName0;
    public GameObject step4Tip1;
    public Button step4TipBtn1;
    public GameObject step4TipName1;
    public GameObject step4MoveTarget0;
    public GameObject step4MoveTarget1;
    public GameObject step4Paizi;
    public Button step4PaiziNext;
    public TouchClick step4dragable;
    public GameObject step4arrow;
    public GameObject step4TipDrag;
    public GameObject step4DragPad;
    public GameObject step4TipDragHand;
    public MoveToRect[] step4DragItems;
    /// <summary>
    /// One flag per drag item; step 4 moves on only when all are true.
    /// </summary>
    private bool[] dragFinished;
    public GameObject step4GoPad;
    public Button step4GoPadMext;
    public GameObject light;
    public GameObject step4EndPad;
    public Button step4EndPadNext;
    public GameObject smoke;
    public GameObject gameEnd;
    public Button retryButton;
    public Button homeButton;

    private void Awake()
    {
        // In manual mode the director advances only when Update sets its time and calls Evaluate.
        trainGo.timeUpdateMode = DirectorUpdateMode.Manual;
        retryButton.onClick.AddListener(Retry);
        homeButton.onClick.AddListener(Close);
        popExitButton.onClick.AddListener(ShowStep1);
        step1Spot.onClick.AddListener(ShowStep2);
        step2PopDescClose.onClick.AddListener(CloseStep2Pop);
        step2FiguePress.onLongPress.AddListener(ShowStep3);
        step2FiguePress.onPressDown.AddListener(Step3PressFigureDown);
        step2FiguePress.onPressUp.AddListener(Step3PressFigureUp);
        step3Next.onClick.AddListener(ShowStep4);
        // The step 2 UI opens when the intro timeline stops, not when it starts.
        enterStep2.stopped += director => { RealShowStep2(); };
        step4PaiziNext.onClick.AddListener(Step4ClickPaizi);
        // Buttons and CanvasGroups under step2Spots are gathered separately, inactive ones
        // included, and paired by index, so the canvas array must be at least as long as the
        // button array.
        var buttons = step2Spots.GetComponentsInChildren<Button>(true);
        step2Clicks = new bool[buttons.Length];
        step2SpotsCanvas = step2Spots.GetComponentsInChildren<CanvasGroup>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            var index = i;
            step2Clicks[i] = false;
            // The index copy gives each closure its own hotspot number.
            buttons[i].onClick.AddListener(() => { ClickStep2HotSpot(index); });
            step2SpotsCanvas[i].alpha = 1f;
        }

        step4TipBtn0.onClick.AddListener(ClickStep4Tip0);
        step4TipBtn1.onClick.AddListener(ClickStep4Tip1);
        dragFinished = new bool[step4DragItems.Length];
        for (int i = 0; i < step4DragItems.Length; i++)
        {
            var index = i;
            // Each item reports selection, a correct drop and a wrong drop through these events; a
            // wrong drop only plays a sound.
            step4DragItems[i].onComplete.AddListener(() => { OndDragStepItemDone(index); });
            step4DragItems[i].onSelected.AddListener(() => { OnSelectDragItem(index); });
            step4DragItems[i].onWrong.AddListener(() => { SingletonMono<SimpleAudioMgr>.Instance.PlaySound("错误"); });
            dragFinished[i] = false;
        }

        step4GoPadMext.onClick.AddListener(TrainStartGo);
        step4EndPadNext.onClick.AddListener(EndGame);
    }

    private void OnEnable()
    {
        // Dispatches true on the title pad signal; EndGame dispatches false.
        Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
        pop.SetActive(true);
        model.SetActive(false);
        bg0.SetActive(true);
        bg1.SetActive(false);
        // Rotation stays locked until step 3 enables it.
        modelUI.interactable = false;
        modelUI.ResetRotate();
        model.SetActive(false);
        step1.SetActive(false);
        step2.SetActive(false);
        step3.SetActive(false);
        step4.SetActive(false);
        gameEnd.SetActive(false);
        metAnimator.Play("Idle");
        modelAnimator.Play("Idle");
        // The long press leading to step 3 stays off until every hotspot is visited.
        step2FiguePress.enabled = false;
        smoke.SetActive(false);
    }

    private void Update()
    {
        if (trainGo.state == PlayState.Playing)
        {
            // Timeline time runs at four times real time, wrapped by the duration, so at _time 2.5
            // with a 4 s duration it is 10 % 4 = 2.
            _time += Time.deltaTime;
            trainGo.time = (_time * 4)%trainGo.duration;
            // The far background's UV scrolls at a fifth of the near one's rate, 0.2 against 1 per
            // second.
            step4Bg0.uvRect=new Rect(_time * 0.2f,0,1,1);
            step4Bg.uvRect=new Rect(_time,0,1,1);
            // _time returns to 0 once it passes 10.
            if (_time > 10f)
            {
                _time = 0f;
            }

            // Evaluate applies the time set above, since the director does not advance itself in
            // manual mode.
            trainGo.Evaluate();
        }
    }

    void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
    }
    
    //第一步：点击按钮，开始
    void ShowStep1()
    {
        ClickSound();
        pop.SetActive(false);
        step1.SetActive(true);
    }

    //第二步：点击按钮，开始
    void ShowStep2()
    {
        ClickSound();
        step1.SetActive(false);
        bg0.SetActive(false);
        bg1.SetActive(true);
        model.SetActive(true);
        // The rotation UI stays hidden during the intro timeline and comes back in RealShowStep2.
        modelUI.gameObject.SetActive(false);
        // Rewinding to 0 lets the intro replay from the start on later runs.
        enterStep2.time = 0;
        enterStep2.Play();
    }

    void RealShowStep2()
    {
        modelUI.gameObject.SetActive(true);
        step2.SetActive(true);
        step2tip0.SetActive(true);
        step2tip1.SetActive(false);
        step2title.SetActive(true);
        step2Spots.SetActive(true);
        step2PopDesc.SetActive(false);
        step2Figue.gameObject.SetActive(false);
    }

    void ClickStep2HotSpot(int index)
    {
        ClickSound();
        // Only the flag write is range-checked; step2Titles, step2Descs and step2SpotsCanvas are
        // indexed directly, so each needs an entry per hotspot.
        if (index >= 0 && index < step2Clicks.Length)
        {
            step2Clicks[index] = true;
        }

        step2tip0.SetActive(false);
        step2PopDescTitle.sprite = step2Titles[index];
        step2PopDescTitle.SetNativeSize();
        step2PopDescText.text = step2Descs[index];
        step2title.SetActive(false);
        step2PopDesc.SetActive(true);
        // Half alpha marks a hotspot as visited.
        step2SpotsCanvas[index].alpha = 0.5f;
    }

    void CloseStep2Pop()
    {
        ClickSound();
        step2title.SetActive(true);
        step2PopDesc.SetActive(false);
        step2Figue.gameObject.SetActive(true);
        // The count includes each hotspot once, however often it was clicked.
        int count = 0;
        // Counts every visited hotspot, in any order.
        for (int i = 0; i < step2Clicks.Length; i++)
        {
            if (step2Clicks[i] == false)
            {
                continue;
            }

            count++;
        }

        // Figure alpha starts at 0.4 and rises 0.12 per visited hotspot, so 5 visits give 1.0 and
        // 3 give 0.76.
        step2Figue.alpha = 0.4f + count * 0.12f;

        // Once every hotspot is visited, the figure animation starts and the long press is
        // enabled.
        if (count == step2Clicks.Length)
        {
            step2tip1.SetActive(false);
            FigurePressEnable();
        }
        else
        {
            step2tip1.SetActive(true);
        }
    }

    void FigurePressEnable()
    {
        step2FigueAnimation.gameObject.SetActive(true);
        step2FigueAnimation.Play();
        step2FiguePress.enabled = true;
    }

    void ShowStep3()
    {
        ClickSound();
        step2.SetActive(false);
        step3.SetActive(true);
        model.SetActive(true);
        step3hotspot.SetActive(true);
        modelUI.interactable = true;
        // The first rotation hides the rotate hint; ShowStep4 removes this listener again.
        modelUI.onRotate.AddListener(OnModelRotateStep3);
        metAnimator.Play("Run");
        modelAnimator.Play("Run");
    }

    void Step3PressFigureDown()
    {
        ClickSound();
        // Pressing sets the figure's AutoRotate z to -60, and releasing sets it back to -10.
        step2FigueRotate.z = -60;
    }

    void Step3PressFigureUp()
    {
        ClickSound();
        step2FigueRotate.z = -10;
    }

    void OnModelRotateStep3(Quaternion rotation)
    {
        step3hotspot.SetActive(false);
    }

    void ShowStep4()
    {
        ClickSound();
        step3.SetActive(false);
        step4.SetActive(true);
        modelUI.interactable = false;
        modelUI.ResetRotate();
        // Removes the listener added in ShowStep3, which adds it again on each run.
        modelUI.onRotate.RemoveAllListeners();
        metAnimator.Play("Idle");
        modelAnimator.Play("Idle");
        model.SetActive(false);
        // Undoes the half scale that TrainStartGo applies on a previous run.
        step4Bg.rectTransform.localScale=Vector3.one;
        step4Paizi.SetActive(true);
        step4PaiziNext.gameObject.SetActive(true);
    }

    void Step4ClickPaizi()
    {
        ClickSound();
        step4arrow.SetActive(true);
        step4PaiziNext.gameObject.SetActive(false);
        step4dragable.gameObject.SetActive(true);
        // Each swipe stage swaps the onSwapRight handler; this first one pans the background to x
        // 1036.26 and shows tip 0.
        step4dragable.onSwapRight.AddListener(OnStep4SwapRight1);
    }

    void OnStep4SwapRight1()
    {
        step4arrow.SetActive(false);
        step4Bg.rectTransform.DOLocalMoveX(1036.26f, 0.5f);
        step4Tip0.SetActive(true);
        step4dragable.gameObject.SetActive(false);
        step4Paizi.SetActive(false);
    }

    void ClickStep4Tip0()
    {
        ClickSound();
        // Removing the first handler stops an earlier swipe from replaying stage 1.
        step4dragable.onSwapRight.RemoveListener(OnStep4SwapRight1);
        step4TipName0.SetActive(true);
        step4Tip0.SetActive(false);
        step4arrow.SetActive(true);
        step4dragable.gameObject.SetActive(true);
        step4dragable.onSwapRight.AddListener(OnStep4SwapRight2);
    }

    void OnStep4SwapRight2()
    {
        // The second swipe pans further, to x 2034.2, and shows tip 1.
        step4Bg.rectTransform.DOLocalMoveX(2034.2f, 0.5f);
        step4Tip1.SetActive(true);
        step4dragable.gameObject.SetActive(false);
        step4arrow.SetActive(false);
    }

    void ClickStep4Tip1()
    {
        ClickSound();
        step4dragable.onSwapRight.RemoveListener(OnStep4SwapRight2);

        step4TipName1.SetActive(true);
        step4Tip1.SetActive(false);
        step4DragPad.SetActive(true);
        step4TipDrag.SetActive(true);
        step4TipDragHand.SetActive(true);
        step4dragable.gameObject.SetActive(true);
        // From here, swipes pan between the two stops while items are dragged, right to 2034.2 and
        // left to 1036.26.
        step4dragable.onSwapRight.AddListener(() =>
        {
            step4Bg.rectTransform.DOLocalMoveX(2034.2f, 0.5f);
            
        });
        
        step4dragable.onSwapLeft.AddListener(() =>
        {
            step4Bg.rectTransform.DOLocalMoveX(1036.26f, 0.5f);
            
        });
        
        step4MoveTarget0.SetActive(true);
        step4MoveTarget1.SetActive(true);
        for (int i = 0; i < step4DragItems.Length; i++)
        {
            // Restores full scale, since a placed item is shrunk to zero when it is done.
            step4DragItems[i].transform.localScale = Vector3.one;
        }
    }

    void OnSelectDragItem(int index)
    {
        step4TipDragHand.SetActive(false);
    }

    void OndDragStepItemDone(int index)
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
        step4TipDragHand.SetActive(false);
        dragFinished[index] = true;
        // A placed item shrinks away over 0.3 s.
        step4DragItems[index].transform.DOScale(0, 0.3f);
        // Returns at the first unfinished item, so FinishStep4Drag runs only when every flag is
        // true.
        for (int i = 0; i < dragFinished.Length; i++)
        {
            if (dragFinished[i] == false)
            {
                return;
            }
        }

        FinishStep4Drag();
    }

    void FinishStep4Drag()
    {
        step4TipDrag.SetActive(false);
        step4TipName0.SetActive(false);
        step4TipName1.SetActive(false);
        step4MoveTarget0.SetActive(false);
        step4MoveTarget1.SetActive(false);
        step4GoPad.SetActive(true);
    }

    public void TrainStartGo()
    {
        // Swipe input is turned off before the train runs.
        step4dragable.gameObject.SetActive(false);
        ClickSound();
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("火车汽笛");
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("火车行驶");
        light.SetActive(true);
        step4EndPad.SetActive(true);
        // The background zooms out to half size and slides to x 206.12 over 0.3 s.
        step4Bg.rectTransform.DOLocalMoveX(206.12f, 0.3f);
        step4Bg.rectTransform.DOScale(0.5f * Vector3.one, 0.3f);
        step4DragPad.SetActive(false);
        step4GoPad.SetActive(false);
        smoke.SetActive(true);
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].isRotating = true;
        }
        // Starting the director makes Update begin stepping its time each frame.
        trainGo.Play();
    }

    void EndGame()
    {
        Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
        ClickSound();
        step4.SetActive(false);
        // Shows the end panel, whose retry and home buttons hand off to GameMain.
        gameEnd.gameObject.SetActive(true);
    }

    void Close()
    {
        ClickSound();
        SingletonMono<GameMain>.Instance.BackHome();
    }

    void Retry()
    {
        ClickSound();
        SingletonMono<GameMain>.Instance.ReTry();
    }
}
