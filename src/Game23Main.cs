/*
 * Shows three tools one at a time, each with an hour counter, a progress fill and a speed label,
 * and opens NextBg once three different tools have been picked and a fill finishes. ShowTool
 * cancels the previous tool's tweens before starting new ones, so only the latest pick can
 * complete. Other methods fade in the LookTool panel, scale panels in, and pass Close, Retry and
 * finish clicks on to GameMain or TitlePadSignal.
 */
using DG.Tweening;
using DragonBones;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Game23Main : MonoBehaviour
{
    public List<Transform> ToolGroup = new List<Transform>();   //工具存放
    public Transform FirstShow;
    public TextMeshProUGUI Needtimes;
    public Image JinDu;
    public TextMeshProUGUI Speed;
    public GameObject NextBg;
    public Transform LookTool;
    public Transform ThredBG;
    public Button CloseBtn;
    public Button AganiBtn;

    List<int> ClickTool = new List<int>();      //记录进行到哪一步了
    /// <summary>
    /// The running hour-counter tween, kept so the next ShowTool can kill it.
    /// </summary>
    Tweener NeedtimesTween;
    void Start()
    {
        ShowAni(FirstShow);
        CloseBtn.onClick.AddListener(Close);
        AganiBtn.onClick.AddListener(Retry);
        foreach (var item in ToolGroup)
        {
            item.gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }

    public void ShowTool(int toolnum)
    {
        foreach (var item in ToolGroup)
        {
            item.gameObject.SetActive(false);
        }
        // Kills the earlier tool's text and bar tweens, then resets the bar.
        NeedtimesTween?.Kill();
        JinDu.DOKill();
        JinDu.fillAmount = 0;

        // Repeat picks are not added again, e.g. picks 1, 1, 2 leave a count of 2.
        if (!ClickTool.Contains(toolnum))
        {
            ClickTool.Add(toolnum);
        }

        switch (toolnum)
        {
            case 1:
                Needtimes.text = "0Hours";
                // Counts 0 to 25 over 15 seconds and truncates, so at 7.5 seconds it shows
                // "12Hours"; the fill runs for the same 15 seconds.
                NeedtimesTween = DOTween.To(value => { Needtimes.text = $"{(int)value}Hours"; }, 0, 25, 15).SetEase(Ease.Linear);
                // The count is read when the fill ends, so the third distinct tool's fill must run
                // to the end before NextBg opens; another pick kills it first.
                JinDu.DOFillAmount(1, 15).SetEase(Ease.Linear).OnComplete(() => { if (ClickTool.Count >= 3) { NextBg.SetActive(true); } });
                Speed.text = "80km/h";
                // Tool numbers are 1-based: tool 1 is ToolGroup[0].
                ToolGroup[toolnum - 1].gameObject.SetActive(true);
                break;
            case 2:
                Needtimes.text = "0Hours";
                NeedtimesTween = DOTween.To(value => { Needtimes.text = $"{(int)value}Hours"; }, 0, 17, 9).SetEase(Ease.Linear);
                JinDu.DOFillAmount(1, 9).SetEase(Ease.Linear).OnComplete(() => { if (ClickTool.Count >= 3) { NextBg.SetActive(true); } });
                Speed.text = "120km/h";
                ToolGroup[toolnum - 1].gameObject.SetActive(true);
                // Plays the armature's "huoche" animation once; tool 3 does the same with
                // "gaotie".
                ToolGroup[toolnum - 1].GetComponent<UnityArmatureComponent>().animation.Play("huoche",1);
                break;
            case 3:
                Needtimes.text = "0Hours";
                NeedtimesTween = DOTween.To(value => { Needtimes.text = $"{(int)value}Hours"; }, 0, 6, 6).SetEase(Ease.Linear);
                JinDu.DOFillAmount(1, 6).SetEase(Ease.Linear).OnComplete(() => { if (ClickTool.Count >= 3) { NextBg.SetActive(true); } });
                Speed.text = "350km/h";
                ToolGroup[toolnum - 1].gameObject.SetActive(true);
                ToolGroup[toolnum - 1].GetComponent<UnityArmatureComponent>().animation.Play("gaotie",1);
                break;
        }
    }

    public void ShowLookToolPanel()
    {
        LookTool.gameObject.SetActive(true);
        // Needs a CanvasGroup on LookTool; alpha resets to 0 so the 1-second fade starts from
        // invisible, and ThredBG hides only once it ends.
        LookTool.GetComponent<CanvasGroup>().alpha = 0;
        LookTool.GetComponent<CanvasGroup>().DOFade(1, 1).OnComplete(()=> { ThredBG.gameObject.SetActive(false); });
    }

    public void ShowAni(Transform Showtra)
    {
        Showtra.gameObject.SetActive(true);
        Showtra.localScale = Vector3.zero;
        Showtra.DOScale(Vector3.one, 1);
    }
    public void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击", 0, 1, false);
    }
    /// <summary>
    /// Close and Retry play the click sound, then leave through GameMain.
    /// </summary>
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
    public void FinishBtnClick()
    {
        Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
    }
}
