using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Delayed calls on a behaviour, EventTrigger entries added in code, and animator clip lengths.
/// </summary>
public static class GameUtility
{
    /// <summary>
    /// Runs cb once, seconds from now, as a coroutine of owner.
    /// </summary>
    public static void SetDelay<T>(this T owner, float seconds, Action cb) where T : MonoBehaviour
    {
        owner.StartCoroutine(DelayRoutine(seconds, cb));
    }

    private static IEnumerator DelayRoutine(float seconds, Action cb)
    {
        yield return new WaitForSeconds(seconds);
        cb();
    }

    public static void OnEventTrigger(GameObject go, EventTriggerType type, UnityAction<BaseEventData> cb)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<EventTrigger>();
        }
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(cb);
        trigger.triggers.Add(entry);
    }

    public static void ClearEventTrigger(GameObject go)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            trigger.triggers.Clear();
        }
    }

    /// <summary>
    /// Length in seconds of the controller's clip of that name, 0 when there is none.
    /// </summary>
    public static float GetAnimatorLength(this Animator animator, string clipName)
    {
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == clipName)
            {
                return clip.length;
            }
        }
        return 0f;
    }
}
