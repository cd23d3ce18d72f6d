/*
 * Each Button call shows one renderer of a pair and hides the other: Button1 shows g2 when true
 * and g10 otherwise, and Button2 shows g3 when true and g7 otherwise.
 */
using UnityEngine;
using ZENRARO;

public class Level_2_RailCtr : SingletonBehaviourBase<Level_2_RailCtr>
{
    public MeshRenderer g2;
    public MeshRenderer g7;
    public MeshRenderer g3;
    public MeshRenderer g10;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    public void ResetRail()
    {
        // Default state, also applied in Awake: g10 and g7 shown, g2 and g3 hidden.
        g2.enabled = false;
        g10.enabled = true;

        g3.enabled = false;
        g7.enabled = true;

    }

    public void Button1(bool b)
    {
        g2.enabled = b;
        g10.enabled = !b;
    }

    public void Button2(bool b)
    {
        g3.enabled = b;
        g7.enabled = !b;
    }
}
