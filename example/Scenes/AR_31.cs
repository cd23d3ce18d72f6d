/*
 * Builds the science chooser on one canvas, with most parts wired into a Logic_AR_31 that sits on
 * that canvas. The chooser pad and the line game pad are made with a false flag. The bubble game
 * makes 29 bubbles, tips and pops, and only the indices in Quizzes get quest, name and close
 * parts. The line game builds twelve items of the same structure, then its progress bars, time
 * text, and success and fail pads.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_31 science chooser: start pad, chooser with three locks, two info pages, the bubble game
/// (29 bubbles, seven of them quizzes) and the 60 s pair game of twelve cards.
/// </summary>
public static class AR_31Scene
{
    /// <summary>
    /// These are the bubble indices that carry a quiz; each must be below 29. The three quiz arrays
    /// follow this order, so entry k of popQuest, showNames and popCloseBtns all belong to bubble
    /// Quizzes[k]; for example, entry 0 belongs to bubble 6.
    /// </summary>
    private static readonly int[] Quizzes = { 6, 11, 13, 18, 21, 25, 28 };

    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AR_31Canvas");
        Logic_AR_31 ar = Host.Ui<Logic_AR_31>(canvas, "Logic_AR_31");
        ar.startPad = Child(canvas, "StartPad");
        ar.startBtn = Button(ar.startPad.transform, "Start");
        ar.chooseGamePad = Child(canvas, "ChoosePad", false);
        ar.chooseDesBtn = Button(ar.chooseGamePad.transform, "Des");
        ar.choosePopBtn = Button(ar.chooseGamePad.transform, "Pop");
        ar.chooseLineBtn = Button(ar.chooseGamePad.transform, "Line");
        // Locks are taken in the order Des, Pop, Line, one per chooser button, as a Lock child of
        // each.
        ar.chooseLocks = new[] { ar.chooseDesBtn, ar.choosePopBtn, ar.chooseLineBtn }.Select(b => Child(b.transform, "Lock")).ToArray();
        ar.desPad = Child(canvas, "DesPad");
        ar.desPop1Pad = Child(ar.desPad.transform, "DesPop1", false);
        ar.desPop1Close = Button(ar.desPop1Pad.transform, "Close");
        ar.desPop2Pad = Child(ar.desPad.transform, "DesPop2", false);
        ar.desPop2Close = Button(ar.desPop2Pad.transform, "Close");

        // Shown at the start, so that Awake finds its bubbles, and drawn under the other pads.
        ar.popGamePad = Child(canvas, "PopGamePad");
        ar.popGamePad.transform.SetSiblingIndex(0);
        ar.popGameDes = Child(ar.popGamePad.transform, "Des");
        ar.popScroll = Host.Ui<ScrollRect>(ar.popGamePad.transform, "Scroll");
        ar.btnsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Bubbles");
        ar.tipsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Tips");
        ar.popsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Pops");
        Button[] bubbles = Enumerable.Range(0, 29).Select(i => Button(ar.btnsRoot, "Bubble" + i)).ToArray();
        Children(ar.tipsRoot, "Tip", 29);
        GameObject[] pops = Children(ar.popsRoot, "Pop", 29);
        // Quest and name parts are children of the bubble buttons, while the close buttons sit on
        // the pops with the same index.
        ar.popQuest = Quizzes.Select(i => Child(bubbles[i].transform, "Quest")).ToArray();
        ar.showNames = Quizzes.Select(i => Child(bubbles[i].transform, "Name", false)).ToArray();
        ar.popCloseBtns = Quizzes.Select(i => Button(pops[i].transform, "Close")).ToArray();
        ar.endBtn = Button(ar.popGamePad.transform, "End", false);

        ar.lineGamePad = Child(canvas, "LineGamePad", false);
        ar.lineScroll = Host.Ui<ScrollRect>(ar.lineGamePad.transform, "Scroll");
        ar.lintItemRoot = Host.Ui<RectTransform>(ar.lineScroll.transform, "Items");
        for (int i = 0; i < 12; i++)
        {
            Transform item = Button(ar.lintItemRoot, "Item" + i).transform;
            foreach (string image in new[] { "Icon", "frame", "bgnormal", "bgwrong", "bgchoose" })
            {
                Host.Ui<Image>(item, image);
            }
            foreach (string label in new[] { "nameoutline", "name", "downname", "downnameoutline" })
            {
                Host.Ui<TextMeshProUGUI>(item, label);
            }
        }
        ar.stage2Progress = Host.Ui<Image>(ar.lineGamePad.transform, "Progress");
        ar.stage2Progress2 = Host.Ui<Image>(ar.lineGamePad.transform, "Progress2");
        ar.stage2MiddleTime = Host.Ui<TextMeshProUGUI>(ar.lineGamePad.transform, "Time");
        ar.linePop = Child(ar.lineGamePad.transform, "LinePop", false);
        ar.linePopClose = Button(ar.linePop.transform, "Close");
        // Only the line pop's close button is wired here, and it hides that pop. The other close
        // and retry buttons are only handed to the logic.
        ar.linePopClose.onClick.AddListener(() => ar.linePop.SetActive(false));
        ar.lineSuccess = Child(ar.lineGamePad.transform, "Success", false);
        ar.successTime = Host.Ui<TextMeshProUGUI>(ar.lineSuccess.transform, "Time");
        ar.successRetryBtn = Button(ar.lineSuccess.transform, "Retry");
        ar.successBackBtn = Button(ar.lineSuccess.transform, "Back");
        ar.lineFail = Child(ar.lineGamePad.transform, "Fail", false);
        ar.lineFailRetryBtn = Button(ar.lineFail.transform, "Retry");
        ar.lineFailBackBtn = Button(ar.lineFail.transform, "Back");
    }
}
