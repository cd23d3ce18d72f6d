/*
 * Runs two separate mini-games. Logic_Game32 drives a panel UI: a start pad leads to a stage
 * chooser whose locks open one by one, stage 0 walks through hotspots and info toggles step by
 * step, and stage 2 is a timed tap game where coloured tones fall in four lanes and score on a
 * matching button press. The AR_33 classes form a 2D shooter. The player plane moves by joystick
 * and fires bullets on a timer, a spawner keeps creating enemies and power-ups, and each enemy
 * reports hits back to the player's static Instance for score, damage and timed shotgun or
 * invincibility states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using RenvaDex.Game;
using Random = UnityEngine.Random;
using Supyrb;
using TMPro;
using System;
using DG.Tweening;

/// <summary>
/// Stage and step selection share _currentStage and _currentStep; ToggleStep reads both, so callers
/// set them before calling it.
/// </summary>
public class Logic_Game32 : MonoBehaviour
{
    public GameObject startPad;
    public Button startBtn;
    public GameObject choosePad;
    /// <summary>
    /// One "lock" child per stage button, collected in Awake; a visible lock makes ChooseStage
    /// ignore the click.
    /// </summary>
    private GameObject[] _chooseLocks;
    public Button[] stageBtns;
    public GameObject[] stages;
    int _currentStage;

    int _currentStep;

    #region Stage1
    public GameObject[] Stage0Steps;

    public GameObject erduo_cs;
    public Button[] hotspots;
    public GameObject[] hotspotPops;
    public Button edSend;
    public Button edNext;

    public ToggleGroup infoToggleGroup;
    public Toggle[] infoToggles;
    /// <summary>
    /// Records whether each info toggle has ever been switched on, so switching one off later does
    /// not undo progress.
    /// </summary>
    private bool[] _infoToggles;
    public Button infoNext;
    public Button backToChoose;
    #endregion

    #region Stage2
    public GameObject[] Stage1Steps;
    #endregion

    #region Stage3
    public GameObject[] Stage2Steps;
    public GameObject stage2Pop;
    public Button stage2PopClose;
    public TextMeshProUGUI stage2MiddleTime;
    public TextMeshProUGUI stage2Time;
    public TextMeshProUGUI stage2Score;
    public Image stage2Progress;
    public Image stage2Progress2;
    public Button[] audioBtns;
    public RectTransform tuneRect;
    public RectTransform[] tunes;
    public GameObject[] tonePrefabs;
    public ShowHide[] toneImgs;
    public UiParticles.UiParticles shengbo;
    private float totalSec = 60;
    /// <summary>
    /// -1 keeps Update's tone game idle until ReplayGame sets it to totalSec; EndGame sets it back
    /// to -1.
    /// </summary>
    private float leftSec = -1;
    /// <summary>
    /// One tint per lane, indexed by the same lane number as tunes, tonePrefabs, toneImgs and
    /// audioBtns.
    /// </summary>
    readonly Color[] colors = { new Color(0.91f, 0.53f, 0.22f), new Color(0.18f, 0.86f, 0.43f), new Color(0.276f, 0.496f, 0.835f), new Color(0.576f, 0.169f, 0.881f) };
    public float dropSpeed = 1;
    public float spwanDuration = 1;
    #endregion

    #region EndGamePad
    public GameObject endGamePad;
    public Button replay;
    public Button back;
    public TextMeshProUGUI endText;
    #endregion


    private int score;
    private int _rightNum;
    private int _totalNum;
    private float _localTime;
    /// <summary>
    /// Tones still on the board, created lazily by SpawnTone; ClickCCBtn does nothing while it is
    /// null.
    /// </summary>
    private List<RectTransform> tones;

    /// <summary>
    /// Per-frame offset applied to every tone; only its y is ever set.
    /// </summary>
    Vector3 deltaPos = Vector3.zero;

    /// <summary>
    /// Wires every button once; the lambdas copy the loop index into a local so each handler keeps
    /// its own value.
    /// </summary>
    void Awake()
    {
        startPad.SetActive(true);
        startBtn.onClick.AddListener(CloseStart);
        _chooseLocks = new GameObject[stageBtns.Length];
        for (int i = 0; i < stageBtns.Length; ++i)
        {
            int index = i;
            stageBtns[i].onClick.AddListener(() => { ChooseStage(index); });
            stages[i].SetActive(false);

            // Each stage button must have a child named "lock", or Find returns null and this line
            // throws.
            _chooseLocks[i] = stageBtns[i].transform.Find("lock").gameObject;
            _chooseLocks[i].SetActive(true);
        }
        // Only the first stage starts unlocked; BackChoose unlocks the following ones.
        _chooseLocks[0].SetActive(false);
        _currentStage = 0;


        edSend.onClick.AddListener(() =>
        {

            ClickSound();
            for (int i = 0; i < hotspotPops.Length; ++i)
            {
                hotspotPops[i].SetActive(false);
            }
            erduo_cs.SetActive(true);
            edNext.gameObject.SetActive(true);
            edSend.gameObject.SetActive(false);
        });
        edNext.onClick.AddListener(() =>
        {
            ClickSound();
            ToggleStep(false);
            _currentStage = 0;
            _currentStep = 1;
            ToggleStep(true);
        });
        for (int i = 0; i < hotspots.Length; ++i)
        {
            int pop = i;
            hotspotPops[i].SetActive(false);
            hotspots[i].onClick.AddListener(() => { ClickSound(); Stage0ShowPop(pop); });
            // Hotspots are revealed one at a time: only the first starts visible, and
            // Stage0ShowPop shows the next.
            if (i > 0)
            {
                hotspots[i].gameObject.SetActive(false);
            }
        }

        infoToggleGroup.ActiveToggles();
        _infoToggles = new bool[infoToggles.Length];
        for (int i = 0; i < infoToggles.Length; ++i)
        {
            int tgindex = i;
            infoToggles[i].onValueChanged.AddListener((bool isOn) => { OnToggleInfo(tgindex, isOn); });
            _infoToggles[i] = false;
            infoToggles[i].isOn = false;
        }
        infoToggleGroup.SetAllTogglesOff();
        // infoNext stays hidden until OnToggleInfo has seen every toggle on.
        infoNext.onClick.AddListener(() =>
        {
            ClickSound();
            ToggleStep(false);
            _currentStage = 0;
            _currentStep = 2;
            ToggleStep(true);
        });

        backToChoose.onClick.AddListener(BackChoose);
        back.onClick.AddListener(BackChoose);

        stage2PopClose.onClick.AddListener(CloseStagePop);
        for (int i = 0; i < audioBtns.Length; ++i)
        {
            int index = i;
            audioBtns[i].onClick.AddListener(() => { ClickCCBtn(index); });
        }

        replay.onClick.AddListener(ReplayGame);
    }

    private void OnEnable()
    {
        Signals.Get<TitlePadSignal>().Dispatch(true);
        shengbo.materialForRendering.SetColor("_TintColor", new Color(0.41f, 0.82f, 0.71f));
    }


    /// <summary>
    /// Leaving a stage unlocks the stage after _currentStage, if there is one, so stages open in
    /// order.
    /// </summary>
    public void BackChoose()
    {
        ClickSound();
        if (_currentStage + 1 < stages.Length)
        {
            _chooseLocks[_currentStage + 1].SetActive(false);
        }
        choosePad.SetActive(true);
        shengbo.materialForRendering.SetColor("_TintColor", new Color(0.41f, 0.82f, 0.71f));
    }

    void OnToggleInfo(int index, bool isOn)
    {
        ClickSound();
        // OR-ing keeps a true value once set. Because the group allows one toggle on at a time,
        // the user must visit each in turn.
        _infoToggles[index] = _infoToggles[index] || isOn;
        for (int i = 0; i < _infoToggles.Length; ++i)
        {
            if (!_infoToggles[i])
            {
                return;
            }
        }
        infoNext.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only stage 0 has state to undo. It shows just the first hotspot again and hides pops,
    /// buttons and toggle progress.
    /// </summary>
    void ResetStage(int index)
    {
        switch (index)
        {

            case 0:
                for (int i = 0; i < hotspotPops.Length; ++i)
                {
                    hotspotPops[i].SetActive(false);
                    hotspots[i].gameObject.SetActive(i <= 0 ? true : false);
                }
                erduo_cs.SetActive(false);
                edNext.gameObject.SetActive(false);
                for (int i = 0; i < _infoToggles.Length; ++i)
                {
                    _infoToggles[i] = false;
                }
                infoToggleGroup.SetAllTogglesOff();
                edSend.gameObject.SetActive(false);
                infoNext.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Locked stages are ignored. Otherwise the previous stage panel is hidden, the chosen one is
    /// shown at step 0 and reset, and its first step is opened.
    /// </summary>
    void ChooseStage(int index)
    {
        ClickSound();
        if (_chooseLocks[index].activeSelf)
        {
            return;
        }
        choosePad.SetActive(false);
        stages[_currentStage].SetActive(false);
        _currentStage = index;
        stages[_currentStage].SetActive(true);
        _currentStep = 0;
        ResetStage(index);
        ToggleStep();
    }

    void CloseStart()
    {
        ClickSound();
        startPad.SetActive(false);
        choosePad.SetActive(true);
    }

    /// <summary>
    /// Hides every step of the current stage and then sets the current step to open. With open
    /// false, all steps end hidden.
    /// </summary>
    void ToggleStep(bool open = true)
    {
        switch (_currentStage)
        {

            case 0:
                for (int i = 0; i < Stage0Steps.Length; ++i)
                {
                    Stage0Steps[i].SetActive(false);
                }
                Stage0Steps[_currentStep].SetActive(open);
                break;
            case 1:
                for (int i = 0; i < Stage1Steps.Length; ++i)
                {
                    Stage1Steps[i].SetActive(false);
                }
                Stage1Steps[_currentStep].SetActive(open);
                break;
            case 2:
                for (int i = 0; i < Stage2Steps.Length; ++i)
                {
                    Stage2Steps[i].SetActive(false);
                }
                Stage2Steps[_currentStep].SetActive(open);
                break;
        }
    }

    /// <summary>
    /// Showing a pop hides its hotspot and reveals the next one. After the last hotspot, edSend
    /// appears instead, so the pops must be opened in order.
    /// </summary>
    void Stage0ShowPop(int index)
    {
        hotspotPops[index].SetActive(true);
        hotspots[index].gameObject.SetActive(false);
        if (index + 1 < hotspots.Length)
        {
            hotspots[index + 1].gameObject.SetActive(true);
        }
        else
        {
            edSend.gameObject.SetActive(true);
        }
    }




    /// <summary>
    /// Closing the intro pop of the tone game starts a round straight away.
    /// </summary>
    void CloseStagePop()
    {
        ClickSound();
        stage2Pop.SetActive(false);
        ReplayGame();
    }
    /// <summary>
    /// Starting a round resets the score and counters and sets leftSec, which is the condition
    /// Update waits for. Stage 2 step 0 are the other two conditions.
    /// </summary>
    void ReplayGame()
    {
        endGamePad.SetActive(false);
        leftSec = totalSec;
        score = 0;
        _localTime = 0;
        _totalNum = 0;
        _rightNum = 0;

        _currentStage = 2;
        _currentStep = 0;
    }

    /// <summary>
    /// Splits a 0..1 time fraction into 20 half-steps over two bars of 43 units per segment. For
    /// example, p = 0.55 gives 11 half-steps: yu = 1 and zhuaned = 5, so the first bar is 6 × 43 =
    /// 258 wide and the second 5 × 43 = 215.
    /// </summary>
    void SetProgress(float p)
    {
        float cuoped = p * 20;
        int yu = (int)cuoped % 2;
        int zhuaned = (int)cuoped / 2;
        float max = Mathf.Ceil(zhuaned + yu);
        float min = Mathf.Floor(zhuaned);
        stage2Progress.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, max * 43);
        stage2Progress2.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, min * 43);
        // leftSec = 75.4 shows "1 : 15" here and "75 s" below.
        stage2MiddleTime.text = string.Format("{0} : {1}", (int)leftSec / 60, (int)(leftSec % 60));
        stage2Time.text = string.Format("{0} s", (int)leftSec);
    }



    /// <summary>
    /// Picks one of four lanes (the int overload of Random.Range excludes 4), so tonePrefabs and
    /// tunes need at least four entries. The tone is placed at that lane's x on the top edge of
    /// tuneRect.
    /// </summary>
    void SpawnTone()
    {
        if (tones == null)
        {
            tones = new List<RectTransform>();
        }
        int index = Random.Range(0, 4);
        var tone = Instantiate(tonePrefabs[index], tuneRect);
        tone.name = string.Format("tone{0}", index);
        tones.Add(tone.transform as RectTransform);
        (tone.transform as RectTransform).localPosition = new Vector3(tunes[index].localPosition.x, tuneRect.rect.height / 2, 0);
        tone.SetActive(true);
        // Counted at spawn, so EndGame's accuracy subtracts tones still on the board.
        _totalNum++;
    }

    /// <summary>
    /// A tone more than 20 units below the bottom edge of tuneRect counts as missed and costs 150
    /// points. Update later lifts a negative score back to 0.
    /// </summary>
    void Check()
    {
        int length = tones.Count;
        for (int i = 0; i < length; ++i)
        {
            var toc = tones[i];
            if (toc.localPosition.y < -tuneRect.rect.height / 2 - 20)
            {
                //未按到
                tones.Remove(toc);
                Destroy(toc.gameObject);
                // Removing shifts later items down, so the index and bound are stepped back to
                // visit the item now at i.
                --i;
                --length;
                score -= 150;
                SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击错误");
            }

        }
    }

    /// <summary>
    /// A press hits every tone in the pressed lane (x within 0.001) whose y lies within half its
    /// height of -419.6.
    /// </summary>
    void ClickCCBtn(int toneIndex)
    {
        if (tones == null)
        {
            return;
        }
        int length = tones.Count;
        float posx = tunes[toneIndex].localPosition.x;
        for (int i = 0; i < length; ++i)
        {
            var toc = tones[i];
            float toheight = toc.rect.height;
            if (System.Math.Abs(toc.localPosition.x - posx) < 0.001f && System.Math.Abs(toc.localPosition.y + 419.6f) < toheight / 2)
            {
                //位置正确
                tones.Remove(toc);
                Destroy(toc.gameObject);
                --i;
                --length;
                ClickRight(toneIndex);
            }

        }
    }

    /// <summary>
    /// A hit adds 300, emits one particle tinted with the lane colour, shows the lane image and
    /// plays sound "c2" to "c5" for lanes 0 to 3.
    /// </summary>
    void ClickRight(int toneIndex)
    {
        score += 300;
        shengbo.ParticleSystem.Emit(1);
        shengbo.materialForRendering.SetColor("_TintColor", colors[toneIndex]);
        toneImgs[toneIndex].Show();

        _rightNum++;
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx(string.Format("c{0}", 2 + toneIndex));
    }

    void EndGame()
    {
        // Accuracy counts only tones that have left the board. For example, 20 spawned, 3 still
        // falling and 12 hits gives 12 / 17 × 100 ≈ 70.6%.
        int len = tones.Count;
        endText.text = string.Format("获得了{0}分！你的正确率为{1}%。", score, ((float)_rightNum) / ((float)_totalNum - len) * 100);
        // The decrement and increment of i cancel, so each pass removes tones[0] and shrinks len
        // until the list is empty.
        for (int i = 0; i < len; --i, --len, ++i)
        {
            var toc = tones[i];
            tones.Remove(toc);
            Destroy(toc.gameObject);
        }

        leftSec = -1;
        endGamePad.SetActive(true);
        shengbo.materialForRendering.SetColor("_TintColor", new Color(0.41f, 0.82f, 0.71f));
    }


    /// <summary>
    /// Runs the tone game only while time remains and stage 2 step 0 is current. It spawns every
    /// spwanDuration seconds, moves tones, removes misses, then updates the score, bars and clock.
    /// </summary>
    void Update()
    {
        if (leftSec > 0 && _currentStage == 2 && _currentStep == 0)
        {

            deltaPos.y = Time.deltaTime * dropSpeed;
            _localTime += Time.deltaTime;
            leftSec -= Time.deltaTime;
            if (_localTime > spwanDuration)
            {
                SpawnTone();
                _localTime = 0;
            }
            if (tones != null)
            {
                for (int i = 0; i < tones.Count; ++i)
                {
                    var toc = tones[i];
                    toc.localPosition += deltaPos;
                }
                Check();
            }
            if (score < 0)
            {
                score = 0;
            }
            stage2Score.text = string.Format("{0}", score);
            SetProgress(leftSec / totalSec);
            // The last frame's call to SetProgress can show 0 or a negative leftSec before EndGame
            // ends the round.
            if (leftSec <= 0)
            {
                EndGame();
            }
        }
    }

    void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
    }



}

//AR33子弹射击脚本
public class AR_33_Bullet : MonoBehaviour
{
    public Rigidbody2D rigidbody2D;
    /// <summary>
    /// The bullet grows from zero to full size over 0.5 s while an impulse of 1500 along its local
    /// up sends it off. It removes itself after 2 s if it hits nothing.
    /// </summary>
    public void Start()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f);
        rigidbody2D.AddForce(transform.up * 1500, ForceMode2D.Impulse);
        coroutine = StartCoroutine(_Start());
    }

    Coroutine coroutine;

    IEnumerator _Start()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Retagging the enemy stops other bullets and the player's trigger, which both check the
        // "enemy" tag, from reacting to it again.
        if (collision.tag == "enemy")
        {
            collision.tag = "Untagged";
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Stops the timed self-destroy along with the object.
    /// </summary>
    public void OnDestroy()
    {
        StopAllCoroutines();
    }
}

public class AR_33_EnemyMgr : MonoBehaviour
{
    /// <summary>
    /// Range in seconds, x to y, of the random wait before each spawn.
    /// </summary>
    public Vector2 RandomTime = new Vector2(1, 5);
    public AR_33_Enemyitem[] Enemyitem;
    public void Start()
    {

    }

    public void Awake()
    {

    }
    /// <summary>
    /// 开启时生成敌机协程
    /// </summary>
    public void OnEnable()
    {
        GenerateEnemy();
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 生成敌机协程
    /// </summary>
    public void GenerateEnemy()
    {
        StartCoroutine(_GenerateEnemy());
    }

    /// <summary>
    /// Each run waits a random time, spawns a random item at the manager's origin, then starts a
    /// new run. The chain repeats until OnDisable stops all coroutines.
    /// </summary>
    IEnumerator _GenerateEnemy()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(RandomTime.x, RandomTime.y));
        GameObject enemy = Instantiate(Enemyitem[UnityEngine.Random.Range(0, Enemyitem.Length)].gameObject);
        enemy.transform.SetParent(transform);
        enemy.transform.localPosition = Vector3.zero;
        GenerateEnemy();
    }
}
public class AR_33_Enemyitem : MonoBehaviour
{
    /// <summary>
    /// Strength of the impulse given once in Start, along negative local up.
    /// </summary>
    public float Speed = 20;
    /// <summary>
    /// 敌机类型
    /// </summary>
    public EnemyType mEnemyType;
    /// <summary>
    /// 积分
    /// </summary>
    public float Grade;

    /// <summary>
    /// 血量
    /// </summary>
    public float Blood;
    Rigidbody2D rigidbody2;

    /// <summary>
    /// 敌机爆炸
    /// </summary>
    public GameObject BaoZha;


    public void Start()
    {
        rigidbody2 = GetComponentInChildren<Rigidbody2D>();
        rigidbody2.AddForce(-rigidbody2.transform.up * Speed, ForceMode2D.Impulse);
    }

    public void Awake()
    {

    }

    public void OnEnable()
    {

    }

    public void Update()
    {

    }

    public void FixedUpdate()
    {

    }

    /// <summary>
    /// A "Finish" collider removes the item. A "Player" collider adds Grade to the score unless the
    /// collider is named after the player class, so ramming the plane earns nothing. The item's
    /// type is passed on either way.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Finish")
        {
            Destroy(gameObject);
        }
        if (other.tag == "Player")
        {
            if (other.name != nameof(AR_33_PlanePlayerMgr))
            {
                AR_33_PlanePlayerMgr.Instance.Grade += Grade;
            }
            AR_33_PlanePlayerMgr.Instance.SpecialStatus(mEnemyType);
            switch (mEnemyType)
            {
                case EnemyType.EnemyPlane:
                    if (BaoZha)
                    {
                        BaoZha.gameObject.SetActive(true);
                    }
                    // Enemy planes stay for 1 s so the explosion can show, while power-ups
                    // disappear at once. The collider goes off, so later shots score no more.
                    GetComponent<Collider2D>().enabled = false;
                    StartCoroutine(_Destroy());
                    break;
                case EnemyType.Invincible:
                case EnemyType.Shotgun:
                    Destroy(gameObject);
                    break;
            }

        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {

    }

    public enum EnemyType
    {
        /// <summary>
        /// 敌机
        /// </summary>
        EnemyPlane,
        /// <summary>
        /// 无敌状态
        /// </summary>
        Invincible,
        /// <summary>
        /// 散弹子弹
        /// </summary>
        Shotgun
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator _Destroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}

/// <summary>
/// AR33的玩家控制脚本
/// </summary>
public class AR_33_PlanePlayerMgr : MonoBehaviour
{
    private JoystickController joystickController;
    /// <summary>
    /// Screen size in pixels captured in Start; half of it bounds the plane's local position on
    /// each axis.
    /// </summary>
    private Vector2 AspectRatio;
    public Transform[] FireBullets;
    /// <summary>
    /// The number of extra muzzles used per shot: 0 fires from one and 5 from up to six; _Shotgun
    /// changes it for 5 s.
    /// </summary>
    public int BallisticTrajectory = 0;
    public UnityEngine.Transform Bullet;
    public AudioPlayer SheJiAudio;
    private Animator beInjuredAnimator;

    public TextMeshProUGUI Grade_textMeshPro;
    public TextMeshProUGUI GameVictory_Grade;
    private float _grade;
    /// <summary>
    /// Setting the score also writes it to the in-game and victory texts, so both stay in step.
    /// </summary>
    public float Grade
    {
        get
        {
            return _grade;
        }
        set
        {
            _grade = value;
            GameVictory_Grade.text = _grade.ToString();
            Grade_textMeshPro.text = _grade.ToString();
        }
    }

    private PolygonCollider2D polygonCollider2D;
    public TextMeshProUGUI bloodVolume_textMeshPro;
    private float _bloodVolume;
    /// <summary>
    /// The setter mirrors health into its text; OnEnable resets it to 5.
    /// </summary>
    public float bloodVolume
    {
        get
        {
            return _bloodVolume;
        }
        set
        {
            _bloodVolume = value;
            bloodVolume_textMeshPro.text = _bloodVolume.ToString();
        }
    }

    bool isOpenTime = true;
    float m_Timer;
    int m_Second;
    int m_Minute;
    int m_Hour;
    public TextMeshProUGUI m_ClockText;
    public TextMeshProUGUI GameVictory_Time;

    public static AR_33_PlanePlayerMgr Instance { get; private set; }

    /// <summary>
    /// Instance is what enemies use to reach the player, so only one player should be active.
    /// </summary>
    public void Awake()
    {
        Instance = this;
        polygonCollider2D = GetComponent<PolygonCollider2D>();
    }

    // Start is called before the first frame update
    public void Start()
    {
        joystickController = transform.root.GetComponentInChildren<JoystickController>();
        joystickController.LeftMoveEvent += LeftMoveEvnet;
        joystickController.RightMoveEvent += RightMoveEvent;
        joystickController.UpMoveEvent += UpMoveEvent;
        joystickController.DownMoveEvent += DownMoveEvent;
        AspectRatio = new Vector2(Screen.width, Screen.height);
        beInjuredAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    public void Update()
    {
        if (isOpenTime)
        {
            m_Timer += Time.deltaTime;
            m_Second = (int)m_Timer;
            #region 秒
            if (m_Second > 59)
            {
                m_Second = (int)m_Timer % 60;
            }

            #endregion
            #region 分
            m_Minute = (int)(m_Timer / 60);
            if (m_Minute > 59)
            {
                m_Minute %= 60;
            }

            #endregion
            #region 时
            m_Hour = (int)(m_Timer / 3600);
            if (m_Hour >= 24)
            {
                m_Timer = 0;
            }
            #endregion
            m_ClockText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", m_Hour, m_Minute, m_Second);
        }
        ContinueToShoot();
    }

    /// <summary>
    /// Runs after Awake, so polygonCollider2D is already set. Re-enabling restores the collider and
    /// full health.
    /// </summary>
    public void OnEnable()
    {
        polygonCollider2D.enabled = true;
        bloodVolume = 5;
    }

    private Coroutine beInjured;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "enemy")
        {
            Debug.Log("进入");
            // Turns off the enemy's collider so one enemy hits the plane once.
            collision.enabled = false;
            AR_33_Enemyitem enemyitem = collision.GetComponent<AR_33_Enemyitem>();
            if (enemyitem)
            {
                switch (enemyitem.mEnemyType)
                {
                    case AR_33_Enemyitem.EnemyType.EnemyPlane:
                        if (!isInvincible)
                        {
                            // Damage is skipped while invincible, and each hit restarts the 0.4 s
                            // hurt animation.
                            bloodVolume--;
                            if (beInjured != null)
                            {
                                StopCoroutine(beInjured);
                            }
                            beInjured = StartCoroutine(beInjuredFun());
                        }
                        // At zero health the plane's collider goes off and control passes to
                        // LanternAndJetMgr with step 9.
                        if (bloodVolume <= 0)
                        {
                            polygonCollider2D.enabled = false;
                            LanternAndJetMgr.Instance.FlowPathFun(9);
                        }
                        break;
                    case AR_33_Enemyitem.EnemyType.Invincible:
                    case AR_33_Enemyitem.EnemyType.Shotgun:
                        break;

                }

            }
        }
    }

    IEnumerator beInjuredFun()
    {
        beInjuredAnimator.SetBool("Open", true);
        yield return new WaitForSeconds(0.4f);
        beInjuredAnimator.SetBool("Open", false);
    }

    public void OnTriggerExit2D(Collider2D collision)
    {

    }

    /// <summary>
    /// 按钮按下执行的移动方法
    /// </summary>
    /// <param name="pos1"></param>
    private void DownMoveEvent(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        // Each joystick event moves the plane by five times its strength, clamped to half the
        // screen size on that axis.
        transform.SetPositionY(Mathf.Clamp(transform.localPosition.y - potencyDimension * 5, -AspectRatio.y / 2, AspectRatio.y / 2));
    }
    /// <summary>
    /// 摇杆上移执行这里
    /// </summary>
    /// <param name="pos1"></param>
    private void UpMoveEvent(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        transform.SetPositionY(Mathf.Clamp(transform.localPosition.y + potencyDimension * 5, -AspectRatio.y / 2, AspectRatio.y / 2));
    }

    /// <summary>
    /// 摇杆右侧执行这里
    /// </summary>
    /// <param name="pos1"></param>
    private void RightMoveEvent(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        transform.SetPositionX(Mathf.Clamp(transform.localPosition.x + potencyDimension * 5, -AspectRatio.x / 2, AspectRatio.x / 2));
    }

    /// <summary>
    /// 摇杆左侧执行这里
    /// </summary>
    /// <param name="pos1"></param>
    private void LeftMoveEvnet(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        transform.SetPositionX(Mathf.Clamp(transform.localPosition.x - potencyDimension * 5, -AspectRatio.x / 2, AspectRatio.x / 2));
    }

    bool IsContinueToShoot;

    /// <summary>
    /// 设置是否长按开火
    /// </summary>
    /// <param name="isContinueToShoot"></param>
    public void SetContinueToShoot(bool isContinueToShoot)
    {
        IsContinueToShoot = isContinueToShoot;
    }

    /// <summary>
    /// 开火间隔时间
    /// </summary>
    public float ShootInterval;
    private float ShootTime = 0;
    /// <summary>
    /// 长按开火计时
    /// </summary>
    public void ContinueToShoot()
    {
        if (!IsContinueToShoot)
        {
            ShootTime = 0;
            return;
        }
        ShootTime += Time.deltaTime;
        if (ShootTime > ShootInterval)
        {
            ShootingFun();
            ShootTime = 0;
        }
    }
    public void ShootingFun()
    {
        SheJiAudio.Play();
        // Uses the first BallisticTrajectory + 1 muzzles, but never more than FireBullets holds.
        for (int i = 0; i < BallisticTrajectory + 1; i++)
        {
            if (i < FireBullets.Length)
            {
                OpenShoot(FireBullets[i]);
            }
        }
    }
    /// <summary>
    /// 开火函数
    /// </summary>
    public void OpenShoot(Transform FireBullet)
    {
        // Parenting to the muzzle with zero local position and rotation copies the muzzle's pose.
        // Moving the bullet under the plane's parent keeps that world pose but stops it following
        // the plane.
        var BulletInstantiate = UnityEngine.Object.Instantiate(Bullet);
        BulletInstantiate.transform.SetParent(FireBullet);
        BulletInstantiate.localPosition = Vector3.zero;
        BulletInstantiate.localEulerAngles = Vector3.zero;
        BulletInstantiate.transform.SetParent(transform.parent);

    }

    public UnityEvent SpecialStatusEvnet;

    /// <summary>
    /// 触发特殊状态
    /// </summary>
    /// <param name="enemyType"></param>
    public void SpecialStatus(AR_33_Enemyitem.EnemyType enemyType)
    {
        switch (enemyType)
        {
            case AR_33_Enemyitem.EnemyType.Invincible:
                SpecialStatusEvnet?.Invoke();
                if (InvincibleCoroutine != null)
                {
                    StopCoroutine(InvincibleCoroutine);
                }
                //无敌状态 
                TransformHelper.RenvaDexTextMeshProFindChild(transform.root, "Invincible_Text").text = (int.Parse(TransformHelper.RenvaDexTextMeshProFindChild(transform.root, "Invincible_Text").text) + 1).ToString();
                InvincibleCoroutine = StartCoroutine(_Invincible());
                break;
            case AR_33_Enemyitem.EnemyType.Shotgun:
                //散弹子弹
                SpecialStatusEvnet?.Invoke();
                if (ShotgunCoroutine != null)
                {
                    StopCoroutine(ShotgunCoroutine);
                }
                TransformHelper.RenvaDexTextMeshProFindChild(transform.root, "Shotgun_Text").text = (int.Parse(TransformHelper.RenvaDexTextMeshProFindChild(transform.root, "Shotgun_Text").text) + 1).ToString();
                ShotgunCoroutine = StartCoroutine(_Shotgun());
                break;
        }
    }

    Coroutine InvincibleCoroutine;
    Coroutine ShotgunCoroutine;
    bool isInvincible;
    /// <summary>
    /// 无敌协程
    /// </summary>
    /// <returns></returns>
    IEnumerator _Invincible()
    {
        isInvincible = true;
        var Invincible_Image = TransformHelper.RenvaDexImageFindChild(transform, "Invincible_Image");
        Invincible_Image.gameObject.SetActive(true);
        Invincible_Image.DOFade(1, 0.5f);
        yield return new WaitForSeconds(3.5f);
        Invincible_Image.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Invincible_Image.DOFade(1, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Invincible_Image.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Invincible_Image.gameObject.SetActive(false);
        isInvincible = false;
    }

    /// <summary>
    /// 散弹子弹协程
    /// </summary>
    /// <returns></returns>
    IEnumerator _Shotgun()
    {
        BallisticTrajectory = 5;
        yield return new WaitForSeconds(5);
        BallisticTrajectory = 0;
    }
}
