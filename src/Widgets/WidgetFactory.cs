/*
 * Helpers that create widgets on new GameObjects, optionally under a parent, and add widgets to
 * existing ones.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    public static class WidgetFactory
    {
        public static WidgetType CreateWidget<WidgetType>(Transform parent = null, string name = null) where WidgetType : MonoBehaviour, IWidget
        {
            GameObject gameObject = new GameObject();
            if (parent)
            {
                // With worldPositionStays set to false, the local transform is kept, so the child
                // is placed relative to its parent.
                gameObject.transform.SetParent(parent, false);
            }
            // A null, empty or whitespace name falls back to the type name, e.g. GraphWidget.
            gameObject.name = string.IsNullOrWhiteSpace(name) ? typeof(WidgetType).Name : name;
            return gameObject.AddComponent<WidgetType>();
        }

        public static AxedCompositeWidget CreateAxedCompositeWidget(Transform parent = null, string name = null, params AbstractAxedWidget[] components)
        {
            AxedCompositeWidget widget = CreateWidget<AxedCompositeWidget>(parent, name);
            foreach (AbstractAxedWidget component in components)
            {
                // Listed components are only recorded in the list; they are not reparented under
                // the new widget.
                widget.Components.Add(component);
            }
            return widget;
        }

        public static WidgetType AddWidget<WidgetType>(this AbstractWidget widget) where WidgetType : MonoBehaviour, IWidget
        {
            // Adds the widget to the same GameObject as the given widget instead of creating a new
            // one.
            return widget.gameObject.AddComponent<WidgetType>();
        }
    }
}
