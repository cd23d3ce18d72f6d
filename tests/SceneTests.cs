/*
 * Tests scene changes through SceneMgr and SceneLoader. The constructor registers a "Room" scene
 * whose builder counts its runs and creates a "Chair" object. Tests use these to tell when Room
 * was really loaded and unloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : EngineTest
{
    private int _roomBuilds;

    public SceneTests()
    {
        // Called before any scene work in every test of this class.
        Host.Register();
        SceneManager.AddScene("Room", () =>
        {
            _roomBuilds++;
            new GameObject("Chair");
        });
    }

    [Fact]
    public void SceneChangeGoesThroughLoadingStopsAudioAndLeavesOldObjectsBehind()
    {
        var old = new GameObject("Old");
        var kept = new GameObject("Kept");
        Object.DontDestroyOnLoad(kept);
        SimpleAudioMgr audio = SimpleAudioMgr.Instance;
        // Runs the engine briefly before a sound is played on the audio manager's sound track.
        EngineLoop.Run(0.1f);
        AudioSource source = audio.GetTrack(TrackType.Sound).GetTrack(audio.PlaySound("点击"));
        Assert.True(source.isPlaying);

        SceneMgr.Instance.LoadAddressableScene("Room");
        // Starting a scene change stops the playing sound at once, before any frame runs.
        Assert.False(source.isPlaying);
        // Two short steps bring the Loading scene up so its LoadingScene component can be found
        // before that scene goes away.
        EngineLoop.Step(0.05f);
        EngineLoop.Step(0.05f);
        LoadingScene loading = Object.FindObjectOfType<LoadingScene>();
        EngineLoop.Run(1f);
        Assert.Equal("Room", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Loading").IsValid());
        // The percent label ends at "100.00%", with two decimals.
        Assert.Equal("100.00%", loading.percent.text);
        // Unity objects compare false once destroyed: "Old" went with the previous scene, while
        // "Kept" survived through DontDestroyOnLoad.
        Assert.False(old);
        Assert.True(kept);
        Assert.NotNull(GameObject.Find("Chair"));

        // LoadScene also replaces the active scene, taking Room's chair with it.
        SceneMgr.Instance.LoadScene("Empty");
        EngineLoop.Run(1f);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Chair"));
    }

    [Fact]
    public void SceneLoaderLoadsOnEnableOrWhenAskedAdditively()
    {
        SceneLoader additive = null;
        EngineLoop.Build(() =>
        {
            SceneLoader loader = new GameObject("Loader").AddComponent<SceneLoader>();
            // loadOnEnable is left at its default, so this loader loads Room by itself, and the
            // scene is built exactly once.
            loader.sceneToLoad = "Room";
            additive = new GameObject("Additive").AddComponent<SceneLoader>();
            additive.sceneToLoad = "Empty";
            additive.additive = true;
            additive.loadOnEnable = false;
            // Kept across the Room load so it still exists to be asked later.
            Object.DontDestroyOnLoad(additive);
        });
        EngineLoop.Run(1f);
        Assert.Equal("Room", SceneManager.GetActiveScene().name);
        Assert.Equal(1, _roomBuilds);

        // The additive load makes Empty active while Room stays loaded.
        additive.Load();
        EngineLoop.Run(1f);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.True(SceneManager.GetSceneByName("Room").isLoaded);
    }
}
