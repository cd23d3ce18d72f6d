/*
 * Runs a catch-the-insect game. After the description panel is closed, a click on an object in the
 * "Animal" layer sends wangzi flying at it each frame until it is close enough, then Catch carries
 * the object away and, after a one-second Invoke, ShowKnowledge fills a panel with sound or
 * feeding facts for that index. Closing the panel marks the index finished in _finishArray and
 * flies its floating item into the book; once all seven are finished, a DOTween sequence brings in
 * the book model and its page of buttons. The catching and tracing flags gate Update, and
 * chooseIndex and chooseName carry the chosen insect from Update through every panel. The looping
 * sounds started in OnEnable are paused and resumed around each catch.
 */
using System.Collections.Generic;
using DG.Tweening;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Logic_AR_4 : MonoBehaviour
{
    public Camera mainCamera;

    public Camera uiCamera;

    public GameObject gameDesc;

    public Button gameDescExitBtn;

    public GameObject gameEnd;

    public Button close;

    public Button retry;

    public GameObject wangzi;

    /// <summary>
    /// Indexed by insect index, the same 0 to 6 order as nameMap. Catch fades each item's "on"
    /// child image, and CloseKnowledge flies the item into the book.
    /// </summary>
    public FloatingItem[] floatingItems;

    public GameObject book;

    public SketchImage sketchImage;

    /// <summary>
    /// Selected through _eatAnimaIndex, not directly by insect index.
    /// </summary>
    public GameObject[] eatImages;

    public GameObject knowledge;

    public GameObject catchPage;

    /// <summary>
    /// World units moved per frame while tracing. It is also the arrival distance, so the net never
    /// steps past the target.
    /// </summary>
    public float speed = 0.5f;

    public Button soundBtn;

    public Button eatBtn;

    public TextMeshProUGUI knowledgeName;

    public TextMeshProUGUI knowledgeTitle;

    public TextMeshProUGUI knowledgeContent;

    public Button knowledgeClose;

    public ObjectMarkerUISync bookModelSync;

    public GameObject bookModel;

    public GameObject bookModelBg;

    /// <summary>
    /// Kept at zero scale until the ShowBook sequence grows them.
    /// </summary>
    public GameObject[] bookAnimalModels;

    public GameObject bookPage;

    public SketchImage bookSketchImage;

    /// <summary>
    /// Button i shows the sketch for nameArray[i].
    /// </summary>
    public Button[] bookBtns;

    public Button bookExit;

    public RenvaDex.Game.ShowHide tip;

    private int chooseIndex;

    private string chooseName;

    private int chooseBookIndex;

    /// <summary>
    /// This array and the knowledge arrays below share nameMap's index order. ClickKnowSound and
    /// ClickKnowEat read them all with the same chooseIndex.
    /// </summary>
    private string[] knowledgeNameStrings = new string[7] { "中华剑角蝗", "蜜蜂", "熊蝉", "蚊子", "苍蝇", "大蓝闪蝶", "红蜻蜓" };

    private string[] knowledgeTitleSoundStrings = new string[7] { "发声方式：摩擦式", "发声方式：翅膀振动式", "发声方式：鼓膜振动式", "发声方式：翅膀振动式", "发声方式：翅膀振动式", "无声", "发声方式：翅膀振动式" };

    private string[] knowledgeTitleEatStrings = new string[7] { "取食方式：咀嚼式", "取食方式：嚼吸式", "取食方式：刺吸式", "取食方式：刺吸式", "取食方式：舐吸式", "取食方式：虹吸式", "取食方式：咀嚼式" };

    /// <summary>
    /// Maps an insect index to an eatImages slot. Several insects share a slot: indices 2 and 3
    /// both show eatImages[1]. The largest value is 4, so eatImages needs at least five entries.
    /// </summary>
    private int[] _eatAnimaIndex = new int[7] { 0, 4, 1, 1, 3, 2, 0 };

    /// <summary>
    /// Each entry starts with text coloured with zero alpha in TextMeshPro rich text. It takes
    /// space but stays invisible, which indents the first line.
    /// </summary>
    private string[] knowledgeContentSoundStrings = new string[7] { "<color=#00000000>空格</color>蝗虫是由腿节内侧纵脉相摩擦而发声，这时，腿节如“弓”，前翅纵脉如“弦”，两者摩擦后，发出唧唧声。", "<color=#00000000>空格</color>蜜蜂在空着身子飞的时候发出A调音，每秒振动翅膀440次；如果带着蜜飞行，会发出B调音，每秒只振动翅膀330次。", "<color=#00000000>空格</color>蝉的腹部两侧各有一片弹性很强的薄膜叫声鼓，在肌肉的拉扯下它会产生振动。它的腹部还有一个气囊共鸣器，随着声鼓的振动就会共鸣。声鼓外面又有盖，在它的调节下，叫声就变得忽高忽低了。", "<color=#00000000>空格</color>蚊子是通过翅膀的振动来发声的。由于雌性蚊子体型比较大，它们的翅膀振动频率较慢，所以声音比较低沉些，大约450hz左右；相反的，雄性蚊子震动频率就快些，声音就高一些，大约600hz左右。", "<color=#00000000>空格</color>苍蝇飞的时候发出F调音，每秒振动翅膀352次。", "<color=#00000000>空格</color>蝶类一般为每秒振动翅膀7.5～13次，我们人耳听到的声音振频范围为每秒16～20000次，所以我们听不到蝶类翩翩起舞时发出的声音。", "<color=#00000000>空格</color>红蜻蜓拍打翅膀的速度很慢，每秒仅振动翅膀30次，听不到嗡嗡的声音，只能听到嘶嘶的声音。" };

    private string[] knowledgeContentEatStrings = new string[7] { "<color=#00000000>空格</color>蝗虫能将禾本科植物咀食殆尽。因此，咀嚼式口器的昆虫对作物的危害是很大的。", "<color=#00000000>空格</color>蜂后以蜂王浆为食。雄峰和工蜂以普通的花粉和花蜜为食。", "<color=#00000000>空格</color>蝉像针一样中空的嘴里可以刺入树体，吸食树液。", "<color=#00000000>空格</color>只有雌蚊才吸血，雌蚊必须吸血其卵巢才能发育，繁衍后代。蚊也是通过吸血传播疾病的。", "<color=#00000000>空格</color>苍蝇的食性很杂，香、甜、酸、臭均喜欢，它取食时要吐出嗉囊液来溶解食物，其习惯是边吃、边吐、边拉。在食物较丰富的情况下，苍蝇每分钟要排便4～5 次。", "<color=#00000000>空格</color>大蓝闪蝶用像吸管一样的喙吸食腐烂水果的汁液存活。", "<color=#00000000>空格</color>红蜻蜓一般在池塘或河边飞行捕食飞虫，能大量捕食蚊、蝇等对人有害的昆虫，实为益虫。" };

    /// <summary>
    /// Set in CloseKnowledge. Update skips finished insects, and CheckBook opens the book only when
    /// every entry is true.
    /// </summary>
    private bool[] _finishArray = new bool[7];

    private string _sketchGroup = "animal";

    /// <summary>
    /// Must list the same keys in the same order as nameMap, because book button i looks up
    /// nameArray[i].
    /// </summary>
    private static string[] nameArray = new string[7] { "zhonghuahuang", "mifeng", "chan", "wenzi", "cangying", "hudie", "qingting" };

    private static string[] soundArray = new string[7] { "蚂蚱声音", "蜜蜂嗡嗡", "蝉的叫声", "蚊子嗡嗡", "苍蝇嗡嗡", "", "蜻蜓嘶嘶" };

    /// <summary>
    /// Keys are GameObject names with "(Clone)" removed, so instantiated copies resolve to the same
    /// index.
    /// </summary>
    private static Dictionary<string, int> nameMap = new Dictionary<string, int>
    {
        { "zhonghuahuang", 0 },
        { "mifeng", 1 },
        { "chan", 2 },
        { "wenzi", 3 },
        { "cangying", 4 },
        { "hudie", 5 },
        { "qingting", 6 }
    };

    /// <summary>
    /// Book poses. ShowBook goes from the begin pose through bookbeginpos1 and bookendpos0 to
    /// bookendpos, and HideBook runs back from bookendpos0 to the begin pose.
    /// </summary>
    private Vector3 bookbeginpos0 = new Vector3(3.545748f, 7.704072f, 9.14761f);

    private Quaternion bookbeginrotation = Quaternion.Euler(-6.78f, -24.06f, 0f);

    private Vector3 bookbeginscale = Vector3.one * 0.5f;

    private Vector3 bookbeginpos1 = new Vector3(1.03f, 3.26f, 8.81f);

    private Vector3 bookendscale = Vector3.one;

    private Vector3 bookendpos0 = new Vector3(1.26f, 3.26f, 1.68f);

    private Vector3 bookendpos = new Vector3(0f, 3.26f, 1.68f);

    private Quaternion bookendrotation = Quaternion.Euler(-0.32f, 0f, 0f);

    /// <summary>
    /// Handles returned by PlaySfx, one per soundArray entry, so Catch and CloseKnowledge can pause
    /// single loops.
    /// </summary>
    private int[] _sounds;

    /// <summary>
    /// While true, Update ignores clicks. It starts true in OnEnable, so nothing can be clicked
    /// until GameBegin clears it.
    /// </summary>
    private bool catching = true;

    private bool tracing;

    private GameObject target;

    /// <summary>
    /// Shared by ShowBook and HideBook; each of them assigns a new sequence to it.
    /// </summary>
    private Sequence _bookSequence;

    private void Awake()
    {
        gameDescExitBtn.onClick.AddListener(GameBegin);
        close.onClick.AddListener(Close);
        retry.onClick.AddListener(Retry);
        soundBtn.onClick.AddListener(ClickKnowSound);
        eatBtn.onClick.AddListener(ClickKnowEat);
        knowledgeClose.onClick.AddListener(CloseKnowledge);
        // Hidden by zero scale so the book models stay invisible until ShowBook grows them.
        for (int i = 0; i < bookAnimalModels.Length; i++)
        {
            bookAnimalModels[i].transform.localScale = Vector3.zero;
        }
        for (int i = 0; i < bookBtns.Length; i++)
        {
            // Copies the loop variable so each closure keeps its own value. Capturing i would give
            // every button the final value bookBtns.Length.
            int index = i;
            bookBtns[i].onClick.AddListener(delegate
            {
                ClickBookPageAnimal(index);
            });
        }
        bookExit.onClick.AddListener(EndGame);
    }

    private void OnEnable()
    {
        gameDesc.SetActive(true);
        catching = true;
        // Rebuilt on each enable. Each sound starts looping at once, and the handles are kept for
        // later pause and resume calls.
        _sounds = new int[soundArray.Length];
        for (int i = 0; i < soundArray.Length; i++)
        {
            _sounds[i] = SingletonMono<SimpleAudioMgr>.Instance.PlaySfx(soundArray[i], 0f, 0.2f, loop: true);
        }
    }

    private void Update()
    {
        // Fires only on a left-button press while not catching. The ray from the main camera is
        // limited to 1000 units and to the "Animal" layer mask.
        if (!catching && Input.GetMouseButtonDown(0) && Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out var hitInfo, 1000f, 1 << LayerMask.NameToLayer("Animal")))
        {
            target = hitInfo.collider.gameObject;
            // For example, "mifeng(Clone)" becomes "mifeng", which nameMap resolves to index 1.
            chooseName = hitInfo.collider.gameObject.name.Replace("(Clone)", "");
            Debug.Log("  " + chooseName);
            if (nameMap.ContainsKey(chooseName))
            {
                int insectIndex = nameMap[chooseName];
                if (!_finishArray[insectIndex])
                {
                    ClickSound();
                    // Setting catching blocks further clicks while the net flies. CloseKnowledge
                    // clears it again.
                    catching = true;
                    tracing = true;
                    // Kills any tweens still running from the previous catch before the net is
                    // reset to its fixed start pose.
                    wangzi.transform.DOKill();
                    wangzi.transform.position = new Vector3(0f, 28.4f, 4.9f);
                    wangzi.transform.rotation = Quaternion.identity;
                    chooseIndex = nameMap[chooseName];
                    catchPage.SetActive(value: true);
                }
            }
        }
        // The code below runs only while the net is flying, and it relies on target having been
        // set by the click above.
        if (!tracing)
        {
            return;
        }
        Vector3 toTarget = target.transform.position - wangzi.transform.position;
        // Arrival check. With speed 0.5, a remaining distance of 0.3 ends the flight and calls
        // Catch instead of stepping past the target.
        if (toTarget.magnitude < speed)
        {
            tracing = false;
            Catch();
            return;
        }
        wangzi.transform.forward = toTarget.normalized;
        // The world forward vector is passed with Space.World; Translate would read it in local
        // space otherwise.
        wangzi.transform.Translate(wangzi.transform.forward * speed, Space.World);
    }

    private void GameBegin()
    {
        ClickSound();
        gameDesc.SetActive(value: false);
        // Clicks in Update are accepted from now on.
        catching = false;
        tip.Show();
    }

    private void Catch()
    {
        // Pauses every loop, then resumes only the caught insect's loop, so that one sound alone
        // keeps playing.
        for (int i = 0; i < _sounds.Length; i++)
        {
            SingletonMono<SimpleAudioMgr>.Instance.PauseSfx(_sounds[i], value: true);
        }
        SingletonMono<SimpleAudioMgr>.Instance.PauseSfx(_sounds[chooseIndex], value: false);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("抓住昆虫", 0f, 1f, loop: false);
        Vector3 localPosition = wangzi.transform.localPosition;
        // Local offsets from the arrival point: start, 10 down, then 20 left and 20 down, then 80
        // left and 25 down. CatmullRom smooths the curve through these points.
        Vector3[] path = new Vector3[4]
        {
            localPosition,
            new Vector3(localPosition.x, localPosition.y - 10f, localPosition.z),
            new Vector3(localPosition.x - 20f, localPosition.y - 20f, localPosition.z),
            new Vector3(localPosition.x - 80f, localPosition.y - 25f, localPosition.z)
        };
        // Parenting makes the caught object ride along the net's path and rotation.
        target.transform.SetParent(wangzi.transform);
        wangzi.transform.DOLocalPath(path, 1f, PathType.CatmullRom).SetEase(Ease.InQuad);
        wangzi.transform.DOLocalRotate(new Vector3(0f, -33.879f, -47f), 1f).OnComplete(delegate
        {
            target.SetActive(false);
        });
        floatingItems[chooseIndex].transform.Find("on").GetComponent<Image>().DOFade(1f, 1f);
        // The one-second delay matches the one-second path and rotate tweens, so the panel opens
        // as the flight ends.
        Invoke("ShowKnowledge", 1f);
    }

    private void ShowKnowledge()
    {
        catchPage.SetActive(value: false);
        sketchImage.SetSketch(_sketchGroup, chooseName);
        knowledge.SetActive(value: true);
        // Background music stays paused until CloseKnowledge resumes it.
        SingletonMono<SimpleAudioMgr>.Instance.PauseMusic(value: true);
        // The panel always opens on the sound tab.
        ClickKnowSound();
    }

    private void ClickKnowSound()
    {
        ClickSound();
        // Clears every eat image because ClickKnowEat only switches one on. Since ShowKnowledge
        // always runs this first, the previous insect's image does not linger.
        for (int i = 0; i < eatImages.Length; i++)
        {
            eatImages[i].SetActive(value: false);
        }
        sketchImage.gameObject.SetActive(value: true);
        // The inactive tab fades to 0.6 alpha. SetAsLastSibling draws the active button above the
        // other.
        eatBtn.GetComponent<CanvasGroup>().DOFade(0.6f, 0.3f);
        soundBtn.GetComponent<CanvasGroup>().DOFade(1f, 0.3f);
        soundBtn.transform.SetAsLastSibling();
        knowledgeName.text = knowledgeNameStrings[chooseIndex];
        knowledgeTitle.text = knowledgeTitleSoundStrings[chooseIndex];
        knowledgeContent.text = knowledgeContentSoundStrings[chooseIndex];
    }

    private void ClickKnowEat()
    {
        ClickSound();
        // No other image is hidden here; ClickKnowSound has already cleared them.
        eatImages[_eatAnimaIndex[chooseIndex]].SetActive(value: true);
        sketchImage.gameObject.SetActive(value: false);
        soundBtn.GetComponent<CanvasGroup>().DOFade(0.6f, 0.3f);
        eatBtn.GetComponent<CanvasGroup>().DOFade(1f, 0.3f);
        eatBtn.transform.SetAsLastSibling();
        knowledgeName.text = knowledgeNameStrings[chooseIndex];
        knowledgeTitle.text = knowledgeTitleEatStrings[chooseIndex];
        knowledgeContent.text = knowledgeContentEatStrings[chooseIndex];
    }

    private void CloseKnowledge()
    {
        ClickSound();
        _finishArray[chooseIndex] = true;
        knowledge.SetActive(value: false);
        Transform item = floatingItems[chooseIndex].transform;
        item.GetComponent<FloatingItem>().Stop();
        // The item moves to the book's local position while it shrinks. CheckBook runs when the
        // 0.5-second scale tween completes.
        item.DOLocalMove(book.transform.localPosition, 0.5f);
        item.DOScale(Vector3.zero, 0.5f).OnComplete(CheckBook);
        // Resumes every loop, including those of insects already finished.
        for (int i = 0; i < _sounds.Length; i++)
        {
            SingletonMono<SimpleAudioMgr>.Instance.PauseSfx(_sounds[i], value: false);
        }
        SingletonMono<SimpleAudioMgr>.Instance.PauseMusic(value: false);
        catching = false;
    }

    private void CheckBook()
    {
        // Returns at the first unfinished index, so ShowBook runs only after the seventh close.
        for (int i = 0; i < _finishArray.Length; i++)
        {
            if (!_finishArray[i])
            {
                return;
            }
        }
        ShowBook();
    }

    private void ShowBook()
    {
        for (int i = 0; i < bookAnimalModels.Length; i++)
        {
            bookAnimalModels[i].transform.localScale = Vector3.zero;
        }
        bookModelBg.SetActive(value: true);
        // Turns off marker syncing so the sequence alone drives the book's transform. HideBook
        // turns it back on when it completes.
        bookModelSync.isSyncing = false;
        bookModel.transform.localPosition = bookbeginpos0;
        bookModel.transform.localRotation = bookbeginrotation;
        bookModel.transform.localScale = bookbeginscale;
        bookModel.GetComponent<Animator>().Play("Idle");
        // Timeline: from 0 to 1 s the book moves to bookbeginpos1 while scaling from 0.5 to 1 and
        // rotating; from 1 to 2 s it moves to bookendpos0. At 2 s it slides to bookendpos over 0.5
        // s and "Open" starts. At 2.5 s the models grow over 1.7 s, ending at 4.2 s, and the
        // appended 0.5 s interval puts ShowBookPage at 4.7 s.
        _bookSequence = DOTween.Sequence();
        _bookSequence.Insert(0f, bookModel.transform.DOLocalMove(bookbeginpos1, 1f));
        _bookSequence.Insert(0f, bookModel.transform.DOScale(bookendscale, 1f));
        _bookSequence.Insert(0f, bookModel.transform.DOLocalRotateQuaternion(bookendrotation, 1f));
        _bookSequence.Append(bookModel.transform.DOLocalMove(bookendpos0, 1f));
        _bookSequence.Insert(2f, bookModel.transform.DOLocalMove(bookendpos, 0.5f));
        _bookSequence.InsertCallback(2f, delegate
        {
            bookModel.GetComponent<Animator>().Play("Open");
        });
        for (int i = 0; i < bookAnimalModels.Length; i++)
        {
            _bookSequence.Insert(2.5f, bookAnimalModels[i].transform.DOScale(0.002f * Vector3.one, 1.7f));
        }
        _bookSequence.AppendInterval(0.5f);
        _bookSequence.AppendCallback(ShowBookPage);
        _bookSequence.Play();
    }

    private void HideBook()
    {
        Animator bookAnimator = bookModel.GetComponent<Animator>();
        // Puts the animator into playback with speed -1 and starts "Open" at normalized time 1.
        bookAnimator.StartPlayback();
        bookAnimator.speed = -1f;
        bookAnimator.Play("Open", 0, 1f);
        _bookSequence = DOTween.Sequence();
        // Moves to bookendpos0 over 0 to 1 s, then returns to the begin pose over 1 to 2 s. The
        // 2.2 s delay holds these moves back, so the whole close takes about 4.2 s.
        _bookSequence.Append(bookModel.transform.DOLocalMove(bookendpos0, 1f));
        _bookSequence.Insert(1f, bookModel.transform.DOLocalMove(bookbeginpos0, 1f));
        _bookSequence.Insert(1f, bookModel.transform.DOScale(bookbeginscale, 1f));
        _bookSequence.Insert(1f, bookModel.transform.DOLocalRotateQuaternion(bookbeginrotation, 1f));
        _bookSequence.SetDelay(2.2f);
        // Puts the book back under marker sync and the Idle state, then hides the background.
        _bookSequence.OnComplete(delegate
        {
            bookModelSync.isSyncing = true;
            bookAnimator.StopPlayback();
            bookAnimator.Play("Idle");
            bookModelBg.SetActive(value: false);
        });
        _bookSequence.Play();
    }

    private void ShowBookPage()
    {
        bookPage.gameObject.SetActive(value: true);
        // The sketch stays hidden until a book button picks an insect.
        bookSketchImage.gameObject.SetActive(value: false);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("宝书音效", 0f, 1f, loop: false);
    }

    private void ClickBookPageAnimal(int index)
    {
        ClickSound();
        chooseBookIndex = index;
        // index comes from the button's captured loop value, so it must stay below nameArray's
        // seven entries.
        bookSketchImage.SetSketch("animal", nameArray[chooseBookIndex]);
        bookSketchImage.gameObject.SetActive(value: true);
    }

    private void EndGame()
    {
        ClickSound();
        Signals.Get<TitlePadSignal>().Dispatch(arg0: false);
        // The book close runs on its own delayed sequence, while the page hides and the end panel
        // shows at once.
        HideBook();
        bookPage.SetActive(value: false);
        gameEnd.SetActive(value: true);
    }

    private void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
    }

    private void Close()
    {
        ClickSound();
        // Returns control to GameMain; this component does no cleanup of its own here.
        SingletonMono<GameMain>.Instance.BackHome();
    }

    private void Retry()
    {
        ClickSound();
        // Restarting is handed to GameMain. The flags and _finishArray are not reset here, but
        // OnEnable rebuilds the sounds if the object is enabled again.
        SingletonMono<GameMain>.Instance.ReTry();
    }
}
