// Stand-in for the engine's Scene struct (UnityEngine.SceneManagement): the single scene objects live in; prefab stand-ins have none.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene of a game object. There is one scene here; objects whose root is inactive (the stand-in for prefab
    /// assets, kept under an inactive root) belong to no scene, so their scene has a null name and is not valid.
    /// </summary>
    public struct Scene
    {
        internal const string MainSceneName = "Main";

        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        /// <summary>The scene's name; null for an object that is not in a scene.</summary>
        public string name => m_Name;

        /// <summary>True for a real scene.</summary>
        public bool IsValid()
        {
            return m_Name != null;
        }
    }
}
