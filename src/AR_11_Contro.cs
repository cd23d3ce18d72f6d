/*
 * Runs a two-choice interactive sequence. Pop1 bounces in, and closing it slides pop2 in. Pop2
 * then waits for a mouse click, which reveals the red and blue buttons. Picking a colour shows the
 * hongYi or lanYi scene together with a point button. Clicking point plays that scene's animations
 * and a siren, and WaitCar then opens the matching pop3 panel. Closing that panel allows another
 * choice. Once both colours have played, duopule appears and opens pop3 panel 2, whose second
 * click ends the game. The red, blue and duopule handlers share the canClick gate, which Pop3_Hide
 * reopens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using ZENRARO;

/// <summary>
/// 名称控制类 ---AR_11_Contro
/// 功能---控制器
/// </summary>
public class AR_11_Contro : ControParent
{
    /// <summary>
    /// Pop3's children 0, 1 and 2 are the panels for red, blue and duopule, and each holds its
    /// button at child 0.
    /// </summary>
    public RectTransform pop1;
    public RectTransform pop2;
    public RectTransform pop3;
    public RectTransform finger;
    public Button red;
    public Button blue;
    public Button duopule;
    /// <summary>
    /// Each pair holds the normal sprite (1) and the chosen sprite (2); the closing of a pop3 panel
    /// restores red1 and blue1.
    /// </summary>
    public Sprite red1;
    public Sprite red2;
    public Sprite blue1;
    public Sprite blue2;
    public Sprite btn1;
    public Sprite btn2;

    public Transform display;
    public Transform hongYi;
    public Transform lanYi;
    public GameObject point;

    List<string> playedColors = new List<string>();


    /// <summary>
    /// Cleared when a colour or duopule is chosen, and set true again only when a pop3 panel's hide
    /// tween completes.
    /// </summary>
    bool canClick = true;
    /// <summary>
    /// Ends the Wait3Sec loop; nothing here sets it back, so the click-to-continue step happens
    /// once.
    /// </summary>
    bool clickMouse;
    void Awake()
    {
        // Listeners are wired in Awake, so they already exist when Start opens pop1.
        UI_Event();
    }

    void Start()
    {
        Pop1_Show();
        point.gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
        red.gameObject.SetActive(false);
        blue.gameObject.SetActive(false);
        duopule.gameObject.SetActive(false);
        // Pop3 ignores raycasts until a panel's show tween has finished.
        pop3.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    private void UI_Event()
    {
        pop1.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            Pop1_Show(true);
        });

        red.onClick.AddListener(() =>
        {
            if (!canClick) return;

            PlayClick();
            OpenRed();
            // Moves point to x = -30 for red (300 for blue) and keeps its current y.
            Vector3 v = point.GetComponent<RectTransform>().anchoredPosition3D;
            point.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-30, v.y, 0);

            canClick = false;
        });
        blue.onClick.AddListener(() =>
        {
            if (!canClick) return;
            PlayClick();
            OpenBlue();
            Vector3 v = point.GetComponent<RectTransform>().anchoredPosition3D;
            point.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(300, v.y, 0);

            canClick = false;
        });

        // The panel 0 and panel 1 close buttons both reset the colour sprites; the only difference
        // is the panel index passed to Pop3_Hide.
        pop3.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            red.GetComponent<Image>().sprite = red1;
            blue.GetComponent<Image>().sprite = blue1;
            Pop3_Hide(0);

        });

        pop3.GetChild(1).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            red.GetComponent<Image>().sprite = red1;
            blue.GetComponent<Image>().sprite = blue1;
            Pop3_Hide(1);
        });
        // The lambda captures count, so it persists across clicks. The first click (0) changes the
        // label and swaps children 1 and 2. The second click (1) hides the panel and starts
        // WaitEnd. Later clicks only increment the count.
        int count = 0;
        pop3.GetChild(2).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            if (count == 1)//需要再次点击进行关闭
            {
                Pop3_Hide(2);
                StartCoroutine("WaitEnd");
            }

            if (count < 1)
            {
                pop3.GetChild(2).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "关闭";
                pop3.GetChild(2).GetChild(1).gameObject.SetActive(true);
                pop3.GetChild(2).GetChild(2).gameObject.SetActive(false);
            }
            count++;
        });

        // Branches on whichever scene OpenRed or OpenBlue left active, restarts the "Bg" state
        // from time 0, and passes the colour key to WaitCar.
        point.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            point.SetActive(false);
            if (hongYi.gameObject.activeSelf)
            {
                hongYi.GetChild(0).gameObject.SetActive(true);
                hongYi.GetChild(1).GetComponent<Animator>().enabled = true;
                hongYi.GetChild(1).GetComponent<Animator>().Play("Bg", 0, 0);
                hongYi.GetChild(2).GetComponent<Animator>().enabled = true;
                // The string must be "red" or "blue" to match the cases in WaitCar.
                StartCoroutine("WaitCar", "red");
                PlaySound("救护车-低");
            }
            else
            {
                lanYi.GetChild(0).gameObject.SetActive(true);
                lanYi.GetChild(1).GetComponent<Animator>().enabled = true;
                lanYi.GetChild(1).GetComponent<Animator>().Play("Bg", 0, 0);
                lanYi.GetChild(1).GetChild(0).gameObject.SetActive(true);
                StartCoroutine("WaitCar", "blue");
                PlaySound("救护车-高");
            }
        });
        duopule.onClick.AddListener(() =>
        {
            if (!canClick) return;

            duopule.GetComponent<Image>().sprite = btn2;
            Pop3_Show(2);
            canClick = false;
        });
    }

    IEnumerator WaitEnd()
    {
        yield return new WaitForSeconds(1);
        Game_End.Instance.Open();
    }

    /// <summary>
    /// Resets the red scene so that the next point click replays it from the start: child 0 is
    /// hidden and both animators are disabled. Child 1 is placed at a fixed local position.
    /// </summary>
    private void OpenRed()
    {
        display.gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
        lanYi.gameObject.SetActive(false);
        hongYi.gameObject.SetActive(true);
        hongYi.GetChild(1).localPosition = new Vector3(-3.36f, -2.22f, 5.99f);
        red.GetComponent<Image>().sprite = red2;
        hongYi.GetChild(0).gameObject.SetActive(false);
        hongYi.GetChild(1).GetComponent<Animator>().enabled = false;
        hongYi.GetChild(2).GetComponent<Animator>().enabled = false;
        point.SetActive(true);
    }

    /// <summary>
    /// Mirrors OpenRed for lanYi; here the grandchild under child 1 takes the role of hongYi's
    /// child 0.
    /// </summary>
    private void OpenBlue()
    {
        display.gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
        hongYi.gameObject.SetActive(false);
        lanYi.gameObject.SetActive(true);
        lanYi.GetChild(1).localPosition = new Vector3(4.84f, -4.45f, 5.33f);
        blue.GetComponent<Image>().sprite = blue2;
        lanYi.GetChild(1).GetComponent<Animator>().enabled = false;
        lanYi.GetChild(1).GetChild(0).gameObject.SetActive(false);
        point.SetActive(true);
    }

    /// <summary>
    /// Red waits 2.8 s, stops its animator, and opens panel 0 after another 0.5 s, for a total of
    /// 3.3 s. Blue does the same over 5 s + 0.5 s.
    /// </summary>
    IEnumerator WaitCar(string color)
    {
        // playedColors keeps each colour once, however many times it is replayed. Its count
        // reaches 2 only after both red and blue have played.
        if (!playedColors.Contains(color))
        {
            playedColors.Add(color);
        }
        switch (color)
        {
            case "red":
                yield return new WaitForSeconds(2.8f);
                hongYi.GetChild(2).GetComponent<Animator>().enabled = false;
                yield return new WaitForSeconds(0.5f);
                Pop3_Show(0);
                break;
            case "blue":
                yield return new WaitForSeconds(5);
                lanYi.GetChild(1).GetComponent<Animator>().enabled = false;
                yield return new WaitForSeconds(0.5f);
                Pop3_Show(1);
                break;
        }
    }
    //显示POp3询问界面
    private void Pop3_Show(int index)
    {
        // Activates only the requested child and hides the others.
        for (int i = 0; i < pop3.childCount; i++)
        {
            if (index == i)
            {
                pop3.GetChild(index).gameObject.SetActive(true);
            }
            else
            {
                pop3.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Scales from zero up to 1.18 in 0.35 s; the buttons receive raycasts only after the
        // bounce ends.
        pop3.GetChild(index).localScale = Vector3.zero;
        pop3.GetChild(index).DOScale(Vector3.one * 1.18f, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            pop3.GetComponent<CanvasGroup>().blocksRaycasts = true;
        });
    }
    //隐藏询问界面
    private void Pop3_Hide(int index)
    {
        // Raycasts are blocked at once, because the last line of this method runs before the
        // tween. CanClick and the duopule check wait for the 0.3 s shrink to finish.
        pop3.GetChild(index).DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            canClick = true;
            if (playedColors.Count == 2)
            {
                duopule.gameObject.SetActive(true);
            }
        });
        pop3.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    //显示POp1问题界面
    private void Pop1_Show(bool hide = false)
    {
        // Clears the backdrop in both branches. Showing bounces in over 0.55 s and then fades to
        // alpha 0.55. Hiding shrinks over 0.35 s and then slides in pop2.
        Image img = pop1.GetComponent<Image>();
        img.color = Color.clear;
        if (hide)
        {
            pop1.DOScale(Vector3.zero, 0.35f).OnComplete(() =>
            {
                Pop2_Show();
            });

        }
        else
        {
            pop1.localScale = Vector3.zero;
            pop1.DOScale(Vector3.one, 0.55f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                img.DOFade(0.55f, 0.2f).SetEase(Ease.Linear);
            });
        }
    }
    //显示Pop2问题显示界面
    private void Pop2_Show(bool hide = false)
    {
        // Hiding slides to x = -600 and stops Wait3Sec. Showing slides to x = 520, starts display
        // child 1's animator, and begins Wait3Sec.
        if (hide)
        {
            pop2.DOAnchorPos3DX(-600, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                StopCoroutine("Wait3Sec");
            });
        }
        else
        {
            pop2.DOAnchorPos3DX(520, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                display.GetChild(1).gameObject.SetActive(true);
                display.GetChild(1).GetComponent<Animator>().enabled = true;
                StartCoroutine("Wait3Sec");
            });
        }
    }

    /// <summary>
    /// Polls every frame, with no time limit, until left mouse button 0 goes down.
    /// </summary>
    IEnumerator Wait3Sec()
    {
        while (!clickMouse)
        {
            Debug.Log("----------------------------------");
            if (Input.GetMouseButtonDown(0))
            {
                // Slides pop2 out, reveals the choice buttons, and sets clickMouse so the loop
                // exits.
                Pop2_Show(true);
                blue.gameObject.SetActive(true);
                red.gameObject.SetActive(true);
                finger.gameObject.SetActive(true);
                clickMouse = true;
            }
            yield return null;
        }
    }
}
