// Stand-in for the engine's Material and Shader assets (UnityEngine): property values are kept per material; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader, known by name. The built-in shaders the scripts use declare the properties the
    /// engine's do; any other name declares _Color and _MainTex.
    /// </summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private static readonly Dictionary<string, string[]> s_BuiltInProperties = new Dictionary<string, string[]>
        {
            ["Standard"] = new[] { "_Color", "_MainTex", "_Cutoff", "_Glossiness", "_GlossMapScale", "_Metallic", "_MetallicGlossMap", "_BumpScale", "_BumpMap", "_Parallax", "_ParallaxMap", "_OcclusionStrength", "_OcclusionMap", "_EmissionColor", "_EmissionMap", "_DetailMask", "_DetailAlbedoMap", "_DetailNormalMapScale", "_DetailNormalMap", "_UVSec", "_Mode", "_SrcBlend", "_DstBlend", "_ZWrite" },
            ["Sprites/Default"] = new[] { "_MainTex", "_Color", "PixelSnap", "_RendererColor", "_Flip", "_AlphaTex", "_EnableExternalAlpha" },
            ["UI/Default"] = new[] { "_MainTex", "_Color", "_StencilComp", "_Stencil", "_StencilOp", "_StencilWriteMask", "_StencilReadMask", "_ColorMask", "_UseUIAlphaClip" },
            ["Hidden/Internal-Colored"] = new[] { "_Color", "_SrcBlend", "_DstBlend", "_SrcAlphaBlend", "_DstAlphaBlend", "_ZWrite", "_ZBias", "_ZTest", "_Cull" },
            ["Unlit/Color"] = new[] { "_Color" },
            ["Unlit/Texture"] = new[] { "_MainTex" },
            ["Unlit/Transparent"] = new[] { "_MainTex" },
        };

        private static readonly string[] s_DefaultProperties = { "_Color", "_MainTex" };

        private readonly HashSet<string> m_Properties;

        private Shader(string shaderName)
        {
            name = shaderName;
            m_Properties = new HashSet<string>(s_BuiltInProperties.TryGetValue(shaderName, out string[] properties) ? properties : s_DefaultProperties);
        }

        /// <summary>The shader with this name (the same object on every call); null for an empty name.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader(name);
                s_Shaders[name] = shader;
            }
            return shader;
        }

        internal bool Declares(string property)
        {
            return m_Properties.Contains(property);
        }
    }

    /// <summary>
    /// A shader with its property values. Values are kept by property name; reading one never set
    /// gives the shader's default (white for colours, 0 for numbers, no texture).
    /// </summary>
    public class Material : Object
    {
        private const string COLOR = "_Color";
        private const string MAIN_TEXTURE = "_MainTex";

        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            if (shader == null)
            {
                throw new System.ArgumentNullException(nameof(shader));
            }
            this.shader = shader;
            name = string.Empty;
        }

        /// <summary>Copies the shader, the name and every property value of another material.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException(nameof(source));
            }
            shader = source.shader;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Ints = new Dictionary<string, int>(source.m_Ints);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Shader shader { get; set; }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get => GetColor(COLOR);
            set => SetColor(COLOR, value);
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get => GetTexture(MAIN_TEXTURE);
            set => SetTexture(MAIN_TEXTURE, value);
        }

        /// <summary>Whether the shader declares this property.</summary>
        public bool HasProperty(string name)
        {
            return shader != null && shader.Declares(name);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            if (m_Colors.TryGetValue(name, out Color value))
            {
                return value;
            }
            return HasProperty(name) ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            m_Ints.Remove(name);
        }

        public float GetFloat(string name)
        {
            if (m_Floats.TryGetValue(name, out float value))
            {
                return value;
            }
            return m_Ints.TryGetValue(name, out int integer) ? integer : 0f;
        }

        public void SetInt(string name, int value)
        {
            m_Ints[name] = value;
            m_Floats.Remove(name);
        }

        public int GetInt(string name)
        {
            if (m_Ints.TryGetValue(name, out int value))
            {
                return value;
            }
            return m_Floats.TryGetValue(name, out float number) ? (int)number : 0;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_Textures.TryGetValue(name, out Texture value) ? value : null;
        }

        /// <summary>Activates a pass for immediate drawing (inert); true as the pass exists.</summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }
}
