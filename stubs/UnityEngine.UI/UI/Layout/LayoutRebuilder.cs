// Stand-in for the engine's LayoutRebuilder (UnityEngine.UI): an immediate rebuild runs the layout passes over a sub-tree.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Runs layout. ForceRebuildLayoutImmediate computes the layout inputs (children first) and
    /// then applies the layout controllers (parents first), horizontal then vertical.
    /// </summary>
    public static class LayoutRebuilder
    {
        /// <summary>Rebuilds the layout of a RectTransform and its children now.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            PerformLayoutCalculation(layoutRoot, element => element.CalculateLayoutInputHorizontal());
            PerformLayoutControl(layoutRoot, controller => controller.SetLayoutHorizontal());
            PerformLayoutCalculation(layoutRoot, element => element.CalculateLayoutInputVertical());
            PerformLayoutControl(layoutRoot, controller => controller.SetLayoutVertical());
        }

        private static List<T> GetEnabled<T>(RectTransform rect) where T : class
        {
            var result = new List<T>();
            foreach (Component component in rect.GetComponents<Component>())
            {
                if (!(component is T item))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                result.Add(item);
            }
            return result;
        }

        private static bool HasLayoutGroup(RectTransform rect)
        {
            foreach (Component component in rect.GetComponents<Component>())
            {
                if (component is ILayoutGroup)
                {
                    return true;
                }
            }
            return false;
        }

        private static void PerformLayoutControl(RectTransform rect, System.Action<ILayoutController> action)
        {
            if (rect == null)
            {
                return;
            }
            List<ILayoutController> controllers = GetEnabled<ILayoutController>(rect);
            if (controllers.Count == 0)
            {
                // No controller here: children of this rect are not driven from this root.
                return;
            }
            // Self controllers size the rect itself before the groups place its children.
            foreach (ILayoutController controller in controllers)
            {
                if (!(controller is ILayoutGroup))
                {
                    action(controller);
                }
            }
            foreach (ILayoutController controller in controllers)
            {
                if (controller is ILayoutGroup)
                {
                    action(controller);
                }
            }
            for (int i = 0; i < rect.childCount; i++)
            {
                PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
            }
        }

        private static void PerformLayoutCalculation(RectTransform rect, System.Action<ILayoutElement> action)
        {
            if (rect == null)
            {
                return;
            }
            List<ILayoutElement> elements = GetEnabled<ILayoutElement>(rect);
            // Only sub-trees under layout elements or groups take part in the calculation.
            if (elements.Count > 0 || HasLayoutGroup(rect))
            {
                for (int i = 0; i < rect.childCount; i++)
                {
                    PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
                }
                foreach (ILayoutElement element in elements)
                {
                    action(element);
                }
            }
        }
    }
}
