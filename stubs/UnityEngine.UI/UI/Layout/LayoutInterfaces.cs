// Stand-in for the engine's layout interfaces (UnityEngine.UI): ILayoutElement, ILayoutController, ILayoutGroup, ILayoutIgnorer.
namespace UnityEngine.UI
{
    /// <summary>A component that reports layout sizes of its RectTransform.</summary>
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    /// <summary>A component that sets sizes and positions of RectTransforms.</summary>
    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    /// <summary>A layout controller that arranges its children.</summary>
    public interface ILayoutGroup : ILayoutController
    {
    }

    /// <summary>A component whose RectTransform layout groups may skip.</summary>
    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }
}
