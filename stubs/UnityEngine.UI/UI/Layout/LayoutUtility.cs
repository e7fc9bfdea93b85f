// Stand-in for the engine's layout size queries (UnityEngine.UI LayoutUtility), used by the layout groups.
namespace UnityEngine.UI
{
    /// <summary>
    /// Reads the layout sizes of a RectTransform from its enabled ILayoutElement components: the
    /// highest layoutPriority wins, negative values are ignored, and among equal priorities the
    /// largest value is used.
    /// </summary>
    internal static class LayoutUtility
    {
        /// <summary>
        /// LayoutUtility is public in Unity, but it is internal in this stub, so only its own
        /// assembly can call these queries. Unity also offers per-axis helpers such as GetMinWidth
        /// and GetPreferredHeight, which this stub lacks.
        /// </summary>
        public static float GetMinSize(RectTransform rect, int axis)
        {
            return axis == 0
                ? GetLayoutProperty(rect, e => e.minWidth, 0f)
                : GetLayoutProperty(rect, e => e.minHeight, 0f);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return axis == 0
                ? Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0f), GetLayoutProperty(rect, e => e.preferredWidth, 0f))
                : Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0f), GetLayoutProperty(rect, e => e.preferredHeight, 0f));
        }

        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            return axis == 0
                ? GetLayoutProperty(rect, e => e.flexibleWidth, 0f)
                : GetLayoutProperty(rect, e => e.flexibleHeight, 0f);
        }

        private static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue)
        {
            if (rect == null)
            {
                return 0f;
            }
            float result = defaultValue;
            int maxPriority = int.MinValue;
            foreach (Component component in rect.GetComponents<Component>())
            {
                if (!(component is ILayoutElement element))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                int priority = element.layoutPriority;
                if (priority < maxPriority)
                {
                    continue;
                }
                float value = property(element);
                if (value < 0f)
                {
                    continue;
                }
                if (priority > maxPriority)
                {
                    result = value;
                    maxPriority = priority;
                }
                else if (value > result)
                {
                    result = value;
                }
            }
            return result;
        }
    }
}
