// Stand-in for the engine's WebCamTexture and WebCamDevice (UnityEngine): this machine has no camera, so the device list is empty and no frame ever arrives.
namespace UnityEngine
{
    /// <summary>A camera device of the machine.</summary>
    public struct WebCamDevice
    {
        private string m_Name;

        /// <summary>The device's name, as passed to WebCamTexture.</summary>
        public string name => m_Name;
    }

    /// <summary>
    /// A texture fed by a camera device. No device exists here: <see cref="devices"/> is empty, and a
    /// texture keeps the engine's 16x16 placeholder size and never updates.
    /// </summary>
    public sealed class WebCamTexture : Texture
    {
        private const int PLACEHOLDER_SIZE = 16;

        private string m_DeviceName;
        private bool m_IsPlaying;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            m_DeviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
            m_Width = PLACEHOLDER_SIZE;
            m_Height = PLACEHOLDER_SIZE;
            name = string.Empty;
        }

        public WebCamTexture(string deviceName) : this(deviceName, 0, 0, 0)
        {
        }

        public WebCamTexture() : this(string.Empty)
        {
        }

        /// <summary>The camera devices of the machine: none here.</summary>
        public static WebCamDevice[] devices => new WebCamDevice[0];

        public string deviceName
        {
            get => m_DeviceName;
            set => m_DeviceName = value;
        }

        /// <summary>Width asked of the device; the real width is <see cref="Texture.width"/>.</summary>
        public int requestedWidth { get; set; }

        /// <summary>Height asked of the device; the real height is <see cref="Texture.height"/>.</summary>
        public int requestedHeight { get; set; }

        public float requestedFPS { get; set; }

        /// <summary>True between Play and Pause or Stop.</summary>
        public bool isPlaying => m_IsPlaying;

        /// <summary>Whether a new frame arrived this frame: never, without a device.</summary>
        public bool didUpdateThisFrame => false;

        /// <summary>Starts the device (no device delivers frames here).</summary>
        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }
}
