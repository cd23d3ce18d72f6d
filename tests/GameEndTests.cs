/*
 * Tests the Game_End panel built by BuildEnd from bare GameObjects rather than from a scene. The
 * constructor records each TitlePadSignal value in titlePad and registers the two sounds with
 * ToolkitHost. The tests check the opening animation and that a second Open does nothing, that
 * home sends a quit message to the launcher after the click, and that again reloads Game_3 through
 * the Loading scene.
 */
using System.Collections.Generic;
using System.Linq;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZENRARO;

public class GameEndTests : EngineTest
{
    private readonly List<bool> titlePad = new List<bool>();

    public GameEndTests()
    {
        Signals.Get<TitlePadSignal>().AddListener(titlePad.Add);
        ToolkitHost.Audio("点击", "游戏胜利");
    }

    private static Game_End BuildEnd()
    {
        var go = new GameObject("Game_End", typeof(RectTransform), typeof(Image));
        Game_End end = go.AddComponent<Game_End>();
        // Local helper that makes a named child of the panel and adds a component of the requested
        // type; the four panel fields are filled with these.
        T Part<T>(string name) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(go.transform);
            return child.AddComponent<T>();
        }
        end.ap1 = Part<AudioPlayer>("ap1");
        end.ap2 = Part<AudioPlayer>("ap2");
        end.backMainPage = Part<Button>("backMainPage");
        end.againBtn = Part<Button>("againBtn");
        return end;
    }

    [Fact]
    public void OpenPlaysTheWinSoundGrowsThePanelThenFadesInTheBackdrop()
    {
        Game_End end = null;
        EngineLoop.Build(() => end = BuildEnd());
        Image image = end.GetComponent<Image>();
        Assert.Equal(Vector3.zero, end.transform.localScale);

        end.Open();
        // At 0.175 s the panel is half grown and the backdrop is still clear, so the fade follows
        // the growth.
        EngineLoop.Step(0.175f);
        Assert.Equal(new[] { "Sound1:游戏胜利" }, ToolkitHost.Playing());
        Assert.Equal(0.5f, end.transform.localScale.x, 2);
        Assert.Equal(Color.clear, image.color);
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, end.transform.localScale);
        Assert.Equal(new Color(107 / 255f, 123 / 255f, 112 / 255f, 121 / 255f), image.color);
        // The title pad is signalled true and then false during opening.
        Assert.Equal(new[] { true, false }, titlePad);

        EngineLoop.Run(0.5f);
        // A second Open plays no sound and sends no further title pad signal.
        end.Open();
        EngineLoop.Step(0.02f);
        Assert.Empty(ToolkitHost.Playing());
        Assert.Equal(new[] { true, false }, titlePad);
    }

    [Fact]
    public void HomeInAReleaseBuildAsksTheLauncherToQuitAfterTheClick()
    {
        Game_End end = null;
        EngineLoop.Build(() => end = BuildEnd());

        end.backMainPage.onClick.Invoke();
        EngineLoop.Run(0.3f);
        Assert.Equal(new[] { "Sound1:点击" }, ToolkitHost.Playing());
        // After the click sound both buttons are disabled. The launcher message is not yet sent at
        // 0.3 s but has been sent by 0.4 s.
        Assert.False(end.backMainPage.interactable);
        Assert.False(end.againBtn.interactable);
        Assert.DoesNotContain(AndroidJavaObject.calls, c => c.methodName == "SendToAndroidMsg");
        EngineLoop.Run(0.1f);
        var sent = AndroidJavaObject.calls.Where(c => c.methodName == "SendToAndroidMsg").Select(c => string.Join("|", c.args));
        // The arguments are joined with "|", so "Quit|" is Quit followed by an empty second
        // argument.
        Assert.Equal(new[] { "Quit|" }, sent);
    }

    [Fact]
    public void AgainReloadsTheGameSceneThroughTheLoadingScene()
    {
        EngineLoop.Build(() =>
        {
            GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
            main.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        });
        // Each registered builder runs when its scene loads: Game_3 makes a fresh panel, and
        // Loading makes a LoadingScene with its slider and text.
        SceneManager.AddScene("Game_3", () => BuildEnd());
        SceneManager.AddScene("Loading", () =>
        {
            LoadingScene loading = new GameObject("Loading").AddComponent<LoadingScene>();
            loading.slider = new GameObject("Slider").AddComponent<Slider>();
            loading.percent = new GameObject("Percent").AddComponent<TextMeshProUGUI>();
        });
        SceneManager.LoadScene("Game_3");
        EngineLoop.Step(0.02f);
        Game_End first = Object.FindObjectOfType<Game_End>();

        first.againBtn.onClick.Invoke();
        EngineLoop.Run(0.3f);
        Assert.Equal(new[] { "Sound1:点击" }, ToolkitHost.Playing());
        // Unity's bool conversion on an object: the first panel is still alive at 0.3 s and
        // destroyed once the scene has reloaded.
        Assert.True(first);
        EngineLoop.Run(1f);

        Assert.Equal("Game_3", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Loading").IsValid());
        Assert.False(first);
        Game_End again = Object.FindObjectOfType<Game_End>();
        Assert.True(again.againBtn.interactable);
        Assert.Equal(Vector3.zero, again.transform.localScale);
    }
}
