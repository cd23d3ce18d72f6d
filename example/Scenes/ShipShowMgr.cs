using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Ship show: three display places (left, middle, right) and three ships stepped through them in
/// a loop, the middle one first, by the canvas's two step buttons.
/// </summary>
public static class ShipShowMgrScene
{
    public static void Build()
    {
        ShipShowMgr mgr = SceneKit.Node(null, "ShipShow", typeof(ShipShowMgr)).GetComponent<ShipShowMgr>();
        mgr.DisplayArea = Enumerable.Range(0, 3).Select(i => SceneKit.Node(mgr.transform, "DisplayArea_" + i).transform).ToArray();
        for (int i = 0; i < 3; i++)
        {
            mgr.DisplayArea[i].localPosition = new Vector3(5 * i - 5, 0, 0);
        }
        Transform ships = SceneKit.Node(mgr.transform, "Ships").transform;
        mgr.DisplayObj = Enumerable.Range(0, 3).Select(i => new DisplayObjData
        {
            DisplayTarget = SceneKit.Node(ships, "Ship_" + i).transform,
            DisplayEvnet = new UnityEvent(),
        }).ToArray();
        mgr.OpenChangerIndex = new UnityEvent();
        mgr.InitEvnet = new UnityEvent();
        mgr.isLoop = true;
        mgr.defaultIndex = 1;
        RectTransform canvas = Host.Canvas("Canvas");
        SceneKit.Button(canvas, "LeftBut").onClick.AddListener(() => mgr.ChangerDisPlay(-1));
        SceneKit.Button(canvas, "RightBut").onClick.AddListener(() => mgr.ChangerDisPlay(1));
    }
}
