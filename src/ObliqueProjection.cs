/*
 * Gives the camera an orthographic projection sheared by depth, so z shows as a screen offset
 * along angle, scaled by zScale and zero at depth zOffset. It runs in edit mode, is applied on
 * enable and is undone on disable.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ObliqueProjection : MonoBehaviour
{
    public float angle = 45;
    public float zScale = 0.5f;
    public float zOffset;

    private Camera _camera;

    void Awake()
    {
        if (_camera == null)
        { 
            _camera = GetComponent<Camera>();
        }
    }

    public void Apply()
    {
        _camera.orthographic = true;
        float heigth = _camera.orthographicSize;
        float width = _camera.aspect * heigth;

        Matrix4x4 matrix = Matrix4x4.Ortho(-width, width, -heigth, heigth, _camera.nearClipPlane, _camera.farClipPlane);
        // With size 5, zScale 0.5 and angle 45, shift is 0.1 and both shear terms are about
        // -0.0707.
        float shift = zScale / heigth;
        matrix[0, 2] = shift * Mathf.Sin(Mathf.Deg2Rad*-angle);
        matrix[1, 2] = -shift * Mathf.Cos(Mathf.Deg2Rad * -angle);
        // These offsets make the shear proportional to z minus zOffset, so objects at zOffset do
        // not move.
        matrix[0, 3] = -zOffset * matrix[0, 2];
        matrix[1, 3] = -zOffset * matrix[1, 2];
        _camera.projectionMatrix = matrix;
    }

    private void OnEnable()
    {
        Apply();
    }

     private void OnDisable()
    {
        _camera.ResetProjectionMatrix();
    }
}
