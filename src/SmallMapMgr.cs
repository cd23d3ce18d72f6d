/*
 * Reveals map nodes one by one while isWatering is set, which AroundTheWindmillMgr toggles;
 * Initialize hides them all and resets the count.
 */
using DG.Tweening;
using Supyrb;
using UnityEngine;
using RenvaDex.Game;
/// <summary>
/// 小地图管理
/// </summary>
public class SmallMapMgr : MonoBehaviour
{
    //4个节点
    public ShowHide[] Maps;
    //浇水时间
    private float WateringTime;
    //当前数组下标
    private int Index;
    public bool isWatering;

    public void Initialize()
    {
        Index = 0;
        WateringTime = 0;
        for (int i = 0; i < Maps.Length; i++)
        {
            Maps[i].HideContinue();
        }
    }

    public void Update()
    {
        if (isWatering)
        {
            UpdateJiShi();
        }
    }
    /// <summary>
    /// 计时刷新
    /// </summary>
    public void UpdateJiShi()
    {
        WateringTime += Time.deltaTime;
        // The thresholds are 2 × (Index + 1) s of watering: four nodes show at 2, 4, 6 and 8 s,
        // and at 10 s it calls FlowPathFun.
        if (WateringTime > 2 * (Index + 1))
        {
            if (Index >= Maps.Length) { AroundTheWindmillMgr.instance.FlowPathFun(); return; }

            Maps[Index++].Show();
        }
    }
}
