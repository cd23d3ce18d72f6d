/*
 * Drives one activity screen. A start panel leads to a chooser with three entries: a two-page
 * description, a bubble-tapping game and a timed pair-matching game. The games open in that order,
 * because finishing each step hides the lock object that the next entry's handler checks. Awake
 * wires every button and builds the bubble and pair arrays from the children of root transforms,
 * so child order defines the indices the handlers use. Bubble taps are recorded in a bit set, and
 * the end button appears once every bit is set. The pair game counts down in Update, adds time on
 * each match and ends in EndLineGame with a success or fail panel.
 */
using DG.Tweening;
using Supyrb;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Logic_AR_31 : MonoBehaviour
{
    public GameObject startPad;//开始
    public Button startBtn;
    public GameObject chooseGamePad;//选一选
    public Button chooseDesBtn;
    public Button choosePopBtn;
    public Button chooseLineBtn;

    /// <summary>
    /// Indexed 0 to 2. A visible entry at 1 blocks the bubble game and one at 2 blocks the pair
    /// game. Awake hides entry 0 at once.
    /// </summary>
    public GameObject[] chooseLocks;//锁定
    public GameObject desPad;
    public GameObject desPop1Pad;
    public GameObject desPop2Pad;
    public Button desPop1Close;
    public Button desPop2Close;

    #region 泡泡

    public GameObject popGamePad;
    public GameObject popGameDes;
    public ScrollRect popScroll;
    public RectTransform btnsRoot;
    public RectTransform tipsRoot;
    public RectTransform popsRoot;

    public Button endBtn;

    /// <summary>
    /// One name label is revealed per closed question popup. Index k matches popCloseBtns[k],
    /// popQuest[k] and questBubbles[k].
    /// </summary>
    public GameObject[] showNames;

    #endregion

    #region 连连看

    public GameObject lineGamePad;

    public RectTransform lintItemRoot;

    public GameObject lineSuccess;
    public ScrollRect lineScroll;
    public Button successRetryBtn;
    public Button successBackBtn;

    public GameObject lineFail;
    public TextMeshProUGUI successTime;
    public Button lineFailRetryBtn;
    public Button lineFailBackBtn;

    public GameObject linePop;
    public Button linePopClose;

    public Image stage2Progress;
    public Image stage2Progress2;
    public TextMeshProUGUI stage2MiddleTime;

    #endregion

    private Button[] _btns;
    private GameObject[] _tips;
    private GameObject[] _pops;
    public Button[] popCloseBtns;
    public GameObject[] popQuest;
    /// <summary>
    /// Bubble indices whose tap opens a question popup instead of removing the bubble. The case
    /// labels in ClickBtn repeat these same values, so both lists must change together.
    /// </summary>
    private int[] questBubbles = new int[] { 6, 11, 13, 18, 21, 25, 28 };

    private void ClickSound() => SimpleAudioMgr.Instance.PlaySound("点击", 0, 1);

    private void Awake()
    {
        startBtn.onClick.AddListener(ShowChoose);
        chooseDesBtn.onClick.AddListener(ShowDesPad);
        choosePopBtn.onClick.AddListener(ShowPopGame);
        chooseLineBtn.onClick.AddListener(ShowLineGamePad);

        chooseLocks[0].SetActive(false);
        desPop1Close.onClick.AddListener(() =>
        {
            desPop1Pad.SetActive(false);
            desPop2Pad.SetActive(true);
            ClickSound();
        });
        // Closing the second description page returns to the chooser and hides lock 1, which is
        // the condition ShowPopGame checks before opening.
        desPop2Close.onClick.AddListener(() =>
        {
            desPop1Pad.SetActive(false);
            desPop2Pad.SetActive(false);

            chooseGamePad.SetActive(true);
            chooseLocks[1].SetActive(false);
            ClickSound();
        });

        #region 泡泡

        // Button order under btnsRoot is the bubble index. SetUpPopGame indexes _pops and _tips
        // with the same index, so those roots need at least as many children as there are buttons.
        _btns = btnsRoot.GetComponentsInChildren<Button>();
        _tappedBubbles = new BitArray(_btns.Length);
        for (var i = 0; i < _btns.Length; i++)
        {
            // Copying the loop variable gives each listener its own index. Capturing i directly
            // would make every lambda see the shared variable's final value.
            var index = i;
            _btns[i].onClick.AddListener(() => ClickBtn(index));
            _tappedBubbles.Set(i, false);
        }

        _tips = new GameObject[tipsRoot.childCount];
        for (var i = 0; i < tipsRoot.childCount; i++) _tips[i] = tipsRoot.GetChild(i).gameObject;

        _pops = new GameObject[popsRoot.childCount];
        for (var i = 0; i < popsRoot.childCount; i++) _pops[i] = popsRoot.GetChild(i).gameObject;
        for (var i = 0; i < popCloseBtns.Length; i++)
        {
            var index = i;
            popCloseBtns[i].onClick.AddListener(() => ClosePop(index));
        }

        endBtn.onClick.AddListener(EndPopGame);

        #endregion

        #region 连连看

        // Each child needs the named descendants Icon, frame, bgnormal, bgwrong, bgchoose,
        // nameoutline, name, downname and downnameoutline. Otherwise Find returns null and the
        // GetComponent call throws.
        _lineItems = new LineItem[lintItemRoot.childCount];
        for (var i = 0; i < lintItemRoot.childCount; i++)
        {
            _lineItems[i] = new LineItem();
            var child = lintItemRoot.GetChild(i);
            var button = child.GetComponent<Button>();
            var index = i;
            button.onClick.AddListener(() => SelectLineItem(index));
            _lineItems[i].obj = child.gameObject;
            _lineItems[i].icon = child.Find("Icon").GetComponent<Image>();
            _lineItems[i].frame = child.Find("frame").GetComponent<Image>();
            _lineItems[i].normalTbg = child.Find("bgnormal").GetComponent<Image>();
            _lineItems[i].wrongTbg = child.Find("bgwrong").GetComponent<Image>();
            _lineItems[i].selectTbg = child.Find("bgchoose").GetComponent<Image>();
            _lineItems[i].nameOutlineLabel = child.Find("nameoutline").GetComponent<TextMeshProUGUI>();
            _lineItems[i].nameLabel = child.Find("name").GetComponent<TextMeshProUGUI>();
            _lineItems[i].descLabel = child.Find("downname").GetComponent<TextMeshProUGUI>();
            _lineItems[i].descOutlineLabel = child.Find("downnameoutline").GetComponent<TextMeshProUGUI>();
            _lineItems[i].index = i;
            // Partners are adjacent children: 0 with 1, 2 with 3, and so on. With an odd child
            // count the last item targets an index past the array and can never be matched.
            if (i % 2 == 0) _lineItems[i].target = i + 1;
            else _lineItems[i].target = i - 1;
        }

        // The countdown only starts once the intro popup is closed, since StartLineGame leads to
        // SetUpLineGame, which sets leftTime.
        linePopClose.onClick.AddListener(StartLineGame);
        successBackBtn.onClick.AddListener(BackLineGame);
        successRetryBtn.onClick.AddListener(RetryLineGame);
        lineFailBackBtn.onClick.AddListener(BackLineGame);
        lineFailRetryBtn.onClick.AddListener(RetryLineGame);

        #endregion
    }

    #region 初始化

    private void ShowChoose()
    {
        ClickSound();

        startPad.SetActive(false);
        chooseGamePad.SetActive(true);
    }

    /// <summary>
    /// Runs on each enable: it shows the start panel again and dispatches the title signal with
    /// true.
    /// </summary>
    private void OnEnable()
    {
        Signals.Get<TitlePadSignal>().Dispatch(true);
        startPad.SetActive(true);
    }

    #endregion

    #region 科普

    private void ShowDesPad()
    {
        ClickSound();
        desPad.SetActive(true);

        desPop1Pad.SetActive(true);
        desPop2Pad.SetActive(false);
    }

    #endregion

    #region 气泡问号

    private void ShowPopGame()
    {
        if (chooseLocks[1].activeSelf) return;
        ClickSound();

        chooseGamePad.SetActive(false);

        SetUpPopGame();
    }

    /// <summary>
    /// Resets the round. It clears every tap bit, restores every bubble, hides each popup, tip and
    /// name label, and shows every question marker. The end button stays hidden until
    /// CheckPopTipEnd shows it. A zero normalized position scrolls the view to its bottom-left.
    /// </summary>
    private void SetUpPopGame()
    {
        _tappedBubbles.SetAll(false);
        for (var i = 0; i < _btns.Length; i++)
        {
            _btns[i].interactable = true;
            _btns[i].gameObject.SetActive(true);
            _pops[i].SetActive(false);
            _tips[i].SetActive(false);
        }

        foreach (var t in showNames) t.SetActive(false);

        for (var i = 0; i < popQuest.Length; i++)
        {
            popQuest[i].SetActive(true);
        }

        endBtn.gameObject.SetActive(false);

        popGamePad.SetActive(true);
        popGameDes.SetActive(true);
        popScroll.normalizedPosition = Vector2.zero;
    }

    private void SetCurrent()
    {
        _btns[_currentIndex].interactable = true;
        _tips[_currentIndex].SetActive(true);
    }

    private int _currentIndex;
    private BitArray _tappedBubbles;

    /// <summary>
    /// Every tap sets the bubble's bit and opens its popup. Ordinary bubbles vanish and run the
    /// completion check at once. Question bubbles stay on screen and are checked from ClosePop when
    /// their popup is closed.
    /// </summary>
    private void ClickBtn(int index)
    {
        SimpleAudioMgr.Instance.PlaySfx("点击星星云朵问号");
        _tappedBubbles.Set(index, true);
        _pops[index].SetActive(true);

        switch (index)
        {
            case 6:
            case 11:
            case 13:
            case 18:
            case 21:
            case 25:
            case 28:
                break;
            default:
                _btns[index].gameObject.SetActive(false);
                CheckPopTipEnd();
                break;
        }
    }

    /// <summary>
    /// index is the position in popCloseBtns, not a bubble index, and questBubbles maps it to the
    /// bubble whose popup is hidden. For example, close button 2 hides the popup of bubble 13 and
    /// shows showNames[2].
    /// </summary>
    private void ClosePop(int index)
    {
        ClickSound();
        popQuest[index].SetActive(false);
        showNames[index].SetActive(true);
        _pops[questBubbles[index]].SetActive(false);
        CheckPopTipEnd();
    }

    /// <summary>
    /// Returns at the first untapped bubble. Only when every bit is set does the end button show,
    /// and nothing here hides it again.
    /// </summary>
    private void CheckPopTipEnd()
    {
        for (var i = 0; i < _tappedBubbles.Count; i++)
        {
            if (!_tappedBubbles.Get(i))
            {
                return;
            }
        }
         
       endBtn.gameObject.SetActive(true);
    }

    private void EndPopGame()
    {
        ClickSound();
        // Hiding lock 2 lets ShowLineGamePad open the pair game from the chooser.
        chooseLocks[2].SetActive(false);
        popGamePad.SetActive(false);
        chooseGamePad.SetActive(true);
    }

    #endregion

    #region 连连看

    private void ShowLineGamePad()
    {
        if (chooseLocks[2].activeSelf) return;
        ClickSound();
        chooseGamePad.SetActive(false);

        lineFail.SetActive(false);
        lineSuccess.SetActive(false);


        lineGamePad.SetActive(true);
        linePop.SetActive(true);
    }

    private void StartLineGame()
    {
        ClickSound();
        SetUpLineGame();
    }

    private void BackLineGame()
    {
        ClickSound();
        lineGamePad.SetActive(false);
        chooseGamePad.SetActive(true);
    }

    private void RetryLineGame()
    {
        ClickSound();
        SetUpLineGame();
    }

    /// <summary>
    /// Outline and frame tints applied through LineItem.SetColor for the idle state, the selected
    /// or matched state, and the wrong state.
    /// </summary>
    private Color normalColor = new Color(0.4313f, 0.7607f, 0.6156f);
    private Color selectColor = new Color(0.9843f, 0.9872f, 0.466f);
    private Color wrongColor = new Color(0.7809f, 0.18f, 0.113f);

    /// <summary>
    /// Index of the first item of a pending pair, or -1 when nothing is selected.
    /// </summary>
    private int _selectedItem = -1;
    private int _selectingItem = -1;
    private LineItem[] _lineItems;

    private float totalTime = 60;
    /// <summary>
    /// Starts at -1, so Update does not count down and SelectLineItem ignores taps before the first
    /// SetUpLineGame. A positive value is the running countdown in seconds.
    /// </summary>
    private float leftTime = -1;
    private float _localTime;

    private void SetUpLineGame()
    {
        for (var i = 0; i < _lineItems.Length; i++)
        {
            var lineItem = _lineItems[i];

            // Stops the flashes of the previous round, so their callbacks cannot hide items of
            // this one.
            lineItem.frame.DOKill();
            lineItem.wrongTbg.enabled = false;
            lineItem.selectTbg.enabled = false;
            lineItem.normalTbg.enabled = true;
            lineItem.nameOutlineLabel.color = normalColor;
            lineItem.descOutlineLabel.color = normalColor;
            lineItem.frame.color = normalColor;
            lineItem.obj.SetActive(true);
            lineItem.obj.GetComponent<Button>().interactable = true;
        }

        _selectedItem = -1;
        // A positive leftTime is what makes Update begin counting down.
        leftTime = totalTime;
        // Integer division, so 12 items give 6 pairs and an odd leftover item is not counted.
        _leftPair = _lineItems.Length / 2;
        lineFail.SetActive(false);
        lineSuccess.SetActive(false);
        lineScroll.normalizedPosition = Vector2.zero;
    }

    /// <summary>
    /// Splits p, expected from 0 to 1, into 20 steps drawn alternately on two bars at 43 units per
    /// step. For p = 0.55: x = 11, a = 1 and x2 = 5, so the first bar gets 6 steps (258) and the
    /// second gets 5 (215). The label shows whole minutes and seconds without zero padding: 65.3
    /// seconds left reads 1 : 5.
    /// </summary>
    private void SetProgress(float p)
    {
        var x = p * 20;
        var a = (int)x % 2;
        var x2 = (int)x / 2;
        var progress1 = Mathf.Ceil(x2 + a);
        var progress2 = Mathf.Floor(x2);
        stage2Progress.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progress1 * 43);
        stage2Progress2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progress2 * 43);

        stage2MiddleTime.text = $"{(int)leftTime / 60} : {(int)leftTime % 60}";
    }

    private void SelectLineItem(int index)
    {
        // Before the first setup leftTime is -1, so taps do nothing.
        if (leftTime < 0) return;
        var item = _lineItems[index];
        if (_selectedItem == -1)
        {
            SimpleAudioMgr.Instance.PlaySfx("对对碰选中音效");
            _selectedItem = index;
            item.SetColor(selectColor);
            item.SetState(1);
            return;
        }

        // Tapping the selected item again deselects it without a sound or penalty.
        if (_selectedItem == index)
        {
            item.SetColor(normalColor);
            item.SetState(0);
            _selectedItem = -1;
            return;
        }

        // The match is tested only from the second item's side, which is enough because partner
        // targets are symmetric.
        if (item.target == _selectedItem)
        {
            SimpleAudioMgr.Instance.PlaySfx("对对碰消除音效");
            // Each match adds 5 seconds to the countdown, which also lowers the score computed in
            // EndLineGame.
            leftTime += 5;
            var last = _lineItems[_selectedItem];
            item.SetColor(selectColor);
            item.SetState(1);
            last.SetColor(selectColor);
            last.SetState(1);
            // A matched pair takes no more taps while it flashes.
            item.obj.GetComponent<Button>().interactable = false;
            last.obj.GetComponent<Button>().interactable = false;

            // Five yoyo loops of 0.3 seconds take 1.5 seconds and, with an odd count, finish on
            // normalColor. Only then is the item hidden.
            item.frame.DOColor(normalColor, 0.3f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
            {
                item.SetState(0);
                item.SetColor(normalColor);
                item.obj.SetActive(false);
            });
            last.frame.DOColor(normalColor, 0.3f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
            {
                last.SetState(0);
                last.SetColor(normalColor);
                last.obj.SetActive(false);
            });
            // The pair counts as cleared at once, so EndLineGame can show success before the
            // flashes finish.
            _leftPair--;
            _selectedItem = -1;
            if (_leftPair <= 0)
            {
                EndLineGame();
            }
        }
        else
        {
            // A wrong pair flashes red back to normal, keeps both items tappable and costs no
            // time.
            SimpleAudioMgr.Instance.PlaySound("错误");
            item.SetColor(wrongColor);
            item.SetState(-1);
            var last = _lineItems[_selectedItem];
            last.SetColor(wrongColor);
            last.SetState(-1);
            item.frame.DOColor(normalColor, 0.3f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
            {
                item.SetColor(normalColor);
                item.SetState(0);
            });
            last.frame.DOColor(normalColor, 0.3f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
            {
                last.SetColor(normalColor);
                last.SetState(0);
            });
            _selectedItem = -1;
            if (leftTime <= 0)
            {
                EndLineGame();
            }
        }
    }

    /// <summary>
    /// Called both by the timeout in Update and by the last match in SelectLineItem. _leftPair
    /// decides which panel shows.
    /// </summary>
    private void EndLineGame()
    {
        SetProgress(0);
        if (_leftPair <= 0)
        {
            // The score is totalTime minus leftTime, so match bonuses lower it. After 30 seconds
            // with 4 matches, leftTime is 60 - 30 + 20 = 50 and the score reads 10.
            successTime.text = $"成绩：{(int)(totalTime - leftTime)}“";
            lineSuccess.SetActive(true);
        }
        else
        {
            lineFail.SetActive(true);
        }

        // Zero stops the countdown in Update.
        leftTime = 0;
    }

    private int _leftPair;

    /// <summary>
    /// Cached references to one pair-game tile, filled in Awake. index is the tile's position under
    /// lintItemRoot, and target is its partner's index.
    /// </summary>
    private class LineItem
    {
        public int index;
        public int target;
        public GameObject obj;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI nameOutlineLabel;
        public TextMeshProUGUI descLabel;
        public TextMeshProUGUI descOutlineLabel;

        public Image icon;
        public Image frame;
        public Image normalTbg;
        public Image selectTbg;
        public Image wrongTbg;

        /// <summary>
        /// 0 shows the normal background, 1 the selected one and -1 the wrong one. Any other value
        /// hides all three.
        /// </summary>
        public void SetState(int state)
        {
            normalTbg.enabled = state == 0;
            selectTbg.enabled = state == 1;
            wrongTbg.enabled = state == -1;
        }

        public void SetColor(Color color)
        {
            nameOutlineLabel.color = color;
            descOutlineLabel.color = color;
            frame.color = color;
        }
    }

    #endregion

    /// <summary>
    /// Counts down only while leftTime is positive. The first frame that takes it below zero ends
    /// the round, and the reset to zero in EndLineGame stops further ticks.
    /// </summary>
    private void Update()
    {
        if (leftTime > 0)
        {
            leftTime -= Time.deltaTime;
            SetProgress(leftTime / totalTime);
            if (leftTime < 0)
            {
                EndLineGame();
            }
        }
    }
}
