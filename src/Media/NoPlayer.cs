/*
 * Placeholder player marked as having no source. It only shows a static texture, and every
 * playback call is the base no-op.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Media
{
    public class NoPlayer : AbstractPlayer
    {
        public NoPlayer(Texture texture, RawImage screen) : base(texture, screen)
        {
            m_Mode = MediaPlayerMode.NoSource;
        }
    }
}
