using UnityEngine;

/// <summary>
/// Marks the camera that moves with the ski run; AR_21_Player holds it in an inspector field.
/// </summary>
public class CameraMove : MonoBehaviour
{
}
