/*
 * Moves the AR ski player. Gyro tilt events and the arrow or A/D keys tween PlayerTarget between
 * two lane positions, while OpenMove sends the NavMeshAgent toward targetpos. Update watches for
 * arrival and then calls the stored callback. SkiTrainingMachineMgr passes its FlowPathFun as that
 * callback, so arrival moves its flow on to the victory page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class AR_21_Player : MonoBehaviour
{
    public Transform targetpos;
    private NavMeshAgent nav;

    public CameraMove cameraMove;
    public Transform PlayerTarget;
    public Transform Pos_1;
    public Transform Pos_2;
    bool DetermineTheEnd;
    public static AR_21_Player Instance { get; private set; }

    /// <summary>
    /// AR玩家动画状态机
    /// </summary>
    public Animator PlayerAnim;

    public GyroManager gyroManager;
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Relies on SkiTrainingMachineMgr.Instance, which that class sets in its Awake, so that
        // object must exist before this Start runs.
        gyroManager = SkiTrainingMachineMgr.Instance.GetComponent<GyroManager>();
        gyroManager.LandscapeTransToReduce += (int tilt) =>
        {
            PlayerTarget.DOLocalMove(Pos_1.localPosition, 0.5f).SetEase(Ease.Linear);
        };
        gyroManager.LandscapeTransToAdd += (int tilt) =>
        {
            PlayerTarget.DOLocalMove(Pos_2.localPosition, 0.5f).SetEase(Ease.Linear);
        };
        nav = GetComponent<NavMeshAgent>();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            PlayerTarget.DOLocalMove(Pos_1.localPosition, 1f);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            PlayerTarget.DOLocalMove(Pos_2.localPosition, 1f);
        }
        // Arrival is measured from PlayerTarget, not from this transform, and counts once within 5
        // units. The flag is cleared first so ExitMove runs once per OpenMove.
        if (DetermineTheEnd)
        {
            if (Vector3.Distance(targetpos.position, PlayerTarget.position) < 5)
            {
                DetermineTheEnd = false;
                PlayerAnim.SetBool("Open", false);
                ExitMove();
            }
        }
    }

    /// <summary>
    /// Set by OpenMove; a later OpenMove replaces the earlier callback.
    /// </summary>
    UnityAction ExitAction;
    public void OpenMove(UnityAction unityAction)
    {
        ExitAction = unityAction;
        PlayerAnim.SetBool("Open", true);
        DetermineTheEnd = true;
        nav.SetDestination(targetpos.position);
    }
    public void ExitMove()
    {
        ExitAction?.Invoke();
        Debug.Log("ExitMove");
    }
}
