// Stand-in for the engine's mesh effects (UnityEngine.UI): BaseMeshEffect, Shadow and Outline as data holders; no mesh is modified.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the components that modify a graphic's mesh (inert).</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    /// <summary>Drop shadow of a graphic; settings are stored, nothing is drawn.</summary>
    public class Shadow : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        /// <summary>Colour of the effect.</summary>
        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }

        /// <summary>Offset of the effect.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; }
        }
    }

    /// <summary>Outline of a graphic; settings are stored, nothing is drawn.</summary>
    public class Outline : Shadow
    {
    }
}
