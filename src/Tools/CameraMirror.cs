/*
 * Mirrors the main camera into this object's RawImage: on enable a new camera is parented under
 * the main camera, copies its settings and renders into the shared texture, and on disable it is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Tools
{
    [RequireComponent(typeof(RawImage))]
    public class CameraMirror : Focusable
    {
        public RenderTexture mirrorTexture;
        private Camera cameraMirror;

        //==================================================
        void OnEnable()
        {
            GetComponent<RawImage>().texture = mirrorTexture;

            cameraMirror = new GameObject("Camera Mirror", typeof(Camera)).GetComponent<Camera>();
            cameraMirror.gameObject.SetParent(Camera.main.transform);

            // CopyFrom comes before the target assignment so the copied settings don't replace the
            // mirror texture.
            cameraMirror.CopyFrom(Camera.main);
            cameraMirror.targetTexture = mirrorTexture;

        }

        //==================================================
        void OnDisable()
        {
            if (cameraMirror)
            {
                Destroy(cameraMirror.gameObject);
            }
        }
    }
}
