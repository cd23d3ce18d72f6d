/*
 * Each Button call shows one renderer of a pair and hides the other: Button1 shows g2 when true
 * and g8 otherwise, and Button2 shows g3 when true and g11 otherwise.
 */
using UnityEngine;
using ZENRARO;

public class Level_4_RailCtr : SingletonBehaviourBase<Level_4_RailCtr>
{
    public MeshRenderer g2;
    public MeshRenderer g8;
    public MeshRenderer g3;
    public MeshRenderer g11;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    public void ResetRail()
    {
        // Default state, also applied in Awake: g8 and g11 shown, g2 and g3 hidden.
        g8.enabled = true;
        g2.enabled = false;

        g3.enabled = false;
        g11.enabled = true;
    }

    public void Button1(bool b)
    {
        g2.enabled = b;
        g8.enabled = !b;
    }

    public void Button2(bool b)
    {
        g3.enabled = b;
        g11.enabled = !b;
    }
}
