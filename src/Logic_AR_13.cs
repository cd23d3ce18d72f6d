/*
 * Runs a four-step drag exercise. OnEnable sends TitlePadSignal with true and shows the intro pop;
 * closing the pop shows the model and opPad and sets up the current step. Each step enables one
 * MoveToRect and places the target and arrow; completing the drag plays stepTimelines[_step], and
 * when that director stops desPages[_step] is shown. Closing the page rewinds the timeline,
 * advances _step and sets up the next step, or calls End after step 3, so stepTimelines, desPages
 * and tipStrings need at least four entries.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Playables;
using RenvaDex.Game;
using ZENRARO;
using DG.Tweening;

//AR风向标
public class Logic_AR_13 : MonoBehaviour
{
    public GameObject pop;
    public Button popExitButton;
    public GameObject Model;
    public GameObject opPad;
    public GameObject taizi;
    public Transform moveItemPos0;
    public Transform moveItemPos1;
    public MoveToRect moveItem0;
    public MoveToRect moveItem1;
    public MoveToRectReceiver target;
    public ShowHide opTip;
    public RectTransform arrow;
    public GameObject[] desPages;
    public Button[] desPageExitButtons;
    public TextMeshProUGUI tipText;
    public GameObject endPad;
    public Button close;
    public Button retry;
    public string[] tipStrings;
    /// <summary>
    /// Runs from 0 to 3 during the exercise; End sets it back to 0.
    /// </summary>
    private int _step = 0;
    public PlayableDirector[] stepTimelines;

    // Start is called before the first frame update
    void Start()
    {
        close.onClick.AddListener(Close);
        retry.onClick.AddListener(Retry);
        popExitButton.onClick.AddListener(ClosePop);
        for (int i = 0; i < desPageExitButtons.Length; i++)
        {
            desPageExitButtons[i].onClick.AddListener(CloseDes);
        }
        // The tip is hidden as soon as either item starts being dragged.
        moveItem0.onDragging.AddListener(()=>
        {
            opTip.gameObject.SetActive(false);
        });
        moveItem1.onDragging.AddListener(() =>
        {
            opTip.gameObject.SetActive(false);
        });

        // Every director reports to TimelineEnd, which uses _step rather than the director it is
        // given.
        for (int i = 0; i < stepTimelines.Length; i++)
        {
            stepTimelines[i].stopped += TimelineEnd;
        }
    }

    private void OnEnable()
    {
        Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
        pop.SetActive(true);
    }

    private void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击", 0f, 1f, false);
    }

    void ClosePop()
    {
        ClickSound();
        pop.SetActive(false);
        Model.SetActive(true);
        opPad.SetActive(true);
        ShowOp();
    }

    void ShowOp()
    {
        opTip.gameObject.SetActive(true);
        moveItem0.ResetState();
        moveItem1.ResetState();
        // Old listeners are removed before one is added, so OpFinish runs once per drag even
        // though ShowOp is called for every step.
        moveItem1.onComplete.RemoveAllListeners();
        moveItem0.onComplete.RemoveAllListeners();
        // Steps 0 and 1 drag moveItem1 and steps 2 and 3 drag moveItem0; steps 0 and 2 put the
        // target at x -238 and steps 1 and 3 put it at 313.4, and the arrow is placed for each
        // step.
        if (_step==0)
        {
            moveItem0.interactable = false;
            moveItem1.interactable = true;
            moveItem1.onComplete.AddListener(OpFinish);
            tipText.text = tipStrings[_step];
            opTip.transform.position = moveItemPos1.transform.position;
            target.GetRectTransform().anchoredPosition = new Vector3(-238f, 315f, 0f);
            arrow.localPosition = new Vector3(-305f, 398f, 0f);
            arrow.localRotation = Quaternion.Euler(0f, 0f, 30f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 163.6687f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 481.2318f);
        }
        if (_step == 1)
        {
            moveItem0.interactable = false;
            moveItem1.interactable = true;
            moveItem1.onComplete.AddListener(OpFinish);
            tipText.text = tipStrings[_step];
            opTip.transform.position = moveItemPos1.transform.position;
            target.GetRectTransform().anchoredPosition = new Vector3(313.4f, 315f, 0f);
            arrow.localPosition = new Vector3(0f, 304f, 0f);
            arrow.localRotation = Quaternion.Euler(0f, 0f, 0f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 49f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 299f);
        }
        if (_step == 2)
        {
            moveItem1.interactable = false;
            moveItem0.interactable = true;
            moveItem0.ResetState();
            moveItem0.onComplete.RemoveAllListeners();
            moveItem0.onComplete.AddListener(OpFinish);
            tipText.text = tipStrings[_step];
            opTip.transform.position = moveItemPos0.transform.position;
            target.GetRectTransform().anchoredPosition = new Vector3(-238f, 315f, 0f);
            arrow.localPosition = new Vector3(0f, 304f, 0f);
            arrow.localRotation = Quaternion.Euler(0f, 0f, 0f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 49f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 299f);
        }
        if (_step == 3)
        {
            moveItem1.interactable = false;
            moveItem0.interactable = true;
            moveItem0.ResetState();
            moveItem0.onComplete.RemoveAllListeners();
            moveItem0.onComplete.AddListener(OpFinish);
            tipText.text = tipStrings[_step];
            opTip.transform.position = moveItemPos0.transform.position;
            target.GetRectTransform().anchoredPosition = new Vector3(313.4f, 315f, 0f);
            arrow.localPosition = new Vector3(319f, 340f, 0f);
            arrow.localRotation = Quaternion.Euler(0f, 0f, -30f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 163.6687f);
            arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 481.2318f);
        }
    }

    void OpFinish()
    {
        moveItem0.ResetState();
        moveItem1.ResetState();
        // The timeline for the step just completed plays; its stopped event later opens the
        // description page.
        stepTimelines[_step].Play();
    }

    void TimelineEnd(PlayableDirector director)
    {
        desPages[_step].SetActive(true);
    }

    void CloseDes()
    {
        // Setting time to 0 and calling Evaluate puts the scene back in the timeline's starting
        // pose before the next step.
        stepTimelines[_step].time = 0;
        stepTimelines[_step].Evaluate();
        desPages[_step].SetActive(false);
        _step++;
        // Closing the page for step 3 raises _step to 4, which ends the exercise.
        if (_step>=4)
        {
            End();
            return;
        }
        ShowOp();
    }

    void End()
    {
        // Sends false, reversing the true sent by OnEnable.
        Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
        opPad.SetActive(false);
        endPad.SetActive(true);
        // Reset so a later ShowOp starts from step 0.
        _step = 0;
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
