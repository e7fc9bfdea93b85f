/*
 * Record-mode player that shows a live WebCamTexture on the screen and forwards play, pause and
 * stop to it. Resolution reports the texture's current size and sets the requested size,
 * truncating fractions. Dispose stops the camera and drops the texture before the base clears the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Media
{
    public class WebcamPlayer : AbstractPlayer
    {
        public WebCamTexture WebCamTexture { get; private set; }

        public Vector2 Resolution
        {
            get => new Vector2(WebCamTexture.width, WebCamTexture.height);
            set
            {
                WebCamTexture.requestedWidth = (int)value.x;
                WebCamTexture.requestedHeight = (int)value.y;
            }
        }

        public WebcamPlayer(WebCamTexture webCamTexture, RawImage screen) : base(webCamTexture, screen)
        {
            m_Mode = MediaPlayerMode.Record;
            WebCamTexture = webCamTexture;
        }

        protected override void SetUpScreen()
        {
            base.SetUpScreen();

            // Also puts the texture on the screen's material, which base Dispose clears.
            m_Screen.material.mainTexture = PlayerTexture;
        }

        public override void Play()
        {
            WebCamTexture.Play();
        }

        public override void Pause()
        {
            WebCamTexture.Pause();
        }

        public override void Stop()
        {
            WebCamTexture.Stop();
        }

        public override void Dispose()
        {
            WebCamTexture.Stop();
            WebCamTexture = null;

            base.Dispose();
        }
    }
}
