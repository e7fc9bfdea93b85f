// Stand-in for the engine's Gradient and its keys (UnityEngine): colour and alpha keys evaluated separately, blended linearly or fixed.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>How a gradient goes from one key to the next.</summary>
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1,
    }

    /// <summary>Colour key of a gradient (alpha of the colour is ignored).</summary>
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    /// <summary>Alpha key of a gradient.</summary>
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>Colour gradient over [0, 1]; a new gradient is opaque white throughout.</summary>
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys;
        private GradientAlphaKey[] m_AlphaKeys;
        private GradientMode m_Mode;

        public Gradient()
        {
            m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
            m_Mode = GradientMode.Blend;
        }

        /// <summary>Colour keys, sorted by time (a copy is returned and stored).</summary>
        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = SortedColorKeys(value);
        }

        /// <summary>Alpha keys, sorted by time (a copy is returned and stored).</summary>
        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = SortedAlphaKeys(value);
        }

        public GradientMode mode
        {
            get => m_Mode;
            set => m_Mode = value;
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = SortedColorKeys(colorKeys);
            m_AlphaKeys = SortedAlphaKeys(alphaKeys);
        }

        /// <summary>Colour at time t (clamped to the first/last key outside their range).</summary>
        public Color Evaluate(float time)
        {
            Color rgb = EvaluateColor(time);
            rgb.a = EvaluateAlpha(time);
            return rgb;
        }

        private Color EvaluateColor(float t)
        {
            GradientColorKey[] keys = m_ColorKeys;
            if (keys.Length == 0)
            {
                return Color.white;
            }
            int last = keys.Length - 1;
            if (t <= keys[0].time)
            {
                return keys[0].color;
            }
            if (t >= keys[last].time)
            {
                return keys[last].color;
            }
            int next = 1;
            while (next < last && keys[next].time < t)
            {
                next++;
            }
            if (m_Mode == GradientMode.Fixed)
            {
                return keys[next].color;
            }
            GradientColorKey from = keys[next - 1];
            GradientColorKey to = keys[next];
            float span = to.time - from.time;
            float f = span > 0f ? (t - from.time) / span : 1f;
            return Color.LerpUnclamped(from.color, to.color, f);
        }

        private float EvaluateAlpha(float t)
        {
            GradientAlphaKey[] keys = m_AlphaKeys;
            if (keys.Length == 0)
            {
                return 1f;
            }
            int last = keys.Length - 1;
            if (t <= keys[0].time)
            {
                return keys[0].alpha;
            }
            if (t >= keys[last].time)
            {
                return keys[last].alpha;
            }
            int next = 1;
            while (next < last && keys[next].time < t)
            {
                next++;
            }
            if (m_Mode == GradientMode.Fixed)
            {
                return keys[next].alpha;
            }
            GradientAlphaKey from = keys[next - 1];
            GradientAlphaKey to = keys[next];
            float span = to.time - from.time;
            float f = span > 0f ? (t - from.time) / span : 1f;
            return from.alpha + (to.alpha - from.alpha) * f;
        }

        private static GradientColorKey[] SortedColorKeys(GradientColorKey[] keys)
        {
            // Stable sort by time.
            return keys == null ? new GradientColorKey[0] : keys.OrderBy(k => k.time).ToArray();
        }

        private static GradientAlphaKey[] SortedAlphaKeys(GradientAlphaKey[] keys)
        {
            return keys == null ? new GradientAlphaKey[0] : keys.OrderBy(k => k.time).ToArray();
        }
    }
}
