/*
 * Default factory that wraps the VideoPlayer component on its GameObject in a new
 * VideoPlayerWrapper for each file. The same VideoPlayer is reused for every wrapper, so the error
 * handler is removed before it is added, which keeps exactly one subscription. On a video error
 * the message is logged and the platform falls back to the placeholder player.
 */
using CYTATOR.Syverio.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace CYTATOR.Syverio.Media
{
    [RequireComponent(typeof(VideoPlayer))]
    public class UnityVideoPlayerFactory : AbstractVideoPlayerFactory
    {
        private VideoPlayer UnityPlayer => GetComponent<VideoPlayer>();

        public override AbstractPlayer CreateVideoPlayer(RawImage screen, AudioSource audioSource, string videoPath)
        {
            VideoPlayerWrapper player = new VideoPlayerWrapper(screen, audioSource, videoPath, UnityPlayer);

            // Avoid adding listeners multiple times
            player.Player.errorReceived -= ShowVideoPlayerError;
            player.Player.errorReceived += ShowVideoPlayerError;

            return player;
        }

        private void ShowVideoPlayerError(VideoPlayer source, string message)
        {
            Debug.LogError($"MediaPlatform: Video player error: {message}");
            // Opening the placeholder disposes the failing wrapper through MediaPlatform.
            MediaPlatform.Instance.OpenNoPlayer();
        }
    }
}
