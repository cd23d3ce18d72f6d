using UnityEngine;

public class DragButtonItem : MonoBehaviour
{
    public DragButtons dbs;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The trigger collider's name must be an integer 0–5, or int.Parse throws. DragButtons
        // reads this value when the drag ends.
        dbs.foodIndex = int.Parse(collision.gameObject.name);
    }
}
