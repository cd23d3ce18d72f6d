/*
 * Keeps up to three hotpoint buttons pinned on screen over world transforms. Clicking a button
 * named 0 to 2 collapses the Pop1 entries and opens an AR_16_Pop panel. The object starts hidden,
 * so Update runs only after OpenHotPoint activates it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_16_HotPoint : SingletonBehaviourBase<AR_16_HotPoint>
{
    public Transform[] hotPoints;
    RectTransform canvasRect;
    RectTransform[] localBtns;
 
    protected override void Awake()
    {
        base.Awake();
        canvasRect = transform.parent.parent.GetComponent<RectTransform>();
        // Sized for three children, and Update pairs hotPoints[j] with localBtns[j], so hotPoints
        // needs no more entries than there are buttons.
        localBtns = new RectTransform[3];
        for (int i = 0; i < transform.childCount; i++)
        {
            localBtns[i] = transform.GetChild(i).GetComponent<RectTransform>();
            var btn = localBtns[i].GetComponent<Button>();
            btn.onClick.AddListener(() => { HotPointEvent(btn); });
        }

        CloseHotPoint();
    }

    private void HotPointEvent(Button button)
    {
        SingletonBehaviourBase<AR_16_Pop1>.Instance.ResetPop();
        switch (button.name) 
        {
            // Button names pick the panel: "0" opens 1, "1" opens 3 and "2" opens 2.
            case "0":
                SingletonBehaviourBase<AR_16_Pop>.Instance.OpenPop(1);
                break;
            case "1":
                SingletonBehaviourBase<AR_16_Pop>.Instance.OpenPop(3);
                break;
            case "2":
                SingletonBehaviourBase<AR_16_Pop>.Instance.OpenPop(2);
                break;
        }
    }

    public void OpenHotPoint()
    {
        gameObject.SetActive(true);
    }

    public void CloseHotPoint()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        for (int j = 0; j < hotPoints.Length; j++)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(hotPoints[j].position);
            localBtns[j].position = pos;
        }
    }
}
