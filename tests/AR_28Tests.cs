/*
 * Tap clicks a child of the Earth object by moving the mouse over it and pressing for one step.
 * Pinch feeds two fingers that start 200 apart and then move, and Page tells whether a given info
 * page shows with its panel slid up. The test checks that a tap before the pop closes does
 * nothing, then opens the house topic with its depth bar and comparison, and the quake topic with
 * its shake and zoom. Next opens the spread, where a pinch in shows a hint and a pinch out opens
 * the earth. The four points then turn the camera, and after the last one the end page opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_28Tests : EngineTest
{
    /// A click over an object of the earth: the engine sends OnMouseDown to the collider hit.
    private static void Tap(string path)
    {
        // The click lands on the screen point of the named child, so only a collider under it can
        // receive the press.
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find("Earth").transform.Find(path).position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.02f);
    }

    /// Two fingers, one on each half of the screen, put down and moved to x0 and x1.
    private static void Pinch(float x0, float x1)
    {
        Input.touches.Add(new Touch { position = new Vector2(860, 540), phase = TouchPhase.Began });
        // The second finger needs fingerId 1 so the two touches stay apart; they start at x 860
        // and 1060, 200 apart.
        Input.touches.Add(new Touch { fingerId = 1, position = new Vector2(1060, 540), phase = TouchPhase.Began });
        EngineLoop.Step(0.02f);
        Input.touches[0] = new Touch { position = new Vector2(x0, 540), phase = TouchPhase.Moved };
        Input.touches[1] = new Touch { fingerId = 1, position = new Vector2(x1, 540), phase = TouchPhase.Moved };
        EngineLoop.Step(0.02f);
        // Clearing the touches after the move means later steps see no fingers.
        Input.touches.Clear();
    }

    private static bool Page(int index)
    {
        Transform panel = Ui.Find("Pop1/Panel");
        // A page counts only while its child is active and the panel is moved above y = 0.
        return panel.GetChild(index).gameObject.activeSelf && ((RectTransform)panel).anchoredPosition.y > 0;
    }

    [Fact]
    public void BothTopicsFromTheirHotspotsThenTheSpreadOpensTheEarthWhosePointsLeadToTheEnd()
    {
        App.Open(28);
        Transform earth = GameObject.Find("Earth").transform, quake = earth.Find("DiZhen");
        Assert.Equal(new Vector3(1.15f, 1.15f, 1), Ui.Find("Pop/Bg").localScale);
        Tap("FangZi");
        // Before the pop exits, tapping the house opens nothing.
        Assert.False(Shown("Radius"));
        Click("Pop/Bg/Exit");
        EngineLoop.Run(0.5f);
        Assert.True(earth.GetComponent<ZENRARO_RotateModel>().enabled);

        Tap("FangZi");
        Assert.True(Shown("Radius/Depth") && Shown("Controller/Back"));
        Assert.False(Shown("Controller/Zoom") || quake.gameObject.activeSelf || Shown("Radius/Depth/Compare"));
        // 1.6 s fills the depth bar and shows page 1.
        EngineLoop.Run(1.6f);
        Assert.Equal(1f, Get<Image>("Radius/Depth/Bar").fillAmount);
        Assert.True(Page(1));
        Click("Radius/Depth/Compare");
        EngineLoop.Run(0.9f);
        Assert.True(Shown("Radius/_12") && Shown("Radius/Title"));
        Click("Controller/Back");
        EngineLoop.Run(0.5f);
        Assert.False(Shown("Radius") || Shown("Controller/Next"));
        // Back turns the earth to y = 290 and puts the zoom button over ZoomPoint on screen.
        Assert.Equal(290f, earth.eulerAngles.y, 1);
        Near(Camera.main.WorldToScreenPoint(earth.Find("ZoomPoint").position), Ui.Find("Controller/Zoom").position);

        Vector3 rest = quake.localPosition;
        Tap("DiZhen");
        Assert.False(earth.Find("FangZi").gameObject.activeSelf);
        EngineLoop.Run(1f);
        // The quake marker shakes away from its rest position for a while, and is back exactly 3 s
        // later.
        Assert.NotEqual(rest, quake.localPosition);
        Assert.True(Page(0));
        // The quake topic narrows the view to 58; after Next it is back at 60.
        Assert.Equal(58f, Camera.main.fieldOfView);
        EngineLoop.Run(3f);
        Assert.Equal(rest, quake.localPosition);
        Click("Controller/Back");
        Assert.True(Shown("Controller/Next"));

        Click("Controller/Next");
        EngineLoop.Run(0.5f);
        Assert.False(Shown("Controller/Zoom") || Shown("Controller/Next"));
        Assert.Equal(60f, Camera.main.fieldOfView);
        // Fingers moved to 920 and 1000 end 80 apart, closer than 200, which shows the Drag hint;
        // 700 and 1220 end 520 apart, which hides it and the outer layer.
        Pinch(920, 1000);
        Assert.True(Shown("Drag"));
        Pinch(700, 1220);
        Assert.False(Shown("Drag") || earth.Find("OutLayer").gameObject.activeSelf);
        EngineLoop.Run(4.5f);
        Assert.Equal(1f, Get<Image>("EarthPoint/Dots/0").fillAmount);
        Assert.False(Shown("EarthPoint/Buttons"));
        EngineLoop.Run(4.1f);
        // The first dot fills within 4.5 s, but the point buttons show only after 4.1 s more.
        Assert.True(Shown("EarthPoint/Buttons"));

        foreach (int point in new[] { 0, 0, 1, 2, 3 })
        {
            Click("EarthPoint/Buttons/" + point);
            EngineLoop.Run(0.7f);
            Assert.Equal(2f * point, Camera.main.transform.eulerAngles.y, 1);
            Assert.True(Page(point + 2) && Shown("EarthPoint/Markers/" + point));
            Assert.Equal(1f, Get<Image>("EarthPoint/Markers/" + point + "/Label").fillAmount);
            Near(Camera.main.WorldToScreenPoint(earth.Find("Points2/" + point).position), Ui.Find("EarthPoint/Buttons/" + point).position);
            EngineLoop.Run(2.8f);
            // The end page reaches full scale only after point 3.
            Assert.Equal(point == 3, Object.FindObjectOfType<Game_End>().transform.localScale == Vector3.one);
        }
    }
}
