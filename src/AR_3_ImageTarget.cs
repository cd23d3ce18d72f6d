/*
 * Extends EasyAR's image target controller so that cam's pose is sampled once every 100 frames and
 * pinned to that sample in the frames between.
 */
using easyar;
using UnityEngine;


public class AR_3_ImageTarget : ImageTargetController
{
    public Transform cam;
    Vector3 savedPosition;
    Quaternion savedRotation;

    float lastX;
    float lastY;
    float lastZ;

    float lastRX;
    float lastRY;
    float lastRZ;

    protected override void Update()
    {
        base.Update();

        // Frames 100, 200 and so on record the pose; every other frame restores it.
        if (Time.frameCount % 100 == 0)
        {

            Debug.Log("AAAAAA");

            savedPosition = cam.position;
            savedRotation = cam.rotation;
        }
        else
        {
            // A zero position means no sample has been taken yet, so before frame 100 the camera
            // moves freely.
            if (savedPosition != Vector3.zero)
            {
                cam.position = savedPosition;
                cam.rotation = savedRotation;
            }
        }
    }
}
