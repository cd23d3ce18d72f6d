/*
 * Scrolls a RawImage's texture by moving its uvRect offset at speed units per second, also in edit
 * mode. The width and height give the rect's size.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 材质动画
/// </summary>
[RequireComponent(typeof(RawImage )),ExecuteInEditMode()]
public class UVRoll : MonoBehaviour
{
    RawImage _graphic;
    public Vector2 speed = Vector2.zero;
    public float width = 1;
    public float height = 1;
    float _time = 0f;
    private void Awake()
    {
        _graphic = GetComponent<RawImage>();
    }

    private void Update()
    {
        _time += Time.deltaTime;
        _graphic.uvRect = new Rect(_time * speed.x, _time * speed.y, width, height);
        // The timer restarts once the faster axis has moved past one full UV unit. For example,
        // speed (0.5, 0) resets after about 2 s.
        if(Mathf.Abs(_time * Mathf.Max(Mathf.Abs(speed.x), Mathf.Abs(speed.y))) > 1)
        {
            _time = 0;
        }
    }
}
