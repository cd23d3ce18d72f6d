using UnityEngine;
using UnityEngine.Events;

public class PlayerTrigger : MonoBehaviour
{
    public UnityEvent TriggerEnter;

    /// <summary>
    /// 触发
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged exactly "enemy" react. Each entry logs and fires the event;
        // leaving does nothing.
        if (other.tag == "enemy")
        {
            Debug.Log("小松鼠撞死了");
            TriggerEnter?.Invoke();
        }
    }

    /// <summary>
    /// 触发结束
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerExit(Collider other)
    {
    }
}
