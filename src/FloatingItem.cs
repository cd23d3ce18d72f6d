/*
 * Floats an object by driving its local position and scale with sine waves around the pose
 * captured in Awake. Play and Stop gate the motion, and ResetState puts back the captured pose.
 * Each position axis oscillates at its own frequency with its amplitude taken from offset, while
 * scale swings between the two range vectors. ReDirect and ReScale run on every enable to pick a
 * new target position and to alternate the target scale.
 */
using UnityEngine;

public class FloatingItem : MonoBehaviour
{
    public Vector3 offset = Vector3.zero;
    public Vector3 scaleRangeMin = Vector3.zero;
    public Vector3 scaleRangeMax = Vector3.one;
    public Vector3 floatingFrequency;
    public float scaleFrequency = 2f;
    public bool playAwake = false;

    private float _time = 0f;
    private bool _animate = false;

    private Vector3 _originPosition;
    private Vector3 _targetPos;
    private Vector3 _startScale;
    private Vector3 _targetScale;
    private bool _zoomIn = false;

    private Vector3 _moveVelocity = Vector3.zero;
    private Vector3 _scaleVelocity = Vector3.zero;

    private Vector3 _move = Vector3.zero;

    void Awake()
    {
        _originPosition = transform.localPosition;
        _startScale = transform.localScale;
        // A scale frequency at or near zero is replaced by 1 so the scale wave keeps moving.
        if (Mathf.Approximately(scaleFrequency, 0))
        {
            scaleFrequency = 1;
        }
        // _time starts at a random point in 0..2π seconds, so items with the same settings start
        // at different points of their cycles.
        _time = Random.Range(0, Mathf.PI * 2);
        _animate = playAwake;
    }

    void OnEnable()
    {
        ReDirect();
        ReScale();
    }

    public void Play()
    {
        _animate = true;
    }

    public void Stop()
    {
        _animate = false;
    }

    public void ResetState()
    {
        transform.localPosition = _originPosition;
        transform.localScale = _startScale;
    }

    public void ReDirect()
    {
        var angle = Random.Range(-30, 30) * Mathf.Deg2Rad;
        var velocity = _moveVelocity.normalized + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
        var randomPos = Random.insideUnitCircle * offset;
        // The target keeps the origin's depth and takes a random x and y within offset around the
        // origin.
        _targetPos.x = _originPosition.x + randomPos.x;
        _targetPos.y = _originPosition.y + randomPos.y;
        _targetPos.z = _originPosition.z;
    }

    public void ReScale()
    {
        // Each call flips the direction, so the target alternates between max and min; the first
        // call after Awake picks max.
        _zoomIn = !_zoomIn;
        _targetScale = _zoomIn ? scaleRangeMax : scaleRangeMin;
    }

    void Update()
    {
        if (_animate)
        {
            _time += Time.deltaTime;
            // Frequencies are cycles per second per axis; times 2π they become an angle, e.g.
            // frequency 0.5 after 1 s gives π.
            var curFeqPos = _time * Mathf.PI * 2 * floatingFrequency;
            var curFeqScale = _time * Mathf.PI * 2 * scaleFrequency;
            // x uses cosine while y and z use sine, so equal x and y frequencies make the item
            // trace an ellipse sized by offset.
            _move.x = Mathf.Cos(curFeqPos.x) * offset.x;
            _move.y = Mathf.Sin(curFeqPos.y) * offset.y;
            _move.z = Mathf.Sin(curFeqPos.z) * offset.z;
            transform.localPosition = _originPosition + _move;
            // Abs folds the sine into 0..1, giving two min-to-max swells per cycle; with
            // scaleFrequency 2 that is four per second.
            transform.localScale = scaleRangeMin + (scaleRangeMax - scaleRangeMin) * Mathf.Abs(Mathf.Sin(curFeqScale));
        }
    }
}
