/*
 * Boots the app from the Boot scene and checks how AssetZipLoader unpacks the recognition images
 * into the persistent data path. The first start extracts them, stores version "1" and deletes the
 * zip; a start whose stored version matches skips extraction. The app still reaches the Empty
 * scene when addressable keys cannot be loaded. Boot resets the engine each time, so calls within
 * one test act as restarts that keep the files on disk.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : EngineTest
{
    /// <summary>
    /// An extracted file used to tell whether extraction ran.
    /// </summary>
    private string Image => Path.Combine(dataPath, "RecognitionImage", "3-FlowerClock", "test1.etd");

    private AssetZipLoader Boot(params string[] unreachable)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath;
        foreach (string key in unreachable)
        {
            // These addressable keys fail to load once the Boot scene starts.
            Addressables.SetUnreachable(key);
        }
        Host.Register();
        SceneManager.LoadScene("Boot");
        EngineLoop.Step(0.02f);
        AssetZipLoader loader = Object.FindObjectOfType<AssetZipLoader>();
        EngineLoop.Run(3f);
        return loader;
    }

    [Fact]
    public void FirstStartUnpacksTheImagesAndTheNextStartWithTheSameVersionSkipsThem()
    {
        AssetZipLoader loader = Boot();
        Assert.True(File.Exists(Image));
        Assert.Equal("1", File.ReadAllText(Path.Combine(dataPath, "RecognitionImageVersion.txt")));
        Assert.False(File.Exists(Path.Combine(dataPath, "RecognitionImage.zip")));
        Assert.Equal(1f, loader.slider.value);
        Assert.Equal("100.00%", loader.percent.text);
        Assert.Equal("正在加载...", loader.tip.text);
        Assert.True(SimpleAudioMgr.Instance.GetAudio(TrackType.Sound, "点击"));
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);

        // With the version still matching, a restart leaves the deleted file missing, so nothing
        // was extracted; storing "0" makes the next start extract again.
        File.Delete(Image);
        Boot();
        Assert.False(File.Exists(Image));
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);

        File.WriteAllText(Path.Combine(dataPath, "RecognitionImageVersion.txt"), "0");
        Boot();
        Assert.True(File.Exists(Image));
    }

    [Fact]
    public void TheStartGoesOnWhenTheImagesOrTheirVersionCannotBeLoaded()
    {
        Boot("RecognitionImage");
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.False(File.Exists(Path.Combine(dataPath, "RecognitionImageVersion.txt")));

        // After a good boot the images are on disk. When both keys then fail, those images stay
        // and the start still completes.
        Boot();
        Boot("RecognitionImageVersion", "RecognitionImage");
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Image));
    }
}
