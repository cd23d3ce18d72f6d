using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A flock's shared settings and its boids. Its own position and heading count in every boid's
/// cohesion and alignment, so moving it leads the flock.
/// </summary>
public class BoidController : MonoBehaviour
{
    public float velocity = 6f;
    [Range(0, 1)] public float velocityVariation = 0.5f;
    public float rotationCoeff = 4f;
    public float neighborDist = 2f;
    public LayerMask searchLayer;

    public List<BoidBehaviour> boids = new List<BoidBehaviour>();

    public void Add(BoidBehaviour boid)
    {
        boids.Add(boid);
    }
}
