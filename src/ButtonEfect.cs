/*
 * Spins quan at speed degrees per second and plays the blink animation while enabled;
 * Game20Manager enables only the chosen button.
 */
using UnityEngine;

public class ButtonEfect : MonoBehaviour {
    public float speed;
    public Transform quan;
    public Animator icon;
	void Start () {
	
	}
    private void OnEnable()
    {
        icon.Play("blink");
    }
    private void OnDisable()
    {
        icon.Play("New State");
    }
    // Update is called once per frame
    void Update () {
        quan.Rotate(Vector3.back * speed * Time.deltaTime);
	}
}
