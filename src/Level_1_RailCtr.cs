/*
 * Each Button call shows one renderer of a pair and hides the other: Button1 shows g1 when true
 * and g8 otherwise, and Button2 shows g4 when true and g2 otherwise.
 */
using UnityEngine;
using ZENRARO;

public class Level_1_RailCtr : SingletonBehaviourBase<Level_1_RailCtr>
{
    public MeshRenderer g1;
    public MeshRenderer g2;
    public MeshRenderer g4;
    public MeshRenderer g8;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    public void ResetRail()
    {
        // Default state, also applied in Awake: g8 and g2 shown, g1 and g4 hidden.
        g1.enabled = false;
        g8.enabled = true;

        g2.enabled = true;
        g4.enabled = false;

    }

    public void Button1(bool b)
    {
        g1.enabled = b;
        g8.enabled = !b;
    }

    public void Button2(bool b)
    {
        g4.enabled = b;
        g2.enabled = !b;
    }

}
