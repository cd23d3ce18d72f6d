using System.Linq;
using UnityEngine;
using Xunit;
using static Visitor;

public class TiangongSpaceStationMgrTests : EngineTest
{
    [Fact]
    public void TheCraftFliesTheCountdownWithBoostsAndACrashRestartThenTheTheoryAndVictory()
    {
        App.OpenGame("TiangongSpaceStationMgr");
        TiangongSpaceStationMgr mgr = TiangongSpaceStationMgr.instance;
        Transform ui = mgr.transform;
        TianGongHaoMgr craft = TianGongHaoMgr.Instance;
        Transform satellite = craft.Satellite;
        Click(ui, "page_1_InteractExit");
        Assert.False(Shown(ui, "page_1_Interact"));
        Click(ui, "page_2_OpenGame");
        Assert.False(Shown(ui, "page_2_OpenGame"));
        Assert.True(Shown(ui, "page_2_Game") && craft.TianGongHao_Anim.GetBool("Open"));
        Assert.Equal("00:30", mgr.CountDown.text);

        EngineLoop.Run(1f);
        Assert.Equal("00:29", mgr.CountDown.text);
        Assert.Equal(-0.5f, satellite.localPosition.y, 1);
        Assert.Equal(5f, satellite.localEulerAngles.z, 0);
        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Step(0.02f);
        Input.SetKey(KeyCode.Space, false);
        float y = craft.SatelliteY;
        Assert.True(Shown(craft.transform, "TianGongHao_Penhuo"));
        EngineLoop.Run(0.55f);
        Assert.InRange(satellite.localPosition.y, y - 0.05f, y);
        Assert.Equal(340f, satellite.localEulerAngles.z, 0);
        Assert.False(Shown(craft.transform, "TianGongHao_Penhuo"));

        mgr.LaunchBoosterPack();
        mgr.LaunchBoosterPack();
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 4).Where(i => mgr.BoosterPacks[i].gameObject.activeSelf));
        Assert.True(mgr.BoosterPack.gameObject.activeSelf);
        EngineLoop.Run(1.05f);
        Assert.False(mgr.BoosterPack.gameObject.activeSelf);
        Assert.True(Shown(craft.transform, "TianGongHao_Penhuo"));
        Assert.Contains("JiaSuAudio", Visitor.Playing());
        EngineLoop.Run(1f);

        craft.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Danger").GetComponent<Collider>());
        Assert.True(Shown(ui, "Caution"));
        craft.gameObject.SendMessage("OnTriggerExit", GameObject.Find("Danger").GetComponent<Collider>());
        Assert.False(Shown(ui, "Caution"));
        craft.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Meteorite").GetComponent<Collider>());
        Assert.True(Shown(ui, "GameFail"));
        Assert.Equal(Vector3.zero, satellite.localPosition);
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 4).Where(i => mgr.BoosterPacks[i].gameObject.activeSelf));
        string left = mgr.CountDown.text;
        EngineLoop.Run(2f);
        Assert.Equal(left, mgr.CountDown.text);
        Assert.Equal(Vector3.zero, satellite.localPosition);

        Click(ui, "GameFail_But");
        Assert.False(Shown(ui, "GameFail"));
        Assert.Equal("00:30", mgr.CountDown.text);
        EngineLoop.Run(30.5f);
        Assert.Equal("00:00", mgr.CountDown.text);
        Assert.True(satellite.localPosition.y < -10f);
        Assert.False(Shown(ui, "page_Theory"));
        EngineLoop.Run(1.2f);
        Assert.False(Shown(ui, "page_2_Game"));
        Assert.True(Shown(ui, "page_Theory"));
        Click(ui, "page_Theory_But");
        Assert.False(Shown(ui, "page_Theory"));
        Assert.True(Shown(ui, "GameVictory"));
    }
}
