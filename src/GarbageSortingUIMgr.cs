/*
 * Keeps the score panel and the page flow of the sorting game. GarbageSortingMgr writes Grade
 * after every sort. The setter counts the item, refreshes GradeText and moves the player between
 * five titles with matching CommentText, showing a Correct banner only on a rise into a new band.
 * After the twelfth counted item, a delayed call hides InteractivePage and steps FlowPathFun to
 * the game-over page, which copies the score out of GradeText. Later button presses walk
 * FlowPathFun through the Taxonomy page and the InteractiveEnd page.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.UI;

public class GarbageSortingUIMgr : MonoBehaviour
{
    public static GarbageSortingUIMgr Instance { get; private set; }
    /// <summary>
    /// Index is the next page for FlowPathFun; each call shows that page and advances by one.
    /// </summary>
    int Index=0;
    /// <summary>
    /// Number of items scored so far, raised through RecordAmountOfWaste.
    /// </summary>
    public int AmountOfWaste;
    /// <summary>
    /// The titles in rising score order; Null is the band below 30.
    /// </summary>
    public enum professionalTitle
    {
        Null,
        NengShou,
        BiaoBing,
        ZhuangJia,
        WangZhe,
    }

    public void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        // Stage 0 is shown from Start. The three exit buttons each hide their page and advance,
        // leading to stage 1 after page_1_Interact, stage 3 after GameOver and stage 4 after
        // Taxonomy. Stage 2 is reached from RecordAmountOfWaste instead.
        FlowPathFun();
        TransformHelper.RenvaDexButtonFindChild(transform, "page_1_InteractExit").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "page_1_Interact").Hide();
            FlowPathFun();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "GameOverNextStep").onClick.AddListener(delegate
        {
            TransformHelper.RenvaDexShowHideFindChild(this.transform, "GameOver").Hide();
            FlowPathFun();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "TaxonomyExit").onClick.AddListener(delegate
         {
             TransformHelper.RenvaDexShowHideFindChild(this.transform, "Taxonomy").Hide();
             FlowPathFun();
         });

        TransformHelper.RenvaDexButtonFindChild(transform, "InteractiveEndTryAgain").onClick.AddListener(delegate
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.ReTry();
        });
        TransformHelper.RenvaDexButtonFindChild(transform, "ReturnHomePage").onClick.AddListener(delegate
        {
            Signals.Get<TitlePadSignal>().Dispatch(true);
            GameMain.Instance.BackHome();
        });

    }

    public void OnEnable()
    {

    }
    public void OnDisable()
    {

    }
    // Update is called once per frame
    public void Update()
    {
      
    }

    /// <summary>
    /// The stages are 0 page_1_Interact, 1 OpeningTip with InteractivePage, 2 GameOver, 3 Taxonomy,
    /// and 4 InteractiveEnd with TitlePadSignal false. Calls past 4 show nothing but still advance
    /// Index.
    /// </summary>
    public void FlowPathFun()
    {

        switch (Index)
        {
            case 0:
                TransformHelper.RenvaDexShowHideFindChild(transform, "page_1_Interact").Show();
                break;
            case 1:
                TransformHelper.RenvaDexShowHideFindChild(transform, "OpeningTip").Show();
                TransformHelper.RenvaDexShowHideFindChild(transform, "InteractivePage").Show();
                break;
            case 2:
                // The score is read back from GradeText rather than Grade, so it shows whatever
                // the setter last wrote there.
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "GameOverScoreText").text = "一共获得了" + TransformHelper.RenvaDexTextMeshProFindChild(transform, "GradeText").text + "分！！！";
                TransformHelper.RenvaDexShowHideFindChild(transform, "GameOver").Show();
                break;
            case 3:
                TransformHelper.RenvaDexShowHideFindChild(transform, "Taxonomy").Show();
                break;
            case 4:
                Signals.Get<TitlePadSignal>().Dispatch(false);
                TransformHelper.RenvaDexShowHideFindChild(transform, "InteractiveEnd").Show();
                break;
        }
        Index++;
    }


    /// <summary>
    /// Counts one item and shows it as n/12. From the twelfth call on, each call schedules, through
    /// GameUtility.SetDelay with 3, hiding InteractivePage and one FlowPathFun step.
    /// </summary>
    public void RecordAmountOfWaste()
    {
        AmountOfWaste++;
        TransformHelper.RenvaDexTextMeshProFindChild(transform, "NumberText").text=AmountOfWaste + "/12";
        if (AmountOfWaste>=12)
        {
            GameUtility.SetDelay(this,3, delegate
            {
                TransformHelper.RenvaDexShowHideFindChild(this.transform, "InteractivePage").Hide();
                FlowPathFun();
            });
        
        }
    }


    int _Grade;
    public int Grade
    {
        get
        {
            return _Grade;
        }
        set
        {
            // Counting happens first, so every write to Grade records one item, even a write that
            // leaves the value unchanged.
            RecordAmountOfWaste();
            int oldGrade= _Grade;
            _Grade = value;
            TransformHelper.RenvaDexTextMeshProFindChild(transform, "GradeText").text = _Grade.ToString();
            // The bands are below 30 Null, 30–59 NengShou, 60–89 BiaoBing, 90–119 ZhuangJia, and
            // 120 and up WangZhe. Null is set again on every write below 30, while the other bands
            // are set only when the title changes. For example, 20 plus 10 gives 30; the title
            // Null differs from NengShou and the grade rose, so Correct and Correct1 appear.
            // Dropping 5 to 25 sets Null with no banner, and reaching 35 later shows both banners
            // again.
            if (_Grade<30 )
            {
                SetProfessionalTitleFun(professionalTitle.Null);
            }
            if (_Grade >= 30&& _Grade<60 && ProfessionalTitleType != professionalTitle.NengShou)
            {
                if (_Grade> oldGrade)
                {
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct").Show();
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct1").Show();
                }
                SetProfessionalTitleFun(professionalTitle.NengShou);

            }
            if (_Grade >= 60 && _Grade < 90 && ProfessionalTitleType != professionalTitle.BiaoBing)
            {
                if (_Grade > oldGrade)
                {
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct").Show();
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct2").Show();
                }
                SetProfessionalTitleFun(professionalTitle.BiaoBing);

            }

            if (_Grade >=90 && _Grade < 120 && ProfessionalTitleType != professionalTitle.ZhuangJia)
            {
                if (_Grade > oldGrade)
                {
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct").Show();
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct3").Show();
                }
                SetProfessionalTitleFun(professionalTitle.ZhuangJia);

            }

            // 120 is the highest reachable score, which requires all 12 items matched.
            if (_Grade >=120 && ProfessionalTitleType != professionalTitle.WangZhe)
            {
                if (_Grade > oldGrade)
                {
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct").Show();
                    TransformHelper.RenvaDexShowHideFindChild(transform, "Correct4").Show();
                }
                SetProfessionalTitleFun(professionalTitle.WangZhe);

            }

        }
    }

    professionalTitle ProfessionalTitleType;
    /// <summary>
    /// Stores the title that the Grade setter compares against and sets CommentText. Null and
    /// NengShou receive identical text.
    /// </summary>
    public void SetProfessionalTitleFun( professionalTitle professionalTitle)
    {
        ProfessionalTitleType = professionalTitle;
        switch (professionalTitle)
        {
            case professionalTitle.Null:
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "CommentText").text = "别灰心，相信你能做好的\n了解一下山东省垃圾分类标准吧！";
                break;
            case professionalTitle.NengShou:
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "CommentText").text = "别灰心，相信你能做好的\n了解一下山东省垃圾分类标准吧！";
                break;
            case professionalTitle.BiaoBing:
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "CommentText").text = "太棒了，你可真是垃圾分类标兵\n了解一下山东省垃圾分类标准吧！";
                break;
            case professionalTitle.ZhuangJia:
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "CommentText").text = "太棒了，你可真是垃圾分类专家\n了解一下山东省垃圾分类标准吧！";
                break;
            case professionalTitle.WangZhe:
                TransformHelper.RenvaDexTextMeshProFindChild(transform, "CommentText").text = "太棒了，你可真是垃圾分类王者\n了解一下山东省垃圾分类标准吧！";
                break;

        }
    }

}
