using UnityEngine;

/// <summary>
/// Turns the camera it sits on with the device's gyroscope while enabled: the camera keeps the pose
/// it has when enabled and follows the turns of the device from then on.
/// </summary>
public class GyroController : MonoBehaviour
{
    private Quaternion _startRotation;
    private Quaternion _startAttitude;

    private void OnEnable()
    {
        Input.gyro.enabled = true;
        _startRotation = transform.localRotation;
        _startAttitude = Attitude();
    }

    private void Update()
    {
        transform.localRotation = _startRotation * (Quaternion.Inverse(_startAttitude) * Attitude());
    }

    /// <summary>
    /// The gyroscope's right-handed attitude turned into Unity's left-handed space.
    /// </summary>
    private static Quaternion Attitude()
    {
        Quaternion q = Input.gyro.attitude;
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}
