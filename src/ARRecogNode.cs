using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits on an AR content prefab; the tracking control invokes its events when the prefab's target
/// is found or lost.
/// </summary>
public class ARRecogNode : MonoBehaviour
{
    public UnityEvent TargetFound = new UnityEvent();
    public UnityEvent TargetLost = new UnityEvent();
}
