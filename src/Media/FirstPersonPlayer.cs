/*
 * Replay player that renders the scene from a camera attached to an avatar's head bone into a
 * render texture. The constructor parents a new camera to the head and points it at the texture.
 * SetUpScreen recreates the texture at the screen's pixel size. Stop destroys the camera, and
 * Dispose also releases and destroys the render texture.
 */
using CYTATOR.Syverio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Media
{
    public class FirstPersonPlayer : AbstractPlayer
    {
        private readonly Camera m_Camera;

        public FirstPersonPlayer(RenderTexture renderTexture, RawImage screen, SimpleBone head) : base(renderTexture, screen, true)
        {
            m_Mode = MediaPlayerMode.Replay;

            Transform cameraTransform = new GameObject("FirstPersonCamera").transform;
            cameraTransform.parent = head.Transform;
            cameraTransform.localPosition = Vector3.zero;
            cameraTransform.localRotation = head.InverseWorldShift();

            m_Camera = cameraTransform.gameObject.AddComponent<Camera>();
            m_Camera.targetTexture = renderTexture;
            m_Camera.fieldOfView = 90;
            m_Camera.nearClipPlane = 0.1f;
        }

        protected override void SetUpScreen()
        {
            RenderTexture renderTexture = (RenderTexture)PlayerTexture;
            // A created render texture cannot be resized, so it is released, resized and created
            // again. A rect of 319.4 by 179.2 gives 320 by 180 through CeilToInt.
            renderTexture.Release();

            renderTexture.height = Mathf.CeilToInt(m_Screen.rectTransform.rect.height);
            renderTexture.width = Mathf.CeilToInt(m_Screen.rectTransform.rect.width);

            renderTexture.Create();

            // The base assigns the texture to the screen only after it has been recreated.
            base.SetUpScreen();
        }

        public override void Stop()
        {
            m_Camera.DestroyGameObject();

            if (m_Screen)
            {
                m_Screen.texture = null;
            }
        }

        public override void Dispose()
        {
            // Stop may already have destroyed the camera, and in that case Unity's overloaded bool
            // check skips it.
            if (m_Camera)
            {
                m_Camera.DestroyGameObject();
            }

            RenderTexture renderTexture = (RenderTexture)PlayerTexture;
            renderTexture.Release();

            base.Dispose();

            // MediaPlatform builds this texture with new RenderTexture(...) for each player, so
            // the player destroys it here after clearing the screen.
            Object.Destroy(renderTexture);
        }
    }
}
