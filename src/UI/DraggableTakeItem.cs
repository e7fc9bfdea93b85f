/*
 * Lets a take row be dragged onto a project row to move the take into that project. Begin-drag
 * creates an icon on the root canvas and hides the row by scaling it to zero. Each drag event
 * moves the icon over the rectangle under the pointer and selects the first hovered project toggle
 * as a highlight. End-drag destroys the icon and restores the row. It then offers the take to each
 * hovered project until one accepts it.
 */
using CYTATOR.Syverio.Storage;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace CYTATOR.Syverio.UI {
  /// <summary>
  /// Component of an item that can be dragged in the take list to a project list item
  /// to update its project.
  /// </summary>
  public class DraggableTakeItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    [SerializeField]
    private Sprite    m_TakeIcon;
    [SerializeField]
    private TakeItem  m_TakeItem;

    private GameObject m_DraggingIcon;
    private RectTransform m_DraggingPlane;
    /// <summary>
    /// Holds the project row currently selected as the drop highlight, so the highlight changes
    /// only when the pointer leaves that row.
    /// </summary>
    private GameObject m_HighlightedProjectItem;

    #region IBeginDragHandler
    public void OnBeginDrag(PointerEventData eventData) {
      var parentCanvas = GetComponentInParent<Canvas>().rootCanvas;
      // With no root canvas there is no icon; OnDrag and OnEndDrag check for a null icon before
      // using it.
      if (parentCanvas == null) {
        return;
      }
      
      m_DraggingIcon = new GameObject("DragIcon");
      m_DraggingIcon.transform.SetParent(parentCanvas.transform, false);
      m_DraggingIcon.transform.SetAsLastSibling();

      var image = m_DraggingIcon.AddComponent<Image>();
      image.sprite = m_TakeIcon;
      image.SetNativeSize();
      // The icon ignores raycasts so it does not sit between the pointer and the rows;
      // pointerData.hovered then still lists the project items underneath.
      image.raycastTarget = false;

      m_DraggingPlane = (RectTransform) transform;
      SetDraggedPosition(eventData);
      
      // Scaling to zero hides the row without deactivating it, so this component keeps receiving
      // the drag events.
      m_TakeItem.transform.localScale = Vector3.zero;
    }
    #endregion
    #region IDragHandler
    private void SetDraggedPosition(PointerEventData pointerData) {
      // The icon follows the rectangle under the pointer and copies its rotation; when nothing is
      // hovered, the previous plane is reused.
      if (pointerData.pointerEnter != null && pointerData.pointerEnter.transform as RectTransform != null) {
        m_DraggingPlane = pointerData.pointerEnter.transform as RectTransform;
      }

      if (RectTransformUtility.ScreenPointToWorldPointInRectangle
               (m_DraggingPlane, pointerData.position, pointerData.pressEventCamera, out var globalMousePos)) {
        m_DraggingIcon.transform.position = globalMousePos;
        m_DraggingIcon.transform.rotation = m_DraggingPlane.rotation;
      }
    }
    public void OnDrag(PointerEventData pointerData) {
      if (m_DraggingIcon != null) {
        SetDraggedPosition(pointerData);
      }

      // While the pointer stays over the highlighted project nothing changes. On leaving it,
      // selection goes back to the row's overview button before another project is searched.
      if (m_HighlightedProjectItem) {
        if (pointerData.hovered.Contains(m_HighlightedProjectItem)) {
          return;
        }
        m_TakeItem.OpenOverviewButton.Select();
        m_HighlightedProjectItem = null;
      }

      foreach (var go in pointerData.hovered) {
        var pi = go.GetComponent<ProjectItem>();
        if (!pi) {
          continue;
        }
        pi.Toggle.Select();
        m_HighlightedProjectItem = pi.gameObject;
        break;
      }
    }
    #endregion
    #region IEndDragHandler
    public void OnEndDrag(PointerEventData pointerData) {
      if (m_DraggingIcon != null) {
        Destroy(m_DraggingIcon);
      }

      m_DraggingIcon         = null;
      m_TakeItem.transform.localScale = Vector3.one;

      foreach (var go in pointerData.hovered) {
        var pi = go.GetComponent<ProjectItem>();
        if (!pi) {
          continue;
        }
        
        // If UpdateProject returns false, the loop tries the next hovered project.
        if (m_TakeItem.Take.UpdateProject(pi.Project)) {
          m_TakeItem.OpenOverviewButton.Select();
          break;
        }
      }
    }
    #endregion
  }
}
