using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Drives the craft's vertical drift and tilt while isOpen is true; gravity lowers it every physics
/// step and each boost lifts it by a fixed step.
/// </summary>
public class TianGongHaoMgr : MonoBehaviour
{
    public static TianGongHaoMgr Instance { get; private set; }
    public Transform Satellite;
    /// <summary> 下降速度 </summary>
    public float DownloadingSpeed;
    /// <summary> 上升速度 </summary>
    public float UpLoadingSpeed;
    public float SatelliteY;
    private float oldSatelliteY;
    public float SatelliteEuler;
    private float oldSatelliteEuler;
    /// <summary> 是否已经上升 </summary>
    public bool isUpLoadingSpeed;
    /// <summary> 是否打开 </summary>
    public bool isOpen = false;
    public Animator TianGongHao_Anim;

    public void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
         // Tilt is taken from the local position's z, not from an Euler angle, so the first fall
         // step starts from that value clamped to -20..20.
         SatelliteEuler = Satellite.localPosition.z;
         SatelliteY = Satellite.localPosition.y;
         oldSatelliteY=SatelliteY;
         oldSatelliteEuler=SatelliteEuler;
    }
    IEnumerator YouXiJieShu()
    {
        yield return new WaitForSeconds(30);
        isOpen = false;
    }
    public void Update()
    {
         // Key-down is read every rendered frame, so no press is lost on a frame with no physics
         // step; UpLoading_Fun ignores it while the craft is not open.
         if(Input.GetKeyDown(KeyCode.Space))
         {
             UpLoading_Fun();
         }
    }
     public void FixedUpdate()
     {
        // Nothing moves or falls before OpenTianGongHao or after the timer or Shut.
        if (!isOpen)
        {
            return;
        }
         // Falling pauses while a boost tween runs, so the tween and the per-step fall never write
         // the position at the same time.
         if (!isUpLoadingSpeed)
         {
             SatelliteY -= DownloadingSpeed;
             // Each step adds 0.1 degrees of nose tilt up to 20; at 50 steps per second the tilt
             // goes from -20 to 20 in about 8 seconds.
             SatelliteEuler = Mathf.Clamp(SatelliteEuler += 0.1f, -20, 20);
             Satellite.localPosition = new Vector3(Satellite.localPosition.x, SatelliteY, Satellite.localPosition.z);
             Satellite.localEulerAngles = new Vector3(Satellite.localEulerAngles.x, Satellite.localEulerAngles.y, SatelliteEuler);
         }

        // UpLoadingSpeed is reset every step, so it holds 0.48 only until the step after a boost.
        UpLoadingSpeed = 0;

 

    }
    public void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "enemy")
        {
          // Only colliders tagged "enemy" end the game; any other trigger just shows the caution
          // panel until the exit.
          TiangongSpaceStationMgr.instance.Fail_Fun();
        }
        else
        {
           TransformHelper.RenvaDexFindChild(TiangongSpaceStationMgr.instance.transform, "Caution").gameObject.SetActive(true);
        }
    }
    public void OnTriggerExit(Collider collision)
    {
        Debug.Log(collision.name);
        TransformHelper.RenvaDexFindChild(TiangongSpaceStationMgr.instance.transform, "Caution").gameObject.SetActive(false);

    }
    /// <summary> 运载火箭上升 </summary>
    public void UpLoading_Fun()
    {
        if (!isOpen)
        {
            return;
        }
        UpLoadingSpeed = 0.48f;
        // Always resolves to -20: a boost snaps the tilt target fully nose-up.
        SatelliteEuler = Mathf.Clamp(-20, -20, 20);
         isUpLoadingSpeed= true;
         // One boost adds 0.48 to the target height, eased over 0.5 s, while falling stays off.
         SatelliteY += UpLoadingSpeed;
         Satellite.DOLocalMove(new Vector3(Satellite.localPosition.x, SatelliteY, Satellite.localPosition.z),0.5f);
         TransformHelper.RenvaDexFindChild(this.transform, "TianGongHao_Penhuo").gameObject.SetActive(true);
         Satellite.DOLocalRotate(new Vector3(Satellite.localEulerAngles.x, Satellite.localEulerAngles.y, SatelliteEuler),0.5f).OnComplete(
             ()=> {
                 TransformHelper.RenvaDexFindChild(this.transform, "TianGongHao_Penhuo").gameObject.SetActive(false);
                 // Falling resumes only when the rotate tween completes; a second boost starts new
                 // tweens before the first ones finish.
                 isUpLoadingSpeed = false;
            }
            );
    }
    /// <summary> 打开 </summary>
    public void OpenTianGongHao()
    {
        TianGongHao_Anim.SetBool("Open",true);
        isOpen = true;
        // After 30 seconds this clears isOpen, which stops flight input and falling; it does not
        // call Fail_Fun.
        StartCoroutine(YouXiJieShu());
    }
    /// <summary>关闭 </summary>
    public void Shut()
    {
        // Puts height and tilt back to the values read in Start so the next attempt starts from
        // the same pose.
        SatelliteY = oldSatelliteY;
        SatelliteEuler = oldSatelliteEuler;
        Satellite.localPosition = new Vector3(Satellite.localPosition.x, SatelliteY, Satellite.localPosition.z);
        Satellite.localEulerAngles = new Vector3(Satellite.localEulerAngles.x, Satellite.localEulerAngles.y, SatelliteEuler);
        // Stops the 30 second timer; the next OpenTianGongHao starts a new one.
        StopAllCoroutines();
    }
}
