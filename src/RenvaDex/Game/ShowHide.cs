/*
 * Shows or hides a target object with one chosen effect: toggling it active, fading an Image,
 * RawImage, CanvasGroup or CanvasRenderer, or moving, scaling, rotating, resizing, filling or
 * scrolling it. Every public show or hide call ends in DoShow, which rebuilds a single DOTween
 * sequence holding the tween, begin and end callbacks, and the show or hide delay. currentState
 * records the last requested state, and isShow marks a timed change still running so OnEnable does
 * not restart it. Show calls first pass through a ShowHideGroup when one is set, and the group
 * hides its other members.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RenvaDex.Game
{
    /// <summary>
    /// 显示工具类
    /// Show工具类
    /// </summary>
    public class ShowHide : MonoBehaviour
    {
        /// <summary>
        /// 显示或者隐藏运动时间
        /// </summary>
        [Header("显示运动时间")] public float showDuration = .3f;
        /// <summary>
        /// Durations apply only to timed calls; the Immediately methods pass -1, which DoShow
        /// treats as an instant change.
        /// </summary>
        [Header("隐藏运动时间")] public float hideDuration = .3f;

        /// <summary>
        /// 显示或者隐藏的采样数值
        /// </summary>
        [Header("显示透明通道值")] public float showFade = 1;
        /// <summary>
        /// Delays apply to the whole timed sequence, begin callbacks included; immediate calls
        /// ignore them.
        /// </summary>
        [Header("显示器等待时间")] public float showDelay;


        [Header("隐藏式等待时间")] public float hideDelay;
        /// <summary>
        /// showFade and hideFade are alpha values for the fade types and fill amounts for
        /// ImageFill; with the defaults 1 and 0, a show ends fully opaque or fully filled.
        /// </summary>
        [Header("隐藏透明通道值")] public float hideFade = 0;

        /// <summary>
        /// 显示或者隐藏的坐标信息
        /// </summary>
    
        public Vector3 showPosition = Vector3.one;

        
        /// <summary>
        /// Defaults to this GameObject in Awake, and all cached components are looked up on it, so
        /// it must be set before the first Awake or DoShow call to take effect.
        /// </summary>
        [HideInInspector] public GameObject target;
        

        /// <summary>
        /// 显示或者隐藏时执行的类型
        /// </summary>
        [Header("变化类型")] public ShowHideType showHideType = ShowHideType.Active;

        /// <summary>
        /// needActive in DoShow selects the Active fade and scale types by their range from
        /// ActiveImageFade to ActiveScale, so inserting or moving members changes which types
        /// toggle the target; Unity also stores this field by its numeric value.
        /// </summary>
        [Serializable]
        public enum ShowHideType
        {
            /// <summary>
            /// 启用隐藏
            /// </summary>
            Active,

            /// <summary>
            /// 图片透明度
            /// </summary>
            ImageFade,

            /// <summary>
            ///  双图片透明度
            /// </summary>
            RawImageFade,

            /// <summary>
            /// 画布透明度
            /// </summary>
            CanvasFade,

            /// <summary>
            /// Transform移动
            /// </summary>
            Transform,

            /// <summary>
            /// RectTransform移动
            /// </summary>
            RectTransform,

            /// <summary>
            /// 物体大小变化
            /// </summary>
            Scale,

            /// <summary>
            /// 前两者结合型
            /// </summary>
            ActiveImageFade,
            ActiveRawImageFade,
            ActiveCanvasFade,
            ActiveScale,

            /// <summary>
            /// 例子骨骼特效
            /// </summary>
            DragonBone,
            /// <summary>
            /// Has no tween: the alpha is set by a callback once the sequence delay has passed.
            /// </summary>
            CanvasRendererFade,
            /// <summary>
            /// Reads showPosition and hidePosition as Euler angles.
            /// </summary>
            RotationLocal,
            /// <summary>
            /// Uses the x and y of showPosition and hidePosition as the size.
            /// </summary>
            SizeDelta,

            /// <summary>
            /// 填充值
            /// </summary>
            ImageFill,

            /// <summary>
            /// scteoll填充值
            /// </summary>
            ScrollRect
        }

        private Image _image;
        private RawImage _rawImage;
        private CanvasGroup _canvasGroup;
        private CanvasRenderer _canvasRenderer;
        /// <summary>
        /// The one sequence this component owns; each DoShow that gets past the Active case kills
        /// it and builds a new one, so only the latest request keeps running.
        /// </summary>
        private Sequence _sequence;

        /// <summary>
        /// Paired with showPosition as the end values for the move, scale, rotate, size and scroll
        /// types. It defaults to zero, so Scale with default values grows to one on show and
        /// shrinks to nothing on hide.
        /// </summary>
        public Vector3 hidePosition;

        private RectTransform _rectTransform;
        private ScrollRect _scrollRect;

        /// <summary>
        /// 初始化 显示状态
        /// </summary>
        [Header("初始化显示状态")] public bool defaultShow;

        /// <summary>
        /// 是否在start 中初始化 显示状态
        /// </summary>
        [Header("Start中初始化显示状态")] public bool doDefaultStart;

        /// <summary>
        /// 当前是否为显示状态
        /// </summary>
        [HideInInspector] public bool currentState;

        public LoopType loopType = LoopType.Restart;
        public RotateMode rotateMode;

        /// <summary>
        /// 不管显示还是隐藏，之后都要执行本事件
        /// </summary>
        public UnityEvent onComplete;


        //回调事件
        /// <summary>
        /// 开始显示调用的委托
        /// </summary>
        [Header("开始显示时调用的委托")] public UnityEvent onShowBegin;

        /// <summary>
        /// 开始隐藏调用的委托
        /// </summary>
        [Header("开始隐藏时调用的委托")] public UnityEvent onHideBegion;

        /// <summary>
        /// 显示结束调用的委托
        /// </summary>
        [Header("显示结束调用的委托")] public UnityEvent onShowComplete;

        /// <summary>
        /// 隐藏结束调用的委托
        /// </summary>
        [Header("开始隐藏的时候调用")] public UnityEvent onHideComplete;


        /// <summary>
        /// isAwake and isStart let DoShow run Awake and Start itself before Unity does; isShow is
        /// true while a timed change is under way.
        /// </summary>
        private bool isAwake, isStart, isShow;

        /// <summary>
        /// 打组
        /// </summary>
        [SerializeField]
        [Header("打组")]
        private ShowHideGroup showHideGroup;

        /// <summary>
        /// The group from the last SetShowHideGroup call, kept so the next call can take this
        /// member out of it.
        /// </summary>
        private ShowHideGroup OldshowHideGroup;

        /// <summary>
        /// 是否初始化的时候 播放
        /// </summary>
        [Header("是否更改初始化状态")]
        public bool playOnAwake = true;

        [Header("被隐藏时是否执行关闭")] public bool hideOnDisable = true;
        /// <summary>
        /// When true, timed Show and Hide first snap the value to the opposite end so the tween
        /// covers the full range; the Immediately methods pass false.
        /// </summary>
        public bool setInverse = true;

        /// <summary>
        /// When set and the target has a CanvasGroup, a show enables interaction and raycast
        /// blocking at its start, and a hide disables them at its end.
        /// </summary>
        public bool changeCanvasGroupBlock = true;

        /// <summary>
        /// 运动轨道方式
        /// </summary>
        [Header("运动轨道方式")]
        public Ease ease = Ease.Linear;

        /// <summary>
        /// Loop count for the inner tween: with 2 and a 0.3 s duration, the tween runs 0.6 s before
        /// the end callbacks. A value of -1 also makes the whole sequence loop.
        /// </summary>
        public int loop = 1; //-1是循环

        /// <summary>
        /// Guarded by isAwake because DoShow also calls it. Each lookup runs only while its field
        /// is still null, so a missing component stays null and the types that need it return early
        /// in DoShow.
        /// </summary>
        private void Awake()
        {
            if (isAwake) return;
            isAwake = true;
            if (target == null)
                target = gameObject;
            if (target != null)
            {
                if (_image == null)
                {
                    _image = target.GetComponent<Image>();
                }

                if (_rawImage == null)
                {
                    _rawImage = target.GetComponent<RawImage>();
                }

                if (_canvasGroup == null)
                {
                    _canvasGroup = target.GetComponent<CanvasGroup>();
                }

                if (_rectTransform == null)
                {
                    _rectTransform = target.GetComponent<RectTransform>();
                }

                if (_canvasRenderer == null)
                {
                    _canvasRenderer = target.GetComponent<CanvasRenderer>();
                }

                if (_scrollRect == null)
                {
                    _scrollRect = target.GetComponent<ScrollRect>();
                }
            }
        }

        private void Start()
        {
            // isStart is set before the immediate show or hide because that call re-enters DoShow,
            // which calls Start again; the flag stops the recursion.
            if (isStart) return;
            isStart = true;
            //如果开启启动默认值则
            if (doDefaultStart)
            {
                if (defaultShow)
                {
                    ShowImmediately();
                }
                else
                {
                    HideImmediately();
                }
            }
        }

        private void OnEnable()
        {
            // isShow blocks this while a timed change is running; otherwise defaultShow chooses
            // between an animated Show and an instant hide on every enable.
            if (playOnAwake && !isShow)
            {
                if (defaultShow)
                {
                    Show();
                }
                else
                {
                    HideImmediately();
                }
            }
        }

        private void OnDisable()
        {
            // Killing the sequence here means its pending end callbacks do not fire; with
            // hideOnDisable the value is then set to the hidden end at once.
            if (_sequence != null)
            {
                _sequence.Kill();
            }

            if (hideOnDisable)
            {
                //当组件被禁止的时候
                HideImmediately();
            }
        }
        
        /// <summary>
        /// Moves this component from the previously set group into newGroup; passing null only
        /// removes it.
        /// </summary>
        public void SetShowHideGroup(ShowHideGroup newGroup)
        {
            if (OldshowHideGroup!=null)
            {
                OldshowHideGroup.dale(this);
            }
            showHideGroup = newGroup;
            if (showHideGroup!=null)
            {
                showHideGroup.Add(this);
            }

            OldshowHideGroup = showHideGroup;
        }

        //一些关键的方法
        /// <summary>
        /// 切换显示与否
        /// </summary>
        /// <param name="isShow"></param>
        public void Change(bool isShow)
        {
            if (isShow)
            {
                Show();
                return;
            }

            Hide();
        }

        /// <summary>
        /// 切换显示 支持设置为反显示
        /// </summary>
        /// <param name="isShow"></param>
        public void InverseChange(bool isShow)
        {
            // true hides and false shows, the reverse of Change.
            if (isShow)
            {
                Hide();
                return;
            }

            Show();
        }

        /// <summary>
        /// 停止动画-杀死动画
        /// </summary>
        public void Kill()
        {
            _sequence?.Kill();
        }

        /// <summary>
        /// 暂停动画
        /// </summary>
        public void Pause()
        {
            _sequence?.Pause();
        }

        /// <summary>
        /// 恢复动画
        /// </summary>
        public void Play()
        {
            _sequence?.Play();
        }

        /// <summary>
        /// 重新播放动画
        /// </summary>
        public void Restart()
        {
            _sequence?.Restart();
        }

        /// <summary>
        /// Notifies the group before animating, so other members start hiding first. Unlike
        /// ShowContinue, it replays even when already shown.
        /// </summary>
        public void Show()
        {
            if (showHideGroup)
            {
                showHideGroup.Show(this);
            }

            DoShow(true, showFade, showDuration, setInverse);
        }

        /// <summary>
        /// Does not notify the group, so the group's record of its last shown member is left as it
        /// was.
        /// </summary>
        public void Hide()
        {
            DoShow(false, hideFade, hideDuration, setInverse);
        }

        /// <summary>
        /// 显示但是不武断采取反转
        /// </summary>
        public void ShowContinue()
        {
            // currentState holds the last requested state, so this skips a show that was already
            // requested even if its tween is still running.
            if (currentState) return;
            if (showHideGroup)
            {
                showHideGroup.Show(this);
            }

            DoShow(true, showFade, showDuration, setInverse);
        }

        /// <summary>
        /// 隐藏但是不武断采取反转
        /// </summary>
        public void HideContinue()
        {
            // Skips when the last request was already a hide, so the group can call this on every
            // member without replaying hides.
            if (!currentState) return;
            DoShow(false, hideFade, hideDuration, setInverse);
        }

        /// <summary>
        /// 立即显示
        /// </summary>
        public void ShowImmediately()
        {
            if (showHideGroup)
            {
                showHideGroup.Show(this);
            }

            // A duration of -1 marks the change as immediate and inverse is turned off, so values
            // jump straight to the shown end.
            DoShow(true, showFade, -1, false);
        }

        public void HideImmediately()
        {
            // Hides without notifying the group: with Active it deactivates the target, and
            // otherwise the hidden end value is set at once.
            DoShow(false, hideFade, -1, false);
        }

        /// <summary>
        /// 反转当前显示
        /// </summary>
        public void DoInverse()
        {
            // Goes through Change, so a show made here also notifies the group.
            Change(!currentState);
        }

        /// <summary>
        /// These add listeners at runtime alongside any set in the inspector; none are removed by
        /// this component.
        /// </summary>
        public void OnShowBegion(UnityAction listener)
        {
            onShowBegin.AddListener(listener);
        }

        public void OnHideBegion(UnityAction listener)
        {
            onHideBegion.AddListener(listener);
        }

        public void OnShowComplete(UnityAction listener)
        {
            onShowComplete.AddListener(listener);
        }

        public void OnHideComplete(UnityAction listener)
        {
            onHideComplete.AddListener(listener);
        }

        /// <summary>
        /// 做运动开始
        /// </summary>
        /// <param name="show">是否做显示而非隐藏</param>
        /// <param name="endValue">显示或者隐藏的最终值</param>
        /// <param name="duration">耗时</param>
        /// <param name="inverse">是否反转当前状态</param>
        private void DoShow(bool show, float endValue, float duration, bool inverse)
        {
            // Runs Awake and Start first, so a call made before Unity's own lifecycle still has
            // target and components ready.
            Awake();
            Start();
            isShow = true;
            bool isImmediately = duration < 0;

            // Active needs no sequence: it toggles the target and returns, and it leaves any
            // previous sequence running.
            if (showHideType == ShowHideType.Active)
            {
                target.SetActive(show);
                currentState = show;
                isShow = false;
                return;
            }

            // Immediate changes set their values within this call, so only timed ones count as
            // running.
            isShow = !isImmediately;

            // Killing the old sequence drops its pending callbacks, so an interrupted show never
            // reports completion.
            _sequence?.Kill();
            _sequence = DOTween.Sequence();

            switch (showHideType)
            {
                case ShowHideType.ImageFade:
                case ShowHideType.ActiveImageFade:
                    // When the needed component is missing, the method returns here after the new
                    // empty sequence is made but before it plays or currentState changes.
                    if (_image == null) return;

                    //反向
                    if (inverse)
                    {
                        // Color is a struct, so _tempColor is copied out, changed and written
                        // back. With inverse, a show starts from hideFade and a hide starts from
                        // showFade.
                        _tempColor = _image.color;
                        _tempColor.a = show ? hideFade : showFade;
                        _image.color = _tempColor;
                    }

                    // Immediate calls set the end alpha now and add no tween, so the sequence
                    // holds only callbacks.
                    if (isImmediately)
                    {
                        _tempColor = _image.color;
                        _tempColor.a = show ? showFade : hideFade;
                        _image.color = _tempColor;
                    }
                    else
                    {
                        //初始化不显示 第一步显示
                        _sequence.Append(
                            _image.DOFade(
                                endValue: show ? showFade : hideFade,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType)
                        );
                    }

                    break;
                case ShowHideType.RawImageFade:
                case ShowHideType.ActiveRawImageFade:
                    // Same steps as the Image case, applied to the RawImage color.
                    if (_rawImage == null) return;

                    //反向
                    if (inverse)
                    {
                        _tempColor = _rawImage.color;
                        _tempColor.a = show ? hideFade : showFade;
                        _rawImage.color = _tempColor;
                    }

                    if (isImmediately)
                    {
                        _tempColor = _rawImage.color;
                        _tempColor.a = show ? showFade : hideFade;
                        _rawImage.color = _tempColor;
                    }
                    else
                    {
                        //初始化不显示 第一步显示
                        _sequence.Append(
                            _rawImage.DOFade(
                                endValue: show ? showFade : hideFade,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType)
                        );
                    }

                    break;
                case ShowHideType.CanvasRendererFade:
                    if (_canvasRenderer == null) return;
                    if (inverse)
                    {
                        Color endValueColor = _canvasRenderer.GetColor();
                        // With inverse, alpha first flips to 1 minus its value; the callback then
                        // sets the end value of the show or hide.
                        endValueColor.a = 1-endValueColor.a;
                        _canvasRenderer.SetColor(endValueColor);
                    }

                    // The end alpha is applied only when this callback runs, after the sequence
                    // delay, and duration plays no part. For example, a hideDelay of 0.5 turns the
                    // hide into a jump after 0.5 s.
                    _sequence.AppendCallback(() =>
                    {
                        Color endValueColor = _canvasRenderer.GetColor();
                        endValueColor.a = endValue;
                        _canvasRenderer.SetColor(endValueColor);
                    });
                    break;
                case ShowHideType.CanvasFade:
                case ShowHideType.ActiveCanvasFade:
                    // CanvasGroup alpha follows the same inverse, immediate and tween steps as the
                    // image fades.
                    if (_canvasGroup == null) return;
                    if (inverse)
                    {
                        _canvasGroup.alpha = show ? hideFade : showFade;
                    }

                    if (isImmediately)
                    {
                        _canvasGroup.alpha = show ? showFade : hideFade;
                    }
                    else
                    {
                        //初始化不显示 第一步显示
                        _sequence.Append(
                            _canvasGroup.DOFade(
                                endValue: show ? showFade : hideFade,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType)
                        );
                    }

                    break;
                case ShowHideType.Scale:
                case ShowHideType.ActiveScale:
                    // There is no component check because Scale always uses target.transform, with
                    // showPosition and hidePosition read as local scale.
                    if (inverse)
                    {
                        target.transform.localScale = show ? hidePosition : showPosition;
                    }

                    if (isImmediately)
                    {
                        target.transform.localScale = show ? showPosition : hidePosition;
                    }
                    else
                    {
                        //初始化不显示 第一步显示
                        _sequence.Append(target.transform.DOScale(
                                endValue: show ? showPosition : hidePosition,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType)
                        );
                    }

                    break;
                case ShowHideType.Transform:
                    // Moves in local space between hidePosition and showPosition; the show and
                    // hide branches differ only in which end is the start and which is the goal.
                    if (show)
                    {
                        if (inverse)
                        {
                            target.transform.localPosition = hidePosition;
                        }

                        if (isImmediately)
                        {
                            target.transform.localPosition = showPosition;
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(target.transform.DOLocalMove(
                                    endValue: showPosition,
                                    duration: duration
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }
                    else
                    {
                        if (inverse)
                        {
                            target.transform.localPosition = showPosition;
                        }

                        if (isImmediately)
                        {
                            target.transform.localPosition = hidePosition;
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(target.transform.DOLocalMove(
                                    endValue: hidePosition,
                                    duration: duration
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }

                    break;
                case ShowHideType.RectTransform:
                    // Uses anchoredPosition3D, so the stored positions are relative to the
                    // anchors.
                    if (_rectTransform == null) return;
                    if (show)
                    {
                        if (inverse)
                        {
                            _rectTransform.anchoredPosition3D = hidePosition;
                        }

                        if (isImmediately)
                        {
                            _rectTransform.anchoredPosition3D = showPosition;
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(_rectTransform.DOAnchorPos3D(
                                    endValue: showPosition,
                                    duration: duration
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }
                    else
                    {
                        if (inverse)
                        {
                            _rectTransform.anchoredPosition3D = showPosition;
                        }

                        if (isImmediately)
                        {
                            _rectTransform.anchoredPosition3D = hidePosition;
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(_rectTransform.DOAnchorPos3D(
                                    endValue: hidePosition,
                                    duration: duration
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }

                    break;
                case ShowHideType.RotationLocal:
                    if (show)
                    {
                        if (inverse)
                        {
                            // Quaternion.Euler turns the stored vector into a rotation for the
                            // instant sets, while the tween takes the Euler angles directly
                            // together with rotateMode.
                            target.transform.localRotation = Quaternion.Euler(hidePosition);
                        }

                        if (isImmediately)
                        {
                            target.transform.localRotation = Quaternion.Euler(showPosition);
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(target.transform.DOLocalRotate(
                                    endValue: showPosition,
                                    duration: duration,
                                    mode: rotateMode
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }
                    else
                    {
                        if (inverse)
                        {
                            target.transform.localRotation = Quaternion.Euler(showPosition);
                        }

                        if (isImmediately)
                        {
                            target.transform.localRotation = Quaternion.Euler(hidePosition);
                        }
                        else
                        {
                            //初始化不显示 第一步显示
                            _sequence.Append(target.transform.DOLocalRotate(
                                    endValue: hidePosition,
                                    duration: duration,
                                    mode: rotateMode
                                ).SetEase(ease).SetLoops(loop, loopType)
                            );
                        }
                    }

                    break;
                case ShowHideType.ImageFill:
                    // Drives fillAmount, which shows only on an Image of the Filled type; showFade
                    // and hideFade serve as the fill amounts.
                    if (_image == null) return;

                    if (inverse)
                    {
                        _image.fillAmount = show ? hideFade : showFade;
                    }

                    // endValue is recomputed here; for Show and Hide it already holds this value,
                    // for example 1 for a show with the default showFade.
                    endValue = show ? showFade : hideFade;
                    if (isImmediately)
                    {
                        _image.fillAmount = endValue;
                    }
                    else
                    {
                        _sequence.Append(_image.DOFillAmount(endValue: endValue, duration: duration).SetEase(ease)
                            .SetLoops(loop, loopType)
                        );
                    }

                    break;
                case ShowHideType.SizeDelta:
                    if (_rectTransform == null) return;
                    if (show)
                    {
                        //变态组件UGUI
                        if (inverse)
                        {
                            // sizeDelta is a Vector2, so the z of the stored vectors is dropped.
                            _rectTransform.sizeDelta = hidePosition;
                        }

                        if (isImmediately)
                        {
                            _rectTransform.sizeDelta = showPosition;
                        }
                        else
                        {
                            _sequence.Append(_rectTransform.DOSizeDelta(
                                endValue: showPosition,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType));
                        }
                    }
                    else
                    {
                        if (inverse)
                        {
                            _rectTransform.sizeDelta = showPosition;
                        }

                        if (isImmediately)
                        {
                            _rectTransform.sizeDelta = hidePosition;
                        }
                        else
                        {
                            _sequence.Append(_rectTransform.DOSizeDelta(
                                endValue: hidePosition,
                                duration: duration
                            ).SetEase(ease).SetLoops(loop, loopType));
                        }
                    }

                    break;
                case ShowHideType.ScrollRect:
                    // normalizedPosition is a Vector2 running from 0 to 1 on each axis, so only x
                    // and y matter; for example, a showPosition of (0, 1) scrolls to the top-left.
                    if (_scrollRect == null) return;
                    if (show)
                    {
                        //变态组件UGUI
                        if (inverse)
                        {
                            _scrollRect.normalizedPosition = hidePosition;
                        }

                        if (isImmediately)
                        {
                            _scrollRect.normalizedPosition = showPosition;
                        }
                        else
                        {
                            _sequence.Append(_scrollRect.DONormalizedPos(
                                        endValue: showPosition,
                                        duration: duration
                                    ).SetEase(ease)
                                    .SetLoops(loop, loopType));
                        }
                    }
                    else
                    {
                        if (inverse)
                        {
                            _scrollRect.normalizedPosition = showPosition;
                        }

                        if (isImmediately)
                        {
                            _scrollRect.normalizedPosition = hidePosition;
                        }
                        else
                        {
                            _sequence.Append(_scrollRect.DONormalizedPos(
                                        endValue: hidePosition,
                                        duration: duration
                                    ).SetEase(ease)
                                    .SetLoops(loop, loopType));
                        }
                    }

                    break;

                case ShowHideType.DragonBone:
                    // Adds only an empty callback, so this type changes nothing itself and runs
                    // just the shared callbacks below.
                    _sequence.AppendCallback(() => { });
                    break;
            }
            
            // True only for ActiveImageFade, ActiveRawImageFade, ActiveCanvasFade and ActiveScale,
            // going by enum order.
            bool needActive = showHideType >= ShowHideType.ActiveImageFade && showHideType <= ShowHideType.ActiveScale;
            //不管如何都有一步是 完成事件
            _sequence.AppendCallback(() =>
            {
                onComplete?.Invoke();
            });

            //显示还是隐藏
            if (show)
            {
                // Prepended callbacks run at the start of the sequence, after the delay but before
                // the tween, so the target is active and interactive before it fades in.
                _sequence.PrependCallback(() =>
                {
                    //判断是否存在物体下线隐藏,如果存在则激活
                    if (needActive)
                    {
                        // Marked as running, so the OnEnable this activation calls leaves an
                        // immediate show alone.
                        isShow = true;
                        target.SetActive(true);
                    }

                    //是否更改画布组设置 是否阻塞射线与可交互性
                    if (changeCanvasGroupBlock && _canvasGroup != null)
                    {
                        _canvasGroup.interactable = true;
                        _canvasGroup.blocksRaycasts = true;
                    }

                    //显示首次开始回调
                    onShowBegin?.Invoke();
                });
                // Appended after onComplete, so onComplete fires before onShowComplete; clearing
                // isShow lets the next enable react again.
                _sequence.AppendCallback(() =>
                {
                    isShow = false;
                    //显示结束回调
                    onShowComplete?.Invoke();
                });
            }
            else //如果隐藏
            {
                _sequence.PrependCallback(() =>
                {
                    //隐藏首次执行回调
                    onHideBegion?.Invoke();
                });
                // On a hide, the CanvasGroup is blocked and the target deactivated only after the
                // tween, so it stays visible and clickable while it fades out; types outside
                // needActive leave it active.
                _sequence.AppendCallback(() =>
                {
                    //是否更改画布组设置 是否阻塞射线与可交互性
                    if (changeCanvasGroupBlock && _canvasGroup != null)
                    {
                        _canvasGroup.interactable = false;
                        _canvasGroup.blocksRaycasts = false;
                    }

                    isShow = false;
                    //回调事件
                    onHideComplete?.Invoke();
                    if (needActive)
                    {
                        target.SetActive(false);
                    }
                });
            }

            //是否启用运动  不启用直接执行
            if (!isImmediately)
            {
                // The delay covers the whole sequence, so begin callbacks and activation also
                // wait: with a showDelay of 0.5, an ActiveImageFade target turns on 0.5 s after
                // Show.
                _sequence.SetDelay(show ? showDelay : hideDelay);
                if (loop == -1)
                    _sequence.SetLoops(loop, loopType);
                
            }

            // currentState is set right away, before any tween finishes, so it reflects the
            // request rather than what is on screen.
            _sequence.Play();
            currentState = show;
        }

        /// <summary>
        /// Scratch color used by the Image and RawImage cases; it carries no meaning between calls.
        /// </summary>
        private Color _tempColor = Color.white;
    }
}
