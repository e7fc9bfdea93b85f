using UnityEngine;

namespace CYTATOR.Syverio.Common
{
    /// <summary>
    /// Parent class for Scriptable Objects singleton.
    /// </summary>
    /// <typeparam name="SingletonType"> Type of singleton </typeparam>
    public abstract class ScriptableObjectSingleton<SingletonType>
        : ScriptableObject where SingletonType : ScriptableObjectSingleton<SingletonType>
    {
        /// <summary>
        /// Created on demand in memory rather than loaded from an asset.
        /// </summary>
        private static SingletonType m_Instance;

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
                // Unity's equality treats a destroyed asset as null, so a new one is created.
                if (m_Instance == null)
                {
                    // No instance is created during shutdown; callers get null.
                    if (m_ApplicationQuitting)
                    {
                        return null;
                    }

                    // Created instances are kept across scene loads.
                    m_Instance = CreateInstance<SingletonType>();
                    DontDestroyOnLoad(m_Instance);
                }

                return m_Instance;
            }
        }

        /// <returns> True if an instance of the singleton is available. </returns>
        public static bool Exists
        {
            // Reading Exists creates the instance when missing.
            get { return Instance; }
        }

        protected virtual void Awake()
        {

            // A second instance is destroyed and the first stays registered.
            if (m_Instance != null && m_Instance != this)
            {
                Debug.LogWarning(
                    string.Format("Multiple instances of the same singleton '{0}'. Destroying the duplicate.", typeof(SingletonType))
                );
                Destroy(this);
                return;
            }

            m_Instance = this as SingletonType;
            Application.quitting += Quit;
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the reference.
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
