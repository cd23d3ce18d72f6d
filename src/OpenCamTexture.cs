/*
 * Shows the live webcam image on a RawImage. Awake turns the rect by -90 degrees, stretches it
 * over its parent, tints it and scales it. OnEnable opens the camera through the WebCam singleton,
 * listens on WebCamSignal for textures and asks for one; OnDisable undoes both.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.UI;

public class OpenCamTexture : MonoBehaviour
{
    private RectTransform rectTransform;
    private RawImage rawImage;
    private WebCamSignal _webCamSignal;
    public Color imageColor = Color.white;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        rectTransform.eulerAngles = new Vector3(0, 0, -90);
        rawImage = GetComponent<RawImage>();
        rawImage.color = imageColor;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        var aspect=(float)Screen.height / (float)Screen.width;
        // For example, a 1920×1080 screen gives x ≈ 1.78; z is set to -1.
        transform.GetComponent<RectTransform>().localScale = new Vector3(aspect,0.7f,-1);

        _webCamSignal = Signals.Get<WebCamSignal>();
    }

    void OnEnable()
    {
        SingletonMono<WebCam>.Instance.OpenCam();
        _webCamSignal.AddListener(SetTexture);
        // The ask is dispatched after the listener is added, so any texture sent in answer during
        // this dispatch still reaches SetTexture.
        Signals.Get<AskWebCamSignal>().Dispatch();
    }

    private void SetTexture(Texture texture)
    {
        if (rawImage == null)
            return;
        rawImage.texture = texture;
    }

    void OnDisable()
    {
        // Stops the camera on each disable; OnEnable opens it again.
        _webCamSignal.RemoveListener(SetTexture);
        // ?. skips StopCam when no instance is returned.
        SingletonMono<WebCam>.Instance?.StopCam();
    }
}
