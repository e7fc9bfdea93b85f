/*
 * Popup that fills its text fields from a take and from the mocap and video the take storage holds
 * for that take's ID. Open writes the take details first, then the mocap details, then the video
 * details.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using UnityEngine;
using UnityEngine.UI;
using CYTATOR.Syverio.UI.Popups;

namespace CYTATOR.Syverio.UI
{
    public class TakeOverviewGUI : InteractablePopupWindow
    {
        public Text TakeNameTitle;
        public Text TakeDate;
        public Text TakeDescription;

        public Text MocapFileName;
        public Text FilePath;
        public Text Tracking;
        public Text FrameCount;
        public Text MocapWeight;

        public Text VideoFileName;
        public Text VideoLength;
        public Text VideoWeight;
        public RectTransform VideoLayout;
        public RectTransform NoVideoLayout;

        public Button DeleteButton;
        public Button EditDescriptionButton;

        public void Open(ITake take)
        {
            SetTakeInfos(take);
            SetMocapInfos(MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetMocap(take.ID));
            SetVideoInfos(MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetVideo(take.ID));
        }

        void SetTakeInfos(ITake take)
        {
            TakeNameTitle.text = take.Name;
            TakeDate.text = take.Date.ToFormatedString();
            FilePath.text = take.GetFolderPath();
            TakeDescription.text = I18n.Tr("Comment: {0}", take.Comment);
        }

        void SetMocapInfos(IMocap mocap)
        {
            // With no mocap these fields keep whatever text they already had.
            if (mocap != null)
            {
                MocapFileName.text = mocap.Filename;
                Tracking.text = mocap.Tracking;
                FrameCount.text = mocap.FrameCount.ToString();
                MocapWeight.text = FileUtil.BytesAsFormatedString(mocap.Weight);
            }
        }

        void SetVideoInfos(IVideo video)
        {
            if (video == null)
            {
                VideoLayout.gameObject.SetActive(false);
                NoVideoLayout.gameObject.SetActive(true);
                return;
            }

            // Both layouts are set every time, so a reused popup switches correctly between takes
            // with and without video.
            VideoLayout.gameObject.SetActive(true);
            NoVideoLayout.gameObject.SetActive(false);

            VideoFileName.text = video.Filename;
            // Length is read as seconds. For example, 125 becomes a TimeSpan of 2 minutes 5
            // seconds before formatting.
            VideoLength.text = System.TimeSpan.FromSeconds(video.Length).ToStringMinutesSeconds();
            VideoWeight.text = FileUtil.BytesAsFormatedString(video.Weight);
        }
    }
}
