using UnityEngine;

/// <summary>
/// Puts the object back at its position from Start each time it is disabled.
/// </summary>
public class ResPos : MonoBehaviour
{
    public Vector3 FirstPos;
    void Start()
    {
        FirstPos = transform.position;
    }
    void OnDisable() {
        transform.position = FirstPos;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
