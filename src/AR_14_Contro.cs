/*
 * Drives a six-level wind-strength scene in which saveIndex, from 0 to 5, chooses the highlighted
 * level button, the animator's "level" integer, the single active child of `wind` and the speed
 * and chance texts. Awake locks model rotation, registers every click handler and fills windList,
 * so all of that is ready before Start bounces in the title popup. Closing the title starts the
 * wind sound and sets RotPlane.canRot so the model can be turned. Level 5, reached by a level
 * button or by next_level, swaps next_level for `btn` after half a second; `btn` locks rotation
 * again and opens the AR_14_Pop2 card.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AR_14_Contro : ControParent
{
    public AudioPlayer windSound;
    public Animator animator;
    public Transform wind;
    public RectTransform pop_title;
    public RectTransform buttons;
    public RectTransform texts;
    public Button next_level;
    public Button btn;
    /// <summary>
    /// -1 means no level is selected, but UI_Event sets it to 0 during Awake, so after that it
    /// stays between 0 and 5.
    /// </summary>
    int saveIndex = -1;

    /// <summary>
    /// Indexed by saveIndex; PushData adds six entries, which keeps every index from 0 to 5 in
    /// range.
    /// </summary>
    private List<WindData> windList = new List<WindData>();

    private void Awake()
    {
        // Rotation stays locked until the title popup's close button sets this flag back to true.
        RotPlane.canRot = false;
        UI_Event();
        PushData();
    }

    // Start is called before the first frame update
    void Start()
    {
        PopTitle();
        Debug.Log(windList.Count);
    }

    public void PushData()
    {
        windList.Add(new WindData() { speed1 = "风速在65-85mph", speed2 = "约合105-137km/h", chance = "出现几率极高，53.5%" });
        windList.Add(new WindData() { speed1 = "风速在86-110mph", speed2 = "约合138-177km/h", chance = "出现几率较高，31.6%" });
        windList.Add(new WindData() { speed1 = "风速在111-135mph", speed2 = "约合178-217km/h", chance = "出现几率中等偏低，10.7%" });
        windList.Add(new WindData() { speed1 = "风速在136-165mph", speed2 = "约合218-266km/h", chance = "出现几率低，3.4%" });
        windList.Add(new WindData() { speed1 = "风速在166-200mph", speed2 = "约合267-322km/h", chance = "出现几率很低，0.7%" });
        windList.Add(new WindData() { speed1 = "风速超过200mph", speed2 = "超过322km/h", chance = "出现几率小于0.01%" });
    }

    /// <summary>
    /// 注册UI事件
    /// </summary>
    private void UI_Event()
    {
        // The close button is the second child of the popup's first child; clicking it plays the
        // shrinking tween through PopTitle(true) before the wind sound starts.
        pop_title.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            PopTitle(true);
            windSound.Play();
            RotPlane.canRot = true;
        });
        next_level.onClick.AddListener(() =>
        {
            PlayClick();
            NextLevel();
        });
        // Kept hidden until WaitHide shows it at the last level.
        btn.gameObject.SetActive(false);
        this.btn.onClick.AddListener(() =>
        {
            RotPlane.canRot = false;
            PlayClick();
            AR_14_Pop2.Instance.Show();
            btn.gameObject.SetActive(false);
        });
        // Child 0 starts white and sets the first level's animator value and wind effect; every
        // other child starts gray.
        for (int i = 0; i < buttons.childCount; i++)
        {
            Button levelBtn = buttons.GetChild(i).GetComponent<Button>();
            Image image = buttons.GetChild(i).GetComponent<Image>();
            if (i == 0)
            {
                image.color = Color.white;
                saveIndex = 0;
                animator.SetInteger("level", saveIndex);
                SetWind(saveIndex);
            }
            else
            {
                image.color = Color.gray;
            }
            // levelBtn is declared inside the loop, so each listener passes its own button.
            levelBtn.onClick.AddListener(() =>
            {
                ButtonsEvent(levelBtn);
            });
        }
    }

    /// <summary>
    /// 设置按键的颜色
    /// </summary>
    private void ButtonsEvent(Button button)
    {
        // The level comes from sibling order, so the buttons under `buttons` must be ordered like
        // windList and the children of `wind`.
        int index = button.transform.GetSiblingIndex();
        // Clicking the level already selected returns here, so the texts, animator and wind are
        // not set again and WaitHide does not start a second time.
        if (saveIndex != -1 && saveIndex == index)
        {
            return;
        }
        saveIndex = index;
        for (int i = 0; i < buttons.childCount; i++)
        {
            if (index == i)
            {
                SetText(saveIndex);
                buttons.GetChild(i).GetComponent<Image>().color = Color.white;
                continue;
            }
            buttons.GetChild(i).GetComponent<Image>().color = Color.gray;
        }
        animator.SetInteger("level", saveIndex);
        SetWind(saveIndex);
        // Clicking the sixth button, sibling index 5, starts the delayed swap to `btn`.
        if (saveIndex == 5)
        {
            StartCoroutine("WaitHide");
        }
    }

    /// <summary>
    /// 下一等级
    /// </summary>
    public void NextLevel()
    {
        // From 4 one press moves to 5 and starts WaitHide; at 5 further presses return here and
        // change nothing.
        if (saveIndex >= 5)
        {
            return;
        }
        saveIndex += 1;
        for (int i = 0; i < buttons.childCount; i++)
        {
            if (saveIndex == i)
            {
                buttons.GetChild(i).GetComponent<Image>().color = Color.white;
                continue;
            }
            buttons.GetChild(i).GetComponent<Image>().color = Color.gray;
        }
        SetText(saveIndex);
        animator.SetInteger("level", saveIndex);
        SetWind(saveIndex);
        if (saveIndex == 5)
        {
            StartCoroutine("WaitHide");
        }
    }

    IEnumerator WaitHide()
    {
        // The half-second pause runs before next_level is hidden and `btn` is shown.
        yield return new WaitForSeconds(0.5f);
        next_level.gameObject.SetActive(false);
        btn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 风力效果
    /// </summary>
    /// <param name="index"></param>
    private void SetWind(int index)
    {
        // Only the child whose position equals index stays active; an index at or past childCount
        // leaves every child inactive.
        for (int i = 0; i < wind.childCount; i++)
        {
            if (index == i)
            {
                wind.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                wind.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void SetText(int index)
    {
        for (int i = 0; i < texts.childCount; i++)
        {
            // texts needs at least three children with a TextMeshProUGUI, filled with speed1,
            // speed2 and chance in that order; index must lie between 0 and 5 to stay inside
            // windList.
            texts.GetChild(0).GetComponent<TextMeshProUGUI>().text = windList[index].speed1;
            texts.GetChild(1).GetComponent<TextMeshProUGUI>().text = windList[index].speed2;
            texts.GetChild(2).GetComponent<TextMeshProUGUI>().text = windList[index].chance;
        }
    }

    /// <summary>
    /// 弹出标题
    /// </summary>
    private void PopTitle(bool playBack = false)
    {
        Image backdrop = pop_title.GetComponent<Image>();
        Transform target = pop_title.GetChild(0);
        // When closing, the backdrop clears at once and the panel shrinks linearly for 0.35 s; the
        // popup is deactivated only after the tween ends.
        if (playBack)
        {
            backdrop.color = Color.clear;
            target.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                pop_title.gameObject.SetActive(false);
            });
            return;
        }
        // When opening, the panel starts at zero scale and bounces to full size in 0.5 s, and only
        // then does the backdrop fade to alpha 135/255, about 0.53.
        backdrop.color = Color.clear;
        target.localScale = Vector3.zero;
        target.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            backdrop.DOFade(135 / 255f, 0.2f).SetEase(Ease.Linear);
        });
    }
}



/// <summary>
/// Holds the three display strings for one level: two speed ranges and an occurrence chance.
/// </summary>
public class WindData
{
    public string speed1;
    public string speed2;
    public string chance;
}
