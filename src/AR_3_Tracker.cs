/*
 * Loads an EasyAR image target from a file in the app's persistent data folder and passes the
 * controller's found and lost events to the flower display and the UI singleton. Both handlers do
 * nothing until StartTrack sets canTrack, which the UI calls once the title popup has closed.
 * Found switches the hint to the tap prompt and shows the target object; Lost hides it, resets the
 * UI and restores the scan prompt.
 */
using UnityEngine;
using ZENRARO;
using System.IO;
public class AR_3_Tracker : SingletonBehaviourBase<AR_3_Tracker>
{
    string rcogname = "test1";
    public bool canTrack;
    /// <summary>
    /// 识别控制器
    /// </summary>
    public easyar.ImageTargetController ImageTracker;
    public GameObject flower;
    public float second = 2;
    float nextTime;
    bool timeBreak;
    public AR_3_Target aR_3_Target;

    protected override void Awake()
    {
        base.Awake();
        var imageTargetController = this.ImageTracker;

        imageTargetController.SourceType = easyar.ImageTargetController.DataSource.TargetDataFile;

        imageTargetController.TargetDataFileSource.PathType = easyar.PathType.Absolute;

        // With an absolute path type the combined path is used as is. Backslashes become forward
        // slashes, giving a path ending in "RecognitionImage/3-FlowerClock/test1.etd".
        imageTargetController.TargetDataFileSource.Path = Path.Combine(Application.persistentDataPath, "RecognitionImage/3-FlowerClock/" + rcogname + ".etd").Replace("\\", "/");

        imageTargetController.ImageFileSource.Name = "flower";
        imageTargetController.ImageFileSource.Scale = 1;

        flower.SetActive(false);
        // Subscribing in Awake hooks the events before any tracking starts. A missing controller
        // is skipped without error.
        this.AddTargetControllerEvents(this.ImageTracker);
    }

    public void StartTrack()
    {
        canTrack = true;
    }
    
    void AddTargetControllerEvents(easyar.ImageTargetController controller)
    {
        if (!controller)
        {
            return;
        }
        controller.TargetFound += Found;
        controller.TargetLost += Lost;
    }

    void Found()
    {
        if (!canTrack)
            return;
        Debug.Log("Found");
        AR_3_UIContro.Instance.SetStr2();
        aR_3_Target.ShowObj();
    }
    void Lost()
    {
        if (!canTrack)
            return;
        aR_3_Target.HideObj();
        // LostReset runs before SetStr1 so the bud state is cleared before the scan prompt
        // returns.
        AR_3_UIContro.Instance.LostReset();
        AR_3_UIContro.Instance.SetStr1();
    }
    // Update is called once per frame
    void Update()
    {

    }

    void MyTimer() {
        if (nextTime <= Time.time&&!timeBreak)
        {
            second--;
            nextTime = Time.time+1;
            if (second <= 0)
            {
                Debug.Log(" 时间到！");
                DelayLost();
                timeBreak = true;
            }
        }
    }

    private void DelayLost()
    {
    }
}
