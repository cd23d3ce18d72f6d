/*
 * Handles 2D hits on the car. Touching an "enemy" plays a sound, sets the enemy's Die and this
 * car's injured animations, and lowers the health number kept as text in BloodVolume.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class CarMgr : MonoBehaviour
{
    Animator Anim;
    public UnityEvent IdeEvnet;
    public void Awake()
    {
        
    }
    // Start is called before the first frame update
    public void Start()
    {
        Anim = GetComponent<Animator>();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "enemy")
        {
            transform.RenvaDexFindChild<AudioPlayer>("AudioPlayer").Play();
            collision.GetComponent<Animator>().SetBool("Die", true);
            Anim.SetBool("injured", true);
            // Health lives only in the text. For example, "1" becomes "0", which triggers the
            // reset to "5" and fires IdeEvnet.
            transform.RenvaDexTextMeshProFindChild("BloodVolume").text = (int.Parse(transform.RenvaDexTextMeshProFindChild("BloodVolume").text) - 1) + "";
            if (int.Parse(transform.RenvaDexTextMeshProFindChild("BloodVolume").text) <= 0)
            {
                transform.RenvaDexTextMeshProFindChild("BloodVolume").text = "5";
                IdeEvnet.Invoke();
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Clears injured when any collider leaves, not only an enemy.
        Anim.SetBool("injured", false);
    }
}
