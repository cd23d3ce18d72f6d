/*
 * Runs a robot assembly and photo scene. Start opens a title pop-up, and closing it sets the
 * static CanDrag flag that the part-dragging scripts check. Those scripts raise the static num
 * counter and call HideBg once it reaches four. HideBg fades the backdrop, slides the tip away and
 * swaps the static robot for the animated dance robot. A fixed chain of buttons then appears one
 * at a time, each click hiding its own button and showing the next, until TakePhoto grabs the
 * screen into a texture and writes it out as a PNG.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_24_Contro : ControParent
{
    public RectTransform pop_title;
    public RectTransform elements;
    public RectTransform tip;
    public GameObject robot;
    public GameObject danceRobot;
    public GameObject canvasGroup;
    public GameObject anim;
    private Animator animator;
    /// <summary>
    /// Ordered 0 Start, 1 Dance, 2 Photo, 3 TakePhoto, 4 Complete; ButtonClick dispatches on each
    /// button's object name but shows and hides by index, so the array order and the names must
    /// agree.
    /// </summary>
    public Button[] buttons;
    /// <summary>
    /// Static so the drag handlers can read it without a reference; it stays false until the title
    /// pop-up is closed.
    /// </summary>
    public static bool CanDrag = false;
    /// <summary>
    /// Static count of placed parts, raised by the drag handlers, which call HideBg once it reaches
    /// 4.
    /// </summary>
    public static int num = 0;
    public RawImage photoArea;
    public SpriteRenderer spr;
    private bool grab = false;

    private void Awake()
    {
        // ResetUI runs before UI_Event so the animator is cached before any button listener can
        // use it.
        ResetUI();
        UI_Event();
        num = 0;
    }

    void ResetUI()
    {
        animator = danceRobot.GetComponent<Animator>();
        // Puts the hidden dance robot in its Static state so it starts from rest.
        animator.Play("Static");
        num = 0;
        CanDrag = false;
        danceRobot.SetActive(false);
        robot.SetActive(true);
    }

    private void Start()
    {
        PopTitle();//显示标题
    }

    private void Update()
    {

    }

    public void HideBg()
    {
        // The sprite fades over half a second, while the canvas group goes invisible at once.
        spr.DOFade(0, 0.5f).SetEase(Ease.Linear);
        canvasGroup.GetComponent<CanvasGroup>().alpha = 0;
        anim.SetActive(false);
        elements.gameObject.SetActive(false);

        //本身飞走
        tip.DOAnchorPos3DX(-1100, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // The robot swap waits for the tip slide to end, and the Start button appears only
            // after the dance robot reaches z -7.5.
            robot.SetActive(false);
            danceRobot.SetActive(true);
            danceRobot.transform.DOMoveZ(-7.5f, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                buttons[0].gameObject.SetActive(true);
            });
        });
    }


    private void UI_Event()
    {
        //关闭标题
        pop_title.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(()=>
        {
            // Plays the title out, and only then allows dragging.
            PopTitle(true);
            CanDrag = true;
        });
        //游戏流程按钮点击
        for (int i = 0; i < buttons.Length; i++)
        {
            // Per-iteration copies, so each closure keeps its own button and name.
            int index = i;
            // Every flow button starts hidden; HideBg reveals the first one.
            buttons[index].gameObject.SetActive(false);
            string name = buttons[index].name;
            buttons[index].onClick.AddListener(() =>
            {
                ButtonClick(name);
            });
        }
    }

    void ButtonClick(string name)
    {
        num = 0;
        switch (name)
        {
            case "Start":
                audioPlayer2.audioKey = "启动机器人";
                audioPlayer2.Play();
                // Layer 0 with normalized time 0 restarts the state from its beginning even if it
                // is already playing.
                animator.Play("Idle", 0, 0f);
                buttons[0].gameObject.SetActive(false);
                buttons[1].gameObject.SetActive(true);

                break;
            case "Dance":
                animator.Play("Dance", 0, 0f);
                buttons[1].gameObject.SetActive(false);
                buttons[2].gameObject.SetActive(true);

                break;
            case "Photo":
                buttons[2].gameObject.SetActive(false);
                animator.Play("Photo", 0, 0f);
                // The robot scales to 3 and moves to a fixed framing point together over 0.35 s;
                // the shutter button appears only when the move ends.
                danceRobot.transform.DOScale(Vector3.one*3, 0.35f).SetEase(Ease.Linear);
                danceRobot.transform.DOMove(new Vector3(-1.104f, -1.695f, -7.49f), 0.35f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    buttons[3].gameObject.SetActive(true);
                });
                break;
            case "TakePhoto":
                Debug.Log("按下拍照键");
                // The rect spans the whole screen, so a 1920x1080 screen gives a 1920x1080 RGB
                // texture.
                StartCoroutine(CaptureByRect(new Rect(0, 0, Screen.width, Screen.height), "photo")); 
                break;
            case "Complete":
                buttons[4].gameObject.SetActive(false);
                Game_End.Instance.Open();
                break;
        }
    }

    IEnumerator CaptureByRect(Rect mRect, string mFileName)
    {
        // The shutter button is hidden before the wait, so it is not drawn in the captured frame.
        buttons[3].gameObject.SetActive(false);
        // ReadPixels needs the frame fully rendered, which waiting for end of frame provides.
        yield return new WaitForEndOfFrame();
        Texture2D mTexture2D = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        mTexture2D.ReadPixels(mRect, 0, 0);
        // Apply uploads the read pixels so the RawImage can show them.
        mTexture2D.Apply();
        photoArea.texture = mTexture2D;
        photoArea.DOFade(1, 0.5f).SetEase(Ease.Linear);
        buttons[4].gameObject.SetActive(true);
        // 转换为png图片
        byte[] bytes = mTexture2D.EncodeToPNG();
        // Saved as a .png in the app's writable data folder.
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, mFileName + ".png"), bytes);
    }

    void PopTitle(bool playBack =false)
    {
        // The same transform as pop_title; its first child is the icon that scales in and out.
        RectTransform bg = pop_title.GetComponent<RectTransform>();
        Image backdrop = pop_title.GetComponent<Image>();
        Transform icon = bg.GetChild(0);

        if (playBack)
        {
            // On close, the backdrop clears instantly while the icon shrinks, and the pop-up is
            // deactivated once the shrink ends.
            backdrop.color = Color.clear;
            icon.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                pop_title.gameObject.SetActive(false);
                
            });
            return;
        }

        // On open, the icon starts at zero scale and bounces to full size, and only then does the
        // backdrop fade to alpha 150/255, about 0.59.
        backdrop.color = Color.clear;
        icon.localScale = Vector3.zero;
        //icon可见
        icon.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            backdrop.DOFade(150f / 255f, 0.2f).SetEase(Ease.Linear);
        });
    }
}
