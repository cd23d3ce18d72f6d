/*
 * Singleton holding robot pieces as children; all start hidden, and ShowElement reveals one by
 * child index.
 */
using UnityEngine;
using ZENRARO;

public class AR_24_RobotShow : SingletonBehaviourBase<AR_24_RobotShow>
{
    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ShowElement(int index)
    {
        transform.GetChild(index).gameObject.SetActive(true);
    }
}
