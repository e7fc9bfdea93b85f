/*
 * Holds the ContextMenu a trigger opens and logs an error at Start if that reference is unset.
 */
namespace CYTATOR.Syverio.UI
{
    using UnityEngine;

    public class AbstractContextMenuTrigger : MonoBehaviour
    {
        public ContextMenu ContextMenu;

        void Start()
        {
            if (ContextMenu == null)
                Debug.LogError("ContextMenuTrigger : missing ContextMenu reference.");
        }
    }
}
