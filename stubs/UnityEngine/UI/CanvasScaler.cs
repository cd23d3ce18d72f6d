// Stand-in for UnityEngine.UI.CanvasScaler: the scale a root canvas gets from its reference resolution and the screen.
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1
        }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;

        // With ScaleWithScreenSize, the screen's width and height over the reference's, blended in
        // log2 space by matchWidthOrHeight (0 width, 1 height), as Unity's Match mode does; else 1.
        internal float Factor()
        {
            if (!enabled || uiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                return 1f;
            }
            double logWidth = Math.Log(Screen.width / referenceResolution.x, 2);
            double logHeight = Math.Log(Screen.height / referenceResolution.y, 2);
            return (float)Math.Pow(2, logWidth + (logHeight - logWidth) * matchWidthOrHeight);
        }
    }
}
