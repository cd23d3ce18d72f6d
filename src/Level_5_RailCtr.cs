/*
 * Each Button call shows one renderer of a pair and hides the other. Button1 shows g1 when true
 * and g7 otherwise, Button2 shows g4 or g13, and Button3 shows g2 or g14.
 */
using UnityEngine;
using ZENRARO;

public class Level_5_RailCtr : SingletonBehaviourBase<Level_5_RailCtr>
{
    public MeshRenderer g1;
    public MeshRenderer g2;
    public MeshRenderer g4;
    public MeshRenderer g7;
    public MeshRenderer g13;
    public MeshRenderer g14;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    public void ResetRail()
    {
        // Default state, also applied in Awake: g7, g13 and g14 shown; g1, g4 and g2 hidden.
        g1.enabled = false;
        g7.enabled = true;

        g4.enabled = false;
        g13.enabled = true;

        g2.enabled = false;
        g14.enabled = true;
    }

    public void Button1(bool b)
    {
        g1.enabled = b;
        g7.enabled = !b;
    }

    public void Button2(bool b)
    {
        g4.enabled = b;
        g13.enabled = !b;
    }

    public void Button3(bool b)
    {
        g2.enabled = b;
        g14.enabled = !b;
    }
}
