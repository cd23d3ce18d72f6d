/*
 * Shows one of two child lights, red on child 0 or green on child 1. The button on child 2 toggles
 * them unless canChange is false, and each toggle is reported through lightEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Game_33_LightBtn : MonoBehaviour
{
    public bool canChange = true;

    GameObject red;
    GameObject green;

    private bool switchBool = true;
    private LG myLight;
    public LightEvent lightEvent;

    private void Awake()
    {
        red = transform.GetChild(0).gameObject;
        green = transform.GetChild(1).gameObject;
        // Runs with switchBool true, so the button starts green and lightEvent fires once here.
        ChangeLight();
        transform.GetChild(2).GetComponent<Button>().onClick.AddListener(()=> {
            if (!canChange)
            {
                return;
            }
            ChangeLight();
        });

    }

    public void ResetLight()
    {
        green.SetActive(true);
        red.SetActive(false);
        // Set to false so the next ChangeLight turns the light red; unlike ChangeLight, this
        // raises no event.
        switchBool = false;
        myLight = LG.Green;
    }


    public void ChangeLight()
    {        
        green.SetActive(switchBool);
        red.SetActive(!switchBool);
        if (green.activeSelf)
        {
            myLight = LG.Green;
        }
        else
        {
            myLight = LG.Red;
        }
        
        lightEvent?.Invoke(myLight);
        switchBool = !switchBool;
    }
}

[System.Serializable]
public class LightEvent : UnityEvent<LG> { }
