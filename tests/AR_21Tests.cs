/*
 * One test plays the skiing lesson with simulated time and input. It closes the intro, waits
 * through the preparation and route animations, and then steers the skier: first by holding A,
 * then by tilting through Input.acceleration. Along the way it checks the coins taken, the score
 * texts, the coin left in the other lane, and the victory page that replaces the title pad at the
 * end.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Visitor;

public class AR_21Tests : EngineTest
{
    [Fact]
    public void TheSkierRunsToTheFinishChangingLanesAndCollectingCoins()
    {
        App.Open(21);
        Transform ui = SkiTrainingMachineMgr.Instance.transform;
        AR_21_Player player = AR_21_Player.Instance;
        Assert.True(Shown(ui, "page_1_Interact"));
        Click(ui, "page_1_InteractExit");
        Assert.Contains("buttonAudio", Visitor.Playing());
        Assert.False(Shown(ui, "page_1_Interact"));
        Assert.True(Shown(ui, "page_2_HuoXue") && ui.RenvaDexFindChild<Animator>("PrepareAnim").GetBool("Open"));

        // At 6.05 s the route animation replaces the preparation one and the skier starts moving.
        EngineLoop.Run(6.05f);
        Assert.True(Shown(ui, "LuXianJingDu") && ui.RenvaDexFindChild<Animator>("PlayerRoute").GetBool("Open"));
        Assert.False(ui.RenvaDexFindChild<Animator>("PrepareAnim").GetBool("Open"));
        Assert.True(player.PlayerAnim.GetBool("Open"));
        EngineLoop.Run(1f);
        Assert.False(ui.RenvaDexFindChild<Animator>("PlayerRoute").GetBool("Open"));
        // One more second of running carries the skier past z = 3.
        Assert.True(player.transform.position.z > 3f);

        // The coins are sorted by z, so coins[0] is the first one met on the run.
        Transform[] coins = Object.FindObjectsOfType<GoldCoinItem>().Select(c => c.transform).OrderBy(c => c.position.z).ToArray();
        Input.SetKey(KeyCode.A, true);
        // A held for 1.05 s sets the skier's target to Pos_1; the tilt after it moves the target
        // to Pos_2.
        EngineLoop.Run(1.05f);
        Input.SetKey(KeyCode.A, false);
        Assert.Equal(player.Pos_1.localPosition, player.PlayerTarget.localPosition);
        EngineLoop.Run(1f);
        Input.acceleration = new Vector3(0, 0.5f, 0);
        EngineLoop.Run(0.55f);
        Assert.Equal(player.Pos_2.localPosition, player.PlayerTarget.localPosition);

        EngineLoop.Run(2f);
        // Two coins taken show an increment of 10 and a total of 20, on both the grade text and
        // the end panel.
        Assert.Equal(new[] { "+10分", "20分", "一共获得了20分" }, new[] { "JiaFen", "Grade", "JieShuMianBan_Text" }.Select(t => ui.RenvaDexTextMeshProFindChild(t).text));
        Assert.Contains("GoldCoinAudio", Visitor.Playing());
        EngineLoop.Run(0.25f);
        Assert.False(coins[0].gameObject.activeSelf || coins[1].gameObject.activeSelf);

        EngineLoop.Run(3.5f);
        // coins[2] is still there, so a coin away from the skier's lane stays untaken.
        Assert.True(coins[2].gameObject.activeSelf);
        Assert.False(Shown(ui, "GameVictory"));
        Assert.True(TitlePad());
        // The title pad stays until the finish; 4 s later the victory page shows and the skier's
        // animation stops.
        EngineLoop.Run(4f);
        Assert.True(Shown(ui, "GameVictory"));
        Assert.False(TitlePad() || player.PlayerAnim.GetBool("Open"));
    }
}
