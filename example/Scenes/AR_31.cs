using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static I10bKit;

/// <summary>
/// AR_31 science chooser: start pad, chooser with three locks, two info pages, the bubble game
/// (29 bubbles, seven of them quizzes) and the 60 s pair game of twelve cards.
/// </summary>
public static class AR_31Scene
{
    private static readonly int[] Quizzes = { 6, 11, 13, 18, 21, 25, 28 };

    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AR_31Canvas");
        Logic_AR_31 ar = Host.Ui<Logic_AR_31>(canvas, "Logic_AR_31");
        ar.startPad = Go(canvas, "StartPad");
        ar.startBtn = Btn(ar.startPad.transform, "Start");
        ar.chooseGamePad = Go(canvas, "ChoosePad", false);
        ar.chooseDesBtn = Btn(ar.chooseGamePad.transform, "Des");
        ar.choosePopBtn = Btn(ar.chooseGamePad.transform, "Pop");
        ar.chooseLineBtn = Btn(ar.chooseGamePad.transform, "Line");
        ar.chooseLocks = new[] { ar.chooseDesBtn, ar.choosePopBtn, ar.chooseLineBtn }.Select(b => Go(b.transform, "Lock")).ToArray();
        ar.desPad = Go(canvas, "DesPad");
        ar.desPop1Pad = Go(ar.desPad.transform, "DesPop1", false);
        ar.desPop1Close = Btn(ar.desPop1Pad.transform, "Close");
        ar.desPop2Pad = Go(ar.desPad.transform, "DesPop2", false);
        ar.desPop2Close = Btn(ar.desPop2Pad.transform, "Close");

        // Shown at the start, so that Awake finds its bubbles, and drawn under the other pads.
        ar.popGamePad = Go(canvas, "PopGamePad");
        ar.popGamePad.transform.SetSiblingIndex(0);
        ar.popGameDes = Go(ar.popGamePad.transform, "Des");
        ar.popScroll = Host.Ui<ScrollRect>(ar.popGamePad.transform, "Scroll");
        ar.btnsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Bubbles");
        ar.tipsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Tips");
        ar.popsRoot = Host.Ui<RectTransform>(ar.popScroll.transform, "Pops");
        Button[] bubbles = Enumerable.Range(0, 29).Select(i => Btn(ar.btnsRoot, "Bubble" + i)).ToArray();
        Gos(ar.tipsRoot, "Tip", 29);
        GameObject[] pops = Gos(ar.popsRoot, "Pop", 29);
        ar.popQuest = Quizzes.Select(i => Go(bubbles[i].transform, "Quest")).ToArray();
        ar.showNames = Quizzes.Select(i => Go(bubbles[i].transform, "Name", false)).ToArray();
        ar.popCloseBtns = Quizzes.Select(i => Btn(pops[i].transform, "Close")).ToArray();
        ar.endBtn = Btn(ar.popGamePad.transform, "End", false);

        ar.lineGamePad = Go(canvas, "LineGamePad", false);
        ar.lineScroll = Host.Ui<ScrollRect>(ar.lineGamePad.transform, "Scroll");
        ar.lintItemRoot = Host.Ui<RectTransform>(ar.lineScroll.transform, "Items");
        for (int i = 0; i < 12; i++)
        {
            Transform item = Btn(ar.lintItemRoot, "Item" + i).transform;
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
        ar.linePop = Go(ar.lineGamePad.transform, "LinePop", false);
        ar.linePopClose = Btn(ar.linePop.transform, "Close");
        ar.linePopClose.onClick.AddListener(() => ar.linePop.SetActive(false));
        ar.lineSuccess = Go(ar.lineGamePad.transform, "Success", false);
        ar.successTime = Host.Ui<TextMeshProUGUI>(ar.lineSuccess.transform, "Time");
        ar.successRetryBtn = Btn(ar.lineSuccess.transform, "Retry");
        ar.successBackBtn = Btn(ar.lineSuccess.transform, "Back");
        ar.lineFail = Go(ar.lineGamePad.transform, "Fail", false);
        ar.lineFailRetryBtn = Btn(ar.lineFail.transform, "Retry");
        ar.lineFailBackBtn = Btn(ar.lineFail.transform, "Back");
    }
}
