/*
 * Holds guide popups, one per child. All children are activated and scaled to zero at Awake, so
 * scale alone decides which guide is visible. OpenPop shows one guide and hides the rest, and
 * ClosePop hides one.
 */
using DG.Tweening;
using UnityEngine;
using ZENRARO;

public class AR_6_Pop1 : SingletonBehaviourBase<AR_6_Pop1>
{
    public Transform[] pops;
    public AudioPlayer audioPlayer;

    protected override void Awake()
    {
        base.Awake();
        // The array is rebuilt from the children at Awake, replacing any inspector assignment.
        pops = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            pops[i] = transform.GetChild(i);
            pops[i].gameObject.SetActive(true);
            pops[i].localScale = Vector3.zero;
        }
    }

    public void ClosePop(int index)
    {
        pops[index].localScale = Vector3.zero;
    }

    /// <summary>
    /// The prompt sound plays at once even when time delays the scale-in. An index outside the
    /// array hides every guide and plays no sound.
    /// </summary>
    public void OpenPop(int index, float time = 0)
    {
        Debug.Log("OpenPop : " + index);
        for (int i = 0; i < pops.Length; i++)
        {
            if (i == index)
            {
                audioPlayer.audioKey = "提示";
                audioPlayer.Play();
                pops[index].DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).SetDelay(time);
            }
            else
            {
                pops[i].localScale = Vector3.zero;
            }
        }
    }
}
