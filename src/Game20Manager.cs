/*
 * Drives a calorie game. ChoseAction picks one of four activities and poses the character, and the
 * drag selector sets foodIndex. ClickQueding looks up the minutes in data, runs a progress bar
 * whose length scales with them, then shows a result sentence and the finish and replay buttons.
 * ClickChongwan returns to selection and ClickWancheng hands off to Game_End.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class Game20Manager : MonoBehaviour
{
    /// <summary>
    /// Rows are activities (actionIndex 0–3, in ChoseAction order) and columns are foods (foodIndex
    /// 0–5, in ClickQueding order). Each value is shown to the player as a number of minutes.
    /// </summary>
    int[,] data = new int[,]
    {
         { 83, 20, 84, 89 ,12,18},
          { 56, 14, 57, 60 ,9,12},
          { 73, 18,74,78,11,15},
          { 102, 25,104,110,15,22}
    };
    public int foodIndex;
    public int actionIndex;
    public Animator renwu;
    public Image jindu;
    public TextMeshProUGUI wenzi;
    public CanvasGroup main;
    public CanvasGroup result;
    public CanvasGroup pop;
    public GameObject[] foods;
    public GameObject[] actions;
    public ButtonEfect[] bes;
    public GameObject wancheng;
    public GameObject chongwan;
    bool state;
    private float time;
    string action;
    string time_t;
    string food;
    public Transform target;
    public Transform t1;
    public Transform t2;
    public AudioPlayer yundongzhong;
    public AudioPlayer yundongwancheng;
    public AudioPlayer bgm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Cases 0, 2 and 3 return the character to the local origin, while case 1 moves it to the t2
    /// pose. Setting speed to 0 at the end freezes the chosen animation until the progress bar
    /// runs.
    /// </summary>
    public void ChoseAction(int index)
    {
        switch (index)
        {
            case 0:
                renwu.transform.DOLocalMove(Vector3.zero, 0.25f);
                renwu.transform.DOLocalRotate(Vector3.zero,0.25f);
                renwu.Play("pao");
                action = "跑步";
                break;
            case 1:
                renwu.transform.DOLocalMove(t2.localPosition, 0.25f);
                renwu.transform.DOLocalRotateQuaternion(t2.localRotation,0.25f);
                renwu.Play("youyong");
                action = "游泳";
                break;
            case 2:
                renwu.transform.DOLocalMove(Vector3.zero, 0.25f);
                renwu.transform.DOLocalRotate(Vector3.zero,0.25f);
                renwu.Play("tiaoshen");
                action = "跳绳";
                break;
            case 3:
                renwu.transform.DOLocalMove(Vector3.zero, 0.25f);
                renwu.transform.DOLocalRotate(Vector3.zero, 0.25f);
                renwu.Play("taowu");
                action = "跳舞";
                break;

            default:
                break;
        }
        // Only the chosen action's ButtonEfect stays enabled, so only that button spins and
        // blinks.
        for (int i = 0; i < bes.Length; i++)
        {
            bes[i].enabled = false;
        }
        bes[index].enabled = true;
        actionIndex = index;
        state = true;
        renwu.speed = 0;
    }

    public void ClickQueding()
    {
        // An index outside 0–5 leaves whatever food text was set before.
        switch (foodIndex)
        {
            case 0:
                food="1罐150g的爆米花";
                break;
            case 1:
                food = "1罐330ml的可乐";
                break;
            case 2:
                food = "1块100g 的巧克力";
                break;
            case 3:
                food = "1个200g的汉堡包";
                break;
            case 4:
                food = "1根200g的胡萝卜";
                break;
            case 5:
                food = "1个300g的苹果";
                break;
            default:
                break;
        }

        for (int i = 0; i < foods.Length; i++)
        {
            foods[i].SetActive(false);
        }
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].SetActive(false);
        }
        actions[actionIndex].SetActive(true);
        foods[foodIndex].SetActive(true);
        // The table value is both the displayed minutes and the bar duration. For example, action
        // 0 with food 0 gives data[0,0] = 83, shown as 83 minutes, and the bar fills in 83 × 0.15
        // = 12.45 seconds.
        time_t = data[actionIndex, foodIndex].ToString();
        time = data[actionIndex, foodIndex] * 0.15f;

        main.gameObject.SetActive(false);

        result.alpha = 0;
        result.gameObject.SetActive(true);
        // The steps run in order. The results fade in, then the exercise sound plays and the
        // character moves while the bar fills. After that the sentence appears and rises 400
        // units, and only then do the finish and replay buttons show.
        result.DOFade(1, 0.25f).OnComplete(() =>
          {
              yundongzhong.Play();
              bgm.Pause();
              renwu.speed = 1;
              jindu.DOFillAmount(1, time).SetEase(Ease.Linear).OnComplete(() =>
              {
                  yundongzhong.Pause();
                  bgm.Play();
                  renwu.speed = 0;
                  yundongwancheng.Play();
                  // Resets the sentence to y 0 and transparent, so a replay repeats the same fade
                  // and rise.
                  wenzi.transform.DOLocalMoveY(0, 0);
                  wenzi.color = new Color(1,1,1,0);
                  wenzi.text = "你需要"+action+"约"+ time_t + "分钟才能消耗掉"+food+"的热量";
                  wenzi.gameObject.SetActive(true);
                  wenzi.DOFade(1, 0.25f).OnComplete(() =>
                  {
                      wenzi.transform.DOLocalMoveY(400, 0.5f).OnComplete(() =>
                      {
                          wancheng.SetActive(true);
                          chongwan.SetActive(true);
                      });
                  });                  
              });
          });
    }

    /// <summary>
    /// Undoes what ClickQueding showed, including emptying the bar, so the next run fills from 0.
    /// </summary>
    public void ClickChongwan()
    {
        wancheng.SetActive(false);
        chongwan.SetActive(false);
        jindu.fillAmount = 0;
        wenzi.gameObject.SetActive(false);
        result.gameObject.SetActive(false);
        main.alpha = 0;
        main.gameObject.SetActive(true);
        main.DOFade(1, 0.25f);
    }

    public void ClickWancheng()
    {
        Game_End.Instance.Open();
    }

    public void ShowPop()
    {
        pop.transform.DOMove(target.position, 0.5f).OnComplete(()=>
        {
            // The pop-up's second child must hold a Button; it becomes clickable only after the
            // move finishes.
            pop.transform.GetChild(1).GetComponent<Button>().interactable = true;
        });
    }

    public void HidePop()
    {
        pop.DOFade(0,0.25f).OnComplete(()=>
        {
            pop.gameObject.SetActive(false);
        });
    }
}
