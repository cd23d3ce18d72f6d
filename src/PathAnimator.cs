using System;
using UnityEngine;

/// <summary>
/// Moves its runner along the runway path, point to point at a steady speed, while playing, and
/// raises AnimationFinished when the runner reaches the last point.
/// </summary>
public class PathAnimator : MonoBehaviour
{
    public Transform runner;
    public Transform[] path;
    public float speed = 1f;

    public event Action AnimationFinished;

    private bool _playing;
    private int _next;

    /// <summary>
    /// Puts the runner on the first point and starts the run.
    /// </summary>
    public void Play()
    {
        runner.position = path[0].position;
        _next = 1;
        _playing = true;
    }

    public void Stop()
    {
        _playing = false;
    }

    private void Update()
    {
        if (!_playing)
        {
            return;
        }
        float step = speed * Time.deltaTime;
        while (_next < path.Length)
        {
            Vector3 target = path[_next].position;
            float distance = Vector3.Distance(runner.position, target);
            if (distance > step)
            {
                runner.position = Vector3.Lerp(runner.position, target, step / distance);
                runner.LookAt(target);
                return;
            }
            runner.position = target;
            step -= distance;
            _next++;
        }
        _playing = false;
        AnimationFinished?.Invoke();
    }
}
