/*
 * Tests the hose, glue and water exhibit opened by App.Open(6). Helpers press, drag and release
 * the mouse over world points projected through Camera.main, and the engine routes OnMouseDown,
 * OnMouseDrag and OnMouseUp to the collider under the pointer. The first test takes the step
 * buttons in order through both explanation pages to the end screen. The second checks that tools
 * stay hidden when their buttons are pressed early and that a misplaced hose snaps back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;

public class AR_6Tests : EngineTest
{
    private static Vector3 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// The mouse pressed over a point of the world: the engine sends OnMouseDown to the collider
    /// under the pointer.
    private static void Press(Vector3 world)
    {
        Input.mousePosition = Screen(world);
        Input.SetMouseButton(0, true);
        // The button stays down on return, so a matching Release is needed before OnMouseUp is
        // sent.
        EngineLoop.Step(0.02f);
    }

    /// The held mouse moved over a point of the world and held there a few frames: OnMouseDrag
    /// each frame, trigger contacts each physics step.
    private static void Drag(Vector3 world)
    {
        Input.mousePosition = Screen(world);
        EngineLoop.Run(0.1f);
    }

    /// The mouse let go: OnMouseUp to the object pressed.
    private static void Release()
    {
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.02f);
    }

    [Fact]
    public void WrapGlueAndWaterLeadThroughTheExplanationsToTheEndScreen()
    {
        App.Open(6);
        AR_6_Button steps = AR_6_Button.Instance;
        AR_6_Pop pop = AR_6_Pop.Instance;
        Transform[] hints = AR_6_Pop1.Instance.pops;
        Assert.True(pop.pops[0].activeSelf);
        Assert.Equal(Vector3.one, pop.transform.GetChild(0).localScale);
        // Closing the intro hides the popup after 0.5 s and starts the hint sound.
        pop.exitBtn.onClick.Invoke();
        EngineLoop.Run(0.5f);
        Assert.False(pop.gameObject.activeSelf);
        Assert.True(Visitor.Plays("提示"));

        // Buttons 0 and 1 fire in the same frame; 0.8 s later the tips and hint 1 are shown.
        steps.buttons[0].onClick.Invoke();
        steps.buttons[1].onClick.Invoke();
        EngineLoop.Run(0.8f);
        Transform hose = steps.model.GetChild(0).GetChild(0), bottle = steps.model.GetChild(0).GetChild(1);
        Assert.True(steps.tips.activeSelf);
        Assert.Equal(Vector3.one, hints[1].localScale);

        // Dropping the hose on the bottle plays the wrap sound on release. After 1.5 s the blend
        // weight is 0 and hint 2 shows; the second test shows that a drop elsewhere leaves the
        // weight at 100.
        Press(hose.position);
        Drag(bottle.position);
        Release();
        Assert.True(Visitor.Plays("绕软管"));
        EngineLoop.Run(1.5f);
        Assert.Equal(0f, hose.GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0));
        Assert.Equal(Vector3.one, hints[2].localScale);

        steps.buttons[2].onClick.Invoke();
        EngineLoop.Step(0.02f);
        Transform gun = steps.jiaoQiang, tip = gun.GetChild(0);
        Vector3 rest = gun.position;
        // While held, the gun follows the pointer to within 1e-4 of the world point. Released away
        // from any glue point, it returns exactly to its rest position.
        Press(gun.position);
        Drag(rest + Vector3.up);
        Assert.True(Vector3.Distance(rest + Vector3.up, gun.position) < 1e-4f);
        Release();
        Assert.Equal(rest, gun.position);
        // Each bottle child is a glue point. Adding the gun's offset from its tip to the glue
        // position lands the tip, not the gun's pivot, on the point. Release shows the glue mesh
        // and plays the gun sound.
        foreach (Transform glue in bottle)
        {
            Press(gun.position);
            Drag(glue.position + gun.position - tip.position);
            Release();
            Assert.True(glue.GetComponent<MeshRenderer>().enabled);
            Assert.True(Visitor.Plays("胶枪"));
            EngineLoop.Run(0.4f);
        }
        // After the last point plus 0.4 s, the gun and tips1 are hidden and hint 3 shows.
        EngineLoop.Run(0.4f);
        Assert.False(gun.gameObject.activeSelf);
        Assert.False(steps.tips1.activeSelf);
        Assert.Equal(Vector3.one, hints[3].localScale);

        steps.buttons[3].onClick.Invoke();
        EngineLoop.Run(1f);
        Assert.True(steps.shuiGang.gameObject.activeSelf);
        Assert.Equal(Vector3.one, hints[4].localScale);
        // Clicking RotateMouseDown's object hides it and enables the model Animator. After 3.1 s
        // the material's _subtract is 2 and hint 5 shows, and 5.5 s later the finger appears.
        Press(RotateMouseDown.Instance.transform.position);
        Release();
        Assert.False(RotateMouseDown.Instance.gameObject.activeSelf);
        Assert.True(steps.model.GetComponent<Animator>().enabled);
        EngineLoop.Run(3.1f);
        Assert.Equal(2f, steps.model.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().material.GetFloat("_subtract"));
        Assert.Equal(Vector3.one, hints[5].localScale);
        EngineLoop.Run(5.5f);
        Assert.True(pop.finger.gameObject.activeSelf);

        // Button 5 stays hidden until both explanation pages have been opened and closed, 0.4 s
        // each. Then button 4 shows hint 6 and button 5 opens the end screen.
        foreach (string page in new[] { "Explain1", "Explain2" })
        {
            Assert.False(steps.buttons[5].gameObject.activeSelf);
            GameObject.Find("Canvas/" + page).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(0.4f);
            pop.exitBtn.onClick.Invoke();
            EngineLoop.Run(0.4f);
        }
        Assert.True(steps.buttons[5].gameObject.activeSelf);
        steps.buttons[4].onClick.Invoke();
        EngineLoop.Run(0.4f);
        Assert.Equal(Vector3.one, hints[6].localScale);
        steps.buttons[5].onClick.Invoke();
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
    }

    [Fact]
    public void GunAndTankWaitForTheirStepAndAHoseDroppedAwaySnapsBack()
    {
        App.Open(6);
        AR_6_Button steps = AR_6_Button.Instance;
        steps.buttons[0].onClick.Invoke();
        steps.buttons[1].onClick.Invoke();
        EngineLoop.Run(0.8f);
        // Pressed before the hose is wrapped, buttons 2 and 3 leave the gun and tank hidden.
        steps.buttons[2].onClick.Invoke();
        steps.buttons[3].onClick.Invoke();
        EngineLoop.Run(1f);
        Assert.False(steps.jiaoQiang.gameObject.activeSelf);
        Assert.False(steps.shuiGang.gameObject.activeSelf);

        // A hose dropped one unit to the right returns to local (1.35, 1, 0) with blend weight
        // 100, and button 2 stays interactable.
        Transform hose = steps.model.GetChild(0).GetChild(0);
        Press(hose.position);
        Drag(hose.position + Vector3.right);
        Release();
        Assert.Equal(new Vector3(1.35f, 1, 0), hose.localPosition);
        Assert.Equal(100f, hose.GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0));
        Assert.True(steps.buttons[2].interactable);
    }
}
