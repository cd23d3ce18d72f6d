/*
 * Clears the Die animation flag, which CarMgr sets on a hit, whenever the enemy is disabled.
 */
using UnityEngine;

public class EnemyMgr : MonoBehaviour
{
    Animator animator;
    public void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Init()
    {
        animator.SetBool("Die", false);
    }

    public void OnDisable()
    {
        Init();
    }
}
