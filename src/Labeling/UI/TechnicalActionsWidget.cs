/*
 * The labelling tab that builds the technical action timeline from a composite and owns the shared
 * PeriodArea band. It also opens the period creation and edit popups. Review actions from the tab
 * or the context menu go to StatisticsController, and the header toggles are kept matching them.
 * Loading always resets first, which clears reviewed ranges and destroys the previous GUIs in the
 * widget and in the header stack.
 */
using System;
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.MessageBox;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class TechnicalActionsWidget : AbstractRangeWidget<PeriodGui>
    {
        #region Exposed Properties
        public TechnicalActionCompositeGui CompositeGui { get; private set; }

        [Header("Technical Actions")]
        public TechnicalActionFactoryData FactoryData;

        public PeriodArea SelectedPeriodArea;
        #endregion

        #region SerializedFields
        [SerializeField] private PeriodCreatorPopup m_PeriodCreatorPrefab;
        [SerializeField] private PeriodEditorPopup m_PeriodEditorPrefab;
        #endregion

        #region Public Methods
        public void Load(TechnicalActionComposite technicalActionComposite)
        {
            ResetWidget();

            CompositeGui = TechnicalActionCompositeGui.Create(FactoryData, technicalActionComposite);
        }

        public override void ResetWidget()
        {
            // The review list is cleared only when a StatisticsController already exists.
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
                MonoBehaviourSingleton<StatisticsController>.Instance.ClearReviewedRanges();
            transform.DestroyChildren();
            FactoryData.TechnicalActionsStack.content.DestroyChildren();
            CompositeGui = null;
        }

        public static TechnicalActionsWidget FindFrom(Component component)
        {
            // GetComponentInParent also checks the component's own object, so this works when
            // called on the widget itself.
            return component.GetComponentInParent<TechnicalActionsWidget>();
        }

        public void OpenPeriodCreationPopup()
        {
            PopupManager.OpenCustomInteractablePopup(m_PeriodCreatorPrefab).SetUp(this);
        }

        public override void SetTabActive(bool active)
        {
            FactoryData.TechnicalActionsStack.gameObject.SetActive(active);
            foreach (var period in CompositeGui.RangesComponents)
            {
                // Locked periods stay visible while the tab is inactive.
                period.Show(active || period.Locked);
            }
        }

        public void ReviewAllTechnicalActions()
        {
            // Only periods not yet reviewed are sent, so already reviewed ranges are not passed
            // again.
            MonoBehaviourSingleton<StatisticsController>.Instance.ReviewRanges(
                CompositeGui.TechnicalActionsGui.SelectMany(technicalActionGui =>
                    technicalActionGui.RangesComponents.Where(period => !period.Reviewed).Select(period => period.Range)));

            foreach (var technicalActionGui in CompositeGui.TechnicalActionsGui)
            {
                technicalActionGui.Header.StatsToggle.SetAllSubTogglesOn(true, false);
            }
        }

        public void ClearSelection()
        {
            foreach (var technicalActionGui in CompositeGui.TechnicalActionsGui)
            {
                technicalActionGui.Header.StatsToggle.SetAllSubTogglesOn(false, false);
            }
            MonoBehaviourSingleton<StatisticsController>.Instance.ClearReviewedRanges();
        }
        #endregion

        #region Private Methods
        protected override void OnContextMenuRemove(UnityEngine.Object range)
        {
            PopupManager.OpenMessageBox(I18n.Tr("Do you really want to remove this period ?"),
                popup =>
                {
                    if (popup.Validated && range is PeriodGui periodGui)
                    {
                        if (periodGui.Reviewed)
                            MonoBehaviourSingleton<StatisticsController>.Instance.UnreviewRange(periodGui.Range);
                        // The review is withdrawn before the removal.
                        CompositeGui.RemoveRange(periodGui);
                    }
                }, PopupType.Warning, I18n.Tr("REMOVE"), InteractablePopupWindow.DEFAULT_CANCEL_TEXT);
        }

        protected override void OnContextMenuEdit(UnityEngine.Object range)
        {
            if (range is PeriodGui periodGui)
            {
                // The editor is set up with the period's technical action line, not the period.
                PopupManager.OpenCustomInteractablePopup(m_PeriodEditorPrefab)
                    .SetUp(periodGui.RangeLineGui, this);
            }
        }
        #endregion
    }
}
