using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;


public class PipeMusicMgr : MonoBehaviour
{
    [System.Serializable]
    public class MediumData
    {
        public MediumEnum mediumEnum;
        public bool isActivate;
        public Sprite MediumSprite_1;
        public string Name;
        public string propagationDistance;
        public string propagationSpeed;
        public string resultName;
        public Sprite MediumSprite_2;
        [TextArea(5,5)]
        public string resultCon;
        public string propagationTimeS;
        public float propagationTimeF;
    }

    public enum MediumEnum
    {
        marble,
        seawater,
        air,
        vacuo
    }

    public MediumData[] mediumDatas;

    public MediumData mediumData;
    private int Index = 0;

    public ParticleSystem SoundWave;
    private bool isSetTime = false;

    private bool IsTimer;
    private float timer;

    public void Awake()
    {
        {
            // 询问权限
            #if PLATFORM_ANDROID
            if (!UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.Microphone))
            {
                UnityEngine.Android.Permission.RequestUserPermission(UnityEngine.Android.Permission.Microphone);
            }
            #endif
        }
    }

    public void Start()
    {
        FlowPathFun();
        isSetTime = true;
        TransformHelper.RenvaDexButtonFindChild(transform, "DoItAgain").onClick.AddListener(() =>
        {
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "ReturnToHome").onClick.AddListener(() => 
        {
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });

        TransformHelper.RenvaDexButtonFindChild(transform, "page_1_InteractExit").onClick.AddListener(() =>
        {
            TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").Hide();
            FlowPathFun();
        });

        TransformHelper.RenvaDexButtonFindChild(transform, "page_2_SelectAffirmBut").onClick.AddListener(() =>
        {
            bool anySelected = false;//判断是否有选择
            //设定出声时间
            isSetTime = true;


            if (TransformHelper.RenvaDexToggleFindChild(transform, "DaLiShiTog").gameObject.activeInHierarchy && TransformHelper.RenvaDexToggleFindChild(transform, "DaLiShiTog").isOn)
            {
                TransformHelper.RenvaDexFindChild(transform, "DaLiShiNoActivate").gameObject.SetActive(true);
                TransformHelper.RenvaDexToggleFindChild(transform, "DaLiShiTog").isOn = false;
                ChangeMediumData(MediumEnum.marble);
                anySelected = true;
            }
            if (TransformHelper.RenvaDexToggleFindChild(transform, "HaiShuiTog").gameObject.activeInHierarchy && TransformHelper.RenvaDexToggleFindChild(transform, "HaiShuiTog").isOn)
            {
                TransformHelper.RenvaDexFindChild(transform, "HaiShuiNoActivate").gameObject.SetActive(true);
                TransformHelper.RenvaDexToggleFindChild(transform, "HaiShuiTog").isOn = false;
                ChangeMediumData(MediumEnum.seawater);
                anySelected = true;
            }
            if (TransformHelper.RenvaDexToggleFindChild(transform, "KongQITog").gameObject.activeInHierarchy && TransformHelper.RenvaDexToggleFindChild(transform, "KongQITog").isOn)
            {
                TransformHelper.RenvaDexFindChild(transform, "KongQINoActivate").gameObject.SetActive(true);
                TransformHelper.RenvaDexToggleFindChild(transform, "KongQITog").isOn = false;
                ChangeMediumData(MediumEnum.air);
                anySelected = true;
            }
            if (TransformHelper.RenvaDexToggleFindChild(transform, "ZhenKongTog").gameObject.activeInHierarchy && TransformHelper.RenvaDexToggleFindChild(transform, "ZhenKongTog").isOn)
            {
                TransformHelper.RenvaDexFindChild(transform, "ZhenKongNoActivate").gameObject.SetActive(true);
                TransformHelper.RenvaDexToggleFindChild(transform, "ZhenKongTog").isOn = false;
                ChangeMediumData(MediumEnum.vacuo);
                anySelected = true;
            }
            if (anySelected)
            {
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_Select").Hide();
                FlowPathFun();
            }
            

        });

        //按下按钮说话
        GameUtility.OnEventTrigger(TransformHelper.RenvaDexFindChild(transform, "RecordPlaneBut").gameObject, EventTriggerType.PointerDown, (BaseEventData eventData) =>
        {
            if (isSetTime == false)
            {
                return;
            }
            TransformHelper.RenvaDexShowHideFindChild(transform, "RecordButton").HideImmediately();
            TransformHelper.RenvaDexShowHideFindChild(transform, "RecordAnim").Show();

            TransformHelper.RenvaDexTextMeshProFindChild(transform, "TimeText").text = "0.00s";
            TransformHelper.RenvaDexShowHideFindChild(transform, "TimeHandle").Hide();
            OpenTimer();
            
            SoundRecording.instance.StartRecorde();
        });

        GameUtility.OnEventTrigger(TransformHelper.RenvaDexFindChild(transform, "RecordPlaneBut").gameObject, EventTriggerType.PointerUp, (BaseEventData eventData) =>
        {
            if (timer > 1) //点击一秒以上算说话完成
            {
                if (isSetTime == false)
                {
                    return;
                }
                isSetTime = false;

                TransformHelper.RenvaDexShowHideFindChild(transform, "TimePlane").Show();
                if (mediumData.mediumEnum != MediumEnum.vacuo)
                {
                    float TimeFloat = 0;
                    DOTween.To(() => TimeFloat, x => TimeFloat = x, mediumData.propagationTimeF, 5.0f).OnUpdate(() =>
                    {
                        TransformHelper.RenvaDexTextMeshProFindChild(transform, "TimeText").text = TimeFloat.ToString("F2") + "s";
                    });
                
                    TransformHelper.RenvaDexShowHideFindChild(transform, "TimeHandle").Show();
                    SoundWave.Play();

                }
                SoundRecording.instance.StopRecorde();//结束录音
                ShutTimer();//关计时器

                //时间结束播放音乐
                GameUtility.SetDelay(this, 5, () =>
                {
                    SoundWave.Stop(); 
                    if (mediumData.mediumEnum != MediumEnum.vacuo)
                    {
                        SoundRecording.instance.PlayAudio();//播放录音
                    }
                    FlowPathFun();
                    TransformHelper.RenvaDexShowHideFindChild(transform, "page_3_Interaction").HideContinue();
                });

            }
            else //点击1内抬起不算
            {
                TransformHelper.RenvaDexShowHideFindChild(transform, "RecordButton").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "RecordAnim").HideImmediately();
                SoundWave.Stop();
                // The recording and timer started on the press stop too.
                SoundRecording.instance.StopRecorde();
                ShutTimer();
            }
        });

        TransformHelper.RenvaDexButtonFindChild(transform, "confirm_4").onClick.AddListener(() =>
        {
            TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_Play").Hide();
            for (int i = 0; i < mediumDatas.Length; ++i)
            {
                if (mediumDatas[i].isActivate == false)
                {
                    Index = 1;
                    break;
                }
            }

            FlowPathFun();
        });
    }

    public void Update()
    {

    }



    public void FixedUpdate()
    {
        Timer();
    }



    public void OnDisable()
    {

    }

    public void OnDestroy()
    {

    }
    /// <summary>
    /// 流程操作方式
    /// </summary>
    public void FlowPathFun()
    {
        switch (Index)
        {
            case 0:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").Show();
                break;
            case 1:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_2_Select").Show();
                break;
            case 2:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_3_Interaction").Show();
                GameUtility.ClearEventTrigger(TransformHelper.RenvaDexFindChild(transform, "RecordButton").gameObject);
                TransformHelper.RenvaDexShowHideFindChild(transform, "RecordButton").Show();
                break;
            case 3:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_4_Play").Show();
                break;
            case 4:
                Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_5_Finish").Show();
                break;
        }

        Index++;
    }
    public void ChangeMediumData(MediumEnum mediumEnum)
    {
        for (int i = 0; i < mediumDatas.Length; ++i)
        {
            if (mediumDatas[i].mediumEnum == mediumEnum)
            {
                mediumData = mediumDatas[i];
                mediumDatas[i].isActivate = true;
                Debug.Log(TransformHelper.RenvaDexTextMeshProFindChild(transform, "NameOfTheMediumText"));
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "NameOfTheMediumText").text = mediumData.Name; 

                TransformHelper.RenvaDexTextMeshProFindChild(transform, "PropagationDistance").text = mediumData.propagationDistance;
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "PropagationSpeed").text = mediumData.propagationSpeed;

                TransformHelper.RenvaDexImageFindChild(transform, "Mediums_3").sprite = mediumData.MediumSprite_1;

                TransformHelper.RenvaDexTextMeshProFindChild(transform, "MediumsName").text = mediumData.resultName;
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "MediumsCon").text = mediumData.resultCon;
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "SpreadTheResults").text = mediumData.propagationTimeS;

                TransformHelper.RenvaDexImageFindChild(transform, "Mediums_4").sprite = mediumData.MediumSprite_2;
                break;
            }
        }
    }

    public void OpenTimer()
    {
        IsTimer = true;
        timer = 0;
    }

    public void ShutTimer()
    {
        IsTimer = false;

    }
    private void Timer()
    {
        if (IsTimer)
        {
            timer += Time.deltaTime;

        }
    }

}
