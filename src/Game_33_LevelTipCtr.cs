/*
 * Drives a pop-up of level tip panels, one per direct child, each with a button on its first
 * child; only the first panel starts visible, and the pop-up starts shrunk and transparent. Show
 * plays a sound, scales the pop-up in, then fades it in. A panel button sets currentLevel and
 * calls Hide, which fades and scales out, then advances the visible panel and hands that level to
 * Game_33_Contro.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class Game_33_LevelTipCtr : SingletonBehaviourBase<Game_33_LevelTipCtr>
{
    public AudioPlayer audioPlay2;
    List<RectTransform> levels = new List<RectTransform>();
    RawImage rawImg;

    public int currentLevel = -1;

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < transform.childCount; i++)
        {
            levels.Add(transform.GetChild(i).GetComponent<RectTransform>());
            if (i != 0)
            {
                levels[i].gameObject.SetActive(false);
            }
            // Copied on each pass so every listener keeps its own index; a captured loop variable
            // would hold its final value.
            int ind = i;
            levels[i].GetChild(0).GetComponent<Button>().onClick.AddListener(()=>ButtonEvent(ind));
        }
        transform.localScale = Vector3.zero;
        rawImg = GetComponent<RawImage>();
        rawImg.DOFade(0, 0.1f);
    }


    public void PlaySucess()
    {
        audioPlay2.audioKey = "游戏胜利";
        audioPlay2.Play();
    }

    public void ButtonEvent(int index)
    {
        // Button index 0 gives level 1, so currentLevel is one above the clicked panel's index.
        currentLevel = index + 1;
        Hide();
    }

    public void Show()
    {
        PlaySucess();
        transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).OnComplete(()=>
        {
            rawImg.DOFade(1, 0.2f).SetEase(Ease.Linear);
        });
    }

    public void ShowSomeone()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            // Only the panel at index currentLevel stays active; after clicking panel 0,
            // currentLevel is 1 and panel 1 is the one shown.
            if(currentLevel == i)
            {
                levels[currentLevel].gameObject.SetActive(true);
            }
            else
            {
                levels[i].gameObject.SetActive(false);
            }

        }
    }

    public void Hide()
    {
        rawImg.DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{
            transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                // Runs once both tweens finish and expects currentLevel of at least 1. For levels
                // 1 to 4, the clicked panel is hidden and the next one shown; at 5 the panels are
                // left as they are.
                if(currentLevel < 5)
                {
                    transform.GetChild(currentLevel - 1).gameObject.SetActive(false);
                    transform.GetChild(currentLevel).gameObject.SetActive(true);
                }
                switch (currentLevel)
	            {
	                case 1:
                        Game_33_Contro.Instance.SetLevel(Game_33_Contro.Level.level_1);
                        break;
                    case 2:
                        Game_33_Contro.Instance.SetLevel(Game_33_Contro.Level.level_2);
                        break;
                    case 3:
                        Game_33_Contro.Instance.SetLevel(Game_33_Contro.Level.level_3);
                        break;
                    case 4:
                        Game_33_Contro.Instance.SetLevel(Game_33_Contro.Level.level_4);
                        break;
                    case 5:
                        Game_33_Contro.Instance.SetLevel(Game_33_Contro.Level.level_5);
                        break;
                    default:
                        break;
	            }
            });
        });
    }


}
