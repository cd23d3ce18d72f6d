/*
 * Builds the earth scene. The 3D earth comes first, with its point anchors, drill and quake
 * hotspots and two halves; the UI objects then take references into it. The controller holds the
 * camera, the back and next buttons, the zoom anchor, both hotspots and both halves. The drag
 * holds the outer layer, the radius panel holds its two pages, and the marker object holds both
 * anchor sets and the camera transform. The radius panel starts inactive, and the intro pop is
 * built last, just before End.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_28 earth: the camera, the turning earth (animated model, outer layer, halves, zoom anchor,
/// drilling and earthquake hotspots, point anchors), the intro pop, the info panel, the depth
/// compare pages, the zoom UI, back and next, the open gesture and the earth point markers.
/// </summary>
public static class AR_28Scene
{
    public static void Build()
    {
        Camera camera = MainCamera();
        Transform earth = Node(null, "Earth", new Vector3(0, 0, 10));
        earth.gameObject.AddComponent<ZENRARO_RotateModel>();
        Node(earth, "Model", Vector3.zero).gameObject.AddComponent<Animator>();
        GameObject outLayer = Node(earth, "OutLayer", Vector3.zero).gameObject;
        Transform points = Node(earth, "Points", Vector3.zero), points2 = Node(earth, "Points2", Vector3.zero);
        // Two rows of four anchors, named 0 to 3. x is i - 1.5, so the anchors sit at -1.5, -0.5,
        // 0.5 and 1.5; Points is at y 1 and Points2 at y -1, both at z -1.
        for (int i = 0; i < 4; i++)
        {
            Node(points, i.ToString(), new Vector3(i - 1.5f, 1, -1));
            Node(points2, i.ToString(), new Vector3(i - 1.5f, -1, -1));
        }
        AR_28_ZuanJing drill = Node(earth, "FangZi", new Vector3(-2, 0, -1)).gameObject.AddComponent<AR_28_ZuanJing>();
        AR_28_DiZhen quake = Node(earth, "DiZhen", new Vector3(2, 0, -1)).gameObject.AddComponent<AR_28_DiZhen>();
        // Only the two hotspots get box colliders; no other earth part gets one here.
        drill.gameObject.AddComponent<BoxCollider>();
        quake.gameObject.AddComponent<BoxCollider>();

        RectTransform canvas = Host.Canvas("Canvas");
        AR_28_Controller contro = Host.Ui<AR_28_Controller>(canvas, "Controller");
        contro.ap1 = Player(contro.transform, "ap1");
        contro._camera = camera;
        contro.back = Host.Ui<Button>(contro.transform, "Back");
        contro.next = Host.Ui<Button>(contro.transform, "Next");
        contro.zoom = Child(contro.transform, "Zoom");
        // The zoom anchor sits at z -2 under the earth, so like the hotspots at z -1 it follows
        // the earth's transform.
        contro.hotPoint = Node(earth, "ZoomPoint", new Vector3(0, 0, -2));
        contro.fangzi = drill.gameObject;
        contro.dizhen = quake.gameObject;
        contro.earthLeft = Node(earth, "Left", Vector3.zero).gameObject;
        contro.earthRight = Node(earth, "Right", Vector3.zero).gameObject;
        AR_28_CenterDrag drag = Host.Ui<AR_28_CenterDrag>(canvas, "Drag");
        drag.outLayer = outLayer;
        contro.drag = drag.gameObject;

        AR_28_Radius radius = Host.Ui<AR_28_Radius>(canvas, "Radius");
        radius.gameObject.SetActive(false);
        contro.radius = radius.gameObject;
        RectTransform depth = Host.Ui<RectTransform>(radius.transform, "Depth");
        Pad(depth, 1);
        Host.Ui<Image>(depth, "Bar");
        Pad(depth, 4);
        Host.Ui<Button>(depth, "Compare");
        // pages is set through Set by name rather than by a field assignment. Its order is the
        // depth page first, then Compared.
        Set(radius, "pages", new[] { depth.gameObject, Child(radius.transform, "Compared") });
        radius._12 = Child(radius.transform, "_12");
        radius.title = Child(radius.transform, "Title");

        AR_28_Pop1 info = Host.Ui<AR_28_Pop1>(canvas, "Pop1");
        RectTransform panel = Host.Ui<RectTransform>(info.transform, "Panel");
        panel.sizeDelta = new Vector2(1000, 400);
        Pad(panel, 6);

        AR_28_EarthPoint mark = Host.Ui<AR_28_EarthPoint>(canvas, "EarthPoint");
        mark.pointsParent = points;
        mark.pointsParent2 = points2;
        mark.cam = camera.transform;
        RectTransform dots = Host.Ui<RectTransform>(mark.transform, "Dots"), buttons = Host.Ui<RectTransform>(mark.transform, "Buttons"), markers = Host.Ui<RectTransform>(mark.transform, "Markers");
        // Four dots, buttons and markers are named 0 to 3, the same names and count as each anchor
        // row.
        for (int i = 0; i < 4; i++)
        {
            Host.Ui<Image>(dots, i.ToString());
            Host.Ui<Button>(buttons, i.ToString());
            RectTransform marker = Host.Ui<RectTransform>(markers, i.ToString());
            Host.Ui<Image>(marker, "Line");
            Host.Ui<Image>(marker, "Label");
        }

        AR_28_Pop pop = Host.Ui<Image>(canvas, "Pop").gameObject.AddComponent<AR_28_Pop>();
        pop.pops = new Transform[] { Host.Ui<RectTransform>(Host.Ui<RectTransform>(pop.transform, "Bg"), "Intro") };
        Set(pop, "exit", Host.Ui<Button>(pop.transform.GetChild(0), "Exit"));
        End(canvas);
    }
}
