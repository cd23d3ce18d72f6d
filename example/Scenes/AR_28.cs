using UnityEngine;
using UnityEngine.UI;
using static Issue9Kit;

/// <summary>
/// AR_28 earth: the camera, the turning earth (animated model, outer layer, halves, zoom anchor,
/// drilling and earthquake hotspots, point anchors), the intro pop, the info panel, the depth
/// compare pages, the zoom UI, back and next, the open gesture and the earth point markers.
/// </summary>
public static class AR_28Scene
{
    public static void Build()
    {
        Camera camera = Cam();
        Transform earth = Thing(null, "Earth", new Vector3(0, 0, 10));
        earth.gameObject.AddComponent<ZENRARO_RotateModel>();
        Thing(earth, "Model", Vector3.zero).gameObject.AddComponent<Animator>();
        GameObject outLayer = Thing(earth, "OutLayer", Vector3.zero).gameObject;
        Transform points = Thing(earth, "Points", Vector3.zero), points2 = Thing(earth, "Points2", Vector3.zero);
        for (int i = 0; i < 4; i++)
        {
            Thing(points, i.ToString(), new Vector3(i - 1.5f, 1, -1));
            Thing(points2, i.ToString(), new Vector3(i - 1.5f, -1, -1));
        }
        AR_28_ZuanJing drill = Thing(earth, "FangZi", new Vector3(-2, 0, -1)).gameObject.AddComponent<AR_28_ZuanJing>();
        AR_28_DiZhen quake = Thing(earth, "DiZhen", new Vector3(2, 0, -1)).gameObject.AddComponent<AR_28_DiZhen>();
        drill.gameObject.AddComponent<BoxCollider>();
        quake.gameObject.AddComponent<BoxCollider>();

        RectTransform canvas = Host.Canvas("Canvas");
        AR_28_Controller contro = Host.Ui<AR_28_Controller>(canvas, "Controller");
        contro.ap1 = Audio(contro.transform, "ap1");
        contro._camera = camera;
        contro.back = Host.Ui<Button>(contro.transform, "Back");
        contro.next = Host.Ui<Button>(contro.transform, "Next");
        contro.zoom = Rect(contro.transform, "Zoom").gameObject;
        contro.hotPoint = Thing(earth, "ZoomPoint", new Vector3(0, 0, -2));
        contro.fangzi = drill.gameObject;
        contro.dizhen = quake.gameObject;
        contro.earthLeft = Thing(earth, "Left", Vector3.zero).gameObject;
        contro.earthRight = Thing(earth, "Right", Vector3.zero).gameObject;
        AR_28_CenterDrag drag = Host.Ui<AR_28_CenterDrag>(canvas, "Drag");
        drag.outLayer = outLayer;
        contro.drag = drag.gameObject;

        AR_28_Radius radius = Host.Ui<AR_28_Radius>(canvas, "Radius");
        radius.gameObject.SetActive(false);
        contro.radius = radius.gameObject;
        RectTransform depth = Rect(radius.transform, "Depth");
        Pad(depth, 1);
        Host.Ui<Image>(depth, "Bar");
        Pad(depth, 4);
        Host.Ui<Button>(depth, "Compare");
        Set(radius, "pages", new[] { depth.gameObject, Rect(radius.transform, "Compared").gameObject });
        radius._12 = Rect(radius.transform, "_12").gameObject;
        radius.title = Rect(radius.transform, "Title").gameObject;

        AR_28_Pop1 info = Host.Ui<AR_28_Pop1>(canvas, "Pop1");
        RectTransform panel = Rect(info.transform, "Panel");
        panel.sizeDelta = new Vector2(1000, 400);
        Pad(panel, 6);

        AR_28_EarthPoint mark = Host.Ui<AR_28_EarthPoint>(canvas, "EarthPoint");
        mark.pointsParent = points;
        mark.pointsParent2 = points2;
        mark.cam = camera.transform;
        RectTransform dots = Rect(mark.transform, "Dots"), buttons = Rect(mark.transform, "Buttons"), markers = Rect(mark.transform, "Markers");
        for (int i = 0; i < 4; i++)
        {
            Host.Ui<Image>(dots, i.ToString());
            Host.Ui<Button>(buttons, i.ToString());
            RectTransform marker = Rect(markers, i.ToString());
            Host.Ui<Image>(marker, "Line");
            Host.Ui<Image>(marker, "Label");
        }

        AR_28_Pop pop = Host.Ui<Image>(canvas, "Pop").gameObject.AddComponent<AR_28_Pop>();
        pop.pops = new Transform[] { Rect(Rect(pop.transform, "Bg"), "Intro") };
        Set(pop, "exit", Host.Ui<Button>(pop.transform.GetChild(0), "Exit"));
        End(canvas);
    }
}
