/*
 * Turns each active MeshRenderer under this object into a coin. It adds GoldCoinItem where missing
 * and gives every coin the shared audioPlayer and grade, overwriting per-coin values.
 */
using UnityEngine;

public class GoldCoinMgr : MonoBehaviour
{
    public float grade = 0;
    public AudioPlayer audioPlayer;
    /// <summary>
    /// Editor context-menu version of the Start loop that also calls Reset, so each coin gets a
    /// trigger BoxCollider.
    /// </summary>
    [ContextMenu("OnReset")]
    public void OnReset()
    {
        var childs = transform.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < childs.Length; i++)
        {
            var childItem = childs[i].gameObject.GetComponent<GoldCoinItem>();
            if (!childItem)
            {
                childItem = childs[i].gameObject.AddComponent<GoldCoinItem>();
            }
            childItem.audioPlayer = audioPlayer;

            childItem.Reset();
            childItem.grade = grade;
        }
    }
    public void Awake()
    {
    }

    // Use this for initialization
    public void Start()
    {
        // GetComponentsInChildren skips inactive objects by default, so coins inactive at Start
        // get no component or values. It also includes this object if it has a MeshRenderer.
        var childs = transform.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < childs.Length; i++)
        {
            var childItem = childs[i].gameObject.GetComponent<GoldCoinItem>();
            if (!childItem)
            {
                // On an active object, AddComponent runs the coin's Awake and OnEnable at once,
                // recording its pose and creating its trigger.
                childItem = childs[i].gameObject.AddComponent<GoldCoinItem>();
            }
            childItem.audioPlayer = audioPlayer;
            childItem.grade = grade;
        }
    }
    public void OnEnable()
    {
    }
}
