/*
 * On a pointer click, logs MaringFishName and passes it to DeepInsideMgr.MarineFishIntroduce. The
 * name has an effect only when it matches a level's MarineFishName or one of that method's cases.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MarineFishItem : MonoBehaviour, IPointerClickHandler
{
    public string MaringFishName;
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log(MaringFishName);
        DeepInsideMgr.Instance.MarineFishIntroduce(MaringFishName);
    }
}
