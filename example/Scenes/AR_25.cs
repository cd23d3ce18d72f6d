/*
 * Builds the train scene around one Logic_AR_25 object, whose fields receive nearly every part
 * made here. The canvas holds the intro pop, two backgrounds, the model turner and four step
 * groups; the later steps and most of their parts are made with a false flag, while the pop and
 * Bg0 are not. In step 4, the two cargo pieces and the two car receivers are linked through one
 * shared cars array. The two PlayableDirectors are given fixed durations of 2 and 8 seconds.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_25 train: intro pop, start spot, the entry timeline, five hotspots and the figure, the
/// turnable model, and step 4's swipe scene, cargo, go pad and the train's timeline.
/// </summary>
public static class AR_25Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AR_25Canvas");
        Logic_AR_25 ar = new GameObject("Logic_AR_25").AddComponent<Logic_AR_25>();
        ar.mainCamera = Camera("MainCamera");
        ar.pop = Child(canvas, "Pop");
        ar.popExitButton = Button(ar.pop.transform, "Exit");
        ar.bg0 = Child(canvas, "Bg0");
        ar.bg1 = Child(canvas, "Bg1", false);
        // The Met animator is parented under the train model, so it follows the model's transform.
        ar.model = new GameObject("Train");
        ar.modelAnimator = ar.model.AddComponent<Animator>();
        ar.metAnimator = new GameObject("Met").AddComponent<Animator>();
        ar.metAnimator.transform.SetParent(ar.model.transform);
        // ar.mainCamera is assigned at the top, so the camera passed to Turner here is the one
        // just made, along with the model and the value 25.
        ar.modelUI = Turner(canvas, "ModelUI", ar.model, 25, ar.mainCamera);

        ar.step1 = Child(canvas, "Step1", false);
        ar.step1Spot = Button(ar.step1.transform, "Spot");
        ar.enterStep2 = new GameObject("EnterStep2").AddComponent<PlayableDirector>();
        ar.enterStep2.duration = 2;
        ar.step2 = Child(canvas, "Step2", false);
        ar.step2Spots = Child(ar.step2.transform, "Spots");
        // Five spots, Spot0 to Spot4, each get a CanvasGroup. The same count of five is used for
        // step2Titles and step2Descs below.
        foreach (Button spot in Enumerable.Range(0, 5).Select(i => Button(ar.step2Spots.transform, "Spot" + i)))
        {
            spot.gameObject.AddComponent<CanvasGroup>();
        }
        ar.step2title = Child(ar.step2.transform, "Title");
        ar.step2tip0 = Child(ar.step2.transform, "Tip0");
        ar.step2tip1 = Child(ar.step2.transform, "Tip1", false);
        ar.step2PopDesc = Child(ar.step2.transform, "PopDesc", false);
        ar.step2PopDescTitle = Host.Ui<Image>(ar.step2PopDesc.transform, "Title");
        ar.step2PopDescText = Host.Ui<TextMeshProUGUI>(ar.step2PopDesc.transform, "Text");
        ar.step2PopDescClose = Button(ar.step2PopDesc.transform, "Close");
        ar.step2Titles = Enumerable.Range(0, 5).Select(i => Sprite("step2Title" + i)).ToArray();
        // The descriptions are the plain strings desc0 to desc4, built in code rather than loaded.
        ar.step2Descs = Enumerable.Range(0, 5).Select(i => "desc" + i).ToArray();
        ar.step2Figue = Host.Ui<CanvasGroup>(ar.step2.transform, "Figure");
        ar.step2FiguePress = ar.step2Figue.gameObject.AddComponent<TouchClick>();
        ar.step2FigueRotate = Host.Ui<AutoRotate>(ar.step2Figue.transform, "Rotate");
        // The figure's rotator takes z -10, while the train wheels below take -360.
        ar.step2FigueRotate.z = -10;
        ar.step2FigueAnimation = Host.Ui<Animation>(ar.step2Figue.transform, "Hand");
        ar.step2FigueAnimation.clip = new AnimationClip { name = "Hand", length = 1f };
        ar.step2FigueAnimation.gameObject.SetActive(false);

        ar.step3 = Child(canvas, "Step3", false);
        ar.step3hotspot = Child(ar.step3.transform, "Hotspot");
        ar.step3Next = Button(ar.step3.transform, "Next");

        ar.step4 = Child(canvas, "Step4", false);
        ar.step4Bg0 = Host.Ui<RawImage>(ar.step4.transform, "Bg0");
        ar.step4Bg = Host.Ui<RawImage>(ar.step4.transform, "Bg");
        ar.train = Host.Ui<RawImage>(ar.step4.transform, "Train");
        ar.trainGo = ar.train.gameObject.AddComponent<PlayableDirector>();
        ar.trainGo.duration = 8;
        // Two wheels are made as children of the train image, so they move with it. Each is set to
        // z -360 with isRotating off.
        ar.wheels = Enumerable.Range(0, 2).Select(i => Host.Ui<AutoRotate>(ar.train.transform, "Wheel" + i)).ToArray();
        foreach (AutoRotate wheel in ar.wheels)
        {
            wheel.z = -360;
            wheel.isRotating = false;
        }
        ar.step4Paizi = Child(ar.step4.transform, "Paizi", false);
        ar.step4PaiziNext = Button(ar.step4.transform, "PaiziNext", false);
        ar.step4arrow = Child(ar.step4.transform, "Arrow", false);
        ar.step4dragable = Host.Ui<TouchClick>(ar.step4.transform, "Swipe");
        // The two flags are combined with a bitwise or, so both swipe directions are set on the
        // one component.
        ar.step4dragable.supportActionType = TouchClick.TouchActionType.SwapLeft | TouchClick.TouchActionType.SwapRight;
        ar.step4dragable.gameObject.SetActive(false);
        ar.step4Tip0 = Child(ar.step4.transform, "Tip0", false);
        ar.step4TipBtn0 = Button(ar.step4Tip0.transform, "Next");
        ar.step4TipName0 = Child(ar.step4.transform, "Name0", false);
        ar.step4Tip1 = Child(ar.step4.transform, "Tip1", false);
        ar.step4TipBtn1 = Button(ar.step4Tip1.transform, "Next");
        ar.step4TipName1 = Child(ar.step4.transform, "Name1", false);
        // The receivers get ids 0 and 1 and sit at screen x 1200 and 1600, both at y 300. The cars
        // array is kept so the cargo pieces below can be given both receivers.
        MoveToRectReceiver[] cars = { Receiver(ar.step4.transform, "Car0", OnScreen(1200f, 300f), 0), Receiver(ar.step4.transform, "Car1", OnScreen(1600f, 300f), 1) };
        ar.step4MoveTarget0 = cars[0].gameObject;
        ar.step4MoveTarget1 = cars[1].gameObject;
        ar.step4MoveTarget0.SetActive(false);
        ar.step4MoveTarget1.SetActive(false);
        ar.step4TipDrag = Child(ar.step4.transform, "TipDrag", false);
        ar.step4DragPad = Child(ar.step4.transform, "DragPad", false);
        ar.step4TipDragHand = Child(ar.step4.transform, "TipDragHand", false);
        // Cargo i sits at x 300 + 300 × i (300, then 600) and y 800. It carries id i and gets the
        // whole cars array, so Cargo0 shares its id with Car0 and Cargo1 with Car1.
        ar.step4DragItems = Enumerable.Range(0, 2).Select(i => Piece(ar.step4DragPad.transform, "Cargo" + i, OnScreen(300f + 300f * i, 800f), i, cars)).ToArray();
        ar.step4GoPad = Child(ar.step4.transform, "GoPad", false);
        ar.step4GoPadMext = Button(ar.step4GoPad.transform, "Go");
        ar.light = Child(ar.step4.transform, "Light", false);
        ar.step4EndPad = Child(ar.step4.transform, "EndPad", false);
        ar.step4EndPadNext = Button(ar.step4EndPad.transform, "Next");
        ar.smoke = Child(ar.step4.transform, "Smoke", false);
        ar.gameEnd = Child(canvas, "GameEnd", false);
        ar.retryButton = Button(ar.gameEnd.transform, "Retry");
        ar.homeButton = Button(ar.gameEnd.transform, "Home");
    }
}
