/*
 * Runs a drag-and-match lesson followed by a chain of clicked steps. Start calls SetMoveRight to
 * wire each MoveToRect: its marker shows while it is being dragged. A completed drop disables the
 * item, switches its target meshes to the after material, opens that index's description and
 * checks progress. Once every item is matched, step5 appears. Each step button then hides itself
 * and reveals the next one, through animations and pages, up to page9 with its close and retry
 * buttons. OnEnable opens the intro pop, and closing it shows the operation tip.
 */
using System.Collections.Generic;
using UnityEngine;
using Supyrb;
using UnityEngine.UI;
using System;
using TMPro;
using DG.Tweening;
using RenvaDex.Game;
using E7.NotchSolution;

public class Logic_AR_8 : MonoBehaviour
{
    public MoveToRect[] MoveToRects;

    public Material before;
    public Material after;

    #region private
    /// <summary>
    /// All three dictionaries are keyed by MoveToRects index, so key i means MoveToRects[i] in
    /// each.
    /// </summary>
    Dictionary<int, List<MeshRenderer>> _renders;
    Dictionary<int, ObjectMarker> markObjs;
    Dictionary<int, bool> sets;

    private void SetMoveRight()
    {
        _renders = new Dictionary<int, List<MeshRenderer>>();
        markObjs = new Dictionary<int, ObjectMarker>();
        sets = new Dictionary<int, bool>();
        for (int i = 0; i < MoveToRects.Length; i++)
        {
            var cur = MoveToRects[i];
            // A fresh copy for each pass, so every listener below captures its own index and not
            // the shared loop variable.
            int key = i;
            sets.Add(key, false);

            ObjectMarkerUISync markerUISync = cur.GetComponent<ObjectMarkerUISync>();
            ObjectMarker marker = ObjectMarker.GetMark(markerUISync.group, markerUISync.index);
            markObjs.Add(key, marker);
            marker.gameObject.SetActive(false);

            cur.useLerp = false;
            cur.lerpSpeed = 0.3f;
            // Each item adds a listener to this static event, and OnDestroy clears every listener
            // on it.
            NotchSolutionUtility.OnUpdateSafeRect.AddListener(() =>
            {
                cur.RecordPosition();
            });


            cur.onSelected.AddListener(() =>
            {
                marker.gameObject.SetActive(true);
            });
            cur.onComplete.AddListener(() =>
            {
                // Dragging is disabled before scoring, so one item can't complete twice by being
                // dragged again.
                cur.interactable = false;
                marker.gameObject.SetActive(false);
                OnChooseRight(key);
            });
            cur.onMoveAtBack.AddListener(() =>
            {
                marker.gameObject.SetActive(false);
            });
            cur.onWrong.AddListener(() =>
            {
                SingletonMono<SimpleAudioMgr>.Instance.PlaySound("错误");
            });

            for (int j = 0; j < cur.TargetRects.Length; j++)
            {
                ObjectMarkerUISync targetSync = cur.TargetRects[j].GetComponent<ObjectMarkerUISync>();
                MeshRenderer targetRenderer = ObjectMarker.GetMark(targetSync.group, targetSync.index).gameObject.GetComponent<MeshRenderer>();

                // A new key yields null, so the list is made on the first target. Contains keeps a
                // renderer shared by two targets from being listed twice.
                _renders.TryGetValue(key, out var renderers);
                if (renderers == null)
                {
                    renderers = new List<MeshRenderer>();
                    _renders.Add(key, renderers);
                }
                if (!renderers.Contains(targetRenderer)) renderers.Add(targetRenderer);
            }
        }
    }

    void ClickSound()
    {
        SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
    }

    private void OnChooseRight(int key)
    {
        if (markObjs.ContainsKey(key)) markObjs[key].gameObject.SetActive(false);



        _renders.TryGetValue(key, out var renderers);
        if (renderers != null)
        {
            for (int k = 0; k < renderers.Count; k++)
            {
                renderers[k].material = after;
            }
        }

        // Assigned rather than added, because SetMoveRight already created every key as false.
        sets[key] = true;
        ShowDes(key);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确");
        Check();
    }

    public GameObject OpTip;
    public Button OpTipClose;

    public GameObject pop;
    public Button popExitButton;

    public ShowHide Despop;
    public Image desPopNpc;
    public Image desPopSign;
    public Image desPopLine;
    public TextMeshProUGUI desPopTitle;
    public TextMeshProUGUI desPopDes;
    public Sprite[] despopNpcImages;
    public Sprite[] despopSignImages;
    public string[] despopTitleStrings;
    public string[] despopDesStrings;

    void ShowDes(int index)
    {
        // Only despopDesStrings bounds the index. The title, NPC and sign arrays must be at least
        // as long, or indexing them throws. Step buttons pass 5 and 6, so those need seven entries
        // to show, and larger indexes do nothing.
        if (index >= 0 && index < despopDesStrings.Length)
        {
            desPopDes.text = despopDesStrings[index];
            desPopTitle.text = despopTitleStrings[index];
            desPopNpc.sprite = despopNpcImages[index];
            // A missing sprite gets a clear colour, so the Image draws nothing instead of a plain
            // white box.
            desPopNpc.color = desPopNpc.sprite == null ? Color.clear : Color.white;
            desPopSign.sprite = despopSignImages[index];
            desPopSign.color = desPopSign.sprite == null ? Color.clear : Color.white;
            // The separator line shows only when this entry has a title.
            desPopLine.gameObject.SetActive(desPopTitle.text != "");
            desPopSign.SetNativeSize();
            desPopNpc.SetNativeSize();

            Despop.Show();
        }
    }

    void HideDes()
    {
        Despop.Hide();
    }

    void Check()
    {
        // Keys run 0 to Count-1, so sets[i] matches the keys added in SetMoveRight. Example: with
        // three items, where only 0 and 2 are done, the loop returns at 1. Only OnChooseRight
        // calls this, so an empty MoveToRects never reaches OnComplete.
        for (int i = 0; i < sets.Keys.Count; i++)
        {
            if (!sets[i]) return;
        }
        OnComplete();
    }


    #region 进度06


    private void OnComplete()
    {
        step5.gameObject.SetActive(true);
    }

    public Animator zhuanquan;//氧化磷酸化
    public Animator enter;//模拟细胞进入线粒体
    public Animator exit;//播放粒子，消灭细胞

    public Button step5;
    public Button step55;

    public Button step6;

    public Button step7;
    public GameObject page7;//步骤7的页面
    public Button closestep7;

    public Button step8;
    public GameObject page8;//步骤的页面
    //细胞能量的补给站，线粒体点击变色，扫光

    public Button closestep8;
    public GameObject page9;

    public Button close;
    public Button retry;

    void Start()
    {
        SetMoveRight();
        OpTipClose.onClick.AddListener(CloseOpTip);



        step5.onClick.AddListener(ClickStep5);

        step6.onClick.AddListener(ClickStep6);
        step55.onClick.AddListener(Step55);

        step7.onClick.AddListener(OpenPage7);
        closestep7.onClick.AddListener(CloseStep7);

        step8.onClick.AddListener(OpenPage8);
        closestep8.onClick.AddListener(ClosePage8);


        close.onClick.AddListener(Close);
        retry.onClick.AddListener(Retry);

        popExitButton.onClick.AddListener(ClosePop);
    }

    private void OnEnable()
    {
        // The title pad is shown here and hidden again in ClosePage8, at the end of the steps.
        Signals.Get<TitlePadSignal>().Dispatch(true);
        pop.SetActive(true);
    }

    void ClosePop()
    {
        ClickSound();
        pop.SetActive(false);
        OpTip.gameObject.SetActive(true);
    }

    void CloseOpTip()
    {
        ClickSound();
        OpTip.gameObject.SetActive(false);
    }

    void ClickStep5()
    {
        ClickSound();
        ShowDes(5);
        step5.gameObject.SetActive(false);
        step55.gameObject.SetActive(true);
    }

    void Step55()
    {
        ClickSound();
        step55.gameObject.SetActive(false);
        step6.gameObject.SetActive(true);
        ShowDes(6);
    }

    void ClickStep6()
    {
        ClickSound();
        step6.gameObject.SetActive(false);
        enter.Play("Enter");
        // The spinning animator appears 0.5 s after the entry animation starts.
        Invoke(nameof(UpSpeed), 0.5f);
        step7.gameObject.SetActive(true);
        HideDes();
    }

    void UpSpeed()
    {
        zhuanquan.gameObject.SetActive(true);
    }

    void OpenPage7()
    {
        ClickSound();
        step7.gameObject.SetActive(false);
        page7.SetActive(true);
    }

    void CloseStep7()
    {
        ClickSound();
        page7.SetActive(false);
        // After a 2 s wait, step8 shows, the spinning animator is hidden and the exit animation
        // plays.
        Invoke(nameof(DoStopAndExit), 2);
    }

    void DoStopAndExit()
    {
        step8.gameObject.SetActive(true);
        zhuanquan.gameObject.SetActive(false);
        exit.Play("Exit");
    }



    void OpenPage8()
    {
        ClickSound();
        step8.gameObject.SetActive(false);
        page8.SetActive(true);
    }

    void ClosePage8()
    {
        ClickSound();
        page8.SetActive(false);
        page9.SetActive(true);
        // Last step: page9 replaces page8, and the title pad shown in OnEnable is hidden.
        Signals.Get<TitlePadSignal>().Dispatch(false);
    }

    void Close()
    {
        ClickSound();
        SingletonMono<GameMain>.Instance.BackHome();
    }

    private void Retry()
    {
        ClickSound();
        SingletonMono<GameMain>.Instance.ReTry();
    }

    private void OnDestroy()
    {
        // Removes the listeners SetMoveRight added, so they don't call RecordPosition on destroyed
        // items.
        NotchSolutionUtility.OnUpdateSafeRect.RemoveAllListeners();
    }

    #endregion

    #endregion
}
