/*
 * Spins its transform every frame at x, y and z degrees per second, scaled by frame time. When
 * random is set, Randomise picks new rates in Awake and again each time the random-length timer
 * runs out.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
public class AutoRotate : MonoBehaviour
{
    public Vector3 randomMask = Vector3.one;
    public float randomSpeed = 10;
    public float randomDurationMin = 5;
    public float randomDurationMax = 10;

    public float x;
    public float y;
    public float z;
    public bool  isRotating = true;
    private float _timer = 0;

    public bool random;

    private void Awake()
    {
        if (random)
        {
            Randomise();
        }
    }

    private void Update()
    {
        if (isRotating)
        {
            transform.Rotate(x * Time.deltaTime, y * Time.deltaTime,
                             z * Time.deltaTime);

            if (random)
            {
                _timer -= Time.deltaTime;
                if (_timer <= 0)
                {
                    Randomise();
                }
            }
        }
    }

    /// <summary>
    /// Each axis rate is uniform in ±randomSpeed times its mask component, so a mask axis of 0
    /// keeps that axis still. The next change comes after randomDurationMin to randomDurationMax
    /// seconds.
    /// </summary>
    private void Randomise()
    {
        float speed = randomSpeed;
        x = Random.Range(-speed, speed) * randomMask.x;
        y = Random.Range(-speed, speed) * randomMask.y;
        z = Random.Range(-speed, speed) * randomMask.z;
        _timer = Random.Range(randomDurationMin, randomDurationMax);
    }
}
