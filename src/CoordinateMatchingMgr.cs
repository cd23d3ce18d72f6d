/*
 * Once in Start, moves this object to the canvas point over the world target as seen by the main
 * camera.
 */
using UnityEngine;

/// <summary>
/// 坐标匹配
/// </summary>
public class CoordinateMatchingMgr : MonoBehaviour
{
    public Transform target;
    public Canvas canvas;
    public void Start()
    {
        //获得转换坐标到Ui
        transform.position = TransformHelper.WorldPointToUIPoint(target, canvas, Camera.main);
    }
}
