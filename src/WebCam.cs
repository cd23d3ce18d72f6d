/*
 * A singleton that opens the first camera device found. It asks for permission when it is missing,
 * then plays a WebCamTexture and announces it through WebCamSignal. A listener on AskWebCamSignal
 * sends the current texture again on request, which is null before any camera has been opened.
 */
using System.Collections;
using Supyrb;
using UnityEngine;
using UnityEngine.UI;

public class WebCam : SingletonMono<WebCam>
{
    private WebCamTexture cameraTexture;
    private Coroutine coroutine;
    private bool isOpen;

    public override void OnSingletonInit()
    {
        base.OnSingletonInit();
        _ask = Signals.Get<AskWebCamSignal>();
        _ask.AddListener(OnAskWebCam, 0);
    }

    public override void Init()
    {
        base.Init();
    }

    AskWebCamSignal _ask;

    /// <summary>
    /// Stopping a running open first means only the latest request goes on to create a texture.
    /// </summary>
    public void OpenCam()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(OpenCamera());
    }

    public void StopCam()
    {
        if (cameraTexture != null)
        {
            cameraTexture.Stop();
            Debug.Log("关闭");
        }
    }

    IEnumerator OpenCamera()
    {
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            // The request is awaited, but its outcome is not checked. The device list is read next
            // either way.
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        }

        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices != null && devices.Length > 0)
        {
            var device = devices[0];

            var deviceName = device.name;
            int width = Screen.width;
            int height = Screen.height;
            {
                var resolutions = device.availableResolutions;
                // The size is capped by both the screen and the first listed resolution. Example:
                // a 1920x1080 screen and a first resolution of 1280x720 give 1280x720, and then a
                // requested 640x360 texture at 30 fps.
                if (resolutions != null && resolutions.Length > 0)
                {
                    width = Mathf.Min(width, resolutions[0].width);
                    height = Mathf.Min(height, resolutions[0].height);
                }
            }
            Debug.Log("w " + width + " h " + height);
            // A camera opened before is stopped, so it does not keep playing and holding the
            // device.
            StopCam();
            cameraTexture = new WebCamTexture(deviceName, width / 2, height / 2, 30);
            cameraTexture.filterMode = FilterMode.Bilinear;
            cameraTexture.Play();
            Signals.Get<WebCamSignal>().Dispatch(cameraTexture);
        }
    }

    public void OnAskWebCam()
    {
        Signals.Get<WebCamSignal>().Dispatch(cameraTexture);
    }
}
