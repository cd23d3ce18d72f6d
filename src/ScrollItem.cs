/*
 * Once target's x scale equals exactly 1, sets this RectTransform's y to 0 a single time; the flag
 * is never re-armed.
 */
using UnityEngine;

public class ScrollItem : MonoBehaviour
{
    public Transform target;
    private bool state = true;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (target.localScale.x == 1 && state)
        {
            state = false;
            TransformHelper.SetPositionY(this.GetComponent<RectTransform>(), 0);
        }
    }
    private void OnEnable()
    {
    }
}
