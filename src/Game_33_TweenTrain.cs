/*
 * Moves an object through the endPos points, one leg per PlayTween call, and plays direction
 * animations on its Animator. Each finished leg raises TweenEnd with the new count, and each
 * PlayAnim raises AnimEnd after a fixed wait. ResetTrain stops both and returns the object to its
 * start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Game_33_TweenTrain : MonoBehaviour
{
    public enum Dir
    {
        Right,
        Left,
        Stop
    }

    public Vector3[] endPos;
    public float speed;
    Vector3 savePos;
    int endPointIndex;
    int animIndex;

    public AnimPointEvent AnimEnd;
    public EndPointEvent TweenEnd;
    Animator animator;

    public bool autoStart;
    public bool autoHide;

    Tweener tweener;
    
    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Captured before any tween so ResetTrain can return here.
        savePos = transform.position;
        if (autoHide)
        {
            gameObject.SetActive(false);
        }
    }

    public void ResetTrain()
    {
        tweener.Kill();
        StopAllCoroutines();
        if (animator)
        {
            animator.Play("Stop");
        }
        transform.position = savePos;
        animIndex = 0;
        endPointIndex = 0;
    }

    private void Start()
    {
        if (autoStart)
        {
            PlayTween();
        }
    }

    float DurationTo(Vector3 target)
    {
        // Gives constant speed: a target 10 units away at speed 2 takes 5 seconds. speed must be
        // non-zero.
        return Vector3.Distance(transform.position, target) / speed;
    }

    public void PlayTween(bool endPlayAnim = true)
    {
        tweener?.Kill();
        // endPointIndex must stay below endPos.Length; it only goes back to 0 in ResetTrain.
        tweener = transform.DOMove(endPos[endPointIndex], DurationTo(endPos[endPointIndex])).SetEase(Ease.Linear).OnComplete(()=> {
            endPointIndex++;       
            // Passes the count of points reached, so arriving at endPos[0] reports 1.
            TweenEnd?.Invoke(endPointIndex);
        });
    }

    public void PlayAnim(Dir dir)
    {
        animator.Play(dir.ToString(), 0, 0);
        StartCoroutine("WaitAnimEnd");
    }

    IEnumerator WaitAnimEnd()
    {
        yield return new WaitForSeconds(4.2f);
        animIndex++;
        AnimEnd?.Invoke(animIndex);
    }
}

[System.Serializable]
public class EndPointEvent : UnityEvent<int> { }

[System.Serializable]
public class AnimPointEvent : UnityEvent<int> { }
