/*
 * Builds two scenes by hand to check BoidBehaviour boids registering with and steering by a
 * BoidController, and CameraFindPlayerScript following the object tagged Player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlockAndFollowTests : EngineTest
{
    [Fact]
    public void BoidsJoinTheirControllerSeparateAndTurnToTheFlockHeadingMovingForward()
    {
        BoidController controller = null;
        BoidBehaviour[] boids = null;
        EngineLoop.Build(() =>
        {
            controller = new GameObject("Flock").AddComponent<BoidController>();
            // ~0 searches every layer so each boid's BoxCollider is found as a neighbour, and a
            // zero velocityVariation keeps the distances exact.
            controller.searchLayer = ~0;
            controller.velocityVariation = 0;
            boids = new[] { new Vector3(0, 0, 0), new Vector3(0.4f, 0, 0) }.Select(p =>
            {
                var boid = new GameObject("Boid", typeof(BoxCollider)).AddComponent<BoidBehaviour>();
                boid.transform.position = p;
                boid.transform.forward = Vector3.right;
                boid.controller = controller;
                return boid;
            }).ToArray();
        });
        Assert.Equal(boids, controller.boids);

        // One 0.1 s step moves boid 0 by 0.6 units (6 units a second) along its new forward, which
        // has already turned from +x towards +z.
        EngineLoop.Step(0.1f);
        Vector3 step = boids[0].transform.position;
        Assert.Equal(0.6f, step.magnitude, 2);
        Assert.Equal(boids[0].transform.forward * 0.6f, step);
        Assert.True(boids[0].transform.forward.x < 0.99f && boids[0].transform.forward.z > 0);
        EngineLoop.Run(2f);

        // After two more seconds it heads mostly along +z, and the two boids are farther apart
        // than the 0.4 they started at.
        Assert.True(Vector3.Dot(boids[0].transform.forward, Vector3.forward) > 0.9f);
        Assert.True(Vector3.Distance(boids[0].transform.position, boids[1].transform.position) > 0.4f);
    }

    [Fact]
    public void FollowCameraSettlesAboveAndBehindThePlayerLookingAtIt()
    {
        Transform player = null, camera = null;
        EngineLoop.Build(() =>
        {
            player = new GameObject("Skier") { tag = "Player" }.transform;
            player.position = new Vector3(0, 0, 10);
            camera = new GameObject("Camera").AddComponent<CameraFindPlayerScript>().transform;
        });
        EngineLoop.Run(3f);

        // With the player at z 10, the camera settles within 3 s at 5 above and 5 behind it,
        // looking straight at it.
        Assert.True(Vector3.Distance(new Vector3(0, 5, 5), camera.position) < 0.01f);
        Assert.True(Vector3.Dot(camera.forward, (player.position - camera.position).normalized) > 0.999f);
    }
}
