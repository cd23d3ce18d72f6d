/*
 * Runs the topic flow of the rotating earth scene as a singleton. ZuanJing and DiZhen each open
 * one topic, log it in openedTopics, and freeze the model's rotation. BackMainPage restores the
 * main view and reveals Next once both topics were opened. Next hides the topic objects and
 * enables drag, whose spread gesture calls OpenEarth. OpenEarth then plays a timed animation and
 * point sequence. Each frame, Update pins the zoom marker to hotPoint's screen position.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZENRARO;
using UnityEngine.UI;

public class AR_28_Controller : SingletonBehaviourBase<AR_28_Controller>
{
    /// <summary>
    /// 背景点击声音
    /// </summary>
    public AudioPlayer ap1;
    /// <summary>
    /// UI点击声音
    /// </summary>
    public AudioPlayer ap2;

    public Camera _camera;

    public Button back;
    public Button next;

    public GameObject zoom;
    public Transform hotPoint;
    public GameObject fangzi;
    public GameObject dizhen;
    public GameObject drag;
    public GameObject radius;

    public GameObject earthLeft;
    public GameObject earthRight;

    Animator animator;


   protected override void Awake()
    {
        base.Awake();
        // This replaces the list from the field initializer, so the topic count starts at zero on
        // each load.
        openedTopics = new List<string>();
        next.gameObject.SetActive(false);
        drag.gameObject.SetActive(false);
        back.gameObject.SetActive(false);

        back.onClick.AddListener(BackMainPage);
        next.onClick.AddListener(Next);

        radius.gameObject.SetActive(true);
    }

    public void PlayClick()
    {
        ap1.audioKey = "点击";
        ap1.Play();
    }

    private void Start()
    { 
        AR_28_ZuanJing.Instance.OpenClick();
        // Needs ZENRARO_RotateModel's first child to hold an Animator; OpenEarth plays its
        // states.
        animator = ZENRARO_RotateModel.Instance.transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    public void BackMainPage()
    {
        PlayClick();
        fangzi.gameObject.SetActive(true);
        zoom.gameObject.SetActive(true);
        dizhen.gameObject.SetActive(true);
        AR_28_Radius.Instance.Close();
        AR_28_Pop1.Instance.HidePop();
        ZENRARO_RotateModel.Instance.OpenRotate(); 
        earthRight.SetActive(true);
        AR_28_DiZhen.Instance.OpenClick();
        // Turns the model back to a yaw of -70 over 0.35 seconds, after CloseRotate froze it.
        ZENRARO_RotateModel.Instance.transform.DORotate(new Vector3(0, -70, 0), 0.35f).SetEase(Ease.Linear);
        // openedTopics gets one entry per topic and no repeats, so 2 means drilling and
        // earthquake were both opened.
        if (openedTopics.Count == 2)
        {
            next.gameObject.SetActive(true);
        }  
    }

    /// <summary>
    /// Leaves the main page for the drag view. It turns the model to -90 and widens the field of
    /// view to 60 after the topic views narrowed it to 58.
    /// </summary>
    private void Next()
    {
        PlayClick();
        zoom.gameObject.SetActive(false);
        ZENRARO_RotateModel.Instance.CloseRotate();
        fangzi.gameObject.SetActive(false);
        dizhen.gameObject.SetActive(false);
        drag.gameObject.SetActive(true);
        ZENRARO_RotateModel.Instance.transform.DORotate(new Vector3(0, -90, 0), 0.35f).SetEase(Ease.Linear);
        _camera.DOFieldOfView(60, 0.3f).SetEase(Ease.Linear);
        next.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开场地球展示
    /// </summary>
    public void OpenEarth()
    {
        animator.Play("EarthAnim");
        // The coroutine is started by its name string, so this text must match WaitForAnim
        // exactly.
        StartCoroutine("WaitForAnim");
    }

    /// <summary>
    /// Timeline from the call: EarthAnim at 0 s, ShowPos at 2 s, ShowPoint at 4 s, HidePoint with
    /// PoniterAnim at 7 s, ShowPoint1 at 8.5 s.
    /// </summary>
    IEnumerator WaitForAnim()
    {
        yield return new WaitForSeconds(2);
        animator.Play("ShowPos");
        yield return new WaitForSeconds(2);
        AR_28_EarthPoint.Instance.ShowPoint();
        yield return new WaitForSeconds(3);
        AR_28_EarthPoint.Instance.HidePoint();
        animator.Play("PoniterAnim");
        yield return new WaitForSeconds(1.5f);
        AR_28_EarthPoint.Instance.ShowPoint1();
    }

    private void Update()
    {
        // WorldToScreenPoint returns pixel coordinates, so the zoom marker follows hotPoint on
        // screen as the model turns.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(hotPoint.position);
        zoom.transform.position = screenPos;
    }
   
    /// <summary>
    /// The topics opened, "ZuanJing" and "Dizhen", checked only by their count.
    /// </summary>
    List<string> openedTopics = new List<string>();
    public void ZuanJing()
    {
        // The Contains check keeps repeat visits from adding a second entry.
        if (!openedTopics.Contains("ZuanJing"))
        {
            openedTopics.Add("ZuanJing");
        }

        zoom.gameObject.SetActive(false);
        dizhen.gameObject.SetActive(false);
        back.gameObject.SetActive(true);

        AR_28_Radius.Instance.OpenPge(0);

        _camera.DOFieldOfView(58, 0.3f).SetEase(Ease.Linear);
        ZENRARO_RotateModel.Instance.CloseRotate();
        earthRight.SetActive(false);
        // Snaps the rotation to zero at once, unlike the tweened turns in the other views.
        ZENRARO_RotateModel.Instance.transform.eulerAngles=new Vector3(0,0,0);
       
    }

    public void DiZhen()
    {
        if (!openedTopics.Contains("Dizhen"))
        {
            openedTopics.Add("Dizhen");
        }

        zoom.gameObject.SetActive(false);
        ZENRARO.SingletonBehaviourBase<AR_28_Controller>.Instance.PlayClick();
        fangzi.gameObject.SetActive(false);
        AR_28_DiZhen.Instance.CloseClick();
        ZENRARO_RotateModel.Instance.CloseRotate();
        _camera.DOFieldOfView(58, 0.3f).SetEase(Ease.Linear);
        // The shake and the popup wait for the turn to -36 to finish. The shake lasts 3 seconds
        // with strength 0.02 on x and z and vibrato 10.
        ZENRARO_RotateModel.Instance.transform.DORotate(new Vector3(0, -36, 0), 0.35f).SetEase(Ease.Linear).OnComplete(()=> {

            dizhen.transform.DOShakePosition(3, new Vector3(0.02f, 0, 0.02f), 10);
            AR_28_Pop1.Instance.ShowPop(0);
        });
        back.gameObject.SetActive(true);
    }
}
