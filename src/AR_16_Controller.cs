/*
 * Flies a model with a virtual joystick and Up/Down buttons. Each frame, Update moves the model
 * forward by the stick's vertical value, yaws it toward the stick's angle and picks a banking
 * pose, while a held Up or Down button climbs or sinks it. SwitchPose turns each pose change into
 * a short DOTween rotation, and since Update may call it every frame, it ignores repeats. The
 * reset and end buttons play a click, then reset the model or open Game_End.
 */
using DG.Tweening;
using Luminosity.IO.Examples;
using UnityEngine;

using UnityEngine.UI;
using ZENRARO;

public class AR_16_Controller : SingletonBehaviourBase<AR_16_Controller>
{
    public AudioPlayer ap1;
    public AudioPlayer ap2;

    public Button resetBtn;
    public Button endBtn;
    public Transform airModel;
    public VirtualJoystick joystick;
    public enum Pose
    {
        Standby,
        Forward,
        TurnRight,
        TurnLeft,
        Up,
        Down
    }

    /// <summary>
    /// Name of the button whose press is active; PointerDown ignores other presses until PointerUp
    /// arrives with this same name.
    /// </summary>
    private string firstPressedName = "";
    private bool isPressed;
    public Pose pose;
    protected override void Awake()
    {
        base.Awake();
        resetBtn.onClick.AddListener(()=> 
        {
            PlayClick();
            ResetAir();
        });
        endBtn.onClick.AddListener(()=> 
        {
            PlayClick();
            SingletonBehaviourBase<Game_End>.Instance.Open();
        });
    }

    private void PlayClick() 
    {
        ap1.audioKey = "点击";
        ap1.Play();
    }
    public void SetActive(bool isActive = false)
    {
        gameObject.SetActive(isActive);
    }

    private void Start()
    {
        ResetAir();
    }

    private void ResetAir() 
    {
        // Fixed start position and heading, used at Start and by the reset button.
        airModel.localPosition = new Vector3(-0.15f, -2f, 20f);
        airModel.localEulerAngles = new Vector3(0, -90, 0);
    }

    public void PointerDown(string name)
    {
        if (isPressed)
        {
            return;
        }
        PlayClick();
        switch (name)
        {
            case "Up":
                SwitchPose(Pose.Up);
                break;
            case "Down":
                SwitchPose(Pose.Down);
                break;
           
        }
        firstPressedName = name;
        isPressed = true;
    }

    public void PointerUp(string name)
    {
        if (firstPressedName == name && isPressed == true)
        {
            isPressed = false;
           
        }
    }

    private void Update()
    {
        // Moves along the controller's right vector, read in the model's own axes, at 10 units per
        // second at full vertical stick, and backwards when the stick is pulled down.
        airModel.Translate(transform.right * 10f * joystick.m_vertical * Time.deltaTime, Space.Self);
        
        float axis = Axis2Angle();
        Vector3 euler = airModel.eulerAngles;
        // Beyond 5 degrees either side the model banks; for example, a stick pushed straight right
        // gives 90 and TurnRight.
        if (axis < -5)
        {
            SwitchPose(Pose.TurnLeft);
        }
        else if(axis > 5)
        {
            SwitchPose(Pose.TurnRight);
        }
        // A centred stick levels the model again, unless Up or Down is held.
        else if (!isPressed)
        {
            SwitchPose(Pose.Standby);
        }
        if (axis < -5 || axis > 5)
        {
            // While turning, this second translate doubles the forward step for that frame.
            airModel.Translate(transform.right * 10f * joystick.m_vertical * Time.deltaTime, Space.Self);
        }
        // Eases yaw toward the current heading plus the stick angle, so a larger angle turns
        // faster; a centred stick gives Atan2(0,0) = 0 and no turn.
        airModel.localRotation = Quaternion.Lerp(airModel.localRotation, Quaternion.Euler(new Vector3(0,euler.y += axis, 0)), Time.deltaTime * 2f);
       
        if (isPressed)
        {
            // Climbing or sinking moves 0.05 units per frame, so the rate follows the frame rate.
            switch (firstPressedName)
            {
                case "Up":
                    //僅添加Y軸
                    airModel.Translate(transform.up * 0.05f, Space.Self);
                    break;
                case "Down":
                    airModel.Translate(-transform.up * 0.05f, Space.Self);
                    break;
            }
        }
    }

    private void SwitchPose(Pose newPose)
    {
        // Returning on the same pose keeps the running tween from restarting on every frame Update
        // calls this.
        if (pose == newPose)
        {
            return;
        }
        // The previous pose's tween stops here, so it cannot keep setting the rotation.
        airModel.DOKill();
        Vector3 euler = airModel.localEulerAngles;
        switch (newPose)
        {
            case Pose.Standby:
                airModel.DOLocalRotate(new Vector3(0, euler.y, 0), 1.2f);
                break;
            case Pose.Forward:
                airModel.DOLocalRotate(new Vector3(0, euler.y, 0), 1.2f);
                break;
            // The turn poses set pitch to -15 or +15 degrees over 0.3 s, keeping heading and roll;
            // Up and Down set roll to 10 or -8 instead.
            case Pose.TurnRight:
                airModel.DOLocalRotate(new Vector3(-15, euler.y, euler.z), .3f);
                break;
            case Pose.TurnLeft:
                airModel.DOLocalRotate(new Vector3(15, euler.y, euler.z), .3f);
                break;
            case Pose.Up:
                airModel.DOLocalRotate(new Vector3(euler.x, euler.y, 10), .3f);
                break;
            case Pose.Down:
                airModel.DOLocalRotate(new Vector3(euler.x, euler.y, -8), .3f);
                break;
        }
        pose = newPose;

    }

    public float Axis2Angle(bool inDegree = true)
    {
        // Angle measured from the stick's up direction: straight up gives 0, right 90, left -90,
        // and pulled back near ±180.
        var angle = Mathf.Atan2(joystick.m_horizontal, joystick.m_vertical); // 弧度
        return inDegree ? (angle * Mathf.Rad2Deg) : angle;
    }
}
