/*
 * Runs one engine stage as three panels in turn: Performance, a multiple-choice Question, and
 * Succeed. Each public method stores a callback and shows its panel; the button listeners added in
 * Start hide that panel and run the stored callback, so the caller chains the steps by passing the
 * next call as the callback. Children are looked up by name, and listeners are added only for
 * buttons found.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EngineObtain : MonoBehaviour
{
    // 解锁按钮之后的操作
    private UnityAction PerformanceUnityAction;
    // 答题之后的操作
    private UnityAction QuestionUnityAction;
    // 答题成功之后的操作
    private UnityAction SucceedUnityAction;
    // 这个关卡的正确答案
    public string RightAnswers;

    public void Start()
    {
        // Button listeners are added once here. Each entry method swaps the stored callback,
        // so repeated runs do not stack listeners.
        SucceedInit();
        PerformanceInit();
        QuestionInit();
    }

    // 表现初始化
    private void PerformanceInit()
    {
        if (transform.RenvaDexButtonFindChild("HomePage"))
        {
            transform.RenvaDexButtonFindChild("HomePage").onClick.AddListener(() =>
            {

            });
        }
        // TryAgain and GoOn behave the same; the null-conditional call means a click before
        // Performance has run only hides the panel.
        if (transform.RenvaDexButtonFindChild("TryAgain"))
        {
            transform.RenvaDexButtonFindChild("TryAgain").onClick.AddListener(() =>
            {
                transform.RenvaDexShowHideFindChild("Performance").Hide();
                PerformanceUnityAction?.Invoke();
            });
        }
        if (transform.RenvaDexButtonFindChild("GoOn"))
        {
            transform.RenvaDexButtonFindChild("GoOn").onClick.AddListener(() =>
            {
                transform.RenvaDexShowHideFindChild("Performance").Hide();
                PerformanceUnityAction?.Invoke();
            });
        }

    }

    // 传一个表现执行的操作
    public void Performance(UnityAction Finish)
    {
        // The callback is replaced, not added, so only the latest caller is continued.
        PerformanceUnityAction = Finish;
        transform.RenvaDexShowHideFindChild("Performance").Show();
    }


    // 问题初始化
    private void QuestionInit()
    {
        if (transform.RenvaDexTextMeshProFindChild("answer"))
        {
            // Starts with no letter chosen, so pressing QueDing before any pick counts as wrong.
            transform.RenvaDexTextMeshProFindChild("answer").text = null;
        }
        if (transform.RenvaDexButtonFindChild("QueDing"))
        {
            transform.RenvaDexButtonFindChild("QueDing").onClick.AddListener(() =>
            {
                // 如果答案和正确答案一直则执行以下操作
                if (transform.RenvaDexTextMeshProFindChild("answer").text == RightAnswers)
                {
                    // Sounds are found from the scene root, not under this stage.
                    transform.root.RenvaDexFindChild<AudioPlayer>("CorrectSound").Play();
                    transform.RenvaDexShowHideFindChild("Question").Hide();
                    // Invoked without a null check, so Question must have stored a callback before
                    // QueDing is pressed.
                    QuestionUnityAction.Invoke();
                }
                else
                {
                    // 播放声音
                    transform.root.RenvaDexFindChild<AudioPlayer>("ErrorSound").Play();
                    // A wrong pick marks its own button: with answer "B" and RightAnswers "C",
                    // ErrorSound plays and B's mistake child is shown until the next Question call
                    // hides it.
                    if (transform.RenvaDexTextMeshProFindChild("answer").text != null)
                    {
                        transform.RenvaDexButtonFindChild(transform.RenvaDexTextMeshProFindChild("answer").text).transform.RenvaDexShowHideFindChild("mistake").Show();
                    }
                }
            });
        }
        if (transform.RenvaDexButtonFindChild("A"))
        {
            transform.RenvaDexButtonFindChild("A").onClick.AddListener(() =>
            {
                // Picking only records the letter; nothing is checked until QueDing.
                transform.RenvaDexTextMeshProFindChild("answer").text = "A";
            });
        }
        if (transform.RenvaDexButtonFindChild("B"))
        {
            transform.RenvaDexButtonFindChild("B").onClick.AddListener(() =>
            {
                transform.RenvaDexTextMeshProFindChild("answer").text = "B";
            });
        }
        if (transform.RenvaDexButtonFindChild("C"))
        {
            transform.RenvaDexButtonFindChild("C").onClick.AddListener(() =>
            {
                transform.RenvaDexTextMeshProFindChild("answer").text = "C";
            });
        }
        if (transform.RenvaDexButtonFindChild("D"))
        {
            transform.RenvaDexButtonFindChild("D").onClick.AddListener(() =>
            {
                transform.RenvaDexTextMeshProFindChild("answer").text = "D";
            });
        }
    }

    // 开始问题
    public void Question(UnityAction Finish)
    {
        QuestionUnityAction = Finish;
        // Each run starts with no answer chosen and no mistake marks from an earlier run.
        transform.RenvaDexTextMeshProFindChild("answer").text = null;
        foreach (string option in new[] { "A", "B", "C", "D" })
        {
            if (transform.RenvaDexButtonFindChild(option))
            {
                transform.RenvaDexButtonFindChild(option).transform.RenvaDexShowHideFindChild("mistake").Hide();
            }
        }
        transform.RenvaDexShowHideFindChild("Question").Show();
    }

    // 成功初始化
    private void SucceedInit()
    {
        if (transform.RenvaDexButtonFindChild("ToExperience"))
        {
            // Each Succeed button runs the callback before hiding the panel, so the next stage's
            // panels are already shown when this one hides.
            transform.RenvaDexButtonFindChild("ToExperience").onClick.AddListener(() => { SucceedUnityAction?.Invoke(); transform.RenvaDexShowHideFindChild("Succeed").Hide(); });
        }
        if (transform.RenvaDexButtonFindChild("tryAgain"))
        {
            transform.RenvaDexButtonFindChild("tryAgain").onClick.AddListener(() => { SucceedUnityAction?.Invoke(); transform.RenvaDexShowHideFindChild("Succeed").Hide(); });
        }
        if (transform.RenvaDexButtonFindChild("ReturnHome"))
        {
            transform.RenvaDexButtonFindChild("ReturnHome").onClick.AddListener(() => { SucceedUnityAction?.Invoke(); transform.RenvaDexShowHideFindChild("Succeed").Hide(); });
        }
    }

    // 成功
    public void Succeed(UnityAction Finish)
    {
        SucceedUnityAction = Finish;
        transform.RenvaDexShowHideFindChild("Succeed").Show();
    }
}
