/*
 * Drives the engine loop to check that OpenCamTexture puts a playing WebCamTexture on its
 * RawImage. The texture must stop when the object is disabled, restart when it is re-enabled, and
 * be the same texture sent back through WebCamSignal after an AskWebCamSignal. A second camera
 * image must stop the first camera's texture and leave both images showing the new one.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WebCamTests : EngineTest
{
    [Fact]
    public void CameraPictureShowsOnTheRawImageAgainAfterReEnabling()
    {
        RawImage image = null;
        EngineLoop.Build(() => image = Host.Ui<RawImage>(Host.Canvas("Canvas"), "Camera"));
        image.gameObject.AddComponent<OpenCamTexture>();
        // A tenth of a second of engine time lets the component start the camera before the
        // texture is read.
        EngineLoop.Run(0.1f);
        var texture = (WebCamTexture)image.texture;
        Assert.True(texture.isPlaying);
        Assert.Equal(WebCamTexture.devices[0].name, texture.deviceName);
        Assert.Equal(Screen.width / 2, texture.requestedWidth);
        // The image is expected to be turned 270 degrees about z, and the camera request is
        // expected to ask for half the screen width.
        Assert.Equal(new Vector3(0, 0, 270), image.transform.eulerAngles);

        image.gameObject.SetActive(false);
        Assert.False(texture.isPlaying);
        image.gameObject.SetActive(true);
        EngineLoop.Run(0.1f);
        Assert.True(((WebCamTexture)image.texture).isPlaying);

        Texture answered = null;
        Signals.Get<WebCamSignal>().AddListener(t => answered = t);
        Signals.Get<AskWebCamSignal>().Dispatch();
        Assert.Same(image.texture, answered);
        WebCam.Instance.StopCam();
        Assert.False(((WebCamTexture)answered).isPlaying);
    }

    [Fact]
    public void ASecondCameraImageStopsTheFirstCameraAndBothShowTheNewOne()
    {
        RawImage first = null, second = null;
        EngineLoop.Build(() =>
        {
            first = Host.Ui<RawImage>(Host.Canvas("Canvas"), "First");
            second = Host.Ui<RawImage>(first.transform.parent, "Second");
        });
        first.gameObject.AddComponent<OpenCamTexture>();
        EngineLoop.Run(0.1f);
        // Kept so it can be checked as stopped once the second image starts its own texture.
        var old = (WebCamTexture)first.texture;
        second.gameObject.AddComponent<OpenCamTexture>();
        EngineLoop.Run(0.1f);
        Assert.False(old.isPlaying);
        Assert.True(((WebCamTexture)second.texture).isPlaying);
        Assert.Same(second.texture, first.texture);
    }
}
