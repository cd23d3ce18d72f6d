/*
 * Tests the magnet exhibit opened by App.Open(7): connect, turn the model with a simulated touch,
 * disconnect, reconnect, then open both pole panels to reach the end screen. Opacity reads
 * _Opacity on the first field line's first material, and Tip reads the scale of a hint under
 * AR_7_Pop1, which is 1.1 while that hint is current. Each step's checks depend on the waits
 * before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;

public class AR_7Tests : EngineTest
{
    private static float Opacity(AR_7_Controller field)
    {
        return field.ciGanXian[0].GetChild(0).GetComponent<MeshRenderer>().materials[0].GetFloat("_Opacity");
    }

    private static Vector3 Tip(int i)
    {
        return AR_7_Pop1.Instance.transform.GetChild(i).localScale;
    }

    [Fact]
    public void ConnectTurnDisconnectAndReverseFromBothPolesToTheEndScreen()
    {
        App.Open(7);
        AR_7_Controller field = AR_7_Controller.Instance;
        ZENRARO_RotateModel turn = ZENRARO_RotateModel.Instance;
        AR_7_Pop2 pop2 = AR_7_Pop2.Instance;
        Assert.Equal(Vector3.one, field.pop.localScale);
        Assert.Equal(0f, Opacity(field));
        Assert.False(turn.enabled);
        // Closing the intro makes hint 0 current after 0.8 s, while the field lines are still at
        // zero opacity and turning is off.
        field.pop.GetChild(0).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(0.8f);
        Assert.Equal(Vector3.one * 1.1f, Tip(0));

        // Connecting fades the field lines to 1 within about 1.1 s and enables turning. It places
        // nanbei[1] and point1 at the screen projections of pole children 1 and 0.
        field.lianjie.onClick.Invoke();
        EngineLoop.Run(1.1f);
        Assert.Equal(1f, Opacity(field));
        Assert.True(field._360.activeSelf && turn.enabled && field.nanbei[1].gameObject.activeSelf);
        Assert.Equal(Vector3.one * 1.1f, Tip(1));
        Assert.Equal(Camera.main.WorldToScreenPoint(field.nanbeiji.GetChild(1).position), field.nanbei[1].position);
        Assert.Equal(Camera.main.WorldToScreenPoint(field.nanbeiji.GetChild(0).position), field.point1.transform.position);
        Assert.Equal(Vector3.one, field.point1.transform.localScale);

        // A Mouse X of 1 and a 20-pixel moved touch are fed for one 0.02 s step. The y angle ends
        // at 358 to three decimals, a 2 degree turn the negative way. The touch is cleared so
        // later steps see none.
        Input.SetAxis("Mouse X", 1f);
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20, 0) });
        EngineLoop.Step(0.02f);
        Input.touches.Clear();
        Assert.Equal(358f, turn.transform.eulerAngles.y, 3);
        EngineLoop.Run(0.4f);
        Assert.True(pop2.texts[0].activeSelf && pop2.continueBtn.gameObject.activeSelf);

        // Continue turns rotation off and shows the disconnect button with hint 2.
        pop2.continueBtn.onClick.Invoke();
        EngineLoop.Run(0.4f);
        Assert.False(turn.enabled);
        Assert.True(field.duankai.gameObject.activeSelf);
        Assert.Equal(Vector3.one * 1.1f, Tip(2));
        // Disconnecting fades the lines to 0 within 1.6 s, swaps earth1 for earth2 and shows text
        // 1.
        field.duankai.onClick.Invoke();
        EngineLoop.Run(1.6f);
        Assert.Equal(0f, Opacity(field));
        Assert.True(field.earth2.activeSelf && !field.earth1.activeSelf && pop2.texts[1].activeSelf);
        pop2.continueBtn.onClick.Invoke();
        // A quick second tap reaches the button only while it is still shown.
        EngineLoop.Step(0.02f);
        if (pop2.continueBtn.gameObject.activeInHierarchy)
        {
            pop2.continueBtn.onClick.Invoke();
        }
        EngineLoop.Run(1.1f);
        // After continue and 1.1 s, earth1 and text 2 are back and the lines are at opacity 1.
        Assert.True(field.earth1.activeSelf && pop2.texts[2].activeSelf);
        Assert.Equal(1f, Opacity(field));
        pop2.continueBtn.onClick.Invoke();
        EngineLoop.Step(0.02f);
        Assert.True(field.point1.gameObject.activeSelf && field.point2.gameObject.activeSelf);

        // point1 uses Pop3 child 1 and point2 uses child 0. A tap flips the field line's y scale
        // negative and locks close until the panel has slid to x 200 or -200 about 2.1 s later.
        // Closing restores the positive scale, and complete appears only after both panels.
        foreach (Button point in new[] { field.point1, field.point2 })
        {
            Assert.False(field.complete.gameObject.activeSelf);
            var panel = (RectTransform)AR_7_Pop3.Instance.transform.GetChild(point == field.point1 ? 1 : 0);
            Button close = panel.GetChild(1).GetComponent<Button>();
            point.onClick.Invoke();
            Assert.True(field.ciGanXian[0].localScale.y < 0);
            Assert.False(close.interactable);
            EngineLoop.Run(2.1f);
            Assert.Equal(point == field.point1 ? 200f : -200f, panel.anchoredPosition3D.x);
            Assert.True(field.Tips2.activeSelf && close.interactable);
            close.onClick.Invoke();
            EngineLoop.Run(0.4f);
            Assert.True(field.ciGanXian[0].localScale.y > 0 && field.earth1.activeSelf && field.Tips1.activeSelf);
            Assert.True(field.point1.gameObject.activeSelf);
        }
        Assert.True(field.complete.gameObject.activeSelf);
        field.complete.onClick.Invoke();
        EngineLoop.Run(0.7f);
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
    }
}
