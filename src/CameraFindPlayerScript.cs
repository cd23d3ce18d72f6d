/*
 * Third-person camera that eases each frame toward a point 5 units above and 5 behind the object
 * tagged Player, then looks at it.
 */
using UnityEngine;

public class CameraFindPlayerScript : MonoBehaviour
{
    private float m_Height = 5f;
    private float m_Distance = 5f;
    private float m_Speed = 4f;
    private Vector3 m_TargetPosition;
    private Transform follow;

    void Start()
    {
        follow = GameObject.FindWithTag("Player").transform;
    }

    void LateUpdate()
    {
        m_TargetPosition = follow.position + Vector3.up * m_Height - follow.forward * m_Distance;

        // Covers a fraction 4 × deltaTime of the remaining gap each frame, about 0.067 at 60
        // frames per second, so the camera trails instead of snapping.
        transform.position = Vector3.Lerp(transform.position, m_TargetPosition, m_Speed * Time.deltaTime);

        transform.LookAt(follow);
    }
}
