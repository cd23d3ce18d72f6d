/*
 * Runs a guided assembly sequence in which each step unlocks the next. Clicks on the buttons array
 * go through OnClickEvent by array index. Buttons 0 and 1 reveal guanZi and pingZi, and when both
 * have appeared Check shows tips. A drag step then calls ChanRao, which sets rongJi and unlocks
 * button 2. The glue trigger later calls SetShuiGang, which unlocks button 3, and its tween
 * enables RotateMouseDown, whose click starts PlayModelAnim. Guide popups in AR_6_Pop1 are opened
 * and closed by index as each step advances.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using ZENRARO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AR_6_Button : SingletonBehaviourBase<AR_6_Button>
{
    public AudioPlayer ap1;
    public AudioPlayer ap2;
    public Transform model;
    public Transform jiaoQiang;
    public Transform shuiGang;
    public Button[] buttons;
    Transform guanZi;
    Transform pingZi;
    Transform shui;
    bool rongJi;
    bool shuigang;
    /// <summary>
    /// Holds the indices of buttons 0 and 1 once clicked. Each of those buttons is made
    /// non-interactable on its first click, so neither index is added twice.
    /// </summary>
    List<int> zuList = new List<int>();

    public RectTransform finger;
    public GameObject tips;
    public GameObject tips1;
    public GameObject finger1;

    protected override void Awake()
    {
        base.Awake();
        rongJi = false;
        shuigang = false;
        finger1.gameObject.SetActive(false);
        tips1.gameObject.SetActive(false);
        tips.gameObject.SetActive(false);
        // These children are found by hierarchy position, so reordering the children under model
        // changes which objects these fields refer to.
        guanZi = model.GetChild(0).GetChild(0);
        pingZi = model.GetChild(0).GetChild(1);
        shui = model.GetChild(1).GetChild(0);
        shuiGang.gameObject.SetActive(false);
        jiaoQiang.gameObject.SetActive(false);
        guanZi.gameObject.SetActive(false);
        pingZi.gameObject.SetActive(false);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button button = buttons[i];
            // The index is copied into a local so each lambda captures its own value. Capturing i
            // directly would give every listener the final loop value, buttons.Length.
            int index = i;
            button.onClick.AddListener(() => OnClickEvent(index, button));
        }
        // Button 5 is the finish button and stays hidden until AR_6_Pop calls OpenComplete. This
        // line needs at least six buttons.
        buttons[5].gameObject.SetActive(false);
        guanZi.GetChild(0).gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
    }


    //播放模型几发
    public void PlayModelAnim()
    {
        // The "_subtract" float of the water material tweens to 2 over 0.5s after a 2.5s delay,
        // running alongside the model animator.
        shui.GetComponent<MeshRenderer>().material.DOFloat(2,"_subtract", 0.5f).SetDelay(2.5f);
        model.GetComponent<Animator>().enabled = true;
        AR_6_Pop1.Instance.OpenPop(5);
        model.GetChild(1).gameObject.SetActive(true);
        StartCoroutine("WaitForEnd");
    }

    /// <summary>
    /// Shows guanZi's first child from 4s to 8.5s after the animation starts, then calls
    /// AR_6_Pop.Show so AR_6_Pop begins counting the pages it opens.
    /// </summary>
    IEnumerator WaitForEnd()
    {
        yield return new WaitForSeconds(4f);
        guanZi.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(4.5f);
        guanZi.GetChild(0).gameObject.SetActive(false);
        AR_6_Pop.Instance.Show();
    }

    public void SetShuiGang()
    {
        shuigang = true;
    }


    void OnClickEvent(int index, Button button)
    {
        ap1.audioKey = "点击";
        ap1.Play();
        switch (index)
        {
            case 0:
                AR_6_Pop1.Instance.ClosePop(0);
                button.interactable = false;
                zuList.Add(index);
                GuanZiShow();

                break;
            case 1:
                AR_6_Pop1.Instance.ClosePop(0);
                button.interactable = false;
                zuList.Add(index);
                PingZiShow();
                break;
            case 2:
                // Clicks here do nothing until ChanRao's tween has finished. The button stays
                // interactable, so it can be clicked again later.
                if (rongJi)
                {
                    button.interactable = false;
                    jiaoQiang.gameObject.SetActive(true);
                    tips1.gameObject.SetActive(true);
                    finger1.gameObject.SetActive(false);
                }
                break;
            case 3:
                // shuigang is set only by SetShuiGang, which JiangQiangTrigger calls after its
                // second glue hit.
                if (shuigang)
                {
                    button.interactable = false;
                    AR_6_Pop1.Instance.ClosePop(2);
                    shuiGang.gameObject.SetActive(true);
                    ShuiPenTween();
                }
                break;
            case 4:
                AR_6_Pop1.Instance.OpenPop(6);
                break;
            case 5:
                buttons[5].gameObject.SetActive(false);
                Game_End.Instance.Open();
                break;
        }
    }

    public void SetHideCircle(int index)
    {
        // The index is the sibling index of the glue object that was hit. Index 1 also hides the
        // whole tips1 object.
        tips1.transform.GetChild(index).gameObject.SetActive(false);
        if (index == 1)
        {
            tips1.SetActive(false);
        }
    }

    public void OpenComplete()
    {
        buttons[5].gameObject.SetActive(true);
    }


    /// <summary>
    /// The move and the rotation both run for 0.5s, but only the rotation's completion opens guide
    /// 4 and enables the RotateMouseDown object.
    /// </summary>
    public void ShuiPenTween()
    {
        model.DOLocalMove(new Vector3(0.83f, -0.15f, 0.46f), 0.5f).SetEase(Ease.Linear);
        model.DORotate(new Vector3(10f, -180, -33.9f), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            AR_6_Pop1.Instance.OpenPop(4);
            RotateMouseDown.Instance.OpenObj();
        });
    }


    /// <summary>
    /// Returns true only after both index 0 and index 1 are recorded. Both show tweens call it, so
    /// the tween that finishes second is the one that shows tips and opens guide 1.
    /// </summary>
    bool Check()
    {
        if (zuList.Count > 1 && zuList.Contains(0) && zuList.Contains(1))
        {
            tips.gameObject.SetActive(true);
            AR_6_Pop1.Instance.OpenPop(1);
            return true;
        }
        return false;
    }

    public void GuanZiShow()
    {
        guanZi.gameObject.SetActive(true);
        // Blend shape 0 starts at weight 100, and ChanRao later tweens it down to 0.
        guanZi.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, 100);
        // This is the same local point that AR_6_Drag snaps back to on mouse release.
        guanZi.localPosition = new Vector3(1.35f, 1, 0);
        guanZi.localScale = Vector3.zero;
        guanZi.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=> 
        {
            Check();
        });
    }

    public void PingZiShow()
    {
        pingZi.gameObject.SetActive(true);
        pingZi.localScale = Vector3.zero;
        // pingZi grows to a non-uniform scale of (0.85, 1, 1), not to Vector3.one.
        pingZi.DOScale(new Vector3(0.85f,1,1), 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            Check();
        });
    }



    public void PlayAp2(string key)
    {
        ap2.audioKey = key;
        ap2.Play();
    }

    public void ChanRao()
    {
        PlayAp2("绕软管");
        tips.gameObject.SetActive(false);
        // guanZi is snapped to a fixed local position before its blend shape is animated.
        guanZi.localPosition = new Vector3(0.0173341f, 0.06938326f, 0.008787704f);
        // The value goes from 100 to 0 over 0.55s. Only at completion is guide 2 opened after a
        // 0.5s delay, finger1 shown and rongJi set, which unlocks button 2.
        DOTween.To(value =>
        {
            guanZi.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, value);
        }, 100f, 0, 0.55f).OnComplete(()=> 
        {
            AR_6_Pop1.Instance.OpenPop(2,0.5f);
            finger1.gameObject.SetActive(true);
            rongJi = true;
        });
    }
}
