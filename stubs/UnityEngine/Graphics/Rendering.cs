// Stand-in for the engine's render-state enums (UnityEngine.Rendering): plain values.
namespace UnityEngine.Rendering
{
    /// <summary>Blend factor of a render state.</summary>
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        DstColor = 2,
        SrcColor = 3,
        OneMinusDstColor = 4,
        SrcAlpha = 5,
        OneMinusSrcColor = 6,
        DstAlpha = 7,
        OneMinusDstAlpha = 8,
        SrcAlphaSaturate = 9,
        OneMinusSrcAlpha = 10
    }

    /// <summary>Which faces are culled.</summary>
    public enum CullMode
    {
        Off = 0,
        Front = 1,
        Back = 2
    }

    /// <summary>Depth or stencil comparison.</summary>
    public enum CompareFunction
    {
        Disabled = 0,
        Never = 1,
        Less = 2,
        Equal = 3,
        LessEqual = 4,
        Greater = 5,
        NotEqual = 6,
        GreaterEqual = 7,
        Always = 8
    }
}
