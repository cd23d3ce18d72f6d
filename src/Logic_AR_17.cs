/*
 * Drives a step-by-step AR lesson. The player spins a DNA model, reads a knowledge pad, scans
 * image targets to collect fragments, drags the fragments onto matching slots, and finally opens a
 * popup for each TAGC button before the end screen. Progress moves through button listeners,
 * EasyAR target events, MoveToRect drag events and two name-based Invoke delays. _step, the founds
 * and foundDones flags, and the active state of dnapds and TAGCPops record how far the player has
 * got. ShowTip keeps at most one tip visible, and each stage hides the previous tip before showing
 * its own.
 */
using UnityEngine;
using UnityEngine.Events;
using easyar;
using System.IO;
using UnityEngine.UI;
using System;
using RenvaDex.Game;
using DG.Tweening;
using HighlightingSystem;
using Supyrb;

public class Logic_AR_17 : MonoBehaviour
{
    public Camera mainCamera;
    public Camera UICamera;
    public GameObject pop;
    public GameObject blackCamera;
    public Button popExitButton;

    public GameObject model;
    public GameObject modelUI;
    public GameObject arrow;

    public GameObject dnapd;
    public GameObject[] dnapds;
    public GameObject jiyin;

    public Highlighter highlighter_DNA;
    public Highlighter[] highlighter_pds;
    public Highlighter[] highlighter_sub_pds;
    public Highlighter[] TAGC;

    /// <summary>
    /// Its summed y rotation gates the first step, and it is eased back and made non-interactable
    /// once the fragments are combined.
    /// </summary>
    public ObjectMarkerUISync dnaRoatte;

    public GameObject background;
    public Button scanBtn;
    public GameObject scanPad;
    public GameObject arMode;

    public GameObject knowledgePad;
    public Button knowledgeCloseBtn;

    public Button combineDnaBtn;
    public GameObject combineDnaPad;
    public MoveToRect[] combineDnas;
    public GameObject[] tips;

    public ImageTargetController[] dnas;
    public Transform[] foundDnaAnims;
    /// <summary>
    /// founds marks a target as seen once, and foundDones marks its fly-in animation as finished.
    /// Both are rebuilt at dnas' length in OnEnable.
    /// </summary>
    bool[] founds;
    bool[] foundDones;
    public ShowHide foundText;
    public Color hoverRight = Color.green;
    public Color hoverWrong = Color.red;

    public Button[] TAGCBtns;
    public GameObject[] TAGCPops;

    public GameObject DNAEnd;

    /// <summary>
    /// dragingTargetIndex holds the dragged piece's uniqueId and is used as an index into
    /// highlighter_sub_pds. A value of -1 means nothing is being dragged.
    /// </summary>
    int dragingIndex = -1;
    int dragingTargetIndex = -1;
    int dragingDna;

    /// <summary>
    /// Stays 0 until the knowledge pad is closed, then becomes 1. Only the value 0 lets Update open
    /// the knowledge pad.
    /// </summary>
    int _step = 0;

    MeshRenderer[] jiyinRedners;

    public GameObject gameEnd;
    public Button retryButton;
    public Button homeButton;
    void FoundAnimate(Transform target,int index)
    {
        // Converts the screen centre into the parent's local space through UICamera, so each piece
        // starts in the middle of the screen.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
        target.parent as RectTransform, new Vector2(Screen.width / 2f, Screen.height / 2f),
        UICamera, out Vector2 dragPos);
        target.localPosition = dragPos;
        target.localScale = Vector3.zero;
        // Timeline: scale goes from 0 to 4 over 0–2s, while rotation turns to -45 (0–0.5s), to 45
        // (0.5–1.5s) and back to 0 (1.5–2s). The first interval waits until 2.5s. The move to the
        // parent's origin and the scale down to 1 then both run from 2.5s to 3.5s. A second wait
        // ends at 4s, and OnStopAnima fires.
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0f, target.DOScale(4f, 2f));
        sequence.Insert(0f, target.DOLocalRotate(new Vector3(0, 0, -45f), 0.5f).SetEase(Ease.Linear));
        sequence.Insert(0.5f, target.DOLocalRotate(new Vector3(0, 0, 45), 1f).SetEase(Ease.Linear));
        sequence.Insert(1.5f, target.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear));
        sequence.AppendInterval(0.5f);
        sequence.Append(target.DOLocalMove(Vector3.zero, 1));
        sequence.Insert(2.5f, target.DOScale(1f, 1f));
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() => OnStopAnima(index));
        sequence.Play();
    }

    void Awake()
    {
        // Each target loads dna{i}.etd from persistentDataPath by absolute path, with backslashes
        // replaced so the combined path uses forward slashes only.
        for (int i = 0; i < dnas.Length; i++)
        {
            ImageTargetController tc = dnas[i];
            tc.SourceType = ImageTargetController.DataSource.TargetDataFile;
            tc.TargetDataFileSource.PathType = easyar.PathType.Absolute;
            tc.TargetDataFileSource.Path = Path.Combine(Application.persistentDataPath, string.Format("RecognitionImage/17-GeneticSculpture/dna{0}.etd", i)).Replace("\\", "/");
            tc.ImageFileSource.Name = string.Format("dna{0}", i);
            tc.ImageFileSource.Scale = 0.1f;

            // This copy of i is what the lambdas capture. Capturing the loop variable itself would
            // hand every handler the final value.
            int index = i;
            tc.TargetFound += () => FoundDna(index);
            tc.TargetLost += () => LostDna(index);
        }

        // combineDnas, dnapds and highlighter_sub_pds are paired by index, so their order in the
        // inspector must agree.
        for (int i = 0; i < combineDnas.Length; i++)
        {
            MoveToRect move = combineDnas[i];
            int index = i;
            move.onComplete.AddListener(() => CombineDnas(index));
            move.onWrong.AddListener(() => CombineDnasWrong(index));
            move.onSelected.AddListener(() => OnDragDna(index));
            move.onUnSelected.AddListener(() => OnDragEndDna(index));
        }

        foundText.HideImmediately();
        scanBtn.onClick.AddListener(ShowScanPad);
        popExitButton.onClick.AddListener(ClosePop);
        knowledgeCloseBtn.onClick.AddListener(CloseKnowledge);
        combineDnaBtn.onClick.AddListener(CombineDna);

        // Property blocks set a per-renderer _Color without editing the shared materials. The
        // colour is white here, and ViewATGC later sets alpha 0.
        jiyinRedners = jiyin.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < jiyinRedners.Length; i++)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            jiyinRedners[i].GetPropertyBlock(block);
            block.SetColor("_Color", Color.white);
            jiyinRedners[i].SetPropertyBlock(block);
        }

        for (int i = 0; i < TAGCBtns.Length; i++)
        {
            int index = i;
            TAGCBtns[i].onClick.AddListener(() => ShowATGCPop(index));
        }

        retryButton.onClick.AddListener(Retry);
        homeButton.onClick.AddListener(Close);
    }

    void OnEnable()
    {
        // Sends true on TitlePadSignal while the lesson runs. EndGame sends false.
        Signals.Get<TitlePadSignal>().Dispatch(true);
        pop.SetActive(true);
        background.SetActive(true);
        model.SetActive(false);
        scanBtn.gameObject.SetActive(false);
        // Fresh arrays sized to dnas are made on every enable, so indexes coming from target
        // events always fit.
        founds = new bool[dnas.Length];
        foundDones = new bool[dnas.Length];
        for (int i = 0; i < TAGCPops.Length; i++)
        {
            TAGCPops[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < founds.Length; i++)
        {
            founds[i] = false;
            foundDones[i] = false;
        }
        blackCamera.SetActive(false);
    }

    void Update()
    {
        // Fires on every frame while _step is 0 and the summed y rotation exceeds 720.
        // ShowKnowledge asks dnaRoatte to reset, and CloseKnowledge moves _step to 1.
        if (_step == 0 && dnaRoatte.GetSumRotate().y > 720)
        {
            ShowKnowledge();
        }
    }

    void ClickSound() => SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击", 0);

    void ShowTip(int index)
    {
        // Hides every active tip before showing one. The index must lie within tips.
        for (int i = 0; i < tips.Length; i++)
        {
            if (tips[i].activeSelf)
                tips[i].SetActive(false);
        }
        tips[index].SetActive(true);
    }

    void HideTip(int index)
    {
        tips[index].SetActive(false);
    }

    void ClosePop()
    {
        ClickSound();
        // Leaving the opening pop shows the model and arrow with every fragment slot emptied, then
        // the first tip.
        pop.SetActive(false);
        model.SetActive(true);
        arrow.SetActive(true);
        for (int i = 0; i < dnapds.Length; i++)
        {
            dnapds[i].SetActive(false);
        }
        ShowTip(0);
    }

    void ShowKnowledge()
    {
        dnaRoatte.ResetRotate();
        HideTip(0);
        knowledgePad.SetActive(true);
    }

    void CloseKnowledge()
    {
        ClickSound();
        _step = 1;
        knowledgePad.SetActive(false);
        ShowTip(1);
        scanBtn.gameObject.SetActive(true);
    }

    void ShowScanPad()
    {
        ClickSound();
        // The main camera is off while AR mode runs. CloseSacnPad turns it back on.
        mainCamera.gameObject.SetActive(false);
        HideTip(1);
        arMode.SetActive(true);
        model.SetActive(false);
        scanBtn.gameObject.SetActive(false);
        scanPad.SetActive(true);
    }

    void FoundDna(int i)
    {
        // Only the first sighting of each target counts. A target that is found again, or lost and
        // found again, triggers nothing more.
        if (!founds[i])
        {
            founds[i] = true;
            foundText.Show();
            FoundAnimate(foundDnaAnims[i], i);

            SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("扫描到DNA片段", 0);
        }
    }

    void OnStopAnima(int index)
    {
        // Runs when a fly-in ends. The scan pad closes only after every target's animation has
        // finished, not merely after every target has been found.
        foundDones[index] = true;
        for (int i = 0; i < foundDones.Length; i++)
        {
            if (foundDones[i] == false) return;
        }
        Debug.Log("Finish");
        CloseSacnPad();
    }

    void CloseSacnPad()
    {
        ClickSound();
        background.SetActive(true);
        scanPad.SetActive(false);
        arMode.SetActive(false);
        DNAEnd.SetActive(true);
        modelUI.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        ShowTip(2);
    }

    void LostDna(int i)
    {

    }

    void CombineDna()
    {
        ClickSound();
        // Every slot in dnapds is cleared, so their active state can count the combining progress.
        // isHoviering enables hover colouring.
        modelUI.SetActive(true);
        HideTip(2);
        model.SetActive(true);
        arrow.SetActive(false);
        for (int i = 0; i < dnapds.Length; i++)
        {
            dnapds[i].SetActive(false);
        }
        DNAEnd.SetActive(false);
        ShowTip(3);
        combineDnaPad.SetActive(true);
        isHoviering = true;
    }

    void OnDragDna(int index)
    {
        dragingIndex = index;
        // The piece's uniqueId, not its array index, selects which sub highlighter counts as the
        // right slot during hover.
        dragingTargetIndex = combineDnas[index].uniqueId;
    }

    void OnDragEndDna(int index)
    {
        dragingIndex = -1;
        dragingTargetIndex = -1;
        // Ending a drag clears the constant highlight on every sub highlighter.
        for (int i = 0; i < highlighter_sub_pds.Length; i++)
        {
            highlighter_sub_pds[i].constant = false;
        }
    }

    bool isHoviering = false;

    /// <summary>
    /// Colours the hovered highlighter with hoverRight when it is the dragged piece's slot, and
    /// with hoverWrong otherwise. Nothing happens outside the combine step or when no drag is in
    /// progress.
    /// </summary>
    public void onHover(RaycastHit hitInfo)
    {
        if (isHoviering)
        {
            var hit = hitInfo.collider.transform;
            if (hit == null)
            {
                return;
            }

            var highlighter = hit.GetComponentInParent<Highlighter>();
            if (highlighter == null)
            {
                return;
            }

            if (dragingTargetIndex < 0)
                return;
            
            var sub = highlighter_sub_pds[dragingTargetIndex];
            highlighter.Hover(highlighter == sub ? hoverRight : hoverWrong);
        }
    }

    void CombineDnas(int index)
    {
        // The slot becomes active and its hint highlighter is hidden. Once every dnapds entry is
        // active, the combining step ends.
        combineDnas[index].gameObject.SetActive(false);
        dnapds[index].SetActive(true);
        highlighter_sub_pds[index].gameObject.SetActive(false);
        SingletonMono<SimpleAudioMgr>.Instance.PlaySfx("拖动正确", 0);

        for (int i = 0; i < dnapds.Length; i++)
        {
            if (!dnapds[i].gameObject.activeSelf)
                return;
        }
        CombineDNAFinished();
    }

    void CombineDnasWrong(int index)
    {
        ShowTip(4);
    }

    void CombineDNAFinished()
    {
        HideTip(4);
        ShowTip(5);

        // Highlights switch to tween mode, hovering stops, and dnaRoatte is eased back and locked
        // before the TAGC view appears.
        highlighter_DNA.constant = false;
        highlighter_DNA.tween = true;

        for (int i = 0; i < highlighter_pds.Length; i++)
        {
            highlighter_pds[i].constant = false;
            highlighter_pds[i].tween = true;
        }

        combineDnaPad.SetActive(false);
        isHoviering = false;
        dnaRoatte.LerpReset();
        dnaRoatte.interactable = false;
        // Invoke finds the method by its name string, so renaming ViewATGC breaks this call
        // without any compile error.
        Invoke("ViewATGC", 4f);
    }

    void ViewATGC()
    {
        HideTip(5);
        ShowTip(6);
        highlighter_DNA.constant = false;
        highlighter_DNA.tween = false;

        for (int i = 0; i < highlighter_pds.Length; i++)
        {
            highlighter_pds[i].constant = false;
            highlighter_pds[i].tween = false;
        }
        for (int i = 0; i < jiyinRedners.Length; i++)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            jiyinRedners[i].GetPropertyBlock(block);
            // Sets alpha 0 on each jiyin renderer's _Color, the reverse of the white set in Awake.
            block.SetColor("_Color", new Color(1, 1, 1, 0));
            jiyinRedners[i].SetPropertyBlock(block);
        }
        for (int i = 0; i < TAGC.Length; i++)
        {
            TAGC[i].gameObject.SetActive(true);
            TAGC[i].constant = true;
        }
        for (int i = 0; i < TAGCBtns.Length; i++)
        {
            TAGCBtns[i].gameObject.SetActive(true);
        }
        // The TAGC markers, their buttons and blackCamera are all enabled together here. EndGame
        // turns blackCamera off again.
        blackCamera.SetActive(true);
    }

    void ShowATGCPop(int index)
    {
        ClickSound();
        TAGCPops[index].SetActive(true);
        // Opened popups stay active, so the end screen is scheduled only after each TAGC button
        // has been pressed at least once. It appears 4s later through a name-based Invoke.
        for (int i = 0; i < TAGCPops.Length; i++)
        {
            if (!TAGCPops[i].activeSelf) return;
        }
        Invoke("EndGame", 4f);
    }

    void EndGame()
    {
        blackCamera.SetActive(false);
        Signals.Get<TitlePadSignal>().Dispatch(false);
        HideTip(6);
        gameEnd.gameObject.SetActive(true);
    }

    void Close()
    {
        ClickSound();
        // Both Close and Retry leave the lesson through GameMain, and neither resets any lesson
        // state here.
        SingletonMono<GameMain>.Instance.BackHome();
    }

    void Retry()
    {
        ClickSound();
        SingletonMono<GameMain>.Instance.ReTry();
    }

}
