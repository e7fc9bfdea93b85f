/*
 * A UI Graphic that relays color, material, raycast-target, cross-fade, rebuild, dirty-marking and
 * native-size calls to a serialized list of other Graphics, so a group of them can be driven as
 * one. Most overrides first apply the call to the composite itself through the base class, then
 * repeat it on each listed graphic. Entries that are unassigned or destroyed fail Unity's object
 * truth test and are skipped, so the list may hold gaps. Hit testing is delegated entirely to the
 * listed graphics.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class GraphicComposite : Graphic
    {
        /// <summary>
        /// These graphics receive every forwarded call. With an empty array the composite acts only
        /// on itself and never reports a raycast hit.
        /// </summary>
        [SerializeField]
        private Graphic[] m_Graphics = new Graphic[0];

        /// <summary>
        /// Setting the color also pushes the same value to each listed graphic. Reading it returns
        /// only the composite's own value, so a child changed directly can differ.
        /// </summary>
        public override Color color
        {
            get => base.color;
            set
            {
                base.color = value;
                foreach (var graphic in m_Graphics)
                {
                    if (graphic)
                    {
                        graphic.color = value;
                    }
                }
            }
        }

        public override Material material
        {
            get => base.material;
            set
            {
                base.material = value;
                foreach (var graphic in m_Graphics)
                {
                    if (graphic)
                    {
                        graphic.material = value;
                    }
                }
            }
        }

        public override bool raycastTarget
        {
            get => false;
            set
            {
                base.raycastTarget = value;
                foreach (var graphic in m_Graphics)
                {
                    if (graphic)
                    {
                        graphic.raycastTarget = value;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the same alpha tween on the composite and on each listed graphic, so all of them
        /// fade with the same duration and time-scale setting.
        /// </summary>
        public override void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            base.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
                }
            }
        }

        public override void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            base.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha);
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha);
                }
            }
        }

        public override void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            base.CrossFadeColor(Color.clear, 0, true, true, true);
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, useRGB);
                }
            }
        }

        /// <summary>
        /// Reports a hit when any listed graphic reports one at the screen point, and Any stops at
        /// the first hit. The composite's own rect and base raycast are not consulted.
        /// </summary>
        public override bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return m_Graphics.Any(graphic => graphic != null && graphic.Raycast(sp, eventCamera));
        }

        /// <summary>
        /// Rebuilds the composite for the given canvas update stage, then rebuilds each listed
        /// graphic for the same stage.
        /// </summary>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.Rebuild(update);
                }
            }
        }

        public override void SetAllDirty()
        {
            base.SetAllDirty();
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.SetAllDirty();
                }
            }
        }

        public override void SetLayoutDirty()
        {
            base.SetLayoutDirty();
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.SetLayoutDirty();
                }
            }
        }

        public override void SetMaterialDirty()
        {
            base.SetMaterialDirty();
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.SetMaterialDirty();
                }
            }
        }

        /// <summary>
        /// Each listed graphic sizes itself from its own content; the composite does not resize
        /// them to match itself.
        /// </summary>
        public override void SetNativeSize()
        {
            base.SetNativeSize();
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.SetNativeSize();
                }
            }
        }

        public override void SetVerticesDirty()
        {
            base.SetVerticesDirty();
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.SetVerticesDirty();
                }
            }
        }
    }
}
