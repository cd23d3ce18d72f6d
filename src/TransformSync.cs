/*
 * Each LateUpdate copies the target's world position, world rotation and local scale onto this
 * object, each one only when its flag is set, so the copy also catches changes made during Update.
 */
using UnityEngine;

public class TransformSync : MonoBehaviour
{
    public Transform target;

    public bool syncPosition;

    public bool syncRotation;

    public bool syncScale;

    private void LateUpdate()
    {
        if (syncPosition)
        {
            transform.position = target.position;
        }

        if (syncRotation)
        {
            transform.rotation = target.rotation;
        }

        if (syncScale)
        {
            transform.localScale = target.localScale;
        }
    }
}
