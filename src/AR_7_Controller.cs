/*
 * Runs a scene built around two earth objects, a set of line objects (ciGanXian) that can be
 * flipped and faded, and screen markers (nanbei) that follow the children of nanbeiji. Start opens
 * an intro pop and fades the lines out. lianjie fades them in and enables rotation. duankai fades
 * them out and swaps earth1 for earth2. point1 and point2 each flip the lines, fade them, fade
 * them back and raise count, and State2Back shows complete once count reaches 2. A fade-out's
 * completion starts WaitChangeThis, so other methods stop that coroutine or kill the fades to keep
 * the earth from swapping.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZENRARO;
using UnityEngine.UI;
using UnityEngine.Events;

public class AR_7_Controller : SingletonBehaviourBase<AR_7_Controller>
{
    public AudioPlayer ap1;
    public AudioPlayer ap2;

    public GameObject earth1;
    public GameObject earth2;
    public GameObject animal;
    public Transform[] ciGanXian;
    public Button lianjie;
    public Button duankai;
    public Button point1;
    public Button point2;
    public Button complete;
    public Transform pop;

    public GameObject _360;
    public GameObject centerUi;

    public Transform nanbeiji;
    public Transform[] nanbei;

    public GameObject Tips1;
    public GameObject Tips2;
    /// <summary>
    /// Incremented by each point1 or point2 click. State2Back checks it against 2.
    /// </summary>
    int count;

    protected override void Awake()
    {
        base.Awake();
        _360.SetActive(false);
        centerUi.SetActive(false);
        complete.gameObject.SetActive(false);
        pop.gameObject.SetActive(true);
        pop.localScale = Vector3.zero;
        point1.gameObject.SetActive(false);
        point2.gameObject.SetActive(false);
        duankai.gameObject.SetActive(false);
        earth2.SetActive(false);
        Tips2.gameObject.SetActive(false);

        // Fades the lines in, shows the rotation UI and Pop1 page 1, and activates every nanbei
        // marker.
        lianjie.onClick.AddListener(() =>
        {
            PlayClick();
            lianjie.gameObject.SetActive(false);
            SetShow();
            _360.SetActive(true);
            ZENRARO_RotateModel.Instance.OpenRotate();
            AR_7_Pop1.Instance.ShowPop(1);
            for (int i = 0; i < nanbei.Length; i++)
            {
                nanbei[i].gameObject.SetActive(true);
            }
        });

        // SetAlpha(1) fades the lines out and swaps earth1 for earth2 0.5s after the first fade
        // completes.
        duankai.onClick.AddListener(() =>
        {
            PlayClick();
            duankai.gameObject.SetActive(false);
            SetAlpha(1);
            AR_7_Pop1.Instance.HidePop();
            AR_7_Pop2.Instance.ShowPop(1,true);
            Tips1.gameObject.SetActive(false);
        });

        point1.onClick.AddListener(() =>
        {
            PlayClick();
            count++;
            Point1();
            point1.gameObject.SetActive(false);
            point2.gameObject.SetActive(false);

            AR_7_Pop3.Instance.TweenAnim(AR_7_Pop3.TweenDir.Right);
        });

        point2.onClick.AddListener(() =>
        {
            PlayClick();
            count++;
            Point2();
            point1.gameObject.SetActive(false);
            point2.gameObject.SetActive(false);

            AR_7_Pop3.Instance.TweenAnim(AR_7_Pop3.TweenDir.Left);
        });
        complete.onClick.AddListener(() =>
        {
            PlayClick();
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
            Game_End.Instance.Open();
        });
    }

    public void PlayClick()
    {
        ap1.audioKey = "点击";
        ap1.Play();
    }

    public void Point1()
    {
        SetAlpha(1);
        FanZhuan();

        Tips1.gameObject.SetActive(false);
        StartCoroutine("WaitChange");
    }

    /// <summary>
    /// The 2s wait outlasts the 1s fade plus the 0.5s swap delay started by Point1's SetAlpha(1).
    /// So earth2 appears at about 1.5s, before the lines fade back in and Tips2 shows.
    /// </summary>
    IEnumerator WaitChange()
    {
        yield return new WaitForSeconds(2f);
        SetShow();
        
        Tips2.gameObject.SetActive(true);
        AR_7_Pop3.Instance.SetRaycast(true);
    }

    public void Point2()
    {
        Tips1.gameObject.SetActive(false);
        SetAlpha();
        FanZhuan();

        StartCoroutine("WaitChange1");
    }

    /// <summary>
    /// After 1s, SetShow kills any fade still running, so Point2's fade-out starts no earth swap
    /// once it has been cut off.
    /// </summary>
    IEnumerator WaitChange1()
    {
        yield return new WaitForSeconds(1f);
        SetShow();
        Tips2.gameObject.SetActive(true);
        AR_7_Pop3.Instance.SetRaycast(true);
    }

    /// <summary>
    /// FanZhuan negates the y scales again, undoing the flip made by Point1 or Point2.
    /// </summary>
    public void State2Back()
    {
        point1.gameObject.SetActive(true);
        point2.gameObject.SetActive(true);
        FanZhuan();
        earth1.SetActive(true);
        earth2.SetActive(false);
        Tips1.gameObject.SetActive(true);
        Tips2.gameObject.SetActive(false);
        if (count >= 2)
        {
            complete.gameObject.SetActive(true);
        }
    }

    public void State2()
    {
        // Stops a pending WaitChangeThis, so it cannot swap the earths after this.
        StopCoroutine("WaitChangeThis");
        earth1.SetActive(true);
        earth2.SetActive(false);
        AR_7_Pop2.Instance.ShowPop(2,true);
        SetShow();
    }

    public void WaitToState2()
    {
        // Cancels a pending earth swap before resetting to earth1, the tips and both points.
        StopCoroutine("WaitChangeThis");
        earth1.SetActive(true);
        earth2.SetActive(false);
        Tips1.gameObject.SetActive(true);
        AR_7_Pop2.Instance.Hide();
        animal.gameObject.SetActive(false);
        point1.gameObject.SetActive(true);
        point2.gameObject.SetActive(true);
    }

    public void DuanKaiShow()
    {
        duankai.gameObject.SetActive(true);
        earth1.transform.parent.DORotate(new Vector3(0, -45, 0), 0.35f);
        _360.SetActive(false);
        AR_7_Pop1.Instance.ShowPop(2);
    }

    public void HideRotatePop()
    {
        AR_7_Pop1.Instance.HidePop();
        AR_7_Pop2.Instance.ShowPop(0,true);
    }

    /// <summary>
    /// Copies each nanbeiji child's screen position into nanbei[i]. nanbei needs at least as many
    /// entries as nanbeiji has children.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < nanbeiji.childCount; i++)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(nanbeiji.GetChild(i).position);
            nanbei[i].position = screenPos;
        }
    }

    /// <summary>
    /// Negates every line's y scale, so two calls restore it; for example, 1 becomes -1 and then 1
    /// again.
    /// </summary>
    public void FanZhuan()
    {
        for (int i = 0; i < ciGanXian.Length; i++)
        {
            Vector3 scale = ciGanXian[i].localScale;
            ciGanXian[i].localScale = new Vector3(scale.x, -scale.y, scale.z);
        }
    }

    /// <summary>
    /// Fades _Opacity on each child's first material to 0 over 1s. The shared isSet flag lets only
    /// the first completion start WaitChangeThis. An index of 1 then swaps the earths, and 0
    /// changes nothing.
    /// </summary>
    void SetAlpha(int index = 0)
    {
        bool isSet = false;
        for (int i = 0; i < ciGanXian.Length; i++)
        {
            for (int j = 0; j < ciGanXian[i].childCount; j++)
            {
                ciGanXian[i].GetChild(j).GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Opacity", 1).SetEase(Ease.Linear).OnComplete(()=> 
                {
                    if (!isSet)
                    {
                        StartCoroutine("WaitChangeThis", index);
                        isSet = true;
                    }
                });
            }
        }
    }

    /// <summary>
    /// Waits 0.5s and, only when index is 1, hides earth1 and shows earth2. Any other index does
    /// nothing.
    /// </summary>
    IEnumerator WaitChangeThis(int index)
    {
        yield return new WaitForSeconds(0.5f);
        switch (index)
        {
            case 1:
                earth1.SetActive(false);
                earth2.SetActive(true);
                break;
        }
        StopCoroutine("WaitChangeThis");
    }

    /// <summary>
    /// Fades _Opacity on every child's first material back to 1 over 1s.
    /// </summary>
    public void SetShow()
    {
        for (int i = 0; i < ciGanXian.Length; i++)
        {
            for (int j = 0; j < ciGanXian[i].childCount; j++)
            {
                // A fade-out still running stops without its callback, so no earth swap follows.
                ciGanXian[i].GetChild(j).GetComponent<MeshRenderer>().materials[0].DOKill();
                ciGanXian[i].GetChild(j).GetComponent<MeshRenderer>().materials[0].DOFloat(1, "_Opacity", 1).SetEase(Ease.Linear);
            }
        }
    }

    void Start()
    {
        PopEvent();
        // The default index 0 fades the lines out with no earth swap. Rotation stays off until
        // lianjie is clicked.
        SetAlpha();
        ZENRARO_RotateModel.Instance.CloseRotate();
    }

    void PopEvent()
    {
        Image img = pop.GetComponent<Image>();
        Color color = img.color;
        img.color = new Color(color.r, color.g, color.b, 0f);

        // The pop scales in after a 0.3s delay. Its background stays transparent until the scale
        // completes, then fades to 134/255 alpha.
        pop.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).SetDelay(0.3f).OnComplete(()=> 
        {
            img.DOFade(134f/255f, 0.3f);
        });
    }

    public void PopExitEvent()
    {
        Image img = pop.GetComponent<Image>();
        Color color = img.color;
        img.color = new Color(color.r, color.g, color.b, 0f);
        // Pop1 page 0 is shown only after the pop has finished shrinking.
        pop.DOScale(Vector3.zero, 0.35f).OnComplete(()=> 
        {
            AR_7_Pop1.Instance.ShowPop(0);
        });
    }
}
