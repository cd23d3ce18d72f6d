/*
 * A collectible coin. Touching the Player adds grade to the shared score and disables the trigger
 * so the coin counts once. It then plays a 0.2-second rise and spin before deactivating. Its pose
 * is captured in Awake and restored in OnEnable, so a re-enabled coin reappears where it started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class GoldCoinItem : MonoBehaviour
{
    public float grade = 0;
    private BoxCollider boxCollider;
    public UnityAction ExitAction;
    public AudioPlayer audioPlayer;
    Vector3 pos;
    Vector3 rot;
    /// <summary>
    /// Also called by GoldCoinMgr.OnReset; adds a BoxCollider if there is none and makes it a
    /// trigger.
    /// </summary>
    public void Reset()
    {
        boxCollider = gameObject.GetComponent<BoxCollider>();
        if (!boxCollider)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.isTrigger = true;
    }
    public void Awake()
    {
        pos = transform.localPosition;
        rot = transform.localEulerAngles;
    }

    public void OnEnable()
    {
        transform.localPosition = pos;
        transform.localEulerAngles = rot;
        boxCollider = gameObject.GetComponent<BoxCollider>();
        if (!boxCollider)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.isTrigger = true;
        // A coin collected earlier turned its collider off; a reused coin can be collected again.
        boxCollider.enabled = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            audioPlayer.Play();
            // Goes through the Grade setter, which also refreshes the score texts.
            SkiTrainingMachineMgr.Instance.Grade += grade;
            boxCollider.enabled = false;
            // Lifts the coin 1 unit in local y and turns it 180 degrees about y, both over 0.2
            // seconds.
            transform.DOLocalMove(new Vector3(transform.localPosition.x, transform.localPosition.y + 1f, transform.localPosition.z), 0.2f);
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 180f, transform.localEulerAngles.z), 0.2f).OnComplete(()=>
            {
                transform.gameObject.SetActive(false);
            });
            // Invoked at once, before the tween deactivates the coin.
            ExitAction?.Invoke();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        
    }
}
