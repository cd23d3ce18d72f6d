/*
 * Runs a rail-switching train puzzle: a scripted tutorial and five levels in which trains follow
 * tweened track segments and must be routed by switch buttons and a traffic light. SetLevel
 * activates one level's rail and scene, clears train and light listeners from any earlier run, and
 * calls the matching Level_N. That method resets the level's switch and light flags, subscribes
 * callbacks to each train's TweenEnd and AnimEnd, and starts the trains after a 3.5 second
 * countdown. Each callback reads the shared switch flags and either plays the next segment or
 * calls ShowGameFeild, whose gamePause flag makes every level callback stop.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// 小学科学教材设计的游戏开发
/// 铁路变轨——奇幻高铁安全驾驶
/// </summary>
public class Game_33_Contro : SingletonBehaviourBase<Game_33_Contro>
{
    /// <summary>
    /// Enum values double as indexes: (int)level selects both the child of guiDaoParent and the
    /// entry of levelScenes. Display is 0 and level_1 to level_5 are 1 to 5, so both lists must
    /// follow this order.
    /// </summary>
    public enum Level { Display, level_1, level_2, level_3, level_4, level_5 }

    /// <summary>
    /// Tutorial trains read by Display: element 0 is driven as the orange train and element 1 as
    /// the red one.
    /// </summary>
    public List<Game_33_TweenTrain> display = new List<Game_33_TweenTrain>();

    /// <summary>
    /// audioPlay1 plays the click and tip sounds, each chosen through audioKey just before Play;
    /// audioPlay2 is used only by ShowGameFeild.
    /// </summary>
    public AudioPlayer audioPlay1, audioPlay2;

    /// <summary>
    /// gameFeild is the failure panel, whose child 0 holds the retry and reset buttons. The
    /// countdown digits of time sit under its child 0, and guiDaoParent holds one rail child per
    /// Level value.
    /// </summary>
    public Transform title, displayTip, time, gameFeild, guiDaoParent;
    /// <summary>
    /// level1 to level5 are per-level UI panels: each Level_N hides the previous one and shows its
    /// own, while Level_1 hides the tutorial tip's parent. hand is the pointer moved around during
    /// the tutorial.
    /// </summary>
    public Transform level1, level2, level3, level4, level5, hand;
    /// <summary>
    /// Taken from the last child of title in UI_Event.
    /// </summary>
    Button title_Btn;

    /// <summary>
    /// Toggled twice by the tutorial coroutines; its anchored position also places the hand
    /// pointer.
    /// </summary>
    public Game_33_LightBtn displayLight;
    /// <summary>
    /// Shown and toggled by DisplayWait, and hidden again when the red tutorial train finishes its
    /// turn.
    /// </summary>
    public Game_33_SquareTip displaySquareTip;

    /// <summary>
    /// Switch buttons for level 1: index 0 drives level_1_Point1 and index 1 drives level_1_Point2.
    /// The Point flags copy each switch's switchBool after it is toggled, and the train callbacks
    /// test them; Level_1 clears them at start.
    /// </summary>
    public Game_33_SquareTip[] level_1_SquareTip;
    bool level_1_Point1, level_1_Point2;

    public Game_33_SquareTip[] level_2_SquareTip;
    /// <summary>
    /// Traffic light for level 2; Level_2 adds its lightEvent listener and SetLevel removes it.
    /// </summary>
    public Game_33_LightBtn level_2_Light;
    bool level_2_Point1, level_2_Point2;

    public Game_33_SquareTip[] level_3_SquareTip;
    public Game_33_LightBtn level_3_Light;
    bool level_3_Point1, level_3_Point2;

    public Game_33_SquareTip[] level_4_SquareTip;
    public Game_33_LightBtn level_4_Light;
    bool level_4_Point1, level_4_Point2;

    /// <summary>
    /// Level 5 is the only level with three switches; the third drives level_5_Point3 and the rail
    /// controller's Button3.
    /// </summary>
    public Game_33_SquareTip[] level_5_SquareTip;
    public Game_33_LightBtn level_5_Light;
    bool level_5_Point1, level_5_Point2, level_5_Point3;

    /// <summary>
    /// Scene roots indexed by Level. Each holds its level's trains as children in a fixed order,
    /// which Level_N reads by GetChild index.
    /// </summary>
    public GameObject[] levelScenes;
    /// <summary>
    /// Stays -1 until the first SetLevel call, then holds the current level's index, which the
    /// reset button reuses to restart it.
    /// </summary>
    int levelInt = -1;

    /// <summary>
    /// Tutorial texts that DisplayTip shows in array order, one per call; Display makes four
    /// DisplayTip calls, one per entry.
    /// </summary>
    string[] tipsStr = new string[]{ "点击红绿灯可以控制红灯亮或者绿灯亮，从而让高铁暂停或者前进。",
                                     "点击变轨区域，轨道发生变化，转弯或直行，从而控制高铁的运行路线。",
                                     "通过熟练运用红绿灯和变换轨道，让高铁安全顺利前行。",
                                     "注意：一个颜色的高铁一定要到达相同颜色的车站处才能过关哦！" };
    /// <summary>
    /// Index of the next tipsStr entry to show. DisplayTip reads it and then increments it, and
    /// nothing in this class sets it back.
    /// </summary>
    int saveIndex = 0;

    /// <summary>
    /// Set by ShowGameFeild and cleared by SetLevel. While it is true every level callback returns
    /// at once, so after one train fails no train moves on to its next segment.
    /// </summary>
    bool gamePause;
    /// <summary>
    /// Set when the light-controlled train of levels 2 to 5 reaches its stop point under a red
    /// light. The next change to green resumes that train once and clears the flag, so later green
    /// presses do nothing.
    /// </summary>
    bool goDoneGreen;

    /// <summary>
    /// Light state per level, true meaning green, and each Level_N starts it at true. If the light
    /// is still green when the stop-point callback runs, the level fails, so the player must switch
    /// it to red before the train arrives.
    /// </summary>
    bool level2Light, level3Light, level4Light, level5Light;

    /// <summary>
    /// Selects the clip by key and plays it on audioPlay1.
    /// </summary>
    void PlayClick()
    {
        audioPlay1.audioKey = "点击";
        audioPlay1.Play();
    }

    void PlayTips()
    {
        audioPlay1.audioKey = "提示";
        audioPlay1.Play();
    }

    /// <summary>
    /// UI_Event runs only here, so the title, panel and switch buttons each get one listener for
    /// the object's life; SetLevel never removes these.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        UI_Event();
    }

    /// <summary>
    /// Shows the title over the tutorial scene. No level runs until SetLevel or Display is called.
    /// </summary>
    private void Start()
    {
        ResetUI();
    }

    /// <summary>
    /// Activates only the rail child and the scene whose position equals index and deactivates all
    /// others. For example, index 2 leaves guiDaoParent child 2 and levelScenes[2] active; an index
    /// with no match hides every rail and scene.
    /// </summary>
    public void SetTrainRail(int index)
    {
        for (int i = 0; i < guiDaoParent.childCount; i++)
        {
            if (index == i)
            {
                guiDaoParent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                guiDaoParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < levelScenes.Length; i++)
        {
            if (index == i)
            {
                levelScenes[index].SetActive(true);
            }
            else
            {
                levelScenes[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Initial screen: the title is visible, the tutorial switch is hidden, the tip panel sits
    /// below view, the Display rail and scene (index 0) are active and the level 1 panel is off.
    /// </summary>
    void ResetUI()
    {
        title.gameObject.SetActive(true);
        displaySquareTip.gameObject.SetActive(false);
        ResetDisplay();
        SetTrainRail(0);
        level1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared failure path for every level. It plays the failure sound, sets gamePause so pending
    /// train callbacks stop, and shows the failure panel.
    /// </summary>
    void ShowGameFeild()
    {
        audioPlay2.audioKey = "游戏失败";
        audioPlay2.Play();
        gamePause = true;
        gameFeild.gameObject.SetActive(true);
        // The background starts fully transparent, so the later fade begins at alpha 0.
        gameFeild.GetComponent<Image>().color = Color.clear;

        // The dialog pops from zero to full size with a bounce over 0.35 s. Only after that does
        // the background fade to alpha 135/255 over 0.2 s.
        gameFeild.GetChild(0).localScale = Vector3.zero;
        gameFeild.GetChild(0).DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            gameFeild.GetComponent<Image>().DOFade(135f / 255f, 0.2f).SetEase(Ease.Linear);
        });
    }

    /// <summary>
    /// Countdown shown during a level's start delay. Digits 3, 2 and 1 each stay for one second and
    /// 0 stays for half a second, 3.5 s in total, which matches the start tween in each Level_N.
    /// That tween's completion calls StopAllCoroutines, which can cut this coroutine at its last
    /// wait.
    /// </summary>
    IEnumerator LoadTime()
    {
        time.gameObject.SetActive(true);
        Image image = time.GetComponent<Image>();
        // The overlay starts at alpha 180/255 and fades linearly to 0 over the same 3.5 s.
        image.color = new Color(0, 0, 0, 180 / 255f);
        image.DOFade(0, 3.5f).SetEase(Ease.Linear);
        ShowTime(3);
        yield return new WaitForSeconds(1);
        ShowTime(2);
        yield return new WaitForSeconds(1);
        ShowTime(1);
        yield return new WaitForSeconds(1);
        ShowTime(0);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Wires the title, the failure panel and all switch buttons. Each switch listener plays the
    /// tip sound, toggles the square through ChangeTip, copies its switchBool into the matching
    /// Point flag and passes the same value to that level's rail controller. This keeps the
    /// callbacks' flags and the shown track in step.
    /// </summary>
    void UI_Event()
    {
        // The title's button must be the last child of title in the hierarchy.
        title_Btn = title.GetChild(title.childCount - 1).GetComponent<Button>();
        title_Btn.onClick.AddListener(() => 
        {
            PlayClick();
            // The title shrinks to zero over 0.2 s, and only then does the pop-up title appear.
            title.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).OnComplete(() => 
            {
                Game_33_PopTitle.Instance.Show();
            });
        });

        // Both buttons sit under the failure dialog: its child 0 retries through GameMain and its
        // child 1 restarts the current level.
        Button _retry = gameFeild.transform.GetChild(0).GetChild(0).GetComponent<Button>();
        Button _reset = gameFeild.transform.GetChild(0).GetChild(1).GetComponent<Button>();

        _retry.onClick.AddListener(() => 
        {
            PlayClick();
            GameMain.Instance.ReTry();
        });

        _reset.onClick.AddListener(() => 
        {
            PlayClick();
            Debug.Log($"重置关卡：{(Level)(levelInt)}");
            // Rebuilds the current level from levelInt. SetLevel hides this panel, clears
            // gamePause and adds the listeners again.
            SetLevel((Level)(levelInt));
        });

        // 第一关按钮按钮
        level_1_SquareTip[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            // switchBool is read after ChangeTip, so the stored flag and the rail controller both
            // get the state that ChangeTip leaves.
            level_1_SquareTip[0].ChangeTip();
            level_1_Point1 = level_1_SquareTip[0].switchBool;
            Level_1_RailCtr.Instance.Button1(level_1_SquareTip[0].switchBool);
        });

        level_1_SquareTip[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_1_SquareTip[1].ChangeTip();
            level_1_Point2 = level_1_SquareTip[1].switchBool;
            Level_1_RailCtr.Instance.Button2(level_1_SquareTip[1].switchBool);
        });

        level_2_SquareTip[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_2_SquareTip[0].ChangeTip();
            level_2_Point1 = level_2_SquareTip[0].switchBool;
            Level_2_RailCtr.Instance.Button1(level_2_SquareTip[0].switchBool);
        });

        // 第二关关按钮按钮
        level_2_SquareTip[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_2_SquareTip[1].ChangeTip();
            level_2_Point2 = level_2_SquareTip[1].switchBool;
            Level_2_RailCtr.Instance.Button2(level_2_SquareTip[1].switchBool);
        });

        // 第三关关按钮按钮
        level_3_SquareTip[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_3_SquareTip[0].ChangeTip();
            level_3_Point1 = level_3_SquareTip[0].switchBool;
            Level_3_RailCtr.Instance.Button1(level_3_SquareTip[0].switchBool);
        });

        level_3_SquareTip[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_3_SquareTip[1].ChangeTip();
            level_3_Point2 = level_3_SquareTip[1].switchBool;
            Level_3_RailCtr.Instance.Button2(level_3_SquareTip[1].switchBool);
        });

        // 第四关关按钮按钮
        level_4_SquareTip[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_4_SquareTip[0].ChangeTip();
            level_4_Point1 = level_4_SquareTip[0].switchBool;
            Level_4_RailCtr.Instance.Button1(level_4_SquareTip[0].switchBool);
        });

        level_4_SquareTip[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_4_SquareTip[1].ChangeTip();
            level_4_Point2 = level_4_SquareTip[1].switchBool;
            Level_4_RailCtr.Instance.Button2(level_4_SquareTip[1].switchBool);
        });

        // 第五关关按钮按钮
        level_5_SquareTip[0].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_5_SquareTip[0].ChangeTip();
            level_5_Point1 = level_5_SquareTip[0].switchBool;
            Level_5_RailCtr.Instance.Button1(level_5_SquareTip[0].switchBool);
        });

        level_5_SquareTip[1].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_5_SquareTip[1].ChangeTip();
            level_5_Point2 = level_5_SquareTip[1].switchBool;
            Level_5_RailCtr.Instance.Button2(level_5_SquareTip[1].switchBool);
        });

        // This third switch exists only in level 5.
        level_5_SquareTip[2].transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTips();
            level_5_SquareTip[2].ChangeTip();
            level_5_Point3 = level_5_SquareTip[2].switchBool;
            Level_5_RailCtr.Instance.Button3(level_5_SquareTip[2].switchBool);
        });
    }

    /// <summary>
    /// Entry point for every level, including restarts. The local levelInt shadows the field and is
    /// copied into it so the reset button can replay this level.
    /// </summary>
    public void SetLevel(Level level)
    {
        int levelInt = (int)level;
        SetTrainRail(levelInt);
        this.levelInt = levelInt;
        // The failure panel is hidden and gamePause cleared before the level's callbacks are
        // added, so the earlier failure does not block the new run.
        gameFeild.gameObject.SetActive(false);
        gamePause = false;
        // Each level adds its train and light listeners, so a replayed level first drops those of
        // its earlier run.
        foreach (Game_33_TweenTrain train in levelScenes[levelInt].GetComponentsInChildren<Game_33_TweenTrain>(true))
        {
            train.TweenEnd.RemoveAllListeners();
            train.AnimEnd.RemoveAllListeners();
        }
        // All four level lights are cleared whatever the level is, because each Level_N adds a
        // listener to its own light.
        foreach (Game_33_LightBtn light in new[] { level_2_Light, level_3_Light, level_4_Light, level_5_Light })
        {
            light.lightEvent.RemoveAllListeners();
        }
        // Level.Display has no case here, so SetLevel(Level.Display) only switches the scene and
        // clears listeners; it does not start the tutorial.
        switch (level)
        {
            case Level.level_1:
                Level_1();
                break;
            case Level.level_2:
                Level_2();
                break;
            case Level.level_3:
                Level_3();
                break;
            case Level.level_4:
                Level_4();
                break;
            case Level.level_5:
                Level_5();
                break;
        }
    }

    /// <summary>
    /// Runs red, green and orange at once, with orange1 as orange's last segment, and green stops
    /// at the light. Green reaching step 4 opens Game_End. To get there, switch 3 must be off when
    /// the light turns green, switch 2 off at green's step 2 and switch 1 on at its step 3. Red and
    /// orange each fail on their own switch states along the way.
    /// </summary>
    private void Level_5()
    {
        level4.gameObject.SetActive(false);
        Debug.Log("打开第四关");
        // The flags are reset before any listener is added, so a replayed level starts with every
        // switch off and the light green.
        goDoneGreen = false;
        level_5_Point1 = false;
        level_5_Point2 = false;
        level_5_Point3 = false;
        level5Light = true;
        level5.gameObject.SetActive(true);
        // The children of scene 5 are in the order red, green, orange, orange1.
        GameObject l_5 = levelScenes[5];
        Game_33_TweenTrain red = l_5.transform.GetChild(0).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green = l_5.transform.GetChild(1).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain orange = l_5.transform.GetChild(2).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain orange1 = l_5.transform.GetChild(3).GetComponent<Game_33_TweenTrain>();

        // orange1 stays hidden until orange hands over to it at its third tween step.
        orange1.gameObject.SetActive(false);
        orange.gameObject.SetActive(true);
        red.gameObject.SetActive(true);
        green.gameObject.SetActive(true);

        // If green is waiting (goDoneGreen) when the light turns green, green resumes only with
        // switch 3 off, and the level fails if switch 3 is on. PlayTips runs before the pause
        // check, so the sound still plays after a failure.
        level_5_Light.lightEvent.AddListener((LG lg) =>
        {
            PlayTips();
            if (gamePause) return;
            switch (lg)
            {
                case LG.Red:
                    level5Light = false;
                    break;
                case LG.Green:
                    level5Light = true;
                    if (goDoneGreen)
                    {
                        if (!level_5_Point3)
                        {
                            green.PlayTween(true);
                        }
                        else
                        {
                            ShowGameFeild();
                        }
                        goDoneGreen = false;
                    }
                    break;
            }
        });

        // Red's route: step 1 passes only with switch 1 off, step 2 needs switch 2 on and turns
        // right, and step 3 is the end of the line.
        red.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    Debug.Log("红色 level_5_Point1:" + level_5_Point1.ToString());
                    if (!level_5_Point1)
                    {
                        red.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    Debug.Log("红色 level_5_Point1:" + level_5_Point2.ToString());
                    if (level_5_Point2)
                    {
                        red.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 3:
                    Debug.Log("红色到达终点");
                    break;
                default:
                    break;
            }
        });

        red.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                red.PlayTween(true);
            }
        });

        // Green's step 1 is the light stop. Arriving under a green light fails the level whatever
        // the switch is; arriving under a red light only sets goDoneGreen and waits for the light
        // listener.
        green.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    goDoneGreen = true;
                    if (level5Light)
                    {
                        Debug.Log("绿灯情况");
                        if (!level_5_Point3)
                        {
                            Debug.Log("绿灯情况下，铁路可以通过");
                        }
                        else
                        {
                            Debug.Log("绿灯情况下，铁路无法通过");
                        }
                        ShowGameFeild();
                    }
                    else if (!level5Light)
                    {
                        Debug.Log("红灯情况,原地等待");
                    }
                    else
                    {
                        Debug.Log("绿色 错误1");
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    if (!level_5_Point2)
                    {
                        green.PlayTween(true);
                    }
                    else
                    {
                        Debug.Log("绿色 错误2");
                        ShowGameFeild();
                    }
                    break;
                // Step 3 needs switch 1 on and turns green right; the turn's AnimEnd resumes the
                // tween.
                case 3:
                    if (level_5_Point1)
                    {
                        green.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        Debug.Log("绿色 错误3");
                        ShowGameFeild();
                    }
                    break;
                case 4:
                    // Reaching step 4 ends the whole game through Game_End, not through the level
                    // tip that levels 1 to 4 use.
                    SingletonBehaviourBase<Game_End>.Instance.Open();
                    Debug.Log("绿色 到达终点");
                    break;
            }
        });

        green.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green.PlayTween(true);
            }
        });

        // Orange always turns right at step 1. When that turn ends, orange passes only with switch
        // 1 off; step 2 needs switch 2 off and step 3 needs switch 3 on.
        orange.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    orange.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    break;
                case 2:
                    if (!level_5_Point2)
                    {
                        orange.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                        Debug.Log("橙色 错误2");
                    }
                    break;
                case 3:
                    if (level_5_Point3)
                    {
                        // Orange is hidden and orange1 shown in its place. orange1 starts with a
                        // left turn and then tweens on from its AnimEnd.
                        orange.gameObject.SetActive(false);
                        orange1.gameObject.SetActive(true);
                        orange1.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    }
                    else
                    {
                        Debug.Log("橙色 错误3");
                        ShowGameFeild();
                    }
                    break;
            }
        });

        orange.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                if (!level_5_Point1)
                {
                    orange.PlayTween(true);
                }
                else
                {
                    Debug.Log("橙色 错误1");
                    ShowGameFeild();
                }
            }
        });

        orange1.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                Debug.Log("橙色到达终点");
            }
        });

        orange1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                orange1.PlayTween(true);
            }
        });

        // The switch visuals and the rail controller are reset to match the Point flags cleared
        // above.
        for (int i = 0; i < level_5_SquareTip.Length; i++)
        {
            level_5_SquareTip[i].ResetTip();
        }
        Level_5_RailCtr.Instance.ResetRail();

        // The countdown and the start delay run together. The rotation tween lasts 3.5 s, and its
        // completion hides the countdown, starts the three trains and stops every coroutine on
        // this behaviour, including the countdown.
        StartCoroutine(LoadTime());
        transform.DORotate(Vector3.zero, 3.5f, RotateMode.Fast).OnComplete(() => 
        {
            time.gameObject.SetActive(false);
            red.PlayTween(true);
            green.PlayTween(true);
            orange.PlayTween(true);
            StopAllCoroutines();
        });

        // The trains are reset in the same call, so they are back at their start before the 3.5 s
        // delay ends.
        orange.ResetTrain();
        orange1.ResetTrain();
        red.ResetTrain();
        green.ResetTrain();
        level_5_Light.ResetLight();
    }

    /// <summary>
    /// Runs orange, continued by orange1, and red, which stops at the light. The level is won when
    /// red finishes its right turn after step 3. That needs switch 1 off when the light turns green
    /// and switch 2 off at red's step 2. Orange needs switch 1 on at its step 1 and switch 2 on at
    /// its step 2.
    /// </summary>
    private void Level_4()
    {
        level3.gameObject.SetActive(false);
        Debug.Log("打开第四关");
        goDoneGreen = false;
        level_4_Point1 = false;
        level_4_Point2 = false;
        level4Light = true;
        level4.gameObject.SetActive(true);
        GameObject l_4 = levelScenes[4];
        // The children of scene 4 are in the order orange, red, orange1.
        Game_33_TweenTrain orange = l_4.transform.GetChild(0).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain red = l_4.transform.GetChild(1).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain orange1 = l_4.transform.GetChild(2).GetComponent<Game_33_TweenTrain>();

        orange.gameObject.SetActive(true);
        red.gameObject.SetActive(true);
        orange1.gameObject.SetActive(false);

        // A change to green resumes the waiting red only if switch 1 is off; otherwise the level
        // fails.
        level_4_Light.lightEvent.AddListener((LG lg) =>
        {
            PlayTips();
            if (gamePause) return;
            switch (lg)
            {
                case LG.Red:
                    level4Light = false;
                    break;
                case LG.Green:
                    level4Light = true;
                    if (goDoneGreen)
                    {
                        if (!level_4_Point1)
                        {
                            red.PlayTween(true);
                        }
                        else
                        {
                            ShowGameFeild();
                        }
                        goDoneGreen = false;
                    }
                    break;
            }
        });

        orange.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    if (level_4_Point1)
                    {
                        orange.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        Debug.Log("节点一，无法通过");
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    if (level_4_Point2)
                    {
                        // At step 2 orange hands over to orange1, which turns left and then tweens
                        // on from its AnimEnd.
                        orange.gameObject.SetActive(false);
                        orange1.gameObject.SetActive(true);
                        orange1.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    }
                    else
                    {
                        Debug.Log("节点二，无法通过");
                        ShowGameFeild();
                    }
                    break;
            }
        });

        orange.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                orange.PlayTween(true);
            }
        });

        orange1.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            Debug.Log("橙色结束");
        });

        orange1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                orange1.PlayTween(true);
            }
        });

        // Red's step 1 is the light stop and follows the rule of the other levels: a green light
        // on arrival fails the level, and a red light makes the train wait.
        red.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    goDoneGreen = true;
                    if (level4Light)
                    {
                        Debug.Log("绿灯情况");
                        if (!level_4_Point1)
                        {
                            Debug.Log("绿灯情况下，铁路可以通过");
                        }
                        else
                        {
                            Debug.Log("绿灯情况下，铁路无法通过");
                        }
                        ShowGameFeild();
                    }
                    else if (!level4Light)
                    {
                        Debug.Log("红灯情况");
                    }
                    else
                    {
                        Debug.Log("红色 错误");
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    if (!level_4_Point2)
                    {
                        red.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 3:
                    red.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    break;
            }
        });

        // Red's turn after step 3 completes the level through the level tip.
        red.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                Game_33_LevelTipCtr.Instance.Show();
            }
        });

        for (int i = 0; i < level_4_SquareTip.Length; i++)
        {
            level_4_SquareTip[i].ResetTip();
        }
        Level_4_RailCtr.Instance.ResetRail();

        // Same 3.5 s countdown and delayed start as the other levels, here starting red and
        // orange.
        StartCoroutine(LoadTime());
        transform.DORotate(Vector3.zero, 3.5f, RotateMode.Fast).OnComplete(() =>
        {
            time.gameObject.SetActive(false);
            red.PlayTween(true);
            orange.PlayTween(true);
            StopAllCoroutines();
        });

        orange.ResetTrain();
        orange1.ResetTrain();
        red.ResetTrain();
        level_4_Light.ResetLight();
    }

    /// <summary>
    /// Runs red, continued by red1, and green, continued by green1 and then green2. Red stops at
    /// the light and, on green, resumes only if switch 1 is off. Red's step 2 hands over to red1,
    /// whose turn needs switch 2 off, and red1's step 1 completes the level. Green needs switch 1
    /// on at step 1 and switch 2 on at step 3.
    /// </summary>
    private void Level_3()
    {
        level2.gameObject.SetActive(false);
        Debug.Log("打开第三关");
        goDoneGreen = false;
        level_3_Point1 = false;
        level_3_Point2 = false;
        level3Light = true;
        level3.gameObject.SetActive(true);
        GameObject l_3 = levelScenes[3];
        // The children of scene 3 are in the order red, green, green1, red1, green2.
        Game_33_TweenTrain red = l_3.transform.GetChild(0).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green = l_3.transform.GetChild(1).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green1 = l_3.transform.GetChild(2).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain red1 = l_3.transform.GetChild(3).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green2 = l_3.transform.GetChild(4).GetComponent<Game_33_TweenTrain>();

        red.gameObject.SetActive(true);
        green.gameObject.SetActive(true);
        green2.gameObject.SetActive(false);
        green1.gameObject.SetActive(false);
        red1.gameObject.SetActive(false);

        level_3_Light.lightEvent.AddListener((LG lg) =>
        {
            PlayTips();
            if (gamePause) return;
            Debug.Log($"lg:{lg}"); 
            switch (lg)
            {
                case LG.Red:
                    level3Light = false;
                    break;
                case LG.Green:
                    level3Light = true;
                    if (goDoneGreen)
                    {
                        if (!level_3_Point1)
                        {
                            // Here the waiting train resumes with a turn, not a tween; the turn's
                            // AnimEnd then continues the tween.
                            red.PlayAnim(Game_33_TweenTrain.Dir.Right);
                        }
                        else
                        {
                            ShowGameFeild();
                        }
                        goDoneGreen = false;
                    }
                    break;
            }
        });

        red.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            Debug.Log("level_3_Point1:" + level_3_Point1.ToString() + "level3Light: " + level3Light.ToString());
            switch (step)
            {
                case 1:
                    goDoneGreen = true;
                    if (level3Light)
                    {
                        Debug.Log("绿灯情况");
                        if (!level_3_Point1)
                        {
                            Debug.Log("绿灯情况下，铁路可以通过");
                        }
                        else
                        {
                            Debug.Log("绿灯情况下，铁路无法通过");
                        }
                        ShowGameFeild();
                    }
                    else if (!level3Light)
                    {
                        Debug.Log("红灯情况");
                    }
                    else
                    {
                        Debug.Log("红色 错误");
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    // Red's step 2 hands over to red1 without checking any switch.
                    red.gameObject.SetActive(false);
                    red1.gameObject.SetActive(true);
                    red1.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    break;
            }
        });

        red.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                red.PlayTween(true);
            }
        });

        red1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                // In this level switch 2 is checked when red1's turn ends, not at a tween step.
                if (!level_3_Point2)
                {
                    red1.PlayTween(true);
                }
                else
                {
                    ShowGameFeild();
                }
            }
        });

        red1.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                Game_33_LevelTipCtr.Instance.Show();
            }
        });

        green.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            Debug.Log("green:" + level_3_Point1.ToString());
            switch (step)
            {
                case 1:
                    if (level_3_Point1)
                    {
                        green.PlayTween(true);
                    }
                    else
                    {
                        Debug.Log("绿色 错误1");
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    green.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    break;
                case 3:
                    Debug.Log("第三段");
                    if (level_3_Point2)
                    {
                        green.gameObject.SetActive(false);
                        green1.gameObject.SetActive(true);
                        green1.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        Debug.Log("绿色 错误2");
                        ShowGameFeild();
                    }
                    break;
            }
        });

        green.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green.PlayTween(true);
            }
        });

        green1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green1.PlayTween(true);
                Debug.Log("绿色1 播放动画结束");
            }
        });

        // green1 hands over to green2 without any check. green2 gets no TweenEnd listener here, so
        // its arrival triggers nothing.
        green1.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green1.gameObject.SetActive(false);
                green2.gameObject.SetActive(true);
                green2.PlayAnim(Game_33_TweenTrain.Dir.Right);
                Debug.Log("绿色1 结束");
            }
        });

        green2.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green2.PlayTween(true);
            }
        });

        for (int i = 0; i < level_3_SquareTip.Length; i++)
        {
            level_3_SquareTip[i].ResetTip();
        }
        Level_3_RailCtr.Instance.ResetRail();

        StartCoroutine(LoadTime());
        transform.DORotate(Vector3.zero, 3.5f, RotateMode.Fast).OnComplete(() =>
        {
            time.gameObject.SetActive(false);
            red.PlayTween(true);
            green.PlayTween(true);
            StopAllCoroutines();
        });

        green.ResetTrain();
        red.ResetTrain();
        red1.ResetTrain();
        green1.ResetTrain();
        green2.ResetTrain();
        level_3_Light.ResetLight();
    }

    /// <summary>
    /// Level 2 uses red, green, red1 and red2; the red route is split across three segments.
    /// </summary>
    private void Level_2()
    {
        level1.gameObject.SetActive(false);
        Debug.Log("打开第二关");
        level_2_Point1 = false;
        level_2_Point2 = false;
        level2Light = true;
        goDoneGreen = false;
        level2.gameObject.SetActive(true);
        GameObject l_2 = levelScenes[2];
        // The children of scene 2 are in the order red, green, red1, red2.
        Game_33_TweenTrain red = l_2.transform.GetChild(0).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green = l_2.transform.GetChild(1).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain red1 = l_2.transform.GetChild(2).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain red2 = l_2.transform.GetChild(3).GetComponent<Game_33_TweenTrain>();

        red.gameObject.SetActive(true);
        red1.gameObject.SetActive(false);
        red2.gameObject.SetActive(false);

        // In this level green is the light-controlled train: a change to green while it waits
        // resumes it only with switch 1 off.
        level_2_Light.lightEvent.AddListener((LG lg) =>
        {
            PlayTips();
            if (gamePause) return;
            Debug.Log($"lg:{lg}");
            switch (lg)
            {
                case LG.Red:
                    level2Light = false;
                    break;
                case LG.Green:
                    level2Light = true;
                    if (goDoneGreen)
                    {
                        if (!level_2_Point1)
                        {
                            green.PlayTween(true);
                        }
                        else
                        {
                            ShowGameFeild();
                        }
                        goDoneGreen = false;
                    }
                    break;
            }
        });

        for (int i = 0; i < level_2_SquareTip.Length; i++)
        {
            level_2_SquareTip[i].ResetTip();
        }
        Level_2_RailCtr.Instance.ResetRail();

        // Green's step 1 is the light stop, step 2 needs switch 2 off, and step 3 completes the
        // level.
        green.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    goDoneGreen = true;
                    if (level2Light)
                    {
                        Debug.Log("绿灯情况");
                        if (!level_2_Point1)
                        {
                            Debug.Log("绿灯情况下，铁路可以通过");
                        }
                        else
                        {
                            Debug.Log("绿灯情况下，铁路无法通过");
                        }
                        ShowGameFeild();
                    }
                    else if (!level2Light)
                    {
                        Debug.Log("红灯情况");
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    Debug.Log("level_2_Point1: " + level_2_Point1.ToString());
                    if (!level_2_Point2)
                    {
                        green.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 3:
                    Game_33_LevelTipCtr.Instance.Show();
                    break;
            }
        });

        // Red needs switch 1 on at step 1 to turn right and switch 2 on at step 2 to hand over to
        // red1; red1 then hands over to red2 without checks.
        red.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            Debug.Log("level_2_Point1 : " + level_2_Point1.ToString());
            switch (step)
            {
                case 1:
                    if (level_2_Point1)
                    {
                        red.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    if (level_2_Point2)
                    {
                        red.gameObject.SetActive(false);
                        red1.gameObject.SetActive(true);
                        red1.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
            }
        });

        red.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                red.PlayTween(true);
            }
        });

        red1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                red1.PlayTween(true);
                Debug.Log("Red1播放完动画");
            }
        });

        red1.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                Debug.Log("Red1 Tween结束");
                red1.gameObject.SetActive(false);
                red2.gameObject.SetActive(true);
                red2.PlayAnim(Game_33_TweenTrain.Dir.Left);
            }
        });

        red2.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                red2.PlayTween(true);
            }
        });

        StartCoroutine(LoadTime());
        transform.DORotate(Vector3.zero, 3.5f, RotateMode.Fast).OnComplete(() =>
        {
            time.gameObject.SetActive(false);
            red.PlayTween(true);
            green.PlayTween(true);
            StopAllCoroutines();
        });

        green.ResetTrain();
        red1.ResetTrain();
        red2.ResetTrain();
        red.ResetTrain();
        level_2_Light.ResetLight();
    }

    /// <summary>
    /// Level 1 has no light. Orange turns right at step 1, needs switch 1 off at step 2 and switch
    /// 2 off at step 3, and then hands over to orange1, whose turn completes the level. Green needs
    /// switch 1 on at step 1 and switch 2 on at step 2, so both switches must be flipped between
    /// the two trains' arrivals.
    /// </summary>
    private void Level_1()
    {
        // Hides the tutorial tip panel's parent. Levels 2 to 5 instead hide the previous level's
        // panel.
        displayTip.parent.gameObject.SetActive(false);
        Debug.Log("打开第一关");
        level_1_Point1 = false;
        level_1_Point2 = false;
        level1.gameObject.SetActive(true);
        GameObject l_1 = levelScenes[1];
        Game_33_TweenTrain orange = l_1.transform.GetChild(0).GetComponent<Game_33_TweenTrain>();
        Game_33_TweenTrain green = l_1.transform.GetChild(1).GetComponent<Game_33_TweenTrain>();
        // The children of scene 1 are in the order orange, green, orange1.
        Game_33_TweenTrain orange1 = l_1.transform.GetChild(2).GetComponent<Game_33_TweenTrain>();

        orange1.gameObject.SetActive(false);

        for (int i = 0; i < level_1_SquareTip.Length; i++)
        {
            level_1_SquareTip[i].ResetTip();
        }
        Level_1_RailCtr.Instance.ResetRail();
        orange.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    if (!gamePause)
                        orange.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    break;
                case 2:
                    if (!level_1_Point1)
                    {
                        orange.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 3:
                    if (!level_1_Point2)
                    {
                        orange.gameObject.SetActive(false);
                        orange1.gameObject.SetActive(true);
                        orange1.PlayAnim(Game_33_TweenTrain.Dir.Right);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                    
            }
        });
        // Checks gamePause inside the condition rather than with an early return, which has the
        // same effect.
        orange.AnimEnd.AddListener((int step) =>
        {
            if (step == 1 && !gamePause)
            {
                orange.PlayTween(true);
            }
        });

        orange1.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                Game_33_LevelTipCtr.Instance.Show();
            }
        });

        green.TweenEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            switch (step)
            {
                case 1:
                    if (level_1_Point1)
                    {
                        green.PlayAnim(Game_33_TweenTrain.Dir.Left);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
                case 2:
                    if (level_1_Point2)
                    {
                        green.PlayTween(true);
                    }
                    else
                    {
                        ShowGameFeild();
                    }
                    break;
            }
        });

        green.AnimEnd.AddListener((int step) =>
        {
            if (gamePause) return;
            if (step == 1)
            {
                green.PlayTween(true);
            }
        });

        StartCoroutine(LoadTime());
        transform.DORotate(Vector3.zero, 3.5f, RotateMode.Fast).OnComplete(() =>
        {
            time.gameObject.SetActive(false);
            orange.PlayTween(true);
            green.PlayTween(true);
            StopAllCoroutines();
        });

        orange.ResetTrain();
        green.ResetTrain();
        orange1.ResetTrain();
    }

    /// <summary>
    /// Scripted tutorial. Both demo trains start at once, two coroutines toggle the light and the
    /// switch on timers, and the trains' callbacks show further tips. These callbacks do not check
    /// gamePause.
    /// </summary>
    public void Display()
    {
        Game_33_TweenTrain orange = display[0];
        orange.PlayTween(true);
        Game_33_TweenTrain red = display[1];
        red.PlayTween(true);

        // When red's turn ends, at any step, red's tween restarts and the switch hint gives way to
        // the hand, placed 50 right of and 150 below the light. The next tip appears and
        // DisplayWait2 starts for orange, passed through the string overload of StartCoroutine.
        red.AnimEnd.AddListener((int step) =>
        {
            red.PlayTween(true);
            displaySquareTip.gameObject.SetActive(false);
            hand.gameObject.SetActive(true);
            Vector3 lightPos = displayLight.GetComponent<RectTransform>().anchoredPosition3D;
            hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(lightPos.x + 50, lightPos.y - 150, 0);
            DisplayTip(0);
            StartCoroutine("DisplayWait2", orange);
        });

        red.TweenEnd.AddListener((int step) =>
        {
            if (step == 1)
            {
                red.PlayAnim(Game_33_TweenTrain.Dir.Right);
            }
        });

        // Orange has no step 1 handler, so after its first segment nothing moves it until
        // DisplayWait2 calls PlayTween. At step 2 it turns and the tip with icon 2 is shown.
        orange.TweenEnd.AddListener((int step) =>
        {
            if (step == 2)
            {
                orange.PlayAnim(Game_33_TweenTrain.Dir.Right);
                DisplayTip(2);
            }
        });

        // Orange's turn ends the tutorial: currentLevel is set to 1 before the level tip is shown.
        orange.AnimEnd.AddListener((int step) =>
        {
            Game_33_LevelTipCtr.Instance.currentLevel = 1;
            Game_33_LevelTipCtr.Instance.Show();
        });

        // Shows the first tip and then starts the timed light and switch demonstration.
        DisplayTip(0);
        StartCoroutine("DisplayWait");
    }

    /// <summary>
    /// Shows only the digit child whose position equals the number, so the digits must be ordered
    /// from 0 upward under time's child 0. ShowTime(3) activates child 3.
    /// </summary>
    private void ShowTime(int index)
    {
        Transform digits = time.GetChild(0);
        for (int i = 0; i < digits.childCount; i++)
        {
            if (index == i)
            {
                digits.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                digits.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Timeline from Display's start: at 2.5 s the light toggles and the hand hides. At 5 s the
    /// second tip and the switch hint appear, with the hand 150 below the hint. At 7.5 s the switch
    /// toggles and the rail controller gets true.
    /// </summary>
    IEnumerator DisplayWait()
    {
        yield return new WaitForSeconds(2.5f);
        displayLight.ChangeLight();
        hand.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.5f);
        DisplayTip(1);
        displaySquareTip.gameObject.SetActive(true);
        Vector3 pos = displaySquareTip.GetComponent<RectTransform>().anchoredPosition3D;
        hand.gameObject.SetActive(true);
        hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, pos.y - 150, 0);
        yield return new WaitForSeconds(2.5f);
        displaySquareTip.ChangeTip();
        Display_RailCtr.Instance.Button1(true);
        hand.gameObject.SetActive(false);
    }

    /// <summary>
    /// Started when the red tutorial train ends its turn. After 2.5 s the rail controller gets
    /// false and the light toggles again; after another 2.5 s the waiting orange train resumes.
    /// </summary>
    IEnumerator DisplayWait2(Game_33_TweenTrain train)
    {
        yield return new WaitForSeconds(2.5f);
        Display_RailCtr.Instance.Button1(false);
        displayLight.ChangeLight();
        yield return new WaitForSeconds(2.5f);
        train.PlayTween(true);
        hand.gameObject.SetActive(false);
    }

    /// <summary>
    /// The text comes from saveIndex; index only picks the icon. If the calls arrive as 0, 1, 0, 2,
    /// the third call shows tipsStr[2] with icon child 1.
    /// </summary>
    public void DisplayTip(int index)
    {
        // Snaps the panel below view first, so every tip slides up from the same place.
        ResetDisplay();
        RectTransform recttransform = displayTip.GetComponent<RectTransform>();
        recttransform.GetChild(0).GetComponent<TextMeshProUGUI>().text = tipsStr[saveIndex];
        // Slides up to y 147.5 over 0.35 s.
        recttransform.DOAnchorPos3DY(147.5f, 0.35f).SetEase(Ease.Linear);

        // Child 0 holds the text, so the icons start at child 1 and index 0 maps to child 1.
        int iconChild = index + 1;
        for (int i = 1; i < recttransform.childCount; i++)
        {
            if ( iconChild == i)
            {
                recttransform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                recttransform.GetChild(i).gameObject.SetActive(false);
            }
        }
        saveIndex++;
    }

    /// <summary>
    /// Slides the tip panel back to the hidden y of -200 over 0.1 s.
    /// </summary>
    void Hide()
    {
        displayTip.GetComponent<RectTransform>().DOAnchorPos3DY(-200, 0.1f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Moves the tip panel to y -200 at once and keeps its x and z.
    /// </summary>
    void ResetDisplay()
    {
        RectTransform recttransform = displayTip.GetComponent<RectTransform>();
        recttransform.anchoredPosition3D = new Vector3(recttransform.anchoredPosition.x, -200, recttransform.anchoredPosition3D.z);
    }
}
