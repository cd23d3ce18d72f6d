/*
 * Runs the ski training flow and score. Index steps through an intro page, a preparation page that
 * launches the player, and a victory page, and each FlowPathFun call advances it by one. Start
 * shows the first page, wires the retry, home and intro-exit buttons, and adds a click sound.
 * Grade is the shared score that coins add to.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkiTrainingMachineMgr : MonoBehaviour
{
    int Index;

    public static SkiTrainingMachineMgr Instance{get;private set; }
    float _Grade;
    /// <summary>
    /// Setting Grade shows the change and the new total. Going from 10 to 15 shows "+5分", then
    /// "15分", and updates the end-panel sentence.
    /// </summary>
    public float Grade { 
        get { return _Grade; }
        set {
            transform.RenvaDexTextMeshProFindChild("JiaFen").text = "+"+(value-_Grade).ToString()+"分";
            _Grade = value;
            transform.RenvaDexTextMeshProFindChild("Grade").text = _Grade.ToString()+"分";
            transform.RenvaDexTextMeshProFindChild("JieShuMianBan_Text").text = "一共获得了"+ _Grade.ToString()+"分";
        }  
    }

    public void Awake()
    {
        Instance = this;
    }
    private Animator PrepareAnim;
    private Animator PlayerRoute;
    // Use this for initialization
    public void Start()
    {
        // Looked up by child name, so the names must match the hierarchy.
        PrepareAnim = TransformHelper.RenvaDexFindChild<Animator>(transform, "PrepareAnim");
        PlayerRoute = TransformHelper.RenvaDexFindChild<Animator>(transform, "PlayerRoute");
        // This first call shows page_1_Interact and leaves Index at 1.
        FlowPathFun();
        transform.RenvaDexButtonFindChild("InteractiveEndTryAgain").onClick.AddListener(()=> 
        {
            // Dispatches true before leaving, while the victory step dispatches false.
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            SingletonMono<GameMain>.Instance.ReTry();
        });
        transform.RenvaDexButtonFindChild("ReturnHomePage").onClick.AddListener(() =>
        {
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            SingletonMono<GameMain>.Instance.BackHome();
        });

        transform.RenvaDexShowHideFindChild("page_2_HuoXue").OnShowBegion(()=> 
        {
            PrepareAnim.SetBool("Open",true);
        });
        // Leaving the intro runs step 1.
        transform.RenvaDexButtonFindChild("page_1_InteractExit").onClick.AddListener(()=> 
        {
            transform.RenvaDexShowHideFindChild("page_1_Interact").Hide();
            FlowPathFun();
        });

        AudioPlayer buttonAudio = TransformHelper.RenvaDexFindChild<AudioPlayer>(transform, "buttonAudio");
        
        // Each button found here gets the click sound. Buttons under objects inactive at Start are
        // skipped by the default lookup and get none.
        foreach (var item in transform.GetComponentsInChildren<Button>())
        {
            item.onClick.AddListener(()=> 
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
    // Update is called once per frame
    public void Update()
    {

    }
    public void FixedUpdate()
    {

    }

    public void OnDestroy()
    {
    }

    /// <summary>
    /// Index is incremented after the switch, so callbacks scheduled here run with the next step
    /// already selected.
    /// </summary>
    public void FlowPathFun()
    {
        switch (Index)
        {
            case 0:
                transform.RenvaDexShowHideFindChild("page_1_Interact").Show();
                break;
            case 1:
                transform.RenvaDexShowHideFindChild("page_2_HuoXue").Show();
                // After 6 seconds the route animation is switched on for 1 second, the progress
                // display shows, and the player starts moving. The player's arrival calls
                // FlowPathFun again, which by then runs step 2.
                GameUtility.SetDelay<SkiTrainingMachineMgr>(this, 6, () =>
                {
                    PlayerRoute.SetBool("Open",true);
                    transform.RenvaDexShowHideFindChild("LuXianJingDu").Show();
                    GameUtility.SetDelay<SkiTrainingMachineMgr>(this, 1, () =>
                    {
                        PlayerRoute.SetBool("Open", false);
                    });
                    PrepareAnim.SetBool("Open",false);
                    AR_21_Player.Instance.OpenMove(FlowPathFun);
                }); 
                break;
            case 2:
                Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
                transform.RenvaDexShowHideFindChild("GameVictory").Show();
                break;
            // Calls from Index 3 onward do nothing but keep counting.
            default:
                break;
        }
        Index++;
    }
}
