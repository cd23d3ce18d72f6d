/*
 * Shows one of two mesh renderers and hides the other, starting with g2 visible when the singleton
 * wakes, and Button1 picks which one.
 */
using UnityEngine;
using ZENRARO;

public class Display_RailCtr : SingletonBehaviourBase<Display_RailCtr>
{
    public MeshRenderer g1;
    public MeshRenderer g2;

    protected override void Awake()
    {
        base.Awake();
        ResetRail();
    }

    private void ResetRail()
    {
        g1.enabled = false;
        g2.enabled = true;
    }

    public void Button1(bool b)
    {
        g1.enabled = b;
        g2.enabled = !b;
    }
}
