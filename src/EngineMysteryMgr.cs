/*
 * Runs a fixed stage sequence: an intro page, then four driving rounds, each followed by an engine
 * stage handled by one EngineObtain. FlowPath picks the stage from FlowIndex and then bumps it,
 * and each stage's completion callback calls FlowPath again, so the flow advances through chained
 * callbacks. A driving round is set up by GameOpen(duration, delay, action), which stores its
 * settings, and started by the parameterless GameOpen, which waits out a countdown and then
 * scrolls Map toward MoveMapTarget while lane changes are allowed. GameFailed stops the scroll and
 * sets up the same round again from the stored settings.
 */
using DG.Tweening;
using DragonBones;
using Supyrb;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;
using Random = System.Random;

public class EngineMysteryMgr : MonoBehaviour
{
    public GyroManager gyroManager;
    public RectTransform Map;  // 这个地图只做一个上下移动的动画
    /// <summary>
    /// End position Map scrolls to during a round; reaching it completes the round.
    /// </summary>
    public Vector2 MoveMapTarget;
    /// <summary>
    /// Map's position captured in Awake before any scroll, and the point InitMap returns to.
    /// </summary>
    private Vector2 MapPos;
    public EngineObtain[] EngineObtains;
    /// <summary>
    /// Awake overwrites this with the EnemyMgr components found under this object, so any inspector
    /// entries are replaced.
    /// </summary>
    public EnemyMgr[] enemyMgrs;
    private Animator ScheduleAnim;
    private string ScheduleAnimName;
    /// <summary>
    /// Next stage FlowPath will run: 0 is the intro, odd values 1 to 7 are driving rounds, even
    /// values 2 to 8 are engine stages.
    /// </summary>
    private int FlowIndex;
    /// <summary>
    /// Settings of the current round, written by GameOpen(duration, delay, action) and read when
    /// the countdown ends and when GameFailed sets the round up again.
    /// </summary>
    private float GameOpenduration;
    private float GameOpendelay;
    private UnityAction GameOpenunityAction;
    public RectTransform Player;  // 这是动的方块
    public RectTransform[] tracks;
    /// <summary>
    /// Lane index into tracks; it is not reset between rounds or retries, so a round starts in the
    /// lane the last one ended in.
    /// </summary>
    public int currentTracks;
    /// <summary>
    /// Gates lane changes: true from the end of the countdown until the scroll completes or
    /// GameFailed runs.
    /// </summary>
    private bool isMove;
    private Tween MoveMapTween;

    public void Awake()
    {
        MapPos = Map.anchoredPosition;
        InitMap();
        enemyMgrs = GetComponentsInChildren<EnemyMgr>();
        gyroManager.LandscapeTransToAdd += LandscapeTransToAdd;
        gyroManager.LandscapeTransToReduce += LandscapeTransToReduce;
        isMove = false;
    }
    public void OnEnable()
    {
        // Each enable runs one FlowPath step; on the first enable FlowIndex is 0, so the map and
        // intro page appear and FlowIndex becomes 1.
        FlowPath();
    }

    public void Start()
    {
        ScheduleAnim = transform.RenvaDexFindChild<Animator>("ScheduleAnim");
        transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(() =>
        {
            // 交互页面1HIDE
            transform.RenvaDexShowHideFindChild("page_1_Interact").Hide();
            // Closing the intro runs stage 1, the first driving round, which needs ScheduleAnim
            // from the line above.
            FlowPath();
        });
        GameOpenInit();
        // Both end buttons dispatch TitlePadSignal with true before leaving through GameMain.
        transform.RenvaDexButtonFindChild("tryAgain").onClick.AddListener(() => { Signals.Get<TitlePadSignal>().Dispatch(true); SingletonMono<GameMain>.Instance.ReTry(); });
        transform.RenvaDexButtonFindChild("ReturnToHome").onClick.AddListener(() => { Signals.Get<TitlePadSignal>().Dispatch(true); SingletonMono<GameMain>.Instance.BackHome(); });
    }

    public void Update()
    {
        // Arrow keys call the same handlers as the gyro with tilt 0: left raises the lane index,
        // right lowers it.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            LandscapeTransToReduce(0);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            LandscapeTransToAdd(0);
        }
    }

    public void FixedUpdate()
    {
    }

    public void FlowPath()
    {
        // Each case only starts its stage. Because FlowIndex++ runs at the end of this call, the
        // stage's later callback already sees the next index, e.g. case 1 leaves FlowIndex at 2,
        // so finishing that round opens engine stage 2.
        switch (FlowIndex)
        {
            case 0:
                // 游戏地图显示
                transform.RenvaDexShowHideFindChild("MapPlane").Show();
                // 交互页面 1 显示
                transform.RenvaDexShowHideFindChild("page_1_Interact").Show();
                break;
            case 1:
                // The schedule name and GameOpen(duration, delay, action) must come before the
                // parameterless GameOpen, whose countdown reads them. Scroll time shrinks by
                // round: 80, 70, 60, then 50 seconds.
                transform.RenvaDexTextMeshProFindChild("BloodVolume").text = "5";
                ScheduleAnimName = "Schedule_1";
                transform.RenvaDexShowHideFindChild("Player_1").Show();
                GameOpen(80f, 0f, () => { transform.RenvaDexFindChild<AudioPlayer>("VictorySound").Play(); FlowPath(); });
                GameOpen();
                transform.RenvaDexShowHideFindChild("ExplainMap").Show();
                break;
            case 2:
                // Engine stages stop the driving audio started in MoveMap, then chain Performance,
                // Question and Succeed on the matching EngineObtain before advancing.
                transform.RenvaDexFindChild<AudioPlayer>("XiaoQiCheAudioPlayer").Stop();
                Debug.Log("进行第一台发动机获取环节");
                transform.RenvaDexShowHideFindChild("Engine_1_Plane").Show();
                EngineObtains[0].Performance(() => { EngineObtains[0].Question(() => { EngineObtains[0].Succeed(() => { FlowPath(); }); }); });
                break;
            case 3:
                transform.RenvaDexTextMeshProFindChild("BloodVolume").text = "5";
                ScheduleAnimName = "Schedule_2";
                transform.RenvaDexShowHideFindChild("Player_1").Hide();
                transform.RenvaDexShowHideFindChild("Player_2").Show();
                GameOpen(70f, 0f, () => { transform.RenvaDexFindChild<AudioPlayer>("VictorySound").Play(); FlowPath(); });
                GameOpen();
                transform.RenvaDexShowHideFindChild("ExplainMap").Show();
                break;
            case 4:
                transform.RenvaDexFindChild<AudioPlayer>("XiaoQiCheAudioPlayer").Stop();
                Debug.Log("进行第二台发动机获取环节");
                transform.RenvaDexShowHideFindChild("Engine_2_Plane").Show();
                EngineObtains[1].Performance(() => { EngineObtains[1].Question(() => { EngineObtains[1].Succeed(() => { FlowPath(); }); }); });
                break;
            case 5:
                transform.RenvaDexTextMeshProFindChild("BloodVolume").text = "5";
                ScheduleAnimName = "Schedule_3";
                transform.RenvaDexShowHideFindChild("Player_2").Hide();
                transform.RenvaDexShowHideFindChild("Player_3").Show();
                GameOpen(60f, 0f, () => { transform.RenvaDexFindChild<AudioPlayer>("VictorySound").Play(); FlowPath(); });
                GameOpen();
                transform.RenvaDexShowHideFindChild("ExplainMap").Show();
                break;
            case 6:
                transform.RenvaDexFindChild<AudioPlayer>("XiaoQiCheAudioPlayer").Stop();
                transform.RenvaDexShowHideFindChild("Engine_3_Plane").Show();
                EngineObtains[2].Performance(() => { EngineObtains[2].Question(() => { EngineObtains[2].Succeed(() => { FlowPath(); }); }); });
                break;
            case 7:
                transform.RenvaDexTextMeshProFindChild("BloodVolume").text = "5";
                transform.RenvaDexShowHideFindChild("Player_3").Hide();
                transform.RenvaDexShowHideFindChild("Player_4").Show();
                ScheduleAnimName = "Schedule_4";
                GameOpen(50f, 0f, () => { transform.RenvaDexFindChild<AudioPlayer>("VictorySound").Play(); FlowPath(); });
                GameOpen();
                transform.RenvaDexShowHideFindChild("ExplainMap").Show();
                break;
            case 8:
                transform.RenvaDexFindChild<AudioPlayer>("XiaoQiCheAudioPlayer").Stop();
                transform.RenvaDexShowHideFindChild("Engine_4_Plane").Show();
                // The last engine stage skips Question; its Succeed callback calls FlowPath at
                // index 9, which matches no case and only bumps FlowIndex.
                EngineObtains[3].Performance(() => { Signals.Get<TitlePadSignal>().Dispatch(false); EngineObtains[3].Succeed(() => { FlowPath(); }); });
                break;
        }
        FlowIndex++;
    }

    // 游戏开始初始化
    public void GameOpenInit()
    {
        // Only hides the failure panel and restarts the countdown; GameFailed has already reset
        // the round.
        transform.RenvaDexShowHideFindChild("MapPlane").transform.RenvaDexButtonFindChild("TryAgain").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("GameFailed").Hide();
            GameOpen();
        });
    }

    // 游戏首次开始
    public void GameOpen()
    {
        transform.RenvaDexFindChild<Animator>("PrepareAnim").SetBool("Open", true);
        // The round's scroll begins only in this callback, handed to SetDelay with 6 seconds;
        // PrepareAnim's Open flag stays true until then.
        this.SetDelay(6f, () =>
        {
            ScheduleAnim.Play(ScheduleAnimName);
            isMove = true;
            transform.RenvaDexFindChild<Animator>("PrepareAnim").SetBool("Open", false);
            // On completion lane input stops before the stored action runs, so the next stage
            // starts with isMove false.
            MoveMap(GameOpenduration, GameOpendelay, () => { isMove = false; GameOpenunityAction?.Invoke(); });
        });
    }

    // 游戏开始
    public void GameOpen(float duration, float delay, UnityAction unityAction)
    {
        // Resets the enemies, stores the settings and returns the map, but starts no movement; the
        // parameterless GameOpen does that.
        for (int i = 0; i < enemyMgrs.Length; i++)
        {
            enemyMgrs[i].Init();
        }
        GameOpenduration = duration;
        GameOpendelay = delay;
        GameOpenunityAction = unityAction;
        ScheduleAnim.Play("ScheduleAnimItem");
        InitMap();
    }

    // 游戏失败
    public void GameFailed()
    {
        if (MoveMapTween != null)
        {
            // DOTween's Kill without completing, so the scroll's OnComplete and the round's
            // success action do not run.
            MoveMapTween.Kill();
        }
        // Lane input stops until TryAgain's countdown starts the stage again.
        isMove = false;
        // Sets up the same round again with its stored settings while the failure panel is shown.
        GameOpen(GameOpenduration, GameOpendelay, GameOpenunityAction);
        transform.RenvaDexShowHideFindChild("GameFailed").Show();
    }

    private void LandscapeTransToReduce(int tilt)
    {
        if (!isMove)
        {
            return;
        }
        // Pre-increment then clamp keeps the index in range: with three tracks and currentTracks
        // at 2, ++ gives 3 and the clamp returns 2, so the Player tweens to the same lane.
        currentTracks = Mathf.Clamp(++currentTracks, 0, tracks.Length - 1);
        Player.DOAnchorPos(tracks[currentTracks].anchoredPosition, 0.5f);
    }

    private void LandscapeTransToAdd(int tilt)
    {
        if (!isMove)
        {
            return;
        }
        // Mirror of the handler above: at index 0 a further press stays at 0.
        currentTracks = Mathf.Clamp(--currentTracks, 0, tracks.Length - 1);
        Player.DOAnchorPos(tracks[currentTracks].anchoredPosition, 0.5f);
    }

    // 地图进行移动
    public void MoveMap(float duration, float delay, UnityAction unityAction)
    {
        transform.RenvaDexFindChild<AudioPlayer>("XiaoQiCheAudioPlayer").Play();
        // Linear ease gives a constant rate, e.g. half the distance after 40 seconds of the
        // 80-second round; every round passes a delay of 0.
        MoveMapTween = Map.DOAnchorPos(MoveMapTarget, duration).SetEase(Ease.Linear).SetDelay(delay).OnComplete(() => { unityAction?.Invoke(); });
    }

    // 地图初始化
    public void InitMap()
    {
        Map.DOAnchorPos(MapPos, 0.01f).SetEase(Ease.Linear);
    }
}
