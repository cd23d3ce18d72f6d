/*
 * Animates a title pop-up that starts at zero scale with a clear background. Show scales it in,
 * then fades the background to alpha 134/255. The exit button starts the fade-and-shrink and at
 * once calls Game_33_Contro.Instance.Display().
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class Game_33_PopTitle : SingletonBehaviourBase<Game_33_PopTitle>
{
    Image bg;
    public Button exit;

    protected override void Awake()
    {
        base.Awake();
        bg = GetComponent<Image>();
        bg.color = Color.clear;
        transform.localScale = Vector3.zero;
        exit.onClick.AddListener(()=> {
            Hide();
            Game_33_Contro.Instance.Display();
        });
    }
    
    public void Show()
    {
        transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).OnComplete(()=> {
            bg.DOFade(134 / 255f, 0.3f).SetEase(Ease.Linear);
        });
    }

    private void Hide()
    {
        bg.DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{
            transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(()=> {
                                    
            });
        });
    }
}
