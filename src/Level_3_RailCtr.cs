/*
 * Each Button call shows one renderer of a pair and hides the other: Button1 shows g12 when true
 * and g2 otherwise, and Button2 shows g4 when true and g13 otherwise.
 */
using UnityEngine;
using ZENRARO;

public class Level_3_RailCtr : SingletonBehaviourBase<Level_3_RailCtr>
{
    public MeshRenderer g2;
    public MeshRenderer g12;
    public MeshRenderer g4;
    public MeshRenderer g13;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    public void ResetRail()
    {

        // Default state, also applied in Awake: g2 and g13 shown, g12 and g4 hidden.
        g2.enabled = true;
        g12.enabled = false;

        g4.enabled = false;
        g13.enabled = true;

    }

    public void Button1(bool b)
    {
        g12.enabled = b;
        g2.enabled = !b;
    }

    public void Button2(bool b)
    {
        g4.enabled = b;
        g13.enabled = !b;
    }
}
