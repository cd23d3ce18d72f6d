/*
 * Rotates three ships through three display areas with the left and right buttons. It checks which
 * ship sits in each area, how the first display target slides back into place, and the order of
 * the open and shown events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipShowMgrTests : EngineTest
{
    [Fact]
    public void SteppingLeftAndRightMovesTheShipsRoundTheThreePlacesWithTheirEvents()
    {
        App.OpenGame("ShipShowMgr");
        ShipShowMgr mgr = Object.FindObjectOfType<ShipShowMgr>();
        var events = new List<string>();
        mgr.OpenChangerIndex.AddListener(() => events.Add("open " + mgr.index));
        for (int i = 0; i < 3; i++)
        {
            int ship = i;
            mgr.DisplayObj[i].DisplayEvnet.AddListener(() => events.Add("shown " + ship));
        }
        // Reads the character at position 5 of each area's last child name as a digit, giving the
        // ship number in that area.
        int[] Places() => mgr.DisplayArea.Select(area => area.GetChild(area.childCount - 1).name[5] - '0').ToArray();
        Assert.Equal(new[] { 0, 1, 2 }, Places());
        Assert.Equal(Vector3.zero, mgr.DisplayObj[0].DisplayTarget.localPosition);

        // One right press shifts every ship one area. The first display target starts 10 units
        // left and is back at zero after 0.55 s.
        Visitor.Press(Visitor.Ui, "RightBut", 0);
        Assert.Equal(new[] { 1, 2, 0 }, Places());
        Assert.Equal(new Vector3(-10, 0, 0), mgr.DisplayObj[0].DisplayTarget.localPosition);
        EngineLoop.Run(0.55f);
        Assert.Equal(Vector3.zero, mgr.DisplayObj[0].DisplayTarget.localPosition);
        Visitor.Press(Visitor.Ui, "RightBut");
        Assert.Equal(new[] { 2, 0, 1 }, Places());
        Visitor.Press(Visitor.Ui, "LeftBut");
        Visitor.Press(Visitor.Ui, "LeftBut");
        Assert.Equal(new[] { 0, 1, 2 }, Places());
        // Each press fires open with the new index and then shown for one ship. For example, the
        // first right press gives "open 1" then "shown 2".
        Assert.Equal(new[] { "open 1", "shown 2", "open 2", "shown 0", "open 0", "shown 2", "open 2", "shown 1" }, events);
    }
}
