/*
 * Steers a boid each frame from nearby colliders found on the controller's searchLayer within
 * neighborDist. Separation, alignment and cohesion are added into a heading, and the boid turns
 * toward it smoothly. It then moves forward at the controller's velocity, varied by per-boid
 * Perlin noise. Update does nothing until a controller is assigned.
 */
using UnityEngine;

/// <summary>
/// 3dboid算法
/// </summary>
public class BoidBehaviour : MonoBehaviour
{
    public BoidController controller;
    public float animationSpeedVariation = 0.2f;
 
    private float noiseOffset;
 
    /// <summary>
    /// Returns the unit direction away from target scaled by 1 − distance/neighborDist, clamped to
    /// 0..1. With neighborDist 2 and a distance of 0.5 its length is 0.75; at distance 2 or more it
    /// is zero.
    /// </summary>
    Vector3 GetSeparationVector(Transform target) {
       var diff = transform.position - target.transform.position;
       var diffLen = diff.magnitude;
       var scaler = Mathf.Clamp01(1.0f - diffLen / controller.neighborDist);
       return diff * (scaler / diffLen);
    }

    private void Awake()
    {
        if (controller)
        {
            controller.Add(this);
        }
    }

    void Start()
    {
        // A per-boid row offset into the Perlin noise, so boids sample different noise at the same
        // time.
        noiseOffset = Random.value * 10;
 
        // アニメーション速度のばらつき
        var anim = GetComponent<Animator>();
        if (anim)
        {
            // With variation 0.2 the animation speed lands between 0.8 and 1.2.
            anim.speed = Random.Range(-1.0f, 1.0f) * animationSpeedVariation + 1;
        }
    }
 
	void Update () {
        if (!controller)
        {
            return;
        }
        var pos = transform.position;
        var rot = transform.rotation;
 
        // ブレ(-1から1の値)
        var noise = Mathf.PerlinNoise(Time.time, noiseOffset) * 2 - 1;
 
        // 移動
        var velocity = controller.velocity * (1 + noise * controller.velocityVariation);
 
        // 操舵 == 分離 + 整列 + 結合。
	    
        Vector3 separation = Vector3.zero;
        // Seeding with the controller's forward and position pulls every boid toward the
        // controller's heading and location as well as toward its neighbours.
        var alignment = controller.transform.forward;
        var cohesion = controller.transform.position;
 
        // 検出した近傍物体群を取得
        var neighbors = Physics.OverlapSphere(pos, controller.neighborDist,controller.searchLayer);

        foreach (var neighbor in neighbors)
        {
            if (neighbor.gameObject == gameObject)
            {
                continue;
            }

            var t = neighbor.transform;

            // 分離:
            separation += GetSeparationVector(t);
 
            // 整列: ベクトルを加算
            alignment += t.forward;
 
            // 結合: 位置を加算
            cohesion += t.position;
        }
	    
        // Divides by every collider found, including one skipped because it belongs to this
        // object.
        var avg = 1.0f / neighbors.Length;

        alignment *= avg;
        cohesion *= avg;
        // Turns cohesion into a unit vector pointing from this boid toward the averaged position.
        cohesion = (cohesion - pos).normalized;

        // 方向を目標に向かって回転
        var direction = separation + alignment + cohesion;
        var rotation = Quaternion.FromToRotation(Vector3.forward, direction.normalized);
        if (rotation != rot)
        {
            // t is the weight kept on the current rotation. For example, rotationCoeff 4 and a
            // frame time of 0.02 give t ≈ 0.923, so the boid turns about 8% of the way toward the
            // heading this frame.
            var t = Mathf.Exp(-controller.rotationCoeff * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(rotation, rot, t);
        }

        // Moves along the forward vector after this frame's rotation has been applied.
        transform.position = pos + transform.forward * (velocity * Time.deltaTime);
	}
}
