/*
 * Plays the garbage sorting scene. Open dismisses the first page and checks that the opening tip
 * and interactive page appear, Bin finds the scene's can for a TrashCanType, and Sort taps an
 * item, waits for it to reach its display target and taps a bin. The first test sorts one item
 * wrongly and eleven rightly, then follows the score page, the rules page and the replay. The
 * second checks that bin taps are ignored without a chosen item or when repeated, and that twelve
 * right sorts reach the top comment.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Visitor;

public class GarbageSortingMgrTests : EngineTest
{
    private GarbageSortingUIMgr _ui;

    private void Open()
    {
        App.OpenGame("GarbageSortingMgr");
        _ui = GarbageSortingUIMgr.Instance;
        Assert.True(Shown(_ui, "page_1_Interact"));
        Press(_ui, "page_1_InteractExit");
        Assert.True(Shown(_ui, "OpeningTip") && Shown(_ui, "InteractivePage"));
    }

    private static TrashCanItem Bin(GarbageSortingMgr.TrashCanType type)
    {
        // First throws InvalidOperationException when no can in the scene has that type.
        return Object.FindObjectsOfType<TrashCanItem>().First(c => c.trashCanType == type);
    }

    /// Taps the item, waits for it to reach the display point, taps the bin, waits for the throw.
    private void Sort(RubbishItem item, TrashCanItem bin)
    {
        Tap(item);
        EngineLoop.Run(1.1f);
        // After 1.1 s the item has reached its Target and the name label shows the item's name.
        Near(item.Target.position, item.transform.position);
        Assert.Equal(item.RubbishItemName, Text(_ui, "RubbishNameText"));
        Tap(bin);
        EngineLoop.Run(0.2f);
    }

    [Fact]
    public void TwelveItemsSortedGiveTheScorePageThenTheRulesAndTheEnd()
    {
        Open();
        RubbishItem[] items = Object.FindObjectsOfType<RubbishItem>();
        // Chooses a type other than the item's own: type 1 when the item is type 0, otherwise type
        // 0.
        GarbageSortingMgr.TrashCanType wrong = items[0].trashCanType == 0 ? (GarbageSortingMgr.TrashCanType)1 : 0;
        Sort(items[0], Bin(wrong));
        // A wrong sort costs 5 points, still counts as one of the 12 items, and shows the
        // deduction marker on the chosen bin. A right sort adds 10, taking -5 to 5.
        Assert.Equal("-5", Text(_ui, "GradeText"));
        Assert.Equal("1/12", Text(_ui, "NumberText"));
        Assert.Contains("垃圾分类扣分", Playing());
        Assert.True(Bin(wrong).ScoreChange.transform.Find("Deduction").gameObject.activeSelf);
        EngineLoop.Run(1f);

        Sort(items[1], Bin(items[1].trashCanType));
        Assert.Equal("5", Text(_ui, "GradeText"));
        Assert.Contains("垃圾分类加分", Playing());
        EngineLoop.Run(1f);
        foreach (RubbishItem item in items.Skip(2))
        {
            Sort(item, Bin(item.trashCanType));
            EngineLoop.Run(1f);
        }
        Assert.Equal("12/12", Text(_ui, "NumberText"));
        Assert.Equal("太棒了，你可真是垃圾分类专家\n了解一下山东省垃圾分类标准吧！", Text(_ui, "CommentText"));

        // Two seconds after the last sort the interactive page closes. The final total is -5 plus
        // eleven right sorts at 10, which is 105.
        EngineLoop.Run(2f);
        Assert.False(Shown(_ui, "InteractivePage"));
        Assert.Equal("一共获得了105分！！！", Text(_ui, "GameOverScoreText"));
        // Stepping past the score and rules pages shows the end page with the title pad hidden.
        // Try again reloads within 3 s with the title pad back, the first page shown and the count
        // at 0/12.
        Press(_ui, "GameOverNextStep");
        Press(_ui, "TaxonomyExit");
        Assert.True(Shown(_ui, "InteractiveEnd"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);

        Press(_ui, "InteractiveEndTryAgain");
        EngineLoop.Run(3f);
        Assert.True(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
        Assert.True(Shown(GarbageSortingUIMgr.Instance, "page_1_Interact"));
        Assert.Equal("0/12", Text(GarbageSortingUIMgr.Instance, "NumberText"));
    }

    [Fact]
    public void BinsWaitForAnItemTakeOneTapAThrowAndTwelveRightReachTheTopRank()
    {
        Open();
        RubbishItem[] items = Object.FindObjectsOfType<RubbishItem>();
        // A bin tapped before any item is chosen leaves the count at 0/12.
        Tap(Bin(items[0].trashCanType));
        EngineLoop.Run(1f);
        Assert.Equal("0/12", Text(_ui, "NumberText"));
        foreach (RubbishItem item in items)
        {
            Tap(item);
            EngineLoop.Run(1.1f);
            // Each bin is tapped twice. A total of 120, twelve times 10, shows that the second tap
            // adds nothing.
            Tap(Bin(item.trashCanType));
            Tap(Bin(item.trashCanType));
            EngineLoop.Run(1.2f);
        }
        Assert.Equal("12/12", Text(_ui, "NumberText"));
        Assert.Equal("120", Text(_ui, "GradeText"));
        Assert.StartsWith("太棒了，你可真是垃圾分类王者", Text(_ui, "CommentText"));
        Assert.True(Shown(_ui, "Correct4"));
    }
}
