/*
 * Runs a viewer scene. At Start an intro panel scales in and the close and retry buttons are wired
 * to GameMain. The camera switches between its saved start pose, where GyroController steers it,
 * and the fixed MoveDingPos view. A carousel slides the objects in AllBall left or right, and
 * Ballnum indexes the matching text in Alljieshao and the sprites in titlename and Entitle, so
 * those lists need at least AllBall.Count entries. Each FinishAR call adds to a counter, and the
 * third call reveals FinishBtn.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Supyrb;

namespace Game27
{
    public class Game27Main : MonoBehaviour
    {
        /// <summary>
        /// Starts true, so the first ChangeShijiao flips it to false and moves the camera to
        /// MoveDingPos.
        /// </summary>
        private bool IsZhushiTu = true;//图形是否回到中轴位置停止滚动
        public List<Transform> AllBall = new List<Transform>();
        int MoveNum = 0;
        public Transform MoveDingPos;//手机屏幕的中轴位置
        Vector3 ZhuPos;//记录中轴线
        /// <summary>
        /// Index of the centered carousel object, kept in 0..AllBall.Count-1 by wrapping in both
        /// move methods.
        /// </summary>
        int Ballnum = 0;//一共3个图形
        public TextMeshProUGUI jieshao;
        public List<string> Alljieshao = new List<string>();
        public Image title;
        public List<Sprite> titlename = new List<Sprite>();//图形上方的问题
        public Image entitle;
        public List<Sprite> Entitle = new List<Sprite>();//图形下方的英文

        public GameObject FinishBtn;//完成体验按钮
        public Button CloseBtn;
        public Button AganiBtn;
        public Transform FirstShow;
        public GameObject FourPanel;
        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            FourPanel.SetActive(false);
            FirstShow.gameObject.SetActive(true);
            FirstShow.localScale=Vector3.zero;
            FirstShow.DOScale(Vector3.one, 1f);
            // Captured once at Start; returning to the start view tweens the camera back to this
            // position.
            ZhuPos = Camera.main.transform.position;//保存初始化位置
            CloseBtn.onClick.AddListener(Close);
            AganiBtn.onClick.AddListener(Retry);
        }

        /// <summary>
        /// 改变图形
        /// </summary>
        public void ChangeShijiao()
        {
            // KillAll stops every running DOTween tween, including a carousel slide, so a slide
            // can be left halfway where it is.
            DOTween.KillAll();
            IsZhushiTu = !IsZhushiTu;
            if (IsZhushiTu)
            {
                Camera.main.transform.DORotate(Vector3.zero, 0.5f);
                // Gyro control comes back only after the 0.5 s move back ends, so it does not
                // fight the tween.
                Camera.main.transform.DOMove(ZhuPos, 0.5f).OnComplete(() =>
                {
                    Camera.main.transform.GetComponent<GyroController>().enabled = true;
                });
            }
            else
            {
                // Gyro control is turned off before the tweens start so it cannot overwrite the
                // tweened rotation.
                Camera.main.transform.GetComponent<GyroController>().enabled = false;
                Camera.main.transform.DORotate(MoveDingPos.eulerAngles, 0.5f);
                Camera.main.transform.DOMove(MoveDingPos.position, 0.5f).OnComplete(() =>
                {
                });
            }
        }
        public void StartHd()
        {
            Camera.main.transform.GetComponent<GyroController>().enabled = false;
            Camera.main.transform.eulerAngles = Vector3.zero;
            // Places the camera at (0,1,-10) with zero rotation and gyro off.
            Camera.main.transform.position = new Vector3(0, 1, -10);//保证不会消失
        }

        /// <summary>
        /// The current object slides out to local x=-3, and the next one enters from x=3 to 0. With
        /// three objects and Ballnum=2, Ballnum wraps to 0, so object 0 slides in.
        /// </summary>
        public void MovezuoBall()
        {
            for (int i = 0; i < AllBall.Count; i++)
            {
                // Hiding everything first clears any object left visible by an earlier slide; only
                // the outgoing and incoming objects are shown again.
                AllBall[i].gameObject.SetActive(false);
            }
            AllBall[Ballnum].gameObject.SetActive(true);
            // Resets the rotation of the first object's parent, so each new object starts
            // unrotated.
            AllBall[0].parent.eulerAngles = Vector3.zero;
            AllBall[Ballnum].DOLocalMoveX(-3, 0.5f);
            Ballnum++;
            if (Ballnum == AllBall.Count)
            {
                Ballnum = 0;
            }
            AllBall[Ballnum].gameObject.SetActive(true);
            AllBall[Ballnum].localPosition = new Vector3(3, 0, 0);
            AllBall[Ballnum].DOLocalMoveX(0, 0.5f).OnComplete(() =>
            {
                // Runs when the slide ends and hides the object just before Ballnum, wrapping from
                // 0 to the last index. The callback reads Ballnum at that moment.
                if (Ballnum - 1 == -1)
                {
                    AllBall[AllBall.Count - 1].gameObject.SetActive(false);
                }
                else
                {
                    AllBall[Ballnum - 1].gameObject.SetActive(false);
                }
            });
            // The two characters in a fully transparent TextMeshPro colour tag are invisible but
            // still take up space, so they indent the first line.
            jieshao.text = "<color=#00000000>一二</color>" + Alljieshao[Ballnum];
            title.sprite = titlename[Ballnum];
            title.SetNativeSize();
            entitle.sprite = Entitle[Ballnum];
            entitle.SetNativeSize();
        }

        /// <summary>
        /// Mirror of MovezuoBall: the current object slides out to x=3, and the previous one enters
        /// from x=-3.
        /// </summary>
        public void MoveyouBall()
        {
            for (int i = 0; i < AllBall.Count; i++)
            {
                AllBall[i].gameObject.SetActive(false);
            }
            AllBall[0].parent.eulerAngles = Vector3.zero;
            AllBall[Ballnum].gameObject.SetActive(true);
            AllBall[Ballnum].DOLocalMoveX(3, 0.5f);
            Ballnum--;
            if (Ballnum < 0)
            {
                // Wrap below zero: with Ballnum=0 and three objects, the new index is 2.
                Ballnum = AllBall.Count - 1;
            }
            AllBall[Ballnum].gameObject.SetActive(true);
            AllBall[Ballnum].localPosition = new Vector3(-3, 0, 0);
            AllBall[Ballnum].DOLocalMoveX(0, 0.5f).OnComplete(() =>
            {
                // Hides the object after Ballnum, wrapping from the last index to 0.
                if (Ballnum + 1 == AllBall.Count)
                {
                    AllBall[0].gameObject.SetActive(false);
                }
                else
                {
                    AllBall[Ballnum + 1].gameObject.SetActive(false);
                }
            });
            jieshao.text = "<color=#00000000>一二</color>" + Alljieshao[Ballnum];
            title.sprite = titlename[Ballnum];
            title.SetNativeSize();
            entitle.sprite = Entitle[Ballnum];
            entitle.SetNativeSize();
        }

        public void FinishAR()
        {
            // The button appears on the third call; later calls keep it shown.
            MoveNum++;
            if (MoveNum >= 3)
            {
                FinishBtn.SetActive(true);
            }
        }

        public void FinishBtnClick()//完成体验
        {
            // Sends false to every TitlePadSignal listener.
            Supyrb.Signals.Get<TitlePadSignal>().Dispatch(false);
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void ClickSound()
        {
            SingletonMono<SimpleAudioMgr>.Instance.PlaySound("点击");
        }
        void Close()
        {
            ClickSound();
            SingletonMono<GameMain>.Instance.BackHome();
        }

        void Retry()
        {
            ClickSound();
            SingletonMono<GameMain>.Instance.ReTry();
        }
    }
}
