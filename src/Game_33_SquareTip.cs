/*
 * Alternates between two child tips, showing one at a time; each ChangeTip flips which, and every
 * enable goes back to the first child.
 */
using UnityEngine;

public class Game_33_SquareTip : MonoBehaviour
{
    GameObject tip1;
    GameObject tip2;
    public bool switchBool = true;

    private void Awake()
    {
        tip1 = transform.GetChild(0).gameObject;
        tip2 = transform.GetChild(1).gameObject;
    }

    private void OnEnable()
    {
        // Awake has already run by this point, so tip1 and tip2 are set.
        ResetTip();
    }

    public void ResetTip()
    {
        switchBool = true;
        ChangeTip();
    }

    public void ChangeTip()
    {
        tip1.SetActive(switchBool);
        tip2.SetActive(!switchBool);
        switchBool = !switchBool;
    }
}
