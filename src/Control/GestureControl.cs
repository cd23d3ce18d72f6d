/*
 * Turns touch input into UnityEvents every frame. One finger drives four directional move events,
 * and two or more fingers drive zoom events. For a single touch, each Moved position is compared
 * with the previous sample in oldPosition, and every axis whose delta passes 0.5 pixels fires its
 * event. For a pinch, IsEnlarge compares the current distance between touches 0 and 1 with the
 * distance saved on the previous frame in which either finger moved, and then the new positions
 * are saved.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Control
{
    public class GestureControl : MonoBehaviour
    {
        /// <summary>
        /// Last sampled single-finger position. It is written on Began and again after each Moved
        /// frame, so deltas are per frame, not from the first touch.
        /// </summary>
        private Vector2 oldPosition;
        /// <summary>
        /// Positions of touches 0 and 1, written only in the pinch branch after each frame in which
        /// either finger moved.
        /// </summary>
        private Vector2 oldPosition1;
        private Vector2 oldPosition2;

        [Header("缩小事件")] public UnityEvent ContractionEvent;
        [Header("放大事件")] public UnityEvent AmplificationEvent;
        [Header("向左位移")]  public UnityEvent LeftMoveEvent;
        [Header("向右位移")]  public UnityEvent RightMoveEvent;
        [Header("向上位移")]  public UnityEvent UpMoveEvent;
        [Header("向下位移")]  public UnityEvent DownMoveEvent;

        void Start()
        {
        }
        void Update()
        {
            #region 位移 单点触控
            // Exactly one touch; with two or more fingers this block is skipped and only the pinch
            // logic runs.
            if (Input.touchCount == 1)
            {
                //手指第一次按下屏幕或者第一次触屏 
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    oldPosition = Input.GetTouch(0).position;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    //如果 手指在按下屏幕后在屏幕上移动了一段距离 
                    //则会触发phase=TouchPhase.Moved 
                    //然后就可以处理 你想要的逻辑了 
                    if (Input.GetTouch(0).position.x - oldPosition.x > 0.5f)
                    {
                        // The four axis checks are independent. Moving from (100,200) to (103,199)
                        // gives dx=3 and dy=-1, so RightMoveEvent and DownMoveEvent both fire in
                        // the same frame.
                        if (RightMoveEvent != null)
                            RightMoveEvent.Invoke();
                    }
                    if (Input.GetTouch(0).position.x - oldPosition.x < -0.5f)
                    {
                        if (LeftMoveEvent != null)
                            LeftMoveEvent.Invoke();
                    }
                    if (Input.GetTouch(0).position.y - oldPosition.y > 0.5f)
                    {
                        if (UpMoveEvent != null)
                            UpMoveEvent.Invoke();
                    }
                    if (Input.GetTouch(0).position.y - oldPosition.y < -0.5f)
                    {
                        if (DownMoveEvent != null)
                            DownMoveEvent.Invoke();
                    }
                    //oldPosition 数值在手指触摸后第一次进入Moved时与Began阶段一样 
                    //下一次进入时会更新数值为每次手指移动后的位置
                    oldPosition = Input.GetTouch(0).position;
                }
            }
            #endregion
            #region 缩放
            // Any count above one counts as a pinch, but only the first two touches are read.
            if (Input.touchCount > 1)
            {
                //第一根手指或者第二根手指发生移动 
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    //获得两根手指第一次按下的位置
                    //逻辑是这样的:
                    //如果第一次按下屏幕的两根手指中的任意一根手指又发生移动了 
                    //就用两根手指移动后的位置与它们开始的位置作对比,如果>位置变小了就是两只手指相互靠近了,那就是缩小动作,反之如果位置大了 ,就是扩大动作

                    Vector3 tempPosition1 = Input.GetTouch(0).position;     //控制第一根手指移动
                    Vector3 tempPosition2 = Input.GetTouch(1).position;     //控制第二根手指移动
                    // True means the fingers spread apart and AmplificationEvent fires. An
                    // unchanged distance counts as shrinking and fires ContractionEvent.
                    if (IsEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2))
                    {
                        if (AmplificationEvent != null)
                            AmplificationEvent.Invoke();
                    }
                    else
                    {
                        if (ContractionEvent != null)
                            ContractionEvent.Invoke();
                    }
                    //每次手指移动后更新它们的值
                    oldPosition1 = tempPosition1;
                    oldPosition2 = tempPosition2;
                }
            }
            #endregion
        }
        /// <summary> 
        /// 缩放 
        /// </summary> 
        /// <param name="oP1">第一次优先放下的手指</param> 
        /// <param name="oP2">第二次优先放下的手指</param> 
        /// <param name="nP1">后来放下或者发生移动的手指</param> 
        private bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
        {
            //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势 
            float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
            // Euclidean distances between the two old points and the two new points. Old
            // (0,0),(30,40) gives 50; new (0,0),(60,80) gives 100, so leng1 < leng2 and the method
            // returns true.
            float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
            // The comparison is strict, so equal distances return false.
            if (leng1 < leng2)
            {
                //放大手势 
                return true;
            }
            else
            {
                //缩下手势 
                return false;
            }
        }
    }
}
