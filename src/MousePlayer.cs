/*
 * Runs a timed path with a failure and retry loop. Open stores an exit callback, starts
 * pathAnimator, and starts a timer that swaps "StartMen" for "FinalMen" after 20 seconds. Gyro
 * events or arrow keys tween the "Mouse" child between the RouteMouse_1 and RouteMouse_2
 * positions. When the child trigger fires, the path stops, "GameFailed" is shown and the scene
 * objects are reset. The panel's button resumes the run, and finishing the path runs the exit
 * callback once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MousePlayer : MonoBehaviour
{
    public GyroManager gyroManager;
    public Transform RouteMouse_1, RouteMouse_2;
    public PathAnimator pathAnimator;
    public PlayerTrigger playerTrigger;
    private int index;
    Button ToChallenge;
    UnityAction ExitAction;
    UnityAction BeDefeated;
    Coroutine OpenMenCor;
    public float smoothTime = 0.3f;
    Vector3 velocity = Vector3.zero;
    Vector3 Rotvelocity = Vector3.zero;

    public void Start()
    {
        playerTrigger = GetComponentInChildren<PlayerTrigger>();
        playerTrigger.TriggerEnter.AddListener(PlayerTriggerEnter);
        // pathAnimator must be assigned before Start, because it is dereferenced here.
        pathAnimator.AnimationFinished += AnimationFinished;
        gyroManager = MobiusStripMgr.Instance.GetComponent<GyroManager>();
        // The tilt value is ignored, so the event alone chooses the target point, reached in 0.5
        // s.
        gyroManager.LandscapeTransToAdd += (tilt) =>
        {
            transform.RenvaDexFindChild("Mouse").DOLocalMove(RouteMouse_1.localPosition, 0.5f).SetEase(Ease.Linear);
        };
        gyroManager.LandscapeTransToReduce += (tilt) =>
        {
            transform.RenvaDexFindChild("Mouse").DOLocalMove(RouteMouse_2.localPosition, 0.5f).SetEase(Ease.Linear);

        };
    }
    public void Update()
    {
        // The left arrow matches LandscapeTransToReduce and the right arrow matches
        // LandscapeTransToAdd.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            transform.RenvaDexFindChild("Mouse").DOLocalMove(RouteMouse_2.localPosition, 0.5f).SetEase(Ease.Linear);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            transform.RenvaDexFindChild("Mouse").DOLocalMove(RouteMouse_1.localPosition, 0.5f).SetEase(Ease.Linear);
        }

    }
    public float LimitAngle(float ang)
    {
        return ang;
    }

    public void OnEnable()
    {
        transform.root.RenvaDexFindChild("StartMen").gameObject.SetActive(true);
        transform.root.RenvaDexFindChild("FinalMen").gameObject.SetActive(false);
    }
    public void OnDisable()
    {
        StopAllCoroutines();
    }
    void LandscapeTransToReduceFun(int tilt)
    {
        transform.DOLocalMove(RouteMouse_2.localPosition, 0.1f);
    }

    void LandscapeTransToAddFun(int tilt)
    {
        transform.DOLocalMove(RouteMouse_1.localPosition, 0.1f);

    }
    void PlayerTriggerEnter()
    {
        MobiusStripMgr.Instance.transform.RenvaDexShowHideFindChild("GameFailed").Show();
        // Stopping the pending timer keeps an earlier run's swap from firing after this reset.
        if (OpenMenCor != null)
            StopCoroutine(OpenMenCor);
        transform.root.RenvaDexFindChild("StartMen").gameObject.SetActive(true);
        transform.root.RenvaDexFindChild("FinalMen").gameObject.SetActive(false);
        MobiusStripMgr.Instance.MouseMap.Play("init");
        // The listener is added only on the first failure, so repeated failures don't stack click
        // handlers.
        if (ToChallenge == null)
        {
            ToChallenge = MobiusStripMgr.Instance.transform.RenvaDexFindChild("GameFailed").GetComponentInChildren<Button>();
            ToChallenge.onClick.AddListener(() =>
            {
                MobiusStripMgr.Instance.transform.RenvaDexShowHideFindChild("GameFailed").Hide();
                MobiusStripMgr.Instance.MouseMap.Play("PaoDao");
                // A retry starts a fresh 20-second wait rather than resuming the old one.
                OpenMenCor = StartCoroutine(OpenMen());
                pathAnimator.Play();
            });
        }
        pathAnimator.Stop();
    }
    public void Open(UnityAction exitAction)
    {

        ExitAction = exitAction;
        pathAnimator.Play();
        OpenMenCor = StartCoroutine(OpenMen());
    }
    IEnumerator OpenMen()
    {
        yield return new WaitForSeconds(20);
        transform.root.RenvaDexFindChild("StartMen").gameObject.SetActive(false);
        transform.root.RenvaDexFindChild("FinalMen").gameObject.SetActive(true);

    }
    void AnimationFinished()
    {
        ExitAction?.Invoke();
        // Clearing the callback means it fires once per Open, and a later finish with no new Open
        // invokes nothing.
        ExitAction = null;
    }



}
