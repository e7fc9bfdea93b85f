/*
 * Widget contracts. They cover a widget lifecycle of initialize, reset, update, draw, show and
 * hide, line style settings, and a formatter that turns float values into label text. The graph
 * drawer combines the widget, drawer and graph contracts and adds a color.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    public interface ILineConfiguration
    {
        Color Color { get; set; }
        float Width { get; set; }
    }

    public interface ILabelsFormatter
    {
        string Format(float value);
    }

    public interface IWidget
    {
        void Initialize();
        /// <summary>
        /// Initialized reports whether Initialize has already run on this widget.
        /// </summary>
        bool Initialized { get; }
        void ResetWidget();
        void UpdateWidget();
        void DrawWidget();
        void ShowWidget();
        void HideWidget();
    }
    public interface IGraphWidgetDrawer : IWidgetDrawer, IGraphWidget, IWidget
    {
        Color Color { get; set; }
    }
}
