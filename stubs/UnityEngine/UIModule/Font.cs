// Stand-in for the engine's Font asset and text enums (UnityEngine, text rendering module): Font is an inert asset.
namespace UnityEngine
{
    /// <summary>A font asset; inert (no glyphs are loaded).</summary>
    public sealed class Font : Object
    {
    }

    /// <summary>Style of a font.</summary>
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    /// <summary>Where text is anchored in its rectangle.</summary>
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>Horizontal alignment of lines of text.</summary>
    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
