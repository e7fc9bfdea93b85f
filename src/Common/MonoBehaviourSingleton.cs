using UnityEngine;

namespace CYTATOR.Syverio.Common
{
    /// <summary>
    /// Parent class for Monobehaviour singleton.
    /// </summary>
    /// <typeparam name="SingletonType"> Type of singleton </typeparam>
    public abstract class MonoBehaviourSingleton<SingletonType>
        : MonoBehaviour where SingletonType : MonoBehaviourSingleton<SingletonType>
    {
        /// <summary>
        /// Retrieve instance of instantiated singleton in the scene.
        /// </summary>
        private static SingletonType m_Instance;

        /// <summary>
        /// Set when the application quits, so Instance stops creating new objects during shutdown.
        /// </summary>
        private static bool m_ApplicationQuitting;

        /// <remarks>
        /// If the application is quitting, we do not want to create a new instance of the object.
        /// It is harmless, yet it will spam in the to inform the end-user he lost the ref 
        /// (e.g.Avatars registered to a CheckPoint, etc...)
        /// </remarks>
        public static SingletonType Instance
        {
            get
            {
                // The null check uses Unity's equality, so a destroyed instance also counts as
                // missing.
                if (m_Instance == null)
                {
                    if (m_ApplicationQuitting)
                        return null;

                    // An instance already in the scene is found and preferred before a new one is
                    // created.
                    m_Instance = FindObjectOfType<SingletonType>();

                    if (m_Instance == null)
                    {
                        Debug.LogWarning(string.Format("Missing singleton '{0}' in scene. Creating a singleton instance.", typeof(SingletonType)));
                        GameObject gameObject = new GameObject(string.Format("Singleton_{0}", typeof(SingletonType)));
                        m_Instance = gameObject.AddComponent<SingletonType>();
                        // A created instance is hidden, not saved, and survives scene loads.
                        gameObject.hideFlags = HideFlags.HideAndDontSave;
                        DontDestroyOnLoad(gameObject);
                    }
                }

                return m_Instance;
            }
        }

        /// <returns> True if an instance of the singleton is available. </returns>
        public static bool Exists
        {
            // Reading Exists can create an instance, unlike Instantiated.
            get { return Instance; }
        }

        /// <returns> True if an instance of the singleton has been instantiated. </returns>
        public static bool Instantiated
        {
            // Reports only an instance already assigned, never creating one.
            get { return m_Instance; }
        }

        /// <summary>
        /// Standard Awake function by Unity Engine.
        /// </summary>
        protected virtual void Awake()
        {

            // A second copy removes its component only; its GameObject stays.
            if (m_Instance != null && m_Instance != this)
            {
                Debug.LogWarning(
                    string.Format("Multiple instances of the same singleton '{0}' found in scene. Destroying the duplicate.", typeof(SingletonType))
                );
                // Destroying the duplicate still triggers OnDestroy, which leaves the kept
                // instance in place because it is not this.
                Destroy(this);
                return;
            }

            m_Instance = this as SingletonType;
            // Subscribed only by the instance that is kept.
            Application.quitting += Quit;
        }

        /// <summary>
        /// Standard OnDestroy function by Unity Engine.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the reference, so destroying a duplicate does
            // not reset it.
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }

        /// <summary>
        /// Quit function raised when Unity Engine stops the application.
        /// </summary>
        protected virtual void Quit()
        {
            m_ApplicationQuitting = true;
        }



    }
}
