/*
 * Turns an export request into an exporter and opens its save-location popup, or shows a warning
 * when there is no focused avatar. Each export method asks ExporterFactory for an exporter, and a
 * null result leads to OpenMissingAvatarPopup. Only the Excel single-frame path renders images
 * first: one PNG copies the main camera and three come from a temporary camera placed around the
 * hips bone. The four images are passed to the exporter in a fixed order, and each capture creates
 * and destroys its own camera and render texture.
 */
using System;
using System.Collections.Generic;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;

namespace CYTATOR.Syverio.Export
{
    /// <summary>
    /// Runs single-frame and statistics exports; for single-frame spreadsheets it first renders
    /// screenshots of the focused avatar.
    /// </summary>
    public class ExportRunner
    {
        #region Constants

        /// <summary>
        /// Distance in world units between the hips and the temporary camera in oriented views; a
        /// Forward view of hips at (0,1,0) with forward (0,0,1) puts the camera at (0,1,2).
        /// </summary>
        protected const int CAMERA_DISTANCE = 2;
        protected const int RENDER_TEXTURE_SIZE = 1024;

        #endregion

        #region Public

        public void ExportXmlSingleFrameReport()
        {
            var exporter = ExporterFactory.CreateXmlSingleFrameExporter();

            if (exporter != null)
            {
                exporter.OpenExportLocationPopup();
                return;
            }

            OpenMissingAvatarPopup();
        }

        public void ExportExcelSingleFrameReport()
        {
            var activeAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            // The hips bone is required because the three oriented views are placed and aimed
            // relative to it; a missing avatar, bone or transform falls through to the warning.
            var hips = activeAvatar ? activeAvatar.ParametricBones.GetShiftedBone(HumanBodyBones.Hips) : null;
            if (hips != null && hips.Transform != null)
            {
                // The list order is main view, forward, right, up, and the exporter receives the
                // images in this order.
                var exporter = ExporterFactory.CreateExcelSingleFrameExporter(new List<byte[]>
                {
                    CaptureMainCameraView(),
                    CaptureAvatarView(hips, Vector3Extension.VectorDirection.Forward),
                    CaptureAvatarView(hips, Vector3Extension.VectorDirection.Right),
                    CaptureAvatarView(hips, Vector3Extension.VectorDirection.Up),
                });

                exporter.OpenExportLocationPopup();
                return;
            }

            OpenMissingAvatarPopup();
        }

        public void ExportExcelStatisticReport()
        {
            OpenExportLocationPopup(ExporterFactory.CreateExcelStatisticExporter());
        }

        public void ExportXmlStatisticReport()
        {
            OpenExportLocationPopup(ExporterFactory.CreateXmlStatisticExporter());
        }
        #endregion

        #region Private

        private void OpenExportLocationPopup(AbstractExporter exporter)
        {
            if (exporter != null)
            {
                exporter.OpenExportLocationPopup();
                return;
            }

            OpenMissingAvatarPopup();
        }

        private void OpenMissingAvatarPopup()
        {
            PopupManager.OpenMessageBox(I18n.Tr(
                "There is no focused avatar, no data can be exported."), null, PopupType.Warning, null, null);
        }

        /// <summary>
        /// Picks the hips axis the camera sits along; Left, Down and Back negate the Right, Up and
        /// Forward axes, and any value not listed falls back to Forward.
        /// </summary>
        private byte[] CaptureAvatarView(SimpleBone hips, Vector3Extension.VectorDirection direction)
        {
            Vector3 view;

            switch (direction)
            {
                case Vector3Extension.VectorDirection.Right:
                    view = hips.Right;
                    break;
                case Vector3Extension.VectorDirection.Up:
                    view = hips.Up;
                    break;
                case Vector3Extension.VectorDirection.Forward:
                default:
                    view = hips.Forward;
                    break;
                case Vector3Extension.VectorDirection.Left:
                    view = -hips.Right;
                    break;
                case Vector3Extension.VectorDirection.Down:
                    view = -hips.Up;
                    break;
                case Vector3Extension.VectorDirection.Back:
                    view = -hips.Forward;
                    break;
            }

            return CaptureOrientedView(hips.Transform, view);
        }

        private byte[] CaptureOrientedView(Transform transform, Vector3 view)
        {
            return CaptureView(camera => { PrepareOrientedView(camera, transform, view); });
        }

        private byte[] CaptureMainCameraView()
        {
            return CaptureView(PrepareMainView);
        }

        protected virtual void PrepareOrientedView(Camera camera, Transform transform, Vector3 view)
        {
            // Placing the camera along the view axis and turning it back toward the bone frames
            // the bone from that side, with world up as the reference up direction.
            camera.transform.position = transform.position + view * CAMERA_DISTANCE;
            camera.transform.LookAt(transform.position, Vector3.up);
        }

        protected virtual void PrepareMainView(Camera camera)
        {
            if (Camera.main)
            {
                camera.CopyFrom(Camera.main);
            }
            else
            {
                camera.CopyFrom(Camera.allCameras[0]);
            }
        }

        private byte[] CaptureView(Action<Camera> prepareCameraCallback)
        {
            var cameraObject = new GameObject();
            var camera = cameraObject.AddComponent<Camera>();
            var renderTexture = new RenderTexture(RENDER_TEXTURE_SIZE, RENDER_TEXTURE_SIZE, 0, RenderTextureFormat.ARGB32);
            prepareCameraCallback(camera);

            // The target is assigned after the callback so that nothing the callback copies onto
            // the camera can replace the render texture.
            camera.targetTexture = renderTexture;
            // Reads the camera's image through the GetTexture2D extension and encodes it as PNG;
            // the bytes are all that outlives this method.
            var texture2D = camera.GetTexture2D();
            var bytes = texture2D.EncodeToPNG();

            // Every temporary object is torn down so repeated captures do not pile up; the target
            // is detached from the camera before the render texture is released and destroyed.
            UnityEngine.Object.Destroy(texture2D);
            camera.targetTexture = null;
            renderTexture.Release();
            UnityEngine.Object.Destroy(renderTexture);
            UnityEngine.Object.Destroy(cameraObject);

            return bytes;
        }

        #endregion
    }
}
