/*
 * Edits a technical action's name and colour. The name field and button are prefilled, and the
 * colour picker opens on the current colour. On validated close, the popup renames the action if
 * the name changed and then applies the colour; otherwise it warns and applies nothing.
 */
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.ColorPicker;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class PeriodEditorPopup : InteractablePopupWindow
    {
        [SerializeField] private InputField m_NameField;
        [SerializeField] private Button m_ColorButton;

        private TechnicalActionGui m_TechnicalActionGui;
        private TechnicalActionsWidget m_TechnicalActionsWidget;

        public void SetUp(TechnicalActionGui technicalActionGui, TechnicalActionsWidget technicalActionsWidget)
        {
            m_TechnicalActionGui = technicalActionGui;
            m_TechnicalActionsWidget = technicalActionsWidget;

            m_NameField.text = m_TechnicalActionGui.RangeLine.Name;
            m_ColorButton.targetGraphic.color = m_TechnicalActionGui.RangeLine.Color;
            // The picker updates the button colour only when validated; the action itself changes
            // only on close.
            m_ColorButton.onClick.AddListener(() =>
            {
                PopupManager.OpenColorPicker(
                    (ColorPickerArgs popup) =>
                    {
                        if (popup.Validated)
                        {
                            m_ColorButton.targetGraphic.color = popup.Color;
                        }
                    }, "OK".Tr(), "CANCEL".Tr()).SelectColor(m_TechnicalActionGui.RangeLine.Color);
            });
        }

        protected override void Close(PopupArgs closingArgs)
        {
            base.Close(closingArgs);
            if ((closingArgs as InteractablePopupArgs).Validated && m_TechnicalActionGui && m_TechnicalActionsWidget)
            {
                // An unchanged name skips the rename. The colour is applied only when the name is
                // unchanged or the rename succeeds.
                if (m_TechnicalActionGui.RangeLine.Name == m_NameField.text || m_TechnicalActionsWidget.CompositeGui.RenameTechnicalAction(m_TechnicalActionGui, m_NameField.text))
                {
                    m_TechnicalActionGui.ChangeColor(m_ColorButton.targetGraphic.color);
                }
                else
                {
                    // A failed rename is reported as a duplicate if the name already exists,
                    // otherwise as an invalid name.
                    if (m_TechnicalActionsWidget.CompositeGui.RangeLine.TechnicalActionsSet.ContainsKey(m_NameField.text))
                    {
                        PopupManager.OpenMessageBox("This technical action is already created !".Tr(), null, PopupType.Warning);
                    }
                    else
                    {
                        PopupManager.OpenMessageBox("The specified name is invalid.".Tr(), null, PopupType.Warning);
                    }
                }
            }
        }
    }
}
