/*
 * Switches every direct child of this object on or off together. Awake hides them all, so they
 * stay invisible until ShowObj is called.
 */
using easyar;
using UnityEngine;
using UnityEngine.UI;
using Match = System.Text.RegularExpressions.Match;
using Regex = System.Text.RegularExpressions.Regex;

public class AR_3_Target : MonoBehaviour
{
    public Transform root;

    private void Awake()
    {
        HideObj();
    }

    public void ShowObj()
    {
        for (var i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(true);
    }

    public void HideObj()
    {
        for (var i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(false);
    }
}
