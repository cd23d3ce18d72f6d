/*
 * Scales a set of panels in and out. OpenPop bounces the chosen one to full size over 0.35 s,
 * collapses the rest and calls OpenRotate on ZENRARO_RotateModel once the bounce ends. ResetPop,
 * also run at Start, collapses them all.
 */
using DG.Tweening;
using UnityEngine;
using ZENRARO;

public class AR_16_Pop1 : SingletonBehaviourBase<AR_16_Pop1>
{
    public Transform[] pops;
    protected override void Awake()
    {
        base.Awake();
    }

    public void ResetPop()
    {
        for (int i = 0; i < pops.Length; i++)
        {
            pops[i].localScale = Vector3.zero;
        }
    }

    private void Start()
    {
        ResetPop();
    }

    public void OpenPop(int index)
    {
        for (int i = 0; i < pops.Length; i++)
        {
            if (i == index)
            {
                pops[index].DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=> 
                {
                    SingletonBehaviourBase<ZENRARO_RotateModel>.Instance.OpenRotate();
                });
            }
            else
            {
                pops[i].localScale = Vector3.zero;
            }
        }
    }
}
