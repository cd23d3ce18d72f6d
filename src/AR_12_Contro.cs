/*
 * Guides the user through four sound hotspots in a fixed order: cloud, cicada, car and man. Each
 * click shows the tips panel with a decibel label and may start Wait, which reveals the next
 * hotspot. After the cicada, tip2 fades in and zaoYinBtn appears. Closing the pop2 that zaoYinBtn
 * opens zooms the scenery back out and brings in the car. The man's hotspot plays a skeleton
 * animation and then opens Game_End. The hotspots share the tips panel, particle and the
 * audioPlayer2 loop flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using DragonBones;
using TMPro;
using ZENRARO;

/// <summary>
/// 名称控制类 ---AR_12_Contro
/// 功能---控制器
/// </summary>
public class AR_12_Contro : ControParent
{
    public RectTransform popTitle;
    public RectTransform pop2;
    /// <summary>
    /// Children 0 to 3 are the hotspots; each index selects both a level entry and a case in
    /// HotPointClickEvent and Wait.
    /// </summary>
    public RectTransform hopPointParent;
    public RectTransform tips;
    public RectTransform tip2;
    public Button zaoYinBtn;
    public GameObject particle;
    public GameObject scenery;
    public GameObject chan;
    public GameObject person;
    public GameObject car;
    public GameObject chat;

    /// <summary>
    /// The tip text is TXT + level[index]; for example, index 2 yields TXT followed by "90dB".
    /// </summary>
    const string TXT = "声波分贝数值：";

    string[] level = { "20dB", "100dB", "90dB", "60dB" };//云朵-蝉-汽车-男生

    void Awake()
    {
        // Parks tips at x = -500, the same x that HideTip tweens to.
        ResetUI();
        HideTip();
    }

    void Start()
    {
        PopTitle(false);
        UI_Event();

    }


    /// <summary>
    /// With playBack true, the backdrop is cleared and child 0 shrinks over 0.35 s. With playBack
    /// false, child 0 bounces in over 0.5 s and the backdrop then fades to alpha 135/255.
    /// </summary>
    private void PopTitle(bool playBack = false)
    {
        Image backdrop = popTitle.GetComponent<Image>();
        Transform curPop = popTitle.GetChild(0);
        if (playBack)
        {
            backdrop.color = Color.clear;
            curPop.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
            });
        }
        else
        {
            popTitle.gameObject.SetActive(true);
            backdrop.color = Color.clear;
            curPop.localScale = Vector3.zero;
            curPop.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                backdrop.DOFade(135f / 255, 0.2f).SetEase(Ease.Linear);
            });
        }
    }


    private void ResetUI()
    {
        chat.SetActive(false);
        car.SetActive(false);
        person.SetActive(false);
        chan.SetActive(false);
        particle.SetActive(false);

        Vector3 v = tips.anchoredPosition3D;
        tips.anchoredPosition3D = new Vector3(-500, v.y, v.z);

        HideTip2();

        zaoYinBtn.gameObject.SetActive(false);
        for (int i = 0; i < hopPointParent.childCount; i++)
        {
            hopPointParent.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void ShowTip2()
    {
        // Fades in over 0.35 s, and WaitBtn runs after that.
        tip2.GetComponent<TextMeshProUGUI>().DOFade(1, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
        {
            StartCoroutine("WaitBtn");
        });
    }

    private void HideTip2()
    {
        Color c = tip2.GetComponent<TextMeshProUGUI>().color;
        tip2.GetComponent<TextMeshProUGUI>().color = new Color(c.r, c.g, c.b, 0);
    }

    IEnumerator WaitBtn()
    {
        yield return new WaitForSeconds(2);
        zaoYinBtn.gameObject.SetActive(true);
        // Stops every coroutine on this component once the button is shown.
        StopAllCoroutines();
    }

    private void UI_Event()
    {
        popTitle.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            PopTitle(true);
            hopPointParent.GetChild(0).gameObject.SetActive(true);
        });
        for (int i = 0; i < hopPointParent.childCount; i++)
        {
            // The index is copied into a per-iteration local so each lambda keeps its own value;
            // it equals i.
            int index = hopPointParent.GetChild(i).GetSiblingIndex();
            hopPointParent.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                HotPointClickEvent(index);
            });
        }
        zaoYinBtn.onClick.AddListener(() =>
        {
            PlayClick();
            pop2.gameObject.SetActive(true);
        });

        //声音---关闭
        pop2.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            HideTip();
            HideTip2();
            zaoYinBtn.gameObject.SetActive(false);
            chan.SetActive(false);
            particle.SetActive(false);
            pop2.gameObject.SetActive(false);
            scenery.transform.DOScale(Vector3.one, 1).SetEase(Ease.Linear);
            scenery.GetComponent<RectTransform>().DOAnchorPos3DY(0, 1f, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                car.SetActive(true);
                StartCoroutine("WaitCar");
                PlaySound("汽车加速音效");
                // The loop flag set here is cleared again by hotspot 2 before the horn plays;
                // WaitCar stops audioPlayer2 after 1 s.
                audioPlayer2.loop = true;
            });
        });
    }

    IEnumerator WaitCar()
    {
        yield return new WaitForSeconds(1f);
        hopPointParent.GetChild(2).gameObject.SetActive(true);
        audioPlayer2.Stop();
    }

    public void CloudSound()
    {
        PlaySound("风吹树叶");
        audioPlayer2.loop = true;
    }

    //热点点击逻辑
    private void HotPointClickEvent(int index)
    {
        PlayClick();
        Debug.Log("index: " + index);
        // The Button is disabled before the switch runs, and each case also deactivates the
        // hotspot itself.
        hopPointParent.GetChild(index).GetComponent<Button>().enabled = false;
        switch (index)
        {
            case 0://云朵声波
                CloudSound();
                hopPointParent.GetChild(0).gameObject.SetActive(false);
                particle.gameObject.SetActive(true);
                // The arguments are index, wait, time after the slide, and delay before it. The
                // cloud tip slides in after 1.5 s, and Wait fires 2.5 s after the slide ends.
                ShowTip(0, true, 2.5f, 1.5f);
                break;
            case 1://蝉声波
                hopPointParent.GetChild(1).gameObject.SetActive(false);
                particle.gameObject.SetActive(true);
                particle.transform.position = hopPointParent.GetChild(index).position;
                // For the cicada: 2 s delay + 0.35 s slide + 0.3 s leads to ShowTip2 at about 2.65
                // s. After the 0.35 s fade and 2 s in WaitBtn, zaoYinBtn shows at about 5 s.
                ShowTip(1, true, 0.3f, 2);
                PlaySound("蝉的叫声");
                break;
            case 2://汽车声波
                // Clears the loop flag that was set when the car appeared, before the horn plays.
                audioPlayer2.loop = false;
                PlaySound("汽车喇叭");
                hopPointParent.GetChild(2).gameObject.SetActive(false);
                ShowTip(2, true, 1, 1.5f);
                particle.gameObject.SetActive(true);
                particle.transform.position = hopPointParent.GetChild(index).position;
                break;
            case 3://男人的声波
                hopPointParent.GetChild(3).gameObject.SetActive(false);
                particle.gameObject.SetActive(true);
                // Unlike cases 1 and 2, which use the hotspot's world position, the particle goes
                // to a fixed anchored position here.
                particle.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(215, 40, 0);
                // With wait left false, Wait never starts for index 3; WaitPerson drives the
                // ending instead.
                ShowTip(3);
                StartCoroutine("WaitPerson");
                break;
        }
    }

    IEnumerator WaitEnd()
    {
        yield return new WaitForSeconds(2);
        Game_End.Instance.Open();
    }

    /// <summary>
    /// After 0.1 s, enables the armature and bounces chat in. When that tween ends, it plays
    /// "newAnimation" once, and Game_End opens 3.6 s after the start.
    /// </summary>
    IEnumerator WaitPerson()
    {
        yield return new WaitForSeconds(0.1f);
        PlaySound("男声哇哦");
        //播放骨骼动画
        UnityArmatureComponent uac = person.GetComponent<UnityArmatureComponent>();
        uac.enabled = true;
        chat.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            uac.armature.animation.Play("newAnimation", 1);
        });
        yield return new WaitForSeconds(3.5f);
        Game_End.Instance.Open();
    }

    private void HideTip()
    {
        tips.DOAnchorPos3DX(-500, 0.35f).SetEase(Ease.Linear);
    }

    private void ShowTip(int index = 0, bool wait = false, float time = 0, float delay = 0)
    {
        tips.GetChild(0).GetComponent<TextMeshProUGUI>().text = TXT + level[index];

        // The text changes immediately, while the slide to x = 348 begins only after the delay.
        tips.DOAnchorPos3DX(348, 0.35f).SetEase(Ease.OutBounce).SetDelay(delay).OnComplete(() =>
        {
            if (wait)
                StartCoroutine(Wait(index, time));
        });
    }

    /// <summary>
    /// Runs after the tip's slide plus time. Case 0 zooms the scenery to 1.5× and y = -200, then
    /// reveals the cicada. Case 2 adds 2 s, then 0.8 s, then 1 s before hotspot 3 appears.
    /// </summary>
    IEnumerator Wait(int index, float time)
    {
        yield return new WaitForSeconds(time);
        switch (index)
        {
            case 0:
                hopPointParent.GetChild(0).gameObject.SetActive(false);
                particle.SetActive(false);
                HideTip();
                scenery.transform.DOScale(Vector3.one * 1.5f, 1).SetEase(Ease.Linear);
                scenery.GetComponent<RectTransform>().DOAnchorPos3DY(-200, 1, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    chan.SetActive(true);
                    hopPointParent.GetChild(1).gameObject.SetActive(true);
                });
                break;
            case 1:
                ShowTip2();
                hopPointParent.GetChild(1).gameObject.SetActive(false);
                break;
            case 2:
                yield return new WaitForSeconds(2);
                particle.SetActive(false);
                HideTip();
                yield return new WaitForSeconds(0.8f);
                person.gameObject.SetActive(true);
                chat.SetActive(true);
                yield return new WaitForSeconds(1);
                hopPointParent.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }


}
