using System;
using System.Linq;
using Supyrb;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the boot scene and the rest of the host's part, runs the loop, and plays the
/// launcher, which answers the app's "OnInit" with "OpenAr" and the key from the command line.
/// A game's scene name in place of the key boots the same way, then opens that game as the app
/// does: a numbered game through ChooseGameSignal, another through SceneMgr.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- <key>|<game scene>");
            return 1;
        }
        EngineLoop.Reset();
        Host.Start(args[0]);
        EngineLoop.Run(10f);
        if (Host.Scenes.ContainsKey("AR_" + GameMain.CurrentArID))
        {
            Host.ShowPicture(GameMain.CurrentArID);
            EngineLoop.Run(5f);
        }
        else if (Host.Scenes.ContainsKey(args[0]) && args[0].StartsWith("Game_"))
        {
            Signals.Get<ChooseGameSignal>().Dispatch(int.Parse(args[0].Substring("Game_".Length)));
            EngineLoop.Run(5f);
        }
        else if (Host.Scenes.ContainsKey(args[0]))
        {
            SceneMgr.Instance.LoadAddressableScene(args[0], LoadSceneMode.Single);
            EngineLoop.Run(5f);
        }

        GameObject multiTarget = GameObject.Find("GameMain/ArMode(Clone)/MultiTarget");
        var tracking = multiTarget == null ? new string[0] : multiTarget.GetComponentsInChildren<Transform>()
            .Where(t => t.parent == multiTarget.transform && t.name.StartsWith("group_")).Select(t => t.name).ToArray();
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", exhibit " + GameMain.CurrentArID
            + ", tracking: " + (tracking.Length > 0 ? string.Join(" ", tracking) : "off"));
        return 0;
    }
}
