/*
 * Drives the space station game's page flow and its booster launches. FlowPathFun steps a stored
 * index through intro, start, a 30 second flight, theory and victory pages, and the buttons wired
 * in Start advance it. During flight, LaunchBoosterPack flies a booster icon to the craft's screen
 * position, then boosts the craft through TianGongHaoMgr. Fail_Fun stops the countdown, resets
 * boosters and craft, and shows GameFail, whose button restarts the flight step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using Supyrb; 
using UnityEngine.Events;
public class TiangongSpaceStationMgr : MonoBehaviour
{
    public static TiangongSpaceStationMgr instance { get; private set;}
    /// <summary>
    /// Index is the next step to show. FlowPathFun(-1) uses it and then increments it.
    /// </summary>
    int Index = 0;
    Canvas canvas;
    /// <summary> 助推器 </summary>
    public Transform BoosterPack;
    /// <summary> 助推器上一次的位置 </summary>
    public Vector2 OldBoosterPack;
    /// <summary>助推器动画 </summary>
    private Tweener BoosterPack_tweener;
    /// <summary> 是否发射了助推器</summary>
    public bool isLaunchBoosterPack;
    /// <summary> 助推器到了几段 </summary>
    public int BoosterPack_Value = 0;
    public Transform[] BoosterPacks;
    public TextMeshProUGUI CountDown;
    public int TotalTime = 30;
    public Coroutine _CountDownFun;
    public void Awake()
    {
        instance = this;
        canvas = GetComponent<Canvas>();
        isLaunchBoosterPack = true;
    }
    // Start is called before the first frame update
    public void Start()
    {
        // With Index 0 this shows page_1_Interact and leaves Index at 1.
        FlowPathFun(-1);
        TransformHelper.RenvaDexButtonFindChild(transform, "InteractiveEndTryAgain").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);  
            SingletonMono<GameMain>.Instance.ReTry();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "ReturnHomePage").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            SingletonMono<GameMain>.Instance.BackHome();
        });
        // Trace: this button at Index 1 runs case 1 (Index becomes 2), page_2_OpenGame runs case 2
        // (flight), the countdown runs case 3, and page_Theory_But runs case 4.
        TransformHelper.RenvaDexButtonFindChild(transform, "page_1_InteractExit").onClick.AddListener(() =>
        {
            FlowPathFun(-1);
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "page_2_OpenGame").onClick.AddListener(() =>
        {
            FlowPathFun(-1);
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "GameFail_But").onClick.AddListener(() =>
        {
            // Passes 2 explicitly, so the flight restarts whatever Index held, and Index then
            // becomes 3.
            TransformHelper.RenvaDexShowHideFindChild(transform, "GameFail").Hide();
            FlowPathFun(2);
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "page_Theory_But").onClick.AddListener(() =>
        {
            FlowPathFun(-1);
        });
        // Assigning to a Vector2 drops z, and later resets write z back as 0.
        OldBoosterPack = BoosterPack.localPosition;
    }

    // Update is called once per frame
    public void Update()
    {
     
    }

    public void FixedUpdate()
    {
     
    }

    public void OnDisable()
    {

    }

    public void OnDestroy()
    {

 
    }
    public void FlowPathFun(int index = -1)
    {
        // A negative index continues from the stored Index, while zero or more jumps to that step.
        if(index>-1)
       {
            Index = index;
        }
        switch (Index)
        {
            case 0:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").ShowContinue();
                break;
            case 1:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").HideContinue();
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_OpenGame").ShowContinue();
                break;
            // Reopens the launch gate, resets the clock and stops any running countdown before
            // starting a new one. Its callback then advances to case 3. For example, 0 and 30
            // display as "00:30".
            case 2:
                isLaunchBoosterPack = true;
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_OpenGame").HideContinue();
                Debug.Log("飞行面板");
                TotalTime = 30;
                CountDown.text = string.Format("{0:D2}:{1:D2}", 0, TotalTime);
                StopAllCoroutines();
                StartCoroutine(CountDownFun(()=> {
                 FlowPathFun(-1);
                }));
                TianGongHaoMgr.Instance.OpenTianGongHao();
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").HideContinue();
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_Game").ShowContinue();
                break;
            case 3:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_Game").HideContinue();
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_Theory").ShowContinue();
                break;
            case 4:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_Theory").HideContinue();
                TransformHelper.RenvaDexShowHideFindChild(transform, "GameVictory").ShowContinue();
                break;                
        }
       
        // Index grows even past 4, where no case matches and the call only increments it.
        Index++;
    }
    /// <summary>
    /// Each run shows the time, waits one second, decrements, and starts a fresh coroutine. From 30
    /// it shows 30 down to 0 and invokes the action after about 31 seconds.
    /// </summary>
    System.Collections.IEnumerator CountDownFun(UnityAction unityAction)
    {
        if (TotalTime>=0)
        {
            CountDown.text = string.Format("{0:D2}:{1:D2}", "00", TotalTime.ToString("D2"));
            yield return new WaitForSeconds(1);
            TotalTime--;
            StartCoroutine(CountDownFun(unityAction));
        }
        else
        {
            unityAction?.Invoke();
        }

    }
    /// <summary> 助推器运行 </summary>
    public void LaunchBoosterPack()
    {
        // Only one booster flight runs at a time, and the gate reopens in the tween's OnComplete.
        if (!isLaunchBoosterPack)
        {
            return;
        }
        isLaunchBoosterPack = false;
        // Incrementing first means the first launch shows stage 1. With four stages, stage 3 also
        // shows BoosterPacksBut_Imgae. The fourth launch returns here with the gate still closed
        // until case 2 runs again.
        BoosterPack_Value++;
        for (int i = 0; i < BoosterPacks.Length; i++)
        {
            if (BoosterPack_Value == i)
            {
                BoosterPacks[i].gameObject.SetActive(true);
            }
            else
            {
                BoosterPacks[i].gameObject.SetActive(false);
            }
        }
        if (BoosterPack_Value == BoosterPacks.Length - 1)
        {
            TransformHelper.RenvaDexFindChild(this.transform, "BoosterPacksBut_Imgae").gameObject.SetActive(true);
        }

        if (BoosterPack_Value>= BoosterPacks.Length)
        {
            BoosterPacks[BoosterPacks.Length-1].gameObject.SetActive(true);
            return;
        }
        // Converts the craft's world position into a point on this canvas as the icon's target.
        Vector2 WorldToUIPoint = (Vector2)TransformHelper.WorldPointToUIPoint(TianGongHaoMgr.Instance.transform, canvas, Camera.main);
        BoosterPack.gameObject.SetActive(true);
        BoosterPack.localPosition = OldBoosterPack;
        if (BoosterPack_tweener != null)
        {
            // Kills the earlier tween without completing it, so that tween's OnComplete does not
            // fire.
            TweenExtensions.Kill(BoosterPack_tweener, false);
        }
        BoosterPack_tweener = BoosterPack.DOMove(WorldToUIPoint, 1f).OnComplete(
            ()=>{
                // Plays JiaSuAudio for 0.5 seconds, reopens the gate, resets the icon, and then
                // boosts the craft.
                TransformHelper.RenvaDexFindChild<AudioPlayer>(this.transform, "JiaSuAudio").Play();
                 GameUtility.SetDelay<TiangongSpaceStationMgr>(this, 0.5f, () =>
                    {
                    TransformHelper.RenvaDexFindChild<AudioPlayer>(this.transform, "JiaSuAudio").Stop();
                 });
                isLaunchBoosterPack = true;
                BoosterPack.gameObject.SetActive(false);
                BoosterPack.localPosition = OldBoosterPack;
                TianGongHaoMgr.Instance.UpLoading_Fun();
            }
            );


    }
    public void Fail_Fun()
    {
        // Stops the countdown, so the theory page is not reached by the timer.
        StopAllCoroutines();
        BoosterPack_Value = 0;
        BoosterPacks[0].gameObject.SetActive(true);
        for (int i = 1; i < BoosterPacks.Length; i++)
        {
          BoosterPacks[i].gameObject.SetActive(false);
        }
        // isOpen goes false before Shut, which resets the craft's pose and stops its own 30 second
        // timer.
        TianGongHaoMgr.Instance.isOpen = false;
        TianGongHaoMgr.Instance.Shut();
        TianGongHaoMgr.Instance.TianGongHao_Anim.SetBool("Open", false);
        TransformHelper.RenvaDexShowHideFindChild(transform, "GameFail").ShowContinue();
    }
}
