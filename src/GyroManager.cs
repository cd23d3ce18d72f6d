using System;
using UnityEngine;

/// <summary>
/// Reads the tilt of the device held in landscape: tilting it one way raises LandscapeTransToAdd,
/// the other way LandscapeTransToReduce, once a tilt; the device comes back level before the next.
/// </summary>
public class GyroManager : MonoBehaviour
{
    /// <summary>
    /// How far the device leans (in g along its long side) before it counts as a tilt.
    /// </summary>
    public float threshold = 0.3f;

    public event Action<int> LandscapeTransToAdd;
    public event Action<int> LandscapeTransToReduce;

    private int _tilt;

    private void Update()
    {
        float lean = Input.acceleration.y;
        int tilt = lean > threshold ? 1 : lean < -threshold ? -1 : 0;
        if (tilt != _tilt)
        {
            if (tilt > 0)
            {
                LandscapeTransToAdd?.Invoke(tilt);
            }
            else if (tilt < 0)
            {
                LandscapeTransToReduce?.Invoke(tilt);
            }
        }
        _tilt = tilt;
    }
}
