using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class AR_5Tests : EngineTest
{
    /// Rubs the clay: a press, then strokes each this far from the press point.
    private static void Rub(ObjectMarkerUISync area, int strokes)
    {
        area.OnBeginDrag(new PointerEventData { position = Vector2.zero });
        for (int i = 0; i < strokes; i++)
        {
            area.OnDrag(new PointerEventData { position = new Vector2(600, 800) });
        }
        area.OnEndDrag(new PointerEventData { position = new Vector2(600, 800) });
        EngineLoop.Step(0.02f);
    }

    private static void Click(UnityEngine.UI.Button button, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            button.onClick.Invoke();
        }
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

        Rub(logic.model0, 5);
        Assert.Contains(ToolkitHost.Playing(), p => p.EndsWith(":搓泥条"));
        Assert.True(logic.modelCuoni.transform.localScale.x > 4.5f);
        Rub(logic.model0, 5);
        Assert.True(logic.luoxuan.activeSelf && logic.Ops[1].activeSelf);
        EngineLoop.Run(0.1f);
        Rub(logic.model1, 30);
        Assert.False(logic.ronglu.activeSelf);
        Rub(logic.model1, 30);
        Assert.True(logic.ronglu.activeSelf && logic.Ops[2].activeSelf);
        Assert.False(logic.luoxuan.activeSelf || logic.modelCuoni.activeSelf);

        I10aHand.Drop(logic.moveItems[1]);
        Assert.False(logic.moveItems[1].isComplete);
        foreach (MoveToRect item in logic.moveItems)
        {
            I10aHand.Drop(item);
            Assert.True(item.isComplete);
        }
        Assert.True(logic.mutan.activeSelf && logic.tieqiao.activeSelf);
        EngineLoop.Run(2.5f);
        Assert.True(logic.step30p.activeSelf && logic.hui.activeSelf);
        Assert.Equal("选矿", logic.iconTipName.text);

        I10aHand.Drop(logic.step3Mag);
        Assert.Contains(ToolkitHost.Playing(), p => p.EndsWith(":吸铁石"));
        EngineLoop.Run(0.6f);
        Assert.True(logic.step31p.activeSelf);
        Click(logic.step3sub0, 3);
        Assert.Equal("1份", logic.step3num0.text);
        Assert.False(logic.step3next.interactable);
        Click(logic.step3add0);
        Assert.True(logic.step3next.interactable);
        Click(logic.step3add1);
        Assert.False(logic.step3next.interactable);
        Click(logic.step3add0, 12);
        Assert.Equal("10份", logic.step3num0.text);
        Assert.False(logic.step3next.interactable);
        Click(logic.step3sub0, 6);
        Assert.Equal(("4份", "2份"), (logic.step3num0.text, logic.step3num1.text));
        Assert.True(logic.step3next.interactable);
        Click(logic.step3next);
        I10aHand.Drop(logic.step32Move);
        Assert.True(logic.knowladge.activeSelf);
        Click(logic.knowladgeNext);
        Assert.Equal("熔炼", logic.iconTipName.text);
        Assert.True(logic.taoguanHighter.tween);

        float[] waits = { 1.6f, 0.6f, 2.1f, 0f, 0.4f, 1.1f, 1.1f, 1.7f, 2.4f, 1.6f, 2.1f };
        for (int i = 0; i < waits.Length; i++)
        {
            Assert.True(logic.step4padmoverects[i].gameObject.activeInHierarchy, "tool " + i);
            I10aHand.Drop(logic.step4padmoverects[i]);
            EngineLoop.Run(waits[i] + 0.1f);
            Assert.Equal(i == 4, logic.liuchuHighter.tween);
        }
        Assert.True(logic.gameEnd.activeSelf);
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }
}
