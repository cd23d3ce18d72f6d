/*
 * Builds the rail-switching scene. Game_33_Contro gets two audio players and a world parent
 * holding the rail controllers of the demo and the five levels. It also gets six scene objects
 * holding the trains, plus a canvas with the title, pop-up, demo UI, level panels, countdown,
 * failure panel and level-pass tips. The helpers below build the repeated parts: Rail and Mesh
 * create and read back a controller's meshes, Train sets a train's path, and SquareTip and Light
 * build a switch and a light. Only the demo trains are also added to the controller's display
 * list; the others are only parented under their scene.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game33 rail switching: the rails of the demo and the five levels (child i for level i), the
/// trains of each level scene in the order the controller reads them, each level's switches and
/// light, the title, pop-up, demo tip banner and hand, countdown, failure panel, level-pass pop-up
/// and end screen. Trains run at one unit a second, so a leg's length is its time.
/// </summary>
public static class Game_33Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Game33Canvas");
        Game_33_Contro game = Host.Ui<Game_33_Contro>(canvas, "Game_33_Contro");
        game.audioPlay1 = SceneKit.Player(game.transform, "audioPlay1");
        game.audioPlay2 = SceneKit.Player(game.transform, "audioPlay2");

        // The rails live outside the canvas, under a plain GameObject at the scene root.
        game.guiDaoParent = new GameObject("GuiDao").transform;
        Display_RailCtr display = Rail<Display_RailCtr>(game.guiDaoParent, "g1", "g2");
        display.g1 = Mesh(display, 0);
        display.g2 = Mesh(display, 1);
        Level_1_RailCtr rail1 = Rail<Level_1_RailCtr>(game.guiDaoParent, "g1", "g2", "g4", "g8");
        (rail1.g1, rail1.g2, rail1.g4, rail1.g8) = (Mesh(rail1, 0), Mesh(rail1, 1), Mesh(rail1, 2), Mesh(rail1, 3));
        // For rail2 the order is g2, g7, g3, g10, so Mesh(rail2, 2) returns g3. The index is a
        // position, not part of a mesh name.
        Level_2_RailCtr rail2 = Rail<Level_2_RailCtr>(game.guiDaoParent, "g2", "g7", "g3", "g10");
        (rail2.g2, rail2.g7, rail2.g3, rail2.g10) = (Mesh(rail2, 0), Mesh(rail2, 1), Mesh(rail2, 2), Mesh(rail2, 3));
        Level_3_RailCtr rail3 = Rail<Level_3_RailCtr>(game.guiDaoParent, "g2", "g12", "g4", "g13");
        (rail3.g2, rail3.g12, rail3.g4, rail3.g13) = (Mesh(rail3, 0), Mesh(rail3, 1), Mesh(rail3, 2), Mesh(rail3, 3));
        Level_4_RailCtr rail4 = Rail<Level_4_RailCtr>(game.guiDaoParent, "g2", "g8", "g3", "g11");
        (rail4.g2, rail4.g8, rail4.g3, rail4.g11) = (Mesh(rail4, 0), Mesh(rail4, 1), Mesh(rail4, 2), Mesh(rail4, 3));
        Level_5_RailCtr rail5 = Rail<Level_5_RailCtr>(game.guiDaoParent, "g1", "g2", "g4", "g7", "g13", "g14");
        (rail5.g1, rail5.g2, rail5.g4, rail5.g7, rail5.g13, rail5.g14) = (Mesh(rail5, 0), Mesh(rail5, 1), Mesh(rail5, 2), Mesh(rail5, 3), Mesh(rail5, 4), Mesh(rail5, 5));

        // Index 0 holds the demo trains, and index n holds the trains of level n.
        game.levelScenes = Enumerable.Range(0, 6).Select(i => new GameObject("Level" + i + "Scene")).ToArray();
        Transform[] scenes = game.levelScenes.Select(s => s.transform).ToArray();
        // Demo legs 3 and 1 give the orange train end points at x = 3 and x = 4. The red train's
        // legs 8 and 1 give x = 8 and x = 9.
        game.display.Add(Train(scenes[0], "orange", false, 3, 1));
        game.display.Add(Train(scenes[0], "red", false, 8, 1));
        Train(scenes[1], "orange", false, 1, 3, 1);
        Train(scenes[1], "green", false, 1, 1, 1);
        // A train given no legs gets an empty end point array. The autoHide trains here have
        // either no leg or one leg.
        Train(scenes[1], "orange1", true);
        Train(scenes[2], "red", false, 1, 1);
        Train(scenes[2], "green", false, 2, 1, 1);
        Train(scenes[2], "red1", true, 1);
        Train(scenes[2], "red2", true, 1);
        Train(scenes[3], "red", false, 2, 1);
        Train(scenes[3], "green", false, 1, 1, 1);
        Train(scenes[3], "green1", true, 1);
        Train(scenes[3], "red1", true, 1);
        Train(scenes[3], "green2", true, 1);
        Train(scenes[4], "orange", false, 1, 1);
        Train(scenes[4], "red", false, 2, 1, 1);
        Train(scenes[4], "orange1", true, 1);
        Train(scenes[5], "red", false, 1, 1, 1);
        Train(scenes[5], "green", false, 2, 1, 1, 1);
        Train(scenes[5], "orange", false, 1, 1, 1);
        Train(scenes[5], "orange1", true, 1);

        game.title = Host.Ui<RectTransform>(canvas, "title");
        Host.Ui<Button>(game.title, "start");
        Game_33_PopTitle pop = Host.Ui<Game_33_PopTitle>(canvas, "PopTitle");
        pop.gameObject.AddComponent<Image>();
        pop.exit = Host.Ui<Button>(pop.transform, "exit");

        Transform demo = Host.Ui<RectTransform>(canvas, "DisplayUI");
        game.displayTip = Host.Ui<RectTransform>(demo, "displayTip");
        Host.Ui<TextMeshProUGUI>(game.displayTip, "text");
        for (int i = 1; i <= 3; i++)
        {
            SceneKit.Child(game.displayTip, "icon" + i, false);
        }
        game.displayLight = Light(demo, "displayLight");
        game.displaySquareTip = SquareTip(demo, "displaySquareTip");
        game.hand = SceneKit.Child(demo, "hand", false).transform;

        // Level 1 gets no light; levels 2 to 5 get one each. Level 5 also gets a third switch.
        game.level1 = Level(canvas, 1);
        game.level_1_SquareTip = new[] { SquareTip(game.level1, "point1"), SquareTip(game.level1, "point2") };
        game.level2 = Level(canvas, 2);
        game.level_2_SquareTip = new[] { SquareTip(game.level2, "point1"), SquareTip(game.level2, "point2") };
        game.level_2_Light = Light(game.level2, "light");
        game.level3 = Level(canvas, 3);
        game.level_3_SquareTip = new[] { SquareTip(game.level3, "point1"), SquareTip(game.level3, "point2") };
        game.level_3_Light = Light(game.level3, "light");
        game.level4 = Level(canvas, 4);
        game.level_4_SquareTip = new[] { SquareTip(game.level4, "point1"), SquareTip(game.level4, "point2") };
        game.level_4_Light = Light(game.level4, "light");
        game.level5 = Level(canvas, 5);
        game.level_5_SquareTip = new[] { SquareTip(game.level5, "point1"), SquareTip(game.level5, "point2"), SquareTip(game.level5, "point3") };
        game.level_5_Light = Light(game.level5, "light");

        // The countdown starts hidden. Its digits object holds four children named 0 to 3.
        game.time = Host.Ui<Image>(canvas, "time").transform;
        game.time.gameObject.SetActive(false);
        Transform digits = Host.Ui<RectTransform>(game.time, "digits");
        for (int i = 0; i < 4; i++)
        {
            SceneKit.Child(digits, i.ToString(), false);
        }
        game.gameFeild = Host.Ui<Image>(canvas, "gameFeild").transform;
        Transform failed = Host.Ui<RectTransform>(game.gameFeild, "pop");
        Host.Ui<Button>(failed, "retry");
        Host.Ui<Button>(failed, "reset");
        // The failure panel also starts hidden. Its retry and reset buttons get no listeners here.
        game.gameFeild.gameObject.SetActive(false);

        Game_33_LevelTipCtr tip = Host.Ui<Game_33_LevelTipCtr>(canvas, "LevelTip");
        tip.gameObject.AddComponent<RawImage>();
        tip.audioPlay2 = SceneKit.Player(canvas, "tipAudio");
        // There are five pass pop-ups, pass1 to pass5, one per level, each with its own next
        // button.
        for (int i = 1; i <= 5; i++)
        {
            Host.Ui<Button>(Host.Ui<RectTransform>(tip.transform, "pass" + i), "next");
        }
        SceneKit.End(canvas);
    }

    /// <summary>
    /// The rail controller of one level, with one rail mesh per name.
    /// </summary>
    private static T Rail<T>(Transform parent, params string[] meshes) where T : Component
    {
        // The object is named after the type, such as Level_2_RailCtr. Each name becomes a child
        // with a MeshRenderer, added in order so that child k holds the k-th name. SetParent with
        // false keeps the new object's default local position, zero, under the parent.
        T rail = new GameObject(typeof(T).Name).AddComponent<T>();
        rail.transform.SetParent(parent, false);
        foreach (string mesh in meshes)
        {
            new GameObject(mesh).AddComponent<MeshRenderer>().transform.SetParent(rail.transform, false);
        }
        return rail;
    }

    /// <summary>
    /// Reads back child index of a rail built by Rail. An index at or past the number of names
    /// makes GetChild throw.
    /// </summary>
    private static MeshRenderer Mesh(Component rail, int index)
    {
        return rail.transform.GetChild(index).GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// A train with its animator, running along the x axis leg after leg.
    /// </summary>
    private static Game_33_TweenTrain Train(Transform scene, string name, bool autoHide, params float[] legs)
    {
        Game_33_TweenTrain train = new GameObject(name).AddComponent<Game_33_TweenTrain>();
        train.gameObject.AddComponent<Animator>();
        train.transform.SetParent(scene, false);
        train.speed = 1;
        train.autoHide = autoHide;
        float x = 0;
        // Select updates the captured x as it runs, so each end point is the running sum of the
        // legs: legs 1, 3, 1 give x = 1, 4, 5. ToArray runs this once; enumerating again would
        // keep adding to x.
        train.endPos = legs.Select(leg => new Vector3(x += leg, 0, 0)).ToArray();
        return train;
    }

    private static Transform Level(Transform canvas, int level)
    {
        // Level n's panel is the canvas child named "level" plus n, for example level3.
        return SceneKit.Child(canvas, "level" + level, false).transform;
    }

    /// <summary>
    /// A switch: a button with its two tips.
    /// </summary>
    private static Game_33_SquareTip SquareTip(Transform parent, string name)
    {
        // The Button goes on the switch object itself, alongside Game_33_SquareTip.
        Game_33_SquareTip tip = Host.Ui<Game_33_SquareTip>(parent, name);
        tip.gameObject.AddComponent<Button>();
        SceneKit.Child(tip.transform, "tip1");
        SceneKit.Child(tip.transform, "tip2", false);
        return tip;
    }

    /// <summary>
    /// A light: red, green, and the button that flips them.
    /// </summary>
    private static Game_33_LightBtn Light(Transform parent, string name)
    {
        // The flip button is a child of the light, unlike a switch, whose Button sits on the
        // switch itself.
        Game_33_LightBtn light = Host.Ui<Game_33_LightBtn>(parent, name);
        SceneKit.Child(light.transform, "red");
        SceneKit.Child(light.transform, "green");
        Host.Ui<Button>(light.transform, "button");
        return light;
    }
}
