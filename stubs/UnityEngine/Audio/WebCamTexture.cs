// Stand-in for UnityEngine.WebCamTexture, WebCamDevice and Resolution: the cameras the host lists and a camera texture that keeps its play state.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public struct WebCamDevice
    {
        /// Host side: a camera for WebCamTexture.devices.
        public WebCamDevice(string name, bool isFrontFacing = false, Resolution[] availableResolutions = null)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
            this.availableResolutions = availableResolutions;
        }

        public string name { get; }
        public bool isFrontFacing { get; }
        public Resolution[] availableResolutions { get; }
    }

    public sealed class WebCamTexture : Texture
    {
        private static WebCamDevice[] s_Devices = DefaultDevices();

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
        }

        /// The host may set the list; by default one back camera.
        public static WebCamDevice[] devices
        {
            get { return (WebCamDevice[])s_Devices.Clone(); }
            set { s_Devices = value ?? new WebCamDevice[0]; }
        }

        private static WebCamDevice[] DefaultDevices()
        {
            return new[] { new WebCamDevice("Camera 0") };
        }

        internal static void Reset()
        {
            s_Devices = DefaultDevices();
        }

        public string deviceName { get; }
        public int requestedWidth { get; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
