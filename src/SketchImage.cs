/*
 * Shows a model obtained from SketchControllerMgr on a RawImage and lets pointer drags rotate that
 * model. The model is looked up lazily in Sync, which runs every LateUpdate, and its rotation at
 * that moment is kept as the pose to return to. Drag handlers only set state such as the drag
 * delta and the damping, recovery and auto-rotate flags. Sync then applies that state to the
 * model's transform each frame and reports each new rotation through onRotate. It also holds
 * helpers that map points between a UI rectangle and world space.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof(RawImage))]
public class SketchImage : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{


    /// <summary>
    /// Group and key identify the model to SketchControllerMgr; change them through SetSketch so
    /// the old pair is hidden and the cached model is dropped.
    /// </summary>
    public string sketchGroup;
    public string sketchKey;
    public bool interactable = true;
    /// <summary>
    /// When false, Sync still looks up and shows the model but applies no rotation.
    /// </summary>
    public bool isSyncing = true;

    private RawImage _rawImage;
    RectTransform rectTransform;

    public Camera worldCamera;
    public Camera uiCamera;

    private Canvas _parentCanvas;

    public bool reverse =false;

    private Vector3 _lastPosition = Vector3.zero;
    private float distance = 0;
    bool _initDistance = false;
    /// <summary>
    /// When true, Sync sets _forceSync on every call and never clears it.
    /// </summary>
    public bool UseForceSync = false;
    bool _forceSync = false;


    //For rotation support

    public bool supportRotate = false;
    /// <summary>
    /// Snaps the model to its original rotation when a drag starts, and slerps it back after the
    /// drag ends.
    /// </summary>
    public bool forceRotateRecovery = false;
    public float speed = 0.5f;
    //Rotation part ----------------------------
    Vector2 _beginPos = new Vector2();
    //Rotate target----
    public Space rotateSpace = Space.World;

    //_beginRotation When drag begin seave rotation And use to recover at rotate end
    Quaternion _beginRotation = Quaternion.identity;
    //_originalRotation  Mareker's org rotation
    Quaternion _originalRotation = Quaternion.identity;
    //_targetRotation target rotation
    Quaternion _targetRotation = Quaternion.identity;
    //Vectors to rotate 
    Vector3 _deltaRotation = Vector3.zero;

    /// <summary>
    /// Velocity state passed by ref to Vector3.SmoothDamp; it must persist across frames and is
    /// cleared by ResetRotate.
    /// </summary>
    Vector3 _rotationVelocity = Vector3.zero;
    //rotation damping need to lerp to (0,0,0) time
    public float rotationDampingTime = 0.2f ;
    //Target rotation recovery time
    public float recoverDuration = 0.2f;
    //Lerp and time
    float _localTime = 0;
    bool _rotationDamping = false;
    //Whether to recover to org rotation
    bool _rotationRecovery = false;
    //Whether to lerp rotation
    bool _lerpRotation = false;
    /// <summary>
    /// Turns auto-rotation back on when a drag ends; AutoRotateSpeed is applied as degrees per
    /// LateUpdate in the model's local space, because Transform.Rotate defaults to Space.Self.
    /// </summary>
    public bool AutoRotate = false;
    public Vector3 AutoRotateSpeed = Vector3.up;

    bool _autoRotating = false;
    /// <summary>
    /// Clearing either flag zeroes that Euler component on every drag step, which locks rotation
    /// about that axis.
    /// </summary>
    public bool isRotateX = true;
    public bool isRotateY = true;

    /// <summary>
    /// Model resolved by Sync and cached; null means the next Sync looks it up again.
    /// </summary>
    GameObject _marker;//Model
    public  SketchSyncDragEvent onDragBegin = new SketchSyncDragEvent();
    public SketchSyncDragEvent onDrag = new SketchSyncDragEvent();
    public SketchSyncDragEvent onDragEnd = new SketchSyncDragEvent();
    public SketchSyncRotateEvent onRotate = new SketchSyncRotateEvent();

    /// <summary>
    /// Carries the pointer's screen position for the drag begin, drag and end callbacks.
    /// </summary>
    public class SketchSyncDragEvent:UnityEvent<Vector2>
    {
    }
    /// <summary>
    /// Carries the model's rotation after each frame in which Sync changes it.
    /// </summary>
    [System.Serializable]
    public class SketchSyncRotateEvent : UnityEvent<Quaternion>
    {
    }


   
    /// <summary>
    /// Running total of the absolute X and Y rotation offsets added on each drag step, read through
    /// GetSumRotate.
    /// </summary>
    Vector3 _sumRotate;//Sum rotate
    /// <summary>
    /// Reset rotate
    /// </summary>
    public void ResetRotate()
    {
        // Clears the drag state even when no model is cached, so a later drag starts from zero.
        _sumRotate = Vector3.zero;
        _rotationVelocity = Vector3.zero;
        _deltaRotation = Vector3.zero;
        if (_marker == null)
            return;
        _marker.transform.rotation = _originalRotation;
    }
    /// <summary>
    /// Starts the same timed slerp back to the original pose that a drag end starts, beginning from
    /// the model's current rotation; damping and auto-rotation stop so they don't fight it.
    /// </summary>
    public void LerpReset()
    {
        if (_marker == null)
            return;
        _rotationDamping = false;
        _autoRotating = false;
        _rotationRecovery = true;
        _localTime = 0;
        _beginRotation = _marker.transform.rotation;
        _targetRotation = _originalRotation;
    }
    public Vector3 GetSumRotate()
    {
        return _sumRotate;
    }
    // Start is called before the first frame update
    void Awake()
    {
        _lastPosition = Vector3.zero;
        _parentCanvas = GetParentCanvas(transform);
        _rawImage=GetComponent<RawImage>();
        // Holds the parent's RectTransform, and is null when the parent isn't a RectTransform.
        rectTransform = transform.parent as RectTransform;
    }
    void OnEnable()
    {
        _forceSync = true;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Sync();
    }

    /// <summary>
    /// ForceSync The next frame update
    /// </summary>
    public void ForceSync()
    {
        // Syncs at once instead of waiting for the next LateUpdate.
        _forceSync = true;
        Sync();
    }

    public void SetSketch(string group,string key)
    {
        ResetRotate();
        // Hides the previous group and key before they are overwritten; clearing _marker makes the
        // next Sync look up and show the new model.
        SketchControllerMgr.HideSketch(sketchGroup, sketchKey);
        sketchKey = key;
        sketchGroup = group;
        _marker = null;
    }
    public void Show()
    {
        // Passing the current pair hides it and drops the cached model, so the next Sync fetches
        // it again and calls ShowSketch.
        SetSketch(sketchGroup, sketchKey);
    }

    public void Hide()
    {
        SketchControllerMgr.HideSketch(sketchGroup, sketchKey);
    }


    /// <summary>
    /// Sync move
    /// </summary>
    public void Sync()
    {
        if (_marker == null)
        {
            // The model's rotation at the moment it is found becomes the pose that recovery and
            // ResetRotate return to.
            _marker = SketchControllerMgr.GetSketchObject(sketchGroup, sketchKey);
            if (_marker != null)
            {
                _originalRotation = _marker.transform.rotation;
                _forceSync = true;
                SketchControllerMgr.SetGroupTargetImage(sketchGroup, _rawImage);
                SketchControllerMgr.ShowSketch(sketchGroup, sketchKey);
            }
        }
        // Returns when no model is found yet, so Sync simply retries on the next LateUpdate.
        if (_marker == null || !isSyncing )
            return;
        if (UseForceSync)
            _forceSync = true;
        if (supportRotate)
        {
            //Support rotation
            //Perform rotation recovery
            if (_rotationRecovery)
            {
                _localTime += Time.deltaTime;
                // Progress through the recovery runs from 0 to 1; with recoverDuration 0.2 and
                // 0.05 s frames, value reaches 1 after four frames and recovery ends.
                float value = Mathf.Clamp(_localTime / recoverDuration, 0, 1);
                _marker.transform.rotation = Quaternion.SlerpUnclamped(_beginRotation, _originalRotation, value);

                if (value >= 1)
                    _rotationRecovery = false;

                if (onRotate != null)
                    onRotate.Invoke(_marker.transform.rotation);
            }
            if (_rotationDamping)
            {
                // Each frame the rotation offset decays toward zero and is still applied, so the
                // model keeps turning for a while after pointer movement stops.
                _deltaRotation = Vector3.SmoothDamp(_deltaRotation, Vector3.zero, ref _rotationVelocity, rotationDampingTime);
                Quaternion targetRotation = Quaternion.Euler(_deltaRotation.x, _deltaRotation.y, _deltaRotation.z);
                Quaternion currentRotation = _marker.transform.rotation;
                if (rotateSpace == Space.Self)
                {
                    _marker.transform.rotation = currentRotation * targetRotation;
                }
                else if (rotateSpace == Space.World)
                {

                    // Current times its inverse is identity, so this equals targetRotation *
                    // currentRotation: the offset is applied about world axes, while the Self
                    // branch applies it about the model's own axes.
                    _marker.transform.rotation = (currentRotation) * (Quaternion.Inverse(currentRotation)) * targetRotation * (currentRotation);

                }
                if (onRotate != null)
                    onRotate.Invoke(_marker.transform.rotation);
                // Vector3 equality in Unity is approximate, so this ends damping once SmoothDamp
                // has brought the offset close enough to zero.
                if (_deltaRotation == Vector3.zero)
                    _rotationDamping = false;
            }
            // Auto-rotation waits until damping and recovery have both finished.
            if (_autoRotating && !_rotationDamping && !_rotationRecovery)
            {
                _marker.transform.Rotate(AutoRotateSpeed);
                if (onRotate != null)
                    onRotate.Invoke(_marker.transform.rotation);
            }

            //Lerp to target rotation
            if (_lerpRotation)
            {
                // Moves a fixed share of the remaining angle each frame, then snaps exactly to the
                // target once the two rotations are within one degree.
                _marker.transform.rotation = Quaternion.Lerp(_marker.transform.rotation, _targetRotation, 3 * Time.deltaTime);
                if (Quaternion.Angle(_marker.transform.rotation, _targetRotation) < 1)
                {
                    _marker.transform.rotation = _targetRotation;
                    _lerpRotation = false;
                }
            }
            
        }
        if (!UseForceSync)
        {
            if (_forceSync)
                _forceSync = false;
        }

    }
    /// <summary>
    /// The pointer handlers only gate on interactable; the public Do methods can be called with a
    /// screen position to drive the same behaviour without the event system.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!interactable)
            return;
        DoBeginDrag(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!interactable)
            return;
        DoOnDrag(eventData.position);
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!interactable)
            return;
        DoOnEndDrag(eventData.position);
    }

    public void DoBeginDrag(Vector2 position)
    {
        if (_marker == null)
            return;
        if(supportRotate)
        {
            _autoRotating = false;
            _rotationRecovery = false;
            _beginPos = position;
            // Damping is turned on at drag start so offsets gathered during the drag are applied
            // in the following LateUpdates.
            _rotationDamping = true;
            if (forceRotateRecovery)
                _marker.transform.rotation = _originalRotation;
        }
        if(onDragBegin!=null)
        onDragBegin.Invoke(position);
    }

    public void DoOnDrag(Vector2 position)
    {
        if (_marker == null)
            return;
        if (supportRotate)
        {
            _autoRotating = false;
            _rotationDamping = true;
            _rotationRecovery = false;
            // Horizontal pointer motion turns about Y and vertical motion about X; with speed 0.5,
            // a 10-pixel move to the right subtracts 5 degrees from the Y offset.
            Vector2 delta = speed * (position - _beginPos);
            _deltaRotation.y += -delta.x;
            _deltaRotation.x += delta.y;
            float remainder = _deltaRotation.x % 360;
            // The offset is folded with % 360 and then % 180, keeping the sign: 200 becomes 20 and
            // -200 becomes -20.
            _deltaRotation.x = isRotateX? remainder% 180:0;
            remainder= _deltaRotation.y%360;
            _deltaRotation.y = isRotateY?remainder% 180:0 ;
            // Each step measures from the previous position, so the delta is per event, not per
            // whole drag.
            _beginPos = position;
            _sumRotate.x += Mathf.Abs(_deltaRotation.x);
            _sumRotate.y += Mathf.Abs(_deltaRotation.y);
        }

        if (onDrag != null)
            onDrag.Invoke(position);
    }

    public void DoOnEndDrag(Vector2 position)
    {
        if (_marker == null)
            return;
        if(supportRotate)
        {
            _autoRotating = AutoRotate;
            // Damping stops on release, so any remaining offset is no longer applied.
            _rotationDamping = false;
            if (forceRotateRecovery)
                _rotationRecovery = true;
            _localTime = 0;
            // The pose at release is where any recovery slerp starts.
            _beginRotation = _marker.transform.rotation;
        }
        
        if (onDragEnd != null)
            onDragEnd.Invoke(position);
    }

    /// <summary>
    /// 得到UI对应的父级Canvas，用于对位置进行转换
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    private Canvas GetParentCanvas(Transform transform)
    {
        // GetComponentsInParent includes this object and lists the nearest canvas first; taking
        // its rootCanvas gives the top-level canvas. The result is null when there is no canvas
        // above.
        var canvases = transform.GetComponentsInParent<Canvas>();
        if (canvases != null && canvases.Length > 0)
            return canvases[0].rootCanvas;
        return null;
    }

    /// <summary>
    /// Maps a local point in rectTransform to world space, then to a screen point using the canvas
    /// render mode, and returns the point that lies distance units along worldCamera's ray through
    /// that screen point.
    /// </summary>
    public Vector3 LocalPointInRectangleToWorldPosition(Canvas parentCanvas, RectTransform rectTransform, Vector3 localPos, Camera worldCamera = null, Camera uiCamera = null, float distance = 500)
    {

        if (parentCanvas == null)
            parentCanvas = GetParentCanvas(transform);

        // The camera is stored on the component, so this fills the inspector field for later calls
        // too.
        if (this.uiCamera == null)
            this.uiCamera = parentCanvas.worldCamera;
        if (worldCamera == null)
            worldCamera = Camera.main;

       
        Vector3 worldPos = rectTransform.TransformPoint(localPos);
       
        Vector3 screenPoint_ = Vector3.zero;

        if (parentCanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            if (this.uiCamera == null)
                this.uiCamera = parentCanvas.worldCamera;
            screenPoint_ = this.uiCamera.WorldToScreenPoint(worldPos);            
        }
        else if (parentCanvas.renderMode == RenderMode.WorldSpace)
        {
            if (this.uiCamera == null)
                this.uiCamera = parentCanvas.worldCamera;
            screenPoint_ = this.uiCamera.WorldToScreenPoint(worldPos);
        }
        else if (parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            //这个是屏幕空间-覆盖的模式下使用的模式。
            screenPoint_ = parentCanvas.rootCanvas.GetComponent<RectTransform>().InverseTransformPoint(worldPos);
            // The overlay root canvas is centred on the screen, so adding half the screen size
            // moves the origin to the bottom-left; local (0, 0) becomes (960, 540) on a 1920×1080
            // screen.
            screenPoint_.x += Screen.width / 2f;
            screenPoint_.y += Screen.height / 2f;
        }

			
        return worldCamera.ScreenPointToRay(screenPoint_).GetPoint(distance);
    }

    /// <summary>
    /// Does the reverse mapping: projects worldPos to the screen with worldCamera, drops the depth,
    /// and maps the result into rectTransform's local space using the canvas render mode; the
    /// Vector2 results come back with z set to 0.
    /// </summary>
    public Vector3 WorldPositionToLocalPointInRectangle(Canvas parentCanvas, RectTransform rectTransform,Vector3 worldPos, Camera worldCamera=null, Camera uiCamera=null)
    {
        if (worldCamera == null)
            worldCamera = Camera.main;

        Vector3 screenPoint_ = worldCamera.WorldToScreenPoint(worldPos);
        // The depth is zeroed so only the pixel position is passed on to the rectangle mapping.
        screenPoint_.z = 0;
        if (parentCanvas == null)
            parentCanvas = GetParentCanvas(transform);
        if (parentCanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            if (this.uiCamera == null)
                this.uiCamera = parentCanvas.worldCamera;
            Vector2 localPositio;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rectTransform,
                screenPoint_,
                this.uiCamera,
                out localPositio
            );
            return localPositio;
        }
        else if (parentCanvas.renderMode == RenderMode.WorldSpace)
        {
            if (this.uiCamera == null)
                this.uiCamera = parentCanvas.worldCamera;
            Vector2 localPositio;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rectTransform,
                screenPoint_,
                this.uiCamera,
                out localPositio
            );
            return localPositio;
        }
        else if (parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            // World positions under an overlay canvas are screen pixels already.
            return rectTransform.InverseTransformPoint(screenPoint_);
        }
        else
            return screenPoint_;
    }
}
