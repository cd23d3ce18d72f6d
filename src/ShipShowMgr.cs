/*
 * Lays out a row of display objects in three slots (left, middle, right) around a current index,
 * reparenting each one to a reference area and either snapping or tweening it into place. OnEnable
 * resets the index to defaultIndex and lays the row out with no animation. OnDisable does the same
 * layout at the current index, without resetting it. A nonzero direction fires the switch event,
 * moves the index, wraps or clamps it, animates the neighbours in, and then fires the centred
 * object's event.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

/// <summary>
/// 绑定对象到指定显示区域
/// </summary>
[System.Serializable]
public class DisplayObjData
{
    public Transform DisplayTarget;//显示目标
    public UnityEvent DisplayEvnet;//到指定区域的显示对象事件
}

/// <summary>
/// 船内显示（仅支持左，右，总数3）
/// </summary>
public class ShipShowMgr : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries: 0 is the left slot, 1 the middle and 2 the right, and they are
    /// indexed directly.
    /// </summary>
    public Transform[] DisplayArea;//显示参考区域
    public DisplayObjData[] DisplayObj;//显示对象
    public UnityEvent OpenChangerIndex;//点击切换按钮
    public UnityEvent InitEvnet;//初始事件

    public bool isLoop = false;
    public int defaultIndex;//默认打开index
    /// <summary>
    /// The centred object; its neighbours are index-1 and index+1.
    /// </summary>
    public int index = 0;//当前显示位置

    public void OnEnable()
    {
        index = defaultIndex;
        InitEvnet?.Invoke();
        ChangerDisPlay(0);
    }

    public void OnDisable()
    {
        InitEvnet?.Invoke();
        ChangerDisPlay(0);
    }


    /// <summary>
    /// 切换显示
    /// </summary>
    /// <param name="direction">0为默认求，1向右移，-1向左移</param>
    public void ChangerDisPlay(int direction)
    {
        //默认初始化
        if (direction == 0)
        {
            // There is no wrapping here, so at index 0 of 4 only objects 0 and 1 are placed and
            // the left slot is left as it was.
            if (0 <= index - 1 && index - 1 < DisplayObj.Length)
            {
                ChangerParent(DisplayObj[index - 1].DisplayTarget, DisplayArea[0], 0f);
            }

            if (0 <= index && index < DisplayObj.Length)
            {
                ChangerParent(DisplayObj[index].DisplayTarget, DisplayArea[1], 0f);
            }

            if (0 <= index + 1 && index + 1 < DisplayObj.Length)
            {
                ChangerParent(DisplayObj[index + 1].DisplayTarget, DisplayArea[2], 0f);
            }
        }
        else
        {
            OpenChangerIndex?.Invoke();
            index += direction;
            if (isLoop)
            {
                // Wrapping only resets past the ends: -1 becomes Length-1 and Length becomes 0, so
                // steps larger than one are not wrapped fully.
                if (index < 0)
                {
                    index = DisplayObj.Length - 1;
                }

                if (index > DisplayObj.Length - 1)
                {
                    index = 0;
                }


                var LeftIndex = index - 1;
                var MiddleIndex = index;
                var RightIndex = index + 1;

                // The neighbours wrap too; for example, with 4 objects at index 3, the left is 2
                // and the right wraps to 0.
                if (LeftIndex < 0)
                {
                    LeftIndex = DisplayObj.Length - 1;
                }

                if (RightIndex > DisplayObj.Length - 1)
                {
                    RightIndex = 0;
                }


                if (0 <= LeftIndex && LeftIndex < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[LeftIndex].DisplayTarget, DisplayArea[0], 0.5f);
                }

                if (0 <= MiddleIndex && MiddleIndex < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[MiddleIndex].DisplayTarget, DisplayArea[1], 0.5f);
                }

                if (0 <= RightIndex && RightIndex < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[RightIndex].DisplayTarget, DisplayArea[2], 0.5f);
                }
            }
            else
            {
                // Without the loop the index stops at either end.
                index = Mathf.Clamp(index, 0, DisplayObj.Length - 1);
                //显示左中右
                if (0 <= index - 1 && index - 1 < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[index - 1].DisplayTarget, DisplayArea[0], 0.5f);
                }

                if (0 <= index && index < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[index].DisplayTarget, DisplayArea[1], 0.5f);
                }

                if (0 <= index + 1 && index + 1 < DisplayObj.Length)
                {
                    ChangerParent(DisplayObj[index + 1].DisplayTarget, DisplayArea[2], 0.5f);
                }
            }

            // Fires only after a switch, never for direction 0.
            DisplayObj[index].DisplayEvnet?.Invoke();
        }
    }

    /// <summary>
    /// 动画切换父物体
    /// </summary>
    /// <param name="target">目的物体</param>
    /// <param name="targetParent">指定父物体</param>
    /// <param name="time">动画时间，0为直接设置</param>
    public void ChangerParent(Transform target, Transform targetParent, float time = 0.5f)
    {
        // SetParent keeps the world position by default, so the tween starts from where the object
        // was and moves it to the new parent's origin.
        target.SetParent(targetParent);
        // A time of 0 sets position and scale at once instead of animating them.
        if (time == 0)
        {
            target.localPosition = Vector3.zero;
            target.localScale = Vector3.one;
        }
        else
        {
            target.DOLocalMove(Vector3.zero, time);
            target.DOScale(Vector3.one, time);
        }
    }
}
