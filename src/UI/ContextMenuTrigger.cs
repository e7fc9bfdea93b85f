/*
 * Opens its ContextMenu on a right click, passing its own GameObject as the target the items act
 * on.
 */
namespace CYTATOR.Syverio.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class ContextMenuTrigger : AbstractContextMenuTrigger, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
                ContextMenu.Open(gameObject);
        }
    }
}
