/*
 * Links a UI element to the ObjectMarker found by group and index, with Sync running every
 * LateUpdate. In forward mode, the element is placed at the marker's projected screen point inside
 * rectTransform. In reverse mode, the marker is moved to a world point along the camera ray under
 * the element, at a fixed depth. A side updates only when the tracked position changed or a sync
 * is forced. Optionally, pointer drags rotate the marker: drag deltas build Euler angles that Sync
 * applies and SmoothDamp decays. Ending a drag can start auto rotation or an eased recovery to the
 * original rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class ObjectMarkerUISync : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool interactable = true;
    /// <summary>
    /// When false, Sync still looks up the marker but moves and rotates nothing.
    /// </summary>
    public bool isSyncing = true;
    public int group = 0;
    public int index = 0;
    /// <summary>
    /// Degrees per pixel of drag; at 0.5, a 10-pixel move adds 5 degrees.
    /// </summary>
    public float speed = 0.5f;
    /// <summary>
    /// transform.localPosition is read and written as a point in this rect's local space.
    /// </summary>
    public RectTransform rectTransform;
    /// <summary>
    /// Camera that views the marker; reverse mode reads its transform to measure the depth.
    /// </summary>
    public Camera worldCamera;
    public Camera uiCamera;
    private Canvas _parentCanvas;
    
    public bool reverse;
    /// <summary>
    /// Holds the marker's world position in forward mode and this element's local position in
    /// reverse mode; it is compared each frame to skip unchanged frames.
    /// </summary>
    private Vector3 _lastPosition;
    /// <summary>
    /// Ray depth measured once on the first reverse sync and reused afterward.
    /// </summary>
    private float distance;
    private bool _initDistance;

    public bool UseForceSync;
    /// <summary>
    /// One-shot request set on enable, on finding the marker and by ForceSync; Sync clears it at
    /// the end unless UseForceSync is on.
    /// </summary>
    private bool _forceSync;

    [System.Serializable]
    public class MarkSyncDragEvent:UnityEvent<Vector2>
    {
    }

    [System.Serializable]
    public class MarkSyncEventRotateEvent:UnityEvent<Quaternion>
    {
    }
    
    public bool supportRotate = false;//支持原地旋转
    public bool forceRotateRecovery = false;
    // 原地旋转
    private Vector2 _beginPos;
    private Quaternion _recoveryBeginRotation = Quaternion.identity;
    private Quaternion _originalRotation = Quaternion.identity;
    private Quaternion _targetRotation = Quaternion.identity;

    public Space rotateSpace = Space.World;
    /// <summary>
    /// Euler degrees applied to the marker every frame while damping is on, decaying toward zero.
    /// </summary>
    private Vector3 _deltaRotation;
    private Vector3 _rotationVelocity;
    public float rotationDampingTime = 0.2f;
    public float recoverDuration = 0.2f;

    private float _localTime;
    private bool _rotationDamping;
    private bool _rotationRecovery;
    private bool _lerpRotation;
    
    public bool AutoRotate = false;
    /// <summary>
    /// Passed each frame to Transform.Rotate, so it is degrees per frame and the turn rate follows
    /// the frame rate.
    /// </summary>
    public Vector3 AutoRotateSpeed = Vector3.up;
    public bool isRotateX = true;
    public bool isRotateY = true;
    private bool _autoRotating = false;

    void Awake()
    {
        _lastPosition = Vector3.zero;
        _parentCanvas = GetParentCanvas(this.transform);
    }

    void OnEnable()
    {
        _forceSync = true;
    }

    private ObjectMarker _marker;

    public MarkSyncDragEvent onDragBegin;
    public MarkSyncDragEvent onDrag;
    public MarkSyncDragEvent onDragEnd;
    public MarkSyncEventRotateEvent onRotate;

    /// <summary>
    /// 旋转至目标朝向
    /// </summary>
    /// <param name="rotation"></param>
    public void SetTargetRotate(Quaternion rotation)
    {
        // Sets the rotation at once and cancels damping, auto rotation and recovery.
        if (_marker == null)return;
        _rotationDamping = false;
        _autoRotating = false;
        _rotationRecovery = false;
        _targetRotation = rotation;
        _marker.transform.rotation = _targetRotation;
    }

    /// <summary>
    /// Running total of the absolute per-event drag angles, read by GetSumRotate and cleared by
    /// ResetRotate.
    /// </summary>
    private Vector3 _sumRotate;

    public void ResetRotate()
    {
        _sumRotate = Vector3.zero;
        _rotationVelocity = Vector3.zero;
        _deltaRotation = Vector3.zero;
        if (_marker == null)
            return;
        // This is the world rotation captured when the marker was first found.
        _marker.transform.rotation = _originalRotation;
    }
    
    public void LerpReset()
    {
        if (_marker == null)
            return;
        _rotationDamping = false;
        _autoRotating = false;
        _rotationRecovery = true;
        // Recovery turns back from the current rotation over recoverDuration.
        _localTime = 0;
        _recoveryBeginRotation = _marker.transform.rotation;
        _targetRotation = _originalRotation;
    }

    public Vector3 GetSumRotate()
    {
        return _sumRotate;
    }

    void LateUpdate()
    {
        Sync();
    }

    public void ForceSync()
    {
        _forceSync = true;
        Sync();
    }

    public void Sync()
    {
        if (_marker == null)
        {
            // The lookup is retried each Sync until it succeeds, so the marker may register after
            // this component.
            _marker = ObjectMarker.GetMark(group, index);
            if (_marker != null)
            {
                // 记录一下物体最原始的朝向
                _originalRotation = _marker.transform.rotation;
                _forceSync = true;
            }
        }
        
        if (_marker == null)
            return;
        
        if(!isSyncing)
            return;
            
        if (UseForceSync)
        {
            _forceSync = true;
        }

        if (reverse)
        {
            if(_forceSync || _lastPosition!=transform.localPosition)
            {
                var localPos = transform.localPosition;
                // z is dropped so the point lies on the rect's plane.
                localPos.z = 0;
                if(!_initDistance)
                {
                    // Fixed on the first reverse sync; later moves keep the marker at this
                    // distance from the camera.
                    distance = Vector3.Distance(_marker.Position(), worldCamera.transform.position);
                    _initDistance = true;
                }
                // With no plane, the result is the point at distance along the ray; the canvas is
                // looked up from rectTransform.
                var targetSyncPos = LocalPointInRectToWorldPosition(rectTransform,localPos,worldCamera, null, distance, null);
                // SetPosition subtracts the marker offset, so the marker's Position() lands on the
                // target.
                _marker.SetPosition(targetSyncPos);//marker world pos
                _lastPosition = transform.localPosition;
            }
        }
        else 
        {
            if (_forceSync || _lastPosition != _marker.Position())
            {
                transform.localPosition = WorldPositionToLocalPointInRect(rectTransform, _marker.Position(), worldCamera);
                _lastPosition = _marker.Position();
            }
        }
        

        if (supportRotate)
        {
            if (_rotationRecovery)
            {
                _localTime += Time.deltaTime;
                var t = _localTime / recoverDuration;
                // Clamped progress: with recoverDuration 0.2, 0.05 s elapsed gives 0.25 of the
                // turn from the begin rotation back to the original.
                var t2 = Mathf.Clamp(_localTime / recoverDuration, 0, 1);
                _marker.transform.rotation = Quaternion.SlerpUnclamped(_recoveryBeginRotation, _originalRotation, t2);
                if (t2 >= 1.0f)
                {
                    _rotationRecovery = false;
                }
                
                onRotate?.Invoke(_marker.transform.rotation);
            }
            
            if (_rotationDamping)
            {
                // Each frame eases the delta toward zero over about rotationDampingTime and
                // applies what remains.
                _deltaRotation = Vector3.SmoothDamp(_deltaRotation, Vector3.zero, ref _rotationVelocity, rotationDampingTime);

                var rot = Quaternion.Euler(_deltaRotation.x, _deltaRotation.y, _deltaRotation.z);
                var cur = _marker.transform.rotation;
                if (rotateSpace == Space.Self)
                {
                    // rot is multiplied on the right, so it turns about the marker's local axes.
                    _marker.transform.rotation = cur * rot;
                }
                else if (rotateSpace == Space.World) 
                {
                    // The expression reduces to rot * cur, which applies rot about the world axes.
                    _marker.transform.rotation = cur * Quaternion.Inverse(cur) * rot * cur;
                }
                
                onRotate?.Invoke(_marker.transform.rotation);
                
                // Unity's Vector3 == tolerates tiny differences, so damping ends once the
                // remainder is negligible.
                if (_deltaRotation == Vector3.zero)
                {
                    _rotationDamping = false;
                }
            }

            // Auto rotation yields to both damping and recovery.
            if (_autoRotating && !_rotationDamping && !_rotationRecovery)
            {
                _marker.transform.Rotate(AutoRotateSpeed);
                onRotate?.Invoke(_marker.transform.rotation);
            }

            if (_lerpRotation)
            {
                // Eases by 3 × deltaTime of the remaining angle each frame, then snaps once within
                // 1 degree.
                _marker.transform.rotation = Quaternion.Lerp(_marker.transform.rotation, _targetRotation, 3 * Time.deltaTime);

                if (Quaternion.Angle(_marker.transform.rotation, _targetRotation) < 1)
                {
                    _marker.transform.rotation = _targetRotation;
                    _lerpRotation = false;
                }
            }
        }
        
        if(!UseForceSync && _forceSync)
        {
            _forceSync = false;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        // The Do* methods are public, so code can drive the same behavior with screen positions.
        DoBeginDrag(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        DoOnDrag(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        DoOnEndDrag(eventData.position);
    }

    public void DoBeginDrag(Vector2 position)
    {
        // Without a marker, neither rotation nor the drag events happen.
        if (_marker == null) return;
        if (supportRotate)
        {
            _autoRotating = false;
            _rotationRecovery = false;
            _beginPos = position;
            _rotationDamping = true;
            if (forceRotateRecovery)
            {
                // forceRotateRecovery restarts each drag from the original rotation.
                _marker.transform.rotation = _originalRotation;
            }
        }
        
        onDragBegin?.Invoke(position);
    }

    public void DoOnDrag(Vector2 position)
    {
        if (_marker == null) return;
        if (supportRotate)
        {
            _autoRotating = false;
            _rotationDamping = true;
            _rotationRecovery = false;
            // Only the movement since the previous event counts. For example, at speed 0.5, a
            // 20-pixel move right lowers the y angle by 10.
            Vector2 dragDirection = speed * (position - _beginPos);

            _deltaRotation.y += -dragDirection.x;
            _deltaRotation.x += dragDirection.y;

            // Each axis is wrapped by % 360 and then % 180; for example, 200 stays 200 and then
            // becomes 20. A disabled axis is forced to 0.
            var x = _deltaRotation.x % 360;
            _deltaRotation.x = isRotateX ? x % 180 : 0;
            var y = _deltaRotation.y % 360;
            _deltaRotation.y = isRotateY ? y % 180 : 0;
            _beginPos = position;

            _sumRotate.x += Mathf.Abs(_deltaRotation.x);
            _sumRotate.y += Mathf.Abs(_deltaRotation.y);
        }

        onDrag?.Invoke(position);
    }

    public void DoOnEndDrag(Vector2 position)
    {
        if (_marker == null) return;
        if (supportRotate)
        {
            // Damping stops here, so the marker holds its current rotation unless auto rotation or
            // recovery takes over.
            _autoRotating = this.AutoRotate;
            _rotationDamping = false;
            if (forceRotateRecovery)
            {
                _rotationRecovery = true;
                _localTime = 0;
                _recoveryBeginRotation = _marker.transform.rotation;
            }
        }

        onDragEnd?.Invoke(position);
    }

    private Canvas GetParentCanvas(Transform transform)
    {
        var canvass= transform.GetComponentsInParent<Canvas>();
        
        if(canvass!=null && canvass.Length>0)
        {
            return canvass[0].rootCanvas;
        }

        return null;
    }
    
    /// <summary>
    /// Maps a local point to a world point. The point goes through rectTransform to screen space,
    /// using the canvas camera unless the canvas is overlay. A ray from worldCamera through that
    /// screen point is then cut at distance, or at its hit on plane, whose normal is the plane's
    /// back vector. Returns zero when no canvas is found; a null worldCamera falls back to
    /// Camera.current.
    /// </summary>
    public static Vector3 LocalPointInRectToWorldPosition(RectTransform rectTransform,Vector3 localPosition, Camera worldCamera = null, Transform plane = null, float distance = 10, Canvas rootCanvas = null)
    {
        if (rootCanvas == null)
        {
            var canvass= rectTransform.GetComponentsInParent<Canvas>();
        
            if(canvass!=null && canvass.Length>0)
            {
                rootCanvas = canvass[0].rootCanvas;
            }
        }

        if (rootCanvas == null)
        {
            return Vector3.zero;
        }
        if (worldCamera == null)
        {
            worldCamera = Camera.current;
        }
        var worldPos = rectTransform.TransformPoint(localPosition);
        // On an overlay canvas, world coordinates already are screen pixels.
        var screenPos = rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? worldPos : rootCanvas.worldCamera.WorldToScreenPoint(worldPos);
        var ray = worldCamera.ScreenPointToRay(screenPos);
        if (plane != null)
        {
            Plane p = new Plane(plane.rotation * Vector3.back, plane.position);
            p.Raycast(ray, out distance);
        }
        return ray.GetPoint(distance);
    }
    
    /// <summary>
    /// Projects a world point through worldCamera to the screen, then converts that screen point
    /// into rectTransform's local space. Returns zero when no canvas is found.
    /// </summary>
    public static Vector3 WorldPositionToLocalPointInRect(RectTransform rectTransform, Vector3 worldPos, Camera worldCamera = null, Canvas rootCanvas = null)
    {
        if (rootCanvas == null)
        {
            var canvass= rectTransform.GetComponentsInParent<Canvas>();
        
            if(canvass!=null && canvass.Length>0)
            {
                rootCanvas = canvass[0].rootCanvas;
            }
        }

        if (rootCanvas == null)
        {
            return Vector3.zero;
        }
        
        if (worldCamera == null)
        {
            worldCamera = Camera.current;
        }

        var screenPos = worldCamera.WorldToScreenPoint(worldPos);
        // Depth is discarded so only the screen x and y carry over.
        screenPos.z = 0;   

        var eventCamera=rootCanvas.worldCamera;

        Vector3 localPos = Vector3.zero;
        if (rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            // On an overlay canvas, screen and world coordinates coincide, so an inverse transform
            // gives the local point directly.
            localPos = rectTransform.InverseTransformPoint(screenPos);
        }
        else 
        {
            Vector2 localPoint;
            // Other render modes convert the point through the canvas's event camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, eventCamera, out localPoint);
            localPos = localPoint;
        }
        
        return localPos;
    }
}
