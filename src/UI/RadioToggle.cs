/*
 * A Toggle that swaps its graphic's sprite between an on sprite and an off sprite, and keeps that
 * graphic visible in both states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class RadioToggle : Toggle
    {
        [SerializeField, Tooltip("Sprite to display when the radio toggle is on.")]
        private Sprite m_RadioOnSprite = null;
        [SerializeField, Tooltip("Sprite to display when the radio toggle is off.")]
        private Sprite m_RadioOffSprite = null;

        protected override void Start()
        {
            base.Start();
            onValueChanged.AddListener(SwitchSprite);
            Redraw();
        }

        public void Redraw()
        {
            SwitchSprite(isOn);
        }

        /// <summary>
        /// Hides the base method because no onValueChanged listener runs here, so the sprite must
        /// be swapped directly.
        /// </summary>
        public new void SetIsOnWithoutNotify(bool value)
        {
            base.SetIsOnWithoutNotify(value);
            SwitchSprite(value);
        }

        private void SwitchSprite(bool state)
        {
            if (state)
            {
                SetSprite(m_RadioOnSprite);
            }
            else
            {
                SetSprite(m_RadioOffSprite);
                if (graphic)
                {
                    // Toggle fades its graphic out when off. Fading it back to full alpha keeps
                    // the off sprite visible.
                    graphic.CrossFadeAlpha(1, 0.1f, true);
                }
            }
        }

        private void SetSprite(Sprite sprite)
        {
            // A graphic that is not an Image gets no sprite.
            if(graphic is Image image)
            {
                image.sprite = sprite;
            }
        }
    }
}
