/*
 * MonoBehaviour factory contract that MediaPlatform looks up on its own GameObject to build a
 * player for a video file.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Media
{
    public abstract class AbstractVideoPlayerFactory : MonoBehaviour
    {
        public abstract AbstractPlayer CreateVideoPlayer(RawImage screen, AudioSource audioSource, string videoPath);
    }
}
