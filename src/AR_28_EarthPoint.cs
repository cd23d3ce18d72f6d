/*
 * Keeps three layers of UI hot points on top of scene objects and reacts to clicks on them. Awake
 * takes the first three children of this object as hotpoint1, hotpoint2 and hotpoint3, hides
 * hotpoint2, wires its buttons and empties hotpoint1's image fills. ShowPoint and HidePoint tween
 * those fills, and ShowPoint1 reveals hotpoint2. Clicking a hotpoint2 button turns its name into
 * an index, rotates cam, shows an AR_28_Pop1 panel and fills the matching hotpoint3 entry, which
 * TweenEnd then places over the button. Once four different indices have been opened, WaitForEnd
 * opens Game_End after a delay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_28_EarthPoint : SingletonBehaviourBase<AR_28_EarthPoint>
{
    public Transform pointsParent;
    public Transform pointsParent2;
    Transform hotpoint1;
    Transform hotpoint2;
    Transform hotpoint3;
    public Transform cam;
    protected override void Awake()
    {
        base.Awake();
        // Child order under this object fixes the roles: children 0, 1 and 2 become the three
        // layers, so reordering the hierarchy swaps them.
        hotpoint1 = transform.GetChild(0);
        hotpoint2 = transform.GetChild(1);
        hotpoint3 = transform.GetChild(2);
        hotpoint2.gameObject.SetActive(false);
        ButtonEvent();
        for (int i = 0; i < hotpoint1.childCount; i++)
        {
            // Every hotpoint1 image starts fully unfilled so ShowPoint can grow it in.
            hotpoint1.GetChild(i).GetComponent<Image>().fillAmount = 0;
        }
    }
    void ButtonEvent()
    {
        for (int i = 0; i < hotpoint2.childCount; i++)
        {
            Button button = hotpoint2.GetChild(i).GetComponent<Button>();
            // The lambda captures the local declared inside the loop, so each listener passes its
            // own button.
            button.onClick.AddListener(() => PointEvent(button));
        }
    }
    /// <summary>
    /// Distinct indices already shown by Show3; its count is what triggers the ending.
    /// </summary>
    List<int> openedIndices = new List<int>();
    void PointEvent(Button button)
    {
        // The button's name must be an integer string such as "2", because int.Parse throws on
        // anything else.
        Show3(int.Parse(button.name));
    }
    void Show3(int index)
    {
        // The loop animates the child whose position matches index and hides all the others. An
        // index outside the range hides every entry and does nothing more.
        for (int i = 0; i < hotpoint3.childCount; i++)
        {
            if (index == i)
            {
                SingletonBehaviourBase<AR_28_Controller>.Instance.PlayClick();
                if (!openedIndices.Contains(index))
                {
                    openedIndices.Add(index);
                    // This check sits inside the first-time branch, so clicking the same point
                    // again never restarts the coroutine. The count reaches 4 only after four
                    // different points.
                    if (openedIndices.Count >= 4)
                        StartCoroutine("WaitForEnd");
                }
                // DORotate sets absolute world Euler angles. Each index turns the camera two more
                // degrees: 0 → 0°, 1 → 2°, 2 → 4°, 3 → 6°. Indices above 3 get no rotation and so
                // never reach TweenEnd.
                switch (index)
                {
                    case 0:
                        cam.DORotate(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() => TweenEnd(index));
                        break;
                    case 1:
                        cam.DORotate(new Vector3(0, 2, 0), 0.35f).SetEase(Ease.Linear).OnComplete(() => TweenEnd(index));
                        break;
                    case 2:
                        cam.DORotate(new Vector3(0, 4, 0), 0.35f).SetEase(Ease.Linear).OnComplete(() => TweenEnd(index));
                        break;
                    case 3:
                        cam.DORotate(new Vector3(0, 6, 0), 0.35f).SetEase(Ease.Linear).OnComplete(() => TweenEnd(index));
                        break;
                }

                // Pop1 panels are offset by two: hot point 0 shows panel 2, hot point 3 shows
                // panel 5.
                AR_28_Pop1.Instance.ShowPop(index + 2);
                Image img = hotpoint3.GetChild(index).GetChild(0).GetComponent<Image>();
                Image img2 = hotpoint3.GetChild(index).GetChild(1).GetComponent<Image>();
                // Resetting both fills lets a repeat click replay the two-stage reveal: the first
                // child fills in 0.35 s, then the second in 0.3 s.
                img.fillAmount = 0;
                img2.fillAmount = 0;
                img.DOFillAmount(1, 0.35f).SetEase(Ease.Linear).OnComplete(
                    () => img2.DOFillAmount(1, 0.3f).SetEase(Ease.Linear)
                    );
            }
            else
            {
                // The selected entry is not activated in this loop; it only becomes visible in
                // TweenEnd after the camera tween completes.
                hotpoint3.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    void TweenEnd(int index)
    {
        // Moves the entry to the clicked button's current screen position before showing it.
        hotpoint3.GetChild(index).position = hotpoint2.GetChild(index).position;
        hotpoint3.GetChild(index).gameObject.SetActive(true);
    }
    IEnumerator WaitForEnd()
    {
        // 3 s after the fourth distinct point, the end screen opens; 2 s later the Pop1 panel
        // slides away.
        yield return new WaitForSeconds(3);
        SingletonBehaviourBase<Game_End>.Instance.Open();
        yield return new WaitForSeconds(2);
        AR_28_Pop1.Instance.HidePop();
    }
    public void ShowPoint()
    {
        for (int i = 0; i < hotpoint1.childCount; i++)
        {
            // Fills are staggered by 0.5 s per index, so child 2 starts at 1.0 s.
            hotpoint1.GetChild(i).GetComponent<Image>().DOFillAmount(1, 0.35f).SetDelay(i * 0.5f);
        }
    }
    public void HidePoint()
    {
        for (int i = 0; i < hotpoint1.childCount; i++)
        {
            hotpoint1.GetChild(i).GetComponent<Image>().DOFillAmount(0, 0.35f);
        }
    }
    public void ShowPoint1()
    {
        // Only the parent transform is reset; Update places its children every frame anyway.
        hotpoint2.position = Vector3.zero;
        hotpoint2.localRotation = Quaternion.identity;
        hotpoint2.gameObject.SetActive(true);
    }
    private void Update()
    {
        // Each world point is projected to screen pixels through Camera.main and the UI child with
        // the same index is moved there. hotpoint1 needs at least as many children as
        // pointsParent, and hotpoint2 at least as many as pointsParent2.
        for (int i = 0; i < pointsParent.childCount; i++)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(pointsParent.GetChild(i).position);
            hotpoint1.GetChild(i).position = screenPos;
        }
        for (int i = 0; i < pointsParent2.childCount; i++)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(pointsParent2.GetChild(i).position);
            hotpoint2.GetChild(i).position = screenPos;
        }
    }
}
