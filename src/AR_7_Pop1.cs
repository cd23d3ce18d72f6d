/*
 * Keeps at most one child pop visible. Awake activates every child at zero scale. ShowPop plays a
 * prompt sound, tweens the chosen child up to 1.1 scale and zeroes the rest. HidePop zeroes only
 * the last one shown.
 */
using UnityEngine;
using DG.Tweening;
using ZENRARO;
public class AR_7_Pop1 : SingletonBehaviourBase<AR_7_Pop1>
{
    public AudioPlayer audioPlayer;
    private Transform[] pops;
    private int index;
    private Tweener tweener;
    protected override void Awake()
    {
        base.Awake();
        pops = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            pops[i] = transform.GetChild(i);
            pops[i].gameObject.SetActive(true);
            pops[i].localScale = Vector3.zero;
        }
    }

    public void PlayTips()
    {
        audioPlayer.audioKey = "提示";
        audioPlayer.Play();
    }

    public void ShowPop(int index)
    {
        if (tweener != null)
        {
            // The old tween is stopped where it is, without finishing. The loop below then zeroes
            // that pop unless it is being shown again.
            tweener.Kill(false);

        }
        // An out-of-range index matches no child: every pop is zeroed, no sound plays and the
        // stored index is kept.
        for (int i = 0; i < pops.Length; i++)
        {
            if (index == i)
            {
                PlayTips();
                this.index = index;
                tweener = pops[index].DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.Linear);
            }
            else
            {
                pops[i].localScale = Vector3.zero;
            }
        }
    }
    public void HidePop()
    {
        // index starts at 0, so calling this before any ShowPop zeroes the first child.
        pops[index].localScale = Vector3.zero;
    }

}
