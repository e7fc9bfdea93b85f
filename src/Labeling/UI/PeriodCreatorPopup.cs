/*
 * Adds a period to a technical action. The user either picks an existing action name or enters a
 * new name and colour. On validated close, the popup finds or creates the action gui and adds one
 * range starting at the replay time and spanning a quarter of the visible axis.
 */
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.ColorPicker;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class PeriodCreatorPopup : InteractablePopupWindow
    {
        [SerializeField] private Dropdown m_NamesDropdown;
        [SerializeField] private InputField m_NameField;
        [SerializeField] private Button m_ColorButton;
        [SerializeField] private GameObject m_NewTechnicalActionPanel;

        private TechnicalActionsWidget m_TechnicalActionsWidget;

        public void SetUp(TechnicalActionsWidget technicalActionsWidget)
        {
            m_TechnicalActionsWidget = technicalActionsWidget;

            // The capacity is the existing action count plus one. A capacity of 1 means there are
            // no actions yet, so the whole dropdown block is hidden.
            var options = new List<Dropdown.OptionData>(m_TechnicalActionsWidget.CompositeGui.RangeLine.TechnicalActionsSet.Count + 1);
            if (options.Capacity == 1)
            {
                m_NamesDropdown.transform.parent.gameObject.Deactivate();
            }
            else
            {
                // Entry 0 is the create choice, followed by one entry per existing name. The
                // new-action panel is shown only while entry 0 is selected.
                options.Add(new Dropdown.OptionData("- Create a new technical action -".Tr()));
                foreach (var name in m_TechnicalActionsWidget.CompositeGui.RangeLine.TechnicalActionsSet.Keys)
                {
                    options.Add(new Dropdown.OptionData(name));
                }

                m_NamesDropdown.AddOptions(options);
                m_NamesDropdown.onValueChanged.AddListener(index => { m_NewTechnicalActionPanel.SetActive(index == 0); });
            }

            // The button colour starts random and is the colour used on creation. The picker
            // changes it only when validated.
            m_ColorButton.targetGraphic.color = ColorExtension.RandomColor();
            m_ColorButton.onClick.AddListener(() =>
            {
                PopupManager.OpenColorPicker(
                    (ColorPickerArgs popup) =>
                    {
                        if (popup.Validated)
                        {
                            m_ColorButton.targetGraphic.color = popup.Color;
                        }
                    }, "OK".Tr(), "CANCEL".Tr()).SelectRandomColor();
            });
        }

        protected override void Close(PopupArgs closingArgs)
        {
            base.Close(closingArgs);
            if ((closingArgs as InteractablePopupArgs).Validated && m_TechnicalActionsWidget)
            {
                var currentTime = TakeManager.Instance.Replayer.Timer;
                TechnicalActionGui technicalActionGui;
                // Entry 0 means a new action should be created.
                if (m_NamesDropdown.value == 0)
                {
                    technicalActionGui = m_TechnicalActionsWidget.CompositeGui.CreateTechnicalAction(m_TechnicalActionsWidget.FactoryData, m_NameField.text, m_ColorButton.targetGraphic.color);
                    // A null result means the name is taken. The warning is shown and no period is
                    // added.
                    if (technicalActionGui == null)
                    {
                        PopupManager.OpenMessageBox("This technical action is already created !".Tr(), null, PopupType.Warning);
                    }
                }
                else
                {
                    // The action is found by the text of the selected entry.
                    technicalActionGui = m_TechnicalActionsWidget.CompositeGui.FindTechnicalAction(m_NamesDropdown.options[m_NamesDropdown.value].text);
                }

                if (technicalActionGui != null)
                {
                    // For example, time 10 with an axis range of 40 gives a period from 10 to 20.
                    var range = RangeFactory.Create(technicalActionGui.RangeLine, currentTime, currentTime + m_TechnicalActionsWidget.HorizontalAxis.Range * 0.25f, RangeFactory.DEFAULT_MIN_RANGE);
                    m_TechnicalActionsWidget.CompositeGui.AddPeriod(m_TechnicalActionsWidget.FactoryData, range, technicalActionGui);
                }
            }
        }
    }
}
