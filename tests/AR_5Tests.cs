/*
 * Walks the furnace lesson opened by App.Open(5) from start to end screen. Rub drags the clay
 * areas, Visitor.Drop places items, clicks set the two mixing counters, and a timed chain of tool
 * drops runs the smelting. Each stage's assertions depend on the drags and waits before it, and
 * the icon tip name changes as each stage begins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class AR_5Tests : EngineTest
{
    /// Rubs the clay: a press, then strokes each this far from the press point.
    private static void Rub(ObjectMarkerUISync area, int strokes, Vector2 press = default)
    {
        // The press point is used only by OnBeginDrag; every stroke and the end go to (600, 800).
        // All strokes run in one frame, and a single 0.02 s step follows the end.
        area.OnBeginDrag(new PointerEventData { position = press });
        for (int i = 0; i < strokes; i++)
        {
            area.OnDrag(new PointerEventData { position = new Vector2(600, 800) });
        }
        area.OnEndDrag(new PointerEventData { position = new Vector2(600, 800) });
        EngineLoop.Step(0.02f);
    }

    [Fact]
    public void BuildingTheFurnaceMixingTwoToOneSmeltingAndForgingEndTheLesson()
    {
        App.Open(5);
        var logic = Object.FindObjectOfType<Logic_AR_5>();
        Assert.True(logic.gameDesc.activeSelf && logic.iconTip.activeSelf);
        logic.gameDescExitBtn.onClick.Invoke();
        EngineLoop.Run(0.1f);
        Assert.True(logic.opTip.activeSelf && logic.modelCuoni.activeSelf);
        Assert.Equal("造炉", logic.iconTipName.text);

        // Five strokes pressed 10 units away start the first operation animation. Two more rubs of
        // five, pressed from the default point, start the sound, stretch the clay past 4.5 on x,
        // and then show luoxuan and Ops[1].
        Rub(logic.model0, 5, new Vector2(600, 790));
        Assert.True(logic.OpAnimations[0].gameObject.activeSelf);
        Rub(logic.model0, 5);
        Assert.Contains("搓泥条", Visitor.Playing());
        Assert.True(logic.modelCuoni.transform.localScale.x > 4.5f);
        Rub(logic.model0, 5);
        Assert.True(logic.luoxuan.activeSelf && logic.Ops[1].activeSelf);
        EngineLoop.Run(0.1f);
        // On model1 one rub of 30 strokes is not enough for ronglu. A second rub of 30 shows it
        // and Ops[2], stops the sound, and hides luoxuan and the clay.
        Rub(logic.model1, 30);
        Assert.False(logic.ronglu.activeSelf);
        Rub(logic.model1, 30);
        Assert.True(logic.ronglu.activeSelf && logic.Ops[2].activeSelf);
        Assert.False(Visitor.Plays("搓泥条"));
        Assert.False(logic.luoxuan.activeSelf || logic.modelCuoni.activeSelf);

        // Dropped before the others, moveItems[1] stays incomplete. Dropped again in array order
        // inside the loop, every item completes.
        Visitor.Drop(logic.moveItems[1]);
        Assert.False(logic.moveItems[1].isComplete);
        foreach (MoveToRect item in logic.moveItems)
        {
            Visitor.Drop(item);
            Assert.True(item.isComplete);
        }
        Assert.True(logic.mutan.activeSelf && logic.tieqiao.activeSelf);
        EngineLoop.Run(2.5f);
        Assert.True(logic.step30p.activeSelf && logic.hui.activeSelf);
        Assert.Equal("选矿", logic.iconTipName.text);

        Visitor.Drop(logic.step3Mag);
        Assert.Contains("吸铁石", Visitor.Playing());
        EngineLoop.Run(0.6f);
        Assert.True(logic.step31p.activeSelf);
        // Next is interactable only at two parts to one. Counts run 1:1 locked, 2:1 open, 2:2
        // locked, then twelve adds stop at 10 for 10:2 locked, and six subtractions give 4:2 open.
        Visitor.Click(logic.step3sub0, 0, times: 3);
        Assert.Equal("1份", logic.step3num0.text);
        Assert.False(logic.step3next.interactable);
        Visitor.Click(logic.step3add0, 0);
        Assert.True(logic.step3next.interactable);
        Visitor.Click(logic.step3add1, 0);
        Assert.False(logic.step3next.interactable);
        Visitor.Click(logic.step3add0, 0, times: 12);
        Assert.Equal("10份", logic.step3num0.text);
        Assert.False(logic.step3next.interactable);
        Visitor.Click(logic.step3sub0, 0, times: 6);
        Assert.Equal(("4份", "2份"), (logic.step3num0.text, logic.step3num1.text));
        Assert.True(logic.step3next.interactable);
        Visitor.Click(logic.step3next, 0);
        Visitor.Drop(logic.step32Move);
        Assert.True(logic.knowladge.activeSelf);
        // Pressing next on the knowledge panel hides it, moves the icon to the smelting stage and
        // starts the taoguanHighter tween.
        Visitor.Press(logic.knowladgeNext);
        Assert.False(logic.knowladge.activeInHierarchy);
        Assert.Equal("熔炼", logic.iconTipName.text);
        Assert.True(logic.taoguanHighter.tween);

        // Waits after each tool drop, in tool order. Each tool must be active before its drop.
        // liuchuHighter tweens only after tool 4. Each wait gets 0.1 s added, so the zero entry
        // still runs for 0.1 s.
        float[] waits = { 1.6f, 0.6f, 2.1f, 0f, 0.4f, 1.1f, 1.1f, 1.7f, 2.4f, 1.6f, 2.1f };
        for (int i = 0; i < waits.Length; i++)
        {
            Assert.True(logic.step4padmoverects[i].gameObject.activeInHierarchy, "tool " + i);
            Visitor.Drop(logic.step4padmoverects[i]);
            EngineLoop.Run(waits[i] + 0.1f);
            Assert.Equal(i == 4, logic.liuchuHighter.tween);
        }
        Assert.True(logic.gameEnd.activeSelf);
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }
}
