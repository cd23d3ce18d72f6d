/*
 * Exposes the windmill Animator through Instance. The Animator starts frozen at speed zero, and
 * SetAnimator plays the named state at three times the given speed, so 0.2 runs at 0.6.
 */
using Supyrb;
using UnityEngine;
using Gpm.Ui;
using UnityEngine.UI;
using DG.Tweening;

public class FengCheMgr : MonoBehaviour
{
    private Animator FengChengAnim;
    public static FengCheMgr Instance { get; private set; }

    public void Awake()
    {
        Instance = this;
    }
    public void Start()
    {
        FengChengAnim = GetComponent<Animator>();
        FengChengAnim.speed = 0;
    }
    /// <summary>
    /// 控制动画速度
    /// </summary>
    public void SetAnimator(string Name,float speed)
    {
        FengChengAnim.speed = speed * 3;
        FengChengAnim.Play(Name);
    }
}
