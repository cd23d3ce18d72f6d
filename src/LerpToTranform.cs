/*
 * After each Update, eases position, scale and rotation toward target by the fraction
 * Time.deltaTime * spped of the remaining gap; a fraction of 1 or more snaps straight to target.
 */
using UnityEngine;

public class LerpToTranform : MonoBehaviour
{
    public Transform target;
    public float spped = 1;

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position,target.position,Time.deltaTime * spped);
        transform.localScale = Vector3.Lerp(transform.localScale, target.localScale, Time.deltaTime * spped);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Time.deltaTime * spped);
    }
}
