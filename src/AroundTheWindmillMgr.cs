/*
 * Runs the windmill lesson as a numbered sequence of UI steps plus a hold-to-blow wind meter.
 * FlowPathFun shows the panels for the current Index and then advances it. Start calls it once,
 * the buttons wired in Start call it again, and SmallMapMgr makes the final call once every map
 * node is watered, so steps only move forward. Each frame, Update feeds ChuiFengUpdate, which
 * moves ChuiFengTime up or down according to the flag set through SetIsChuiFeng and drives audio,
 * bars, particles and the FengCheMgr animation from it. IsRepair, set at step 7, switches the
 * meter from free spinning to a watering window, and IsOutOfOrder freezes the meter.
 */
using DG.Tweening;
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenvaDex.Game;
/// <summary>
/// 风车旋转
/// </summary>
public class AroundTheWindmillMgr:MonoBehaviour
{
    /// <summary>
    /// Set in Awake; SmallMapMgr reaches this object through it to trigger the last step.
    /// </summary>
    public static AroundTheWindmillMgr instance { get; private set; }
    //流程
    private int Index = 0;
    //是否是修复状态
    private bool IsRepair;
    //超出范围
    private bool IsOutOfOrder;
    //小地图节点
    public SmallMapMgr smallMapMgr;
    //微风音效
    private AudioPlayer windAudio;
    //流水声
    private AudioPlayer flowAudio;
    //草地变化
    public ShowHide TuDiBianHua;
    //是否吹风
    private bool isChuiFeng;
    //吹风时间
    public float ChuiFengTime;
    //风力图片
    public Image FengLiQuan_Image;
    //风力条
    public RectTransform FengLiTiao_Rect;
    //水流特效
    public ParticleSystem[] particleSystems;
    /// <summary>
    /// Finds smallMapMgr among the children in Awake, replacing any inspector value, so it is ready
    /// before ChuiFengUpdate first runs.
    /// </summary>
    public void Awake()
    {
        instance = this;
        smallMapMgr = GetComponentInChildren<SmallMapMgr>();
    }
    public void Start()
    {
        // Both players must be found before ChiFengStart, which sets their volumes to zero.
        windAudio = transform.RenvaDexFindChild<AudioPlayer>("windAudio");
        flowAudio = transform.RenvaDexFindChild<AudioPlayer>("flowAudio");
        // Runs step 0 (page_1_Interact) and then empties the meter; Index is 1 when Start ends.
        FlowPathFun();
        ChiFengStart();

        #region 失败
        // The failure panel buttons dispatch TitlePadSignal true before retrying or going home,
        // and they leave Index untouched.
        transform.RenvaDexButtonFindChild("InteractiveEndTryAgain").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        transform.RenvaDexButtonFindChild("ReturnHomePage").onClick.AddListener(() =>
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });
        #endregion
        /*1、交互时弹出“教学2【点击翻到练习手册的提示文案】”页面-关闭教学2后即可点击课本（P18-P20）。*/
        transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("page_1_Interact").HideContinue();
            FlowPathFun();
        });
        /*2.P20交互流程3时弹出“文本框10【也没有风车】”。*/
        transform.RenvaDexButtonFindChild("TiShi_1_Exit").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("TiShi_1").HideContinue();
            FlowPathFun();
        });
        /*3、关闭“文本框10【也没有风车】”时自动触发“能量条手势动画”（手势位置在长按圆形图标与屏幕中文本框13中间）（P21）。点击能量条注意手势消失，能量条上移（能量条过了“新农入村建设风车进补”那一行蓝色分割线，尽量靠近“AI发电风车助力巡百岁”），同时P22浇水进度条逐渐上涨。*/
        transform.RenvaDexButtonFindChild("WindPowerBut").onClick.AddListener(() =>
        {
            // Listeners are removed on the first click so this step advances only once; when step
            // 9 shows WindPowerBut again, clicking it no longer calls FlowPathFun.
            transform.RenvaDexButtonFindChild("WindPowerBut").onClick.RemoveAllListeners();
            transform.RenvaDexShowHideFindChild("WindPowerBut").HideContinue();
            FlowPathFun();
        });
        /*5.成功暂停触发P23【文本框14】注意风车的状态，要将能量条长按到图中所示与风车边缘接近或重合。】 当风车上的圆点接近或接触到圆环边缘时，播放"风车1-径向流动"动效OK。*/
        transform.RenvaDexButtonFindChild("TiShi_2_Exit").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("TiShi_2").HideContinue();
            FlowPathFun();
        });
        /*风车注意事项交互（第一排手势做提示）------------------------------*/
        /*旋绕俩下*/
        transform.RenvaDexButtonFindChild("ChiLun_1").onClick.AddListener(() =>
        {
            // Only ChiLun_1 has a listener here; disabling all three gear buttons ends the check
            // after one click, which runs step 5 (TiShi_3).
            transform.RenvaDexButtonFindChild("ChiLun_1").interactable = false;
            transform.RenvaDexButtonFindChild("ChiLun_2").interactable = false;
            transform.RenvaDexButtonFindChild("ChiLun_3").interactable = false;
            transform.RenvaDexShowHideFindChild("ChiLunJianCha").HideContinue();
            FlowPathFun();
        });

        transform.RenvaDexButtonFindChild("FixTheWindmillBut").onClick.AddListener(() =>
        {
            // Swaps the gear objects under the FengCheMgr object. The exit listener is added
            // inside this click, so the fix plane's exit runs step 7 only after the fix button was
            // pressed.
            FengCheMgr.Instance.transform.RenvaDexFindChild("new gear").gameObject.SetActive(true);
            FengCheMgr.Instance.transform.RenvaDexFindChild("Broken gear").gameObject.SetActive(false);
            transform.RenvaDexShowHideFindChild("ChiLunSuiHuai").HideContinue();
            transform.RenvaDexShowHideFindChild("FixTheWindmillBut").HideContinue();
            transform.RenvaDexShowHideFindChild("FixTheWindmillPlane").ShowContinue();
            transform.RenvaDexButtonFindChild("FixTheWindmillPlane_Exit").onClick.AddListener(() =>
            {
                FlowPathFun();
                transform.RenvaDexShowHideFindChild("FixTheWindmillPlane").HideContinue();
            });
        });
        transform.RenvaDexButtonFindChild("TiShi_3_Exit").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("TiShi_3").HideContinue();
            FlowPathFun();
        });
        transform.RenvaDexButtonFindChild("TiShi_4_Exit").onClick.AddListener(() =>
        {
            transform.RenvaDexShowHideFindChild("TiShi_4").HideContinue();
            FlowPathFun();
        });
        // Runs step 9, which reopens the map, the wind button and the wind panel for the watering
        // run.
        transform.RenvaDexButtonFindChild("SucceedPlane_Exit").onClick.AddListener(() =>
        {
            FlowPathFun();
        });
    }
    // 当对象被启用时执行
    public void OnEnable()
    {
    }
    // 当对象被禁用时执行
    public void OnDisable()
    {
    }
    public void Update()
    {
        // Once IsOutOfOrder is set, by overshooting the meter or by the victory step, the meter
        // stops changing; only ChiFengStart clears it.
        if (IsOutOfOrder) return;
        ChuiFengUpdate();
    }
    public void FixedUpdate()
    {
    }
    // 当对象被销毁时执行
    public void OnDestroy()
    {

    }
    /// <summary>
    /// 流程框架
    /// </summary>
    public void FlowPathFun()
    {
        // Clicks map to steps as follows: page_1 exit runs 1, TiShi_1 exit runs 2, WindPowerBut
        // runs 3, TiShi_2 exit runs 4, ChiLun_1 runs 5, TiShi_3 exit runs 6, the fix plane exit
        // runs 7, TiShi_4 exit runs 8, SucceedPlane exit runs 9, and SmallMapMgr runs 10. Index++
        // follows the switch, so a call with Index above 10 only increments it.
        switch (Index)
        {
            case 0://交互时弹出“教学2【点击翻到练习手册的提示文案】”页面-关闭教学2后即可点击课本（P18-P20）。 
                transform.RenvaDexShowHideFindChild("page_1_Interact").ShowImmediately();
                break;
            case 1:
                transform.RenvaDexShowHideFindChild("page_2").ShowContinue();
                transform.RenvaDexShowHideFindChild("TiShi").Show();
                transform.RenvaDexShowHideFindChild("TiShi_1").Show();
                break;
            case 2:
                transform.RenvaDexShowHideFindChild("WindPowerBut").ShowContinue();
                break;
            case 3:
                transform.RenvaDexShowHideFindChild("TiShi_2").Show();
                break;
            case 4:
                transform.RenvaDexShowHideFindChild("FixTheWindmill").Show();
                transform.RenvaDexShowHideFindChild("ChiLunJianCha").Show();
                transform.RenvaDexShowHideFindChild("ChiLun_1").ShowContinue();
                transform.RenvaDexShowHideFindChild("ChiLun_2").ShowContinue();
                transform.RenvaDexShowHideFindChild("ChiLun_3").ShowContinue();
                break;
            case 5:
                transform.RenvaDexShowHideFindChild("TiShi_3").Show();
                break;
            case 6:
                // Empties the meter before the broken gear appears, so spin built up in earlier
                // steps does not carry into the repair.
                ChiFengStart();
                transform.RenvaDexShowHideFindChild("ChiLunSuiHuai").ShowContinue();
                transform.RenvaDexShowHideFindChild("FixTheWindmillBut").ShowContinue();
                break;
            case 7:
                transform.RenvaDexShowHideFindChild("TiShi_4").Show();
                // From here on, ChuiFengUpdate uses the watering window instead of the free "Take
                // 002" spin.
                IsRepair = true;
                break;
            case 8:
                transform.RenvaDexShowHideFindChild("SucceedPlane").Show();
                break;
            case 9:
                transform.RenvaDexShowHideFindChild("SmallMapMgr").ShowContinue();
                transform.RenvaDexShowHideFindChild("WindPowerBut").ShowContinue();
                transform.RenvaDexShowHideFindChild("WindPowerPlane").ShowContinue();
                transform.RenvaDexShowHideFindChild("SmallMapMgr").ShowContinue();
                break;
            case 10://灌溉完点击全不淋死之后
                Signals.Get<TitlePadSignal>().Dispatch(false);
                // Freezes the meter and dispatches TitlePadSignal false before showing the victory
                // panel.
                IsOutOfOrder = true;
                transform.RenvaDexShowHideFindChild("GameVictory").ShowContinue();
                break;
        }
        Index++;
    }
    /// <summary>
    /// Only this method writes isChuiFeng, so it decides whether the meter rises or falls.
    /// </summary>
    public void SetIsChuiFeng(bool ischufeng)
    {
        isChuiFeng = ischufeng;
    }
    public void ChiFengStart()
    {
        // Resets the land change and ShuiQi, fetches the meter image and bar again by name,
        // unfreezes the meter and zeroes it together with both volumes.
        TuDiBianHua.HideImmediately();
        transform.RenvaDexFindChild("ShuiQi").gameObject.SetActive(false);
        FengLiQuan_Image = transform.RenvaDexImageFindChild("FengLiQuan");
        FengLiTiao_Rect = transform.RenvaDexFindChild("FengLiTiao").GetComponent<RectTransform>();
        IsOutOfOrder = false;
        ChuiFengTime = 0;
        FengLiQuan_Image.fillAmount = ChuiFengTime;
        // The bar height is 30 + 652 × t: 30 when empty, 356 at 0.5 and 682 when full.
        FengLiTiao_Rect.sizeDelta = new Vector2(FengLiTiao_Rect.sizeDelta.x, 30 + 652 * ChuiFengTime);
        flowAudio.SetVolume(0);
        windAudio.SetVolume(0);
    }
    public void SetFengCheSpeed(float Speed)
    {

    }
    public void ChuiFengUpdate()
    {
        if (isChuiFeng)
        {
            // The meter rises 0.1 per second while blowing and falls 0.05 per second otherwise. A
            // hold takes it from 0 to 1 in 10 s, and from empty to 0.65 in 6.5 s; released from
            // full it drains in 20 s.
            ChuiFengTime = Mathf.Clamp(ChuiFengTime += 0.1f * Time.deltaTime, 0f, 1f);
        }
        else
        {
            ChuiFengTime = Mathf.Clamp(ChuiFengTime -= 0.05f * Time.deltaTime, 0f, 1f);
        }
        //音量
        windAudio.SetVolume(ChuiFengTime / 0.14999999f);
        //进度条
        FengLiQuan_Image.fillAmount = ChuiFengTime;
        //风力条
        FengLiTiao_Rect.sizeDelta = new Vector2(FengLiTiao_Rect.sizeDelta.x, 30 + 652 * ChuiFengTime);
        if (!IsRepair)
        {
            // Before the repair, the speed passed is t − 0.15 and goes negative below 0.15;
            // FengCheMgr triples it, so t = 0.35 gives 0.2 and then 0.6. The early return keeps
            // the watering branches from running before repair.
            FengCheMgr.Instance.SetAnimator("Take 002", ChuiFengTime - 0.14999999f);
            return;
        }

        // Watering is on only strictly between the constants. At t = 0.4 the flow volume is (0.25
        // / 0.5) × 0.5 = 0.25 and the particle alpha is 0.25 × 2 = 0.5; alpha nears 1 as t nears
        // 0.65.
        if (ChuiFengTime > 0.14999999f && ChuiFengTime < 0.65000004f)
        {
            TuDiBianHua.ShowContinue();
            flowAudio.SetVolume((ChuiFengTime - 0.14999999f) / 0.50000006f * 0.5f);
            smallMapMgr.isWatering = true;
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].startColor = new Color(particleSystems[i].startColor.r, particleSystems[i].startColor.g, particleSystems[i].startColor.b, (ChuiFengTime - 0.14999999f) * 2);
            }
            FengCheMgr.Instance.SetAnimator("Take 001", ChuiFengTime - 0.14999999f);
        }
        // Overshooting stops the water and resets the map through Initialize, so watered nodes are
        // lost. It then shows ShuiQi and the failure panel and freezes the meter.
        if (ChuiFengTime > 0.65000004f)
        {
            flowAudio.SetVolume(0);
            smallMapMgr.isWatering = false;
            smallMapMgr.Initialize();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].startColor = new Color(particleSystems[i].startColor.r, particleSystems[i].startColor.g, particleSystems[i].startColor.b, 0);
            }
            FengCheMgr.Instance.SetAnimator("Take 001", 0);
            transform.RenvaDexFindChild("ShuiQi").gameObject.SetActive(true);
            IsOutOfOrder = true;
            transform.RenvaDexShowHideFindChild("FailurePlane").Show();
        }
        // Falling below the window pauses watering, but SmallMapMgr keeps its elapsed time, so
        // progress resumes on re-entry. At exactly either constant no branch runs and the previous
        // frame's state stays.
        if (ChuiFengTime < 0.14999999f)
        {
            flowAudio.SetVolume(0);
            smallMapMgr.isWatering = false;
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].startColor = new Color(particleSystems[i].startColor.r, particleSystems[i].startColor.g, particleSystems[i].startColor.b, 0);
            }
            FengCheMgr.Instance.SetAnimator("Take 001", 0);
        }
    }
}
