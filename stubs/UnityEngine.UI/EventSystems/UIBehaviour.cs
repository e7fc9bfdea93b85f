// Stand-in for the engine's UIBehaviour (UnityEngine.EventSystems): base of the UI components, exposing the engine messages as protected virtual methods.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base class of UI components. The engine's messages are declared protected virtual so that
    /// derived components override them; the player loop calls them like any script message.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Called when the component is created.</summary>
        protected virtual void Awake()
        {
        }

        /// <summary>Called when the component becomes enabled and active.</summary>
        protected virtual void OnEnable()
        {
        }

        /// <summary>Called before the first Update after enabling.</summary>
        protected virtual void Start()
        {
        }

        /// <summary>Called when the component becomes disabled or inactive.</summary>
        protected virtual void OnDisable()
        {
        }

        /// <summary>Called when the component is destroyed.</summary>
        protected virtual void OnDestroy()
        {
        }

        /// <summary>True when the game object is active and the component enabled.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
