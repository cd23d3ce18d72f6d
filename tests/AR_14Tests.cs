/*
 * Checks exhibit 14's hurricane model and its level and card controls through clicks and mouse or
 * touch drags. Drag reports the model's yaw change from one short drag, Shown lists the visible
 * children of a parent, and Texts reads the level's captions. One fact climbs through the five
 * levels, jumps back to level 2 and pages through the cards to the end screen. The others check
 * the last level's button and that two fingers turn nothing.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_14Tests : EngineTest
{
    private AR_14_Contro c;

    /// Drags 10 px right on the model with the mouse: the engine sends OnMouseDown, OnMouseDrag
    /// and OnMouseUp to its collider.
    private static float Drag(RotPlane model)
    {
        float before = model.transform.eulerAngles.y;
        Input.mousePosition = Camera.main.WorldToScreenPoint(model.transform.position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Input.mousePosition += new Vector3(10, 0, 0);
        EngineLoop.Step(0.02f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.02f);
        // Yaw change wrapped into -180..180: from 350 to 335 gives (335 - 350 + 540) % 360 - 180 =
        // -15; adding 540 keeps the left side of % non-negative, since both angles lie in 0..360.
        return (model.transform.eulerAngles.y - before + 540f) % 360f - 180f;
    }

    private string[] Texts()
    {
        return c.texts.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();
    }

    private int[] Shown(Transform parent)
    {
        // Indices of the children of parent that are active themselves, in order; a parent with
        // none gives an empty array.
        return Enumerable.Range(0, parent.childCount).Where(i => parent.GetChild(i).gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void LevelsUpToFiveThenTheScienceCardsLeadToTheEndScreen()
    {
        App.Open(14);
        c = Object.FindObjectOfType<AR_14_Contro>();
        RotPlane model = Object.FindObjectOfType<RotPlane>();
        // Before the title is closed, a drag leaves the model unturned and only wind child 0
        // shows.
        Assert.Equal(0f, Drag(model));
        Assert.Equal(new[] { 0 }, Shown(c.wind));

        Click(c.pop_title.GetChild(0).GetChild(1));
        EngineLoop.Run(0.5f);
        Assert.Contains("风声", Visitor.Playing());
        // After the title closes, 10 px to the right turns the model 15 degrees in the negative
        // direction.
        Assert.Equal(-15f, Drag(model), 3);

        for (int level = 1; level <= 5; level++)
        {
            // Each next_level click raises the animator's level by one and shows only the matching
            // wind child. It also paints that level's button white and the one before it gray.
            Click(c.next_level);
            Assert.Equal(level, c.animator.GetInteger("level"));
            Assert.Equal(new[] { level }, Shown(c.wind));
            Assert.Equal(Color.white, c.buttons.GetChild(level).GetComponent<Image>().color);
            Assert.Equal(Color.gray, c.buttons.GetChild(level - 1).GetComponent<Image>().color);
        }
        Assert.Equal(new[] { "风速超过200mph", "超过322km/h", "出现几率小于0.01%" }, Texts());
        // 0.5 s after level 5, next_level is gone and btn shows in its place.
        EngineLoop.Run(0.5f);
        Assert.False(c.next_level.gameObject.activeSelf);
        Assert.True(c.btn.gameObject.activeSelf);

        // A level button jumps straight to its level, here from 5 back to 2, with its texts,
        // colour and wind.
        Click(c.buttons.GetChild(2));
        Assert.Equal(new[] { "风速在111-135mph", "约合178-217km/h", "出现几率中等偏低，10.7%" }, Texts());
        Assert.Equal(Color.white, c.buttons.GetChild(2).GetComponent<Image>().color);
        Assert.Equal(2, c.animator.GetInteger("level"));
        Assert.Equal(new[] { 2 }, Shown(c.wind));

        Click(c.btn);
        EngineLoop.Run(0.7f);
        AR_14_Pop2 cards = AR_14_Pop2.Instance;
        Assert.Equal(Vector3.one, cards.transform.localScale);
        // While the cards are open, a drag does not turn the model.
        Assert.Equal(0f, Drag(model));
        // The cards page with R and L. The first card hides L and exit, the last hides R and shows
        // exit, and both arrows show in between.
        Assert.Equal(new[] { 0 }, cards.childs.Select((card, i) => card.activeSelf ? i : -1).Where(i => i >= 0));
        Assert.False(cards.L.gameObject.activeSelf || cards.exit.gameObject.activeSelf);
        Click(cards.R);
        Assert.True(cards.childs[1].activeSelf && cards.L.gameObject.activeSelf && cards.R.gameObject.activeSelf);
        Click(cards.R);
        Click(cards.R);
        Assert.True(cards.childs[3].activeSelf && cards.exit.gameObject.activeSelf);
        Assert.False(cards.R.gameObject.activeSelf);
        Click(cards.L);
        Assert.True(cards.childs[2].activeSelf && cards.L.gameObject.activeSelf && cards.R.gameObject.activeSelf);
        Assert.False(cards.exit.gameObject.activeSelf);
        Click(cards.R);

        Click(cards.exit);
        EngineLoop.Run(0.5f);
        Assert.NotEqual(Vector3.one, Game_End.Instance.transform.localScale);
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
        Assert.Contains("游戏胜利", Visitor.Playing());
    }

    [Fact]
    public void TheLastLevelButtonRaisesTheHurricaneToItAndBringsTheCardButton()
    {
        App.Open(14);
        c = Object.FindObjectOfType<AR_14_Contro>();
        Click(c.pop_title.GetChild(0).GetChild(1));
        Click(c.buttons.GetChild(5));
        EngineLoop.Run(0.5f);
        Assert.Equal(5, c.animator.GetInteger("level"));
        Assert.Equal(new[] { 5 }, Shown(c.wind));
        Assert.False(c.next_level.gameObject.activeSelf);
        Assert.True(c.btn.gameObject.activeSelf);
    }

    [Fact]
    public void TwoFingersDoNotTurnTheModel()
    {
        App.Open(14);
        c = Object.FindObjectOfType<AR_14_Contro>();
        RotPlane model = Object.FindObjectOfType<RotPlane>();
        Click(c.pop_title.GetChild(0).GetChild(1));
        // Two touches, the first on the model, make the drag turn nothing.
        Input.touches.Add(new Touch { position = Camera.main.WorldToScreenPoint(model.transform.position) });
        Input.touches.Add(new Touch());
        Assert.Equal(0f, Drag(model));
        Input.touches.Clear();
        // One step after the touches clear, the same drag turns the model again.
        EngineLoop.Step(0.02f);
        Assert.Equal(-15f, Drag(model), 3);
    }
}
