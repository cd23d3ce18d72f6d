/*
 * Drives a magnifier shader on a RawImage: each LateUpdate converts the image's position to 0..1
 * screen coordinates and passes it, with radius and magnification, to a material made in Awake.
 * The root canvas is found once and cached, and how the position is converted depends on that
 * canvas's render mode. WorldPositionToLocalPointInRectangle is a separate helper that maps a
 * world point into a given rect's local space, using the main camera by default. ExecuteInEditMode
 * lets it run in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
[ExecuteInEditMode]
public class Magnifier : MonoBehaviour
{
    private RectTransform _rectTransform;
    private Shader _shader;
    private RawImage _rawImage;
    private int _screenPosId;
    private int _radiusId;
    private int _magnificationId;
    private Material _material;
    public float radius;
    public float magnification;
    private Canvas _rootCanvas;

    void Awake()
    {
        // Property ids are looked up once so the per-frame SetVector and SetFloat calls skip
        // string lookups.
        _screenPosId = Shader.PropertyToID("_ScreenPosition");
        _radiusId = Shader.PropertyToID("_CircleRadius");
        _magnificationId = Shader.PropertyToID("_Magnification");
        _rawImage = GetComponent<RawImage>();
        _shader = Shader.Find("JShader/Magnifier");
        // Each instance gets its own material, so several magnifiers can have different centres
        // and radii.
        _material = new Material(_shader);
        _rawImage.material = _material;
    }

    // Start is called before the first frame update
    void Start()
    {
        // _rectTransform is cached here, before the first LateUpdate reads it.
        _rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The first call walks up from the given transform and caches the root of the nearest canvas;
    /// later calls return the cache whatever transform is passed.
    /// </summary>
    private Canvas GetParentCanvas(Transform transform)
    {
        if (_rootCanvas == null)
        {
            Canvas[] canvas = transform.GetComponentsInParent<Canvas>();
            if (null != canvas && canvas.Length > 0)
            {
                _rootCanvas = canvas[0].rootCanvas;
            }
        }
        return _rootCanvas;
    }

    /// <summary>
    /// 将目标世界坐标转为UI的LocalPosition
    /// </summary>
    /// <param name="parentCanvas">目标Canvas,默认为UI的Root Canvas</param>
    /// <param name="rectTransform">UI的rectTransform</param>
    /// <param name="worldPos">世界坐标</param>
    /// <param name="worldCamera">使用的相机,默认为Main Camera</param>
    public Vector3 WorldPositionToLocalPointInRectangle(Canvas parentCanvas, RectTransform rectTransform, Vector3 worldPos, Camera worldCamera = null)
    {
        if (worldCamera == null)
        {
            worldCamera = Camera.main;
        }
        // Depth is cleared because only screen x and y feed the rectangle conversion.
        var screenPos = worldCamera.WorldToScreenPoint(worldPos);
        screenPos.z = 0;
        if (parentCanvas == null)
        {
            parentCanvas = GetParentCanvas(transform);
        }
        // Camera and world-space canvases need the canvas camera to map the screen point onto the
        // rect's plane.
        if (parentCanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            Camera camera = null;
            if (parentCanvas != null)
            {
                camera = parentCanvas.worldCamera;
            }
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out localPos);
            return localPos;
        }
        else if (parentCanvas.renderMode == RenderMode.WorldSpace)
        {
            Camera camera = null;
            if (parentCanvas != null)
            {
                camera = parentCanvas.worldCamera;
            }
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out localPos);
            return localPos;
        }
        else if (parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            // World positions under an overlay canvas are screen pixels already.
            screenPos = rectTransform.InverseTransformPoint(screenPos);
            return screenPos;
        }
        return screenPos;
    }

    void LateUpdate()
    {
        var canvas = GetParentCanvas(_rectTransform);
        Vector2 localPosition = Vector2.zero;
        // Under an overlay canvas the world position is already in screen units, so an inverse
        // transform gives canvas-local coordinates.
        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            localPosition = canvas.transform.InverseTransformPoint(_rectTransform.position); // 坐标转到了Canvas下的本地坐标系
        }
        else if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace)
        {
            // Camera and world-space canvases go through the screen: project with the canvas
            // camera, then map back into the canvas rect.
            var camera = canvas.worldCamera;
            var screenPosition = camera.WorldToScreenPoint(_rectTransform.position);
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle((canvas.transform as RectTransform), screenPosition, camera, out localPoint);
            localPosition = localPoint;
        }
        // Canvas-local coordinates have the centre at 0 and y up; times the scale factor they are
        // pixels, and dividing by screen size and adding 0.5 gives 0..1 with y down. Example: on
        // 1920x1080 with scale factor 1, local (480, 270) becomes (0.75, 0.25).
        localPosition.x = localPosition.x * canvas.scaleFactor / Screen.width;
        localPosition.y = localPosition.y * canvas.scaleFactor / -Screen.height;
        localPosition.x += 0.5f;
        localPosition.y += 0.5f;
        // The shader gets the 0..1 centre, while radius and magnification are passed exactly as
        // set.
        _material.SetVector(_screenPosId, localPosition);
        _material.SetFloat(_radiusId, radius);
        _material.SetFloat(_magnificationId, magnification);
    }
}
