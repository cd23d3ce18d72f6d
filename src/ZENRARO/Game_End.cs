/*
 * Shows the end-of-game panel as a singleton. Awake shrinks the panel to zero scale and sends true
 * on TitlePadSignal. Open plays the victory sound, sends false, scales the panel up over 0.35 s,
 * and then fades its background from clear to BgColor. Open returns at once if the panel is
 * already at full scale. Each button starts WaitForEnd, which plays a click, locks both buttons,
 * waits 0.35 s, and then calls BackHome for index 0 or ReTry for index 1.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Supyrb;
using DefaultNamespace;


namespace ZENRARO
{
    public class Game_End : SingletonBehaviourBase<Game_End>
    {
        public AudioPlayer ap1;
        public AudioPlayer ap2;
        public Button backMainPage;
        public Button againBtn;
        private Image image;
        protected override void Awake()
        {
            base.Awake();
            image = GetComponent<Image>();
            // The coroutine is started by its name as a string, so renaming WaitForEnd would stop
            // the buttons from working.
            backMainPage.onClick.AddListener(() => { StartCoroutine("WaitForEnd",0); });
            againBtn.onClick.AddListener(() => { StartCoroutine("WaitForEnd",1); });
            transform.localScale = Vector3.zero;
            Signals.Get<TitlePadSignal>().Dispatch(true);
        }

        IEnumerator WaitForEnd(int index)
        {
            ap1.audioKey = "点击";
            ap1.Play();
            // Both buttons are locked before the wait, so a second click cannot start another
            // coroutine.
            backMainPage.interactable = false;
            againBtn.interactable = false;
            yield return new WaitForSeconds(0.35f);
            switch (index)
            {
                case 0:
                    SingletonMono<GameMain>.Instance.BackHome();
                    break;
                case 1:
                    SingletonMono<GameMain>.Instance.ReTry();
                    break;
            }
  
        }

        public void Open()
        {
            // Full scale means the panel is already open, so the sound and the animation are not
            // repeated.
            if (transform.localScale != Vector3.one)
            {
                ap2.audioKey = "游戏胜利";
                ap2.Play();
            }
            else
            {
                return;
            }
            Signals.Get<TitlePadSignal>().Dispatch(false);
            image.color = Color.clear;
            transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                image.DOColor(BgColor(), 0.3f).SetEase(Ease.Flash);
            });
        }

        private Color BgColor()
        {
            // Each channel is divided by 255 to reach Unity's 0..1 range; the alpha of 121/255,
            // about 0.47, leaves the background partly see-through.
            return new Color(107 / (float) 255, 123 / (float) 255, 112 / (float) 255, 121 / (float) 255);
        }
    }
}
