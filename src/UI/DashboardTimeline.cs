/*
 * Keeps the dashboard's labels and technical-actions widgets in step with the loaded take. On
 * enable it subscribes to take load and unload and to assessment loading. When a take loads, each
 * widget is filled from that take's range configuration. When a take unloads or the component is
 * disabled, both widgets are reset and the graph statistics are unloaded.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Labeling.UI;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary> Handles the Dashboard timeline. </summary>
    [RequireComponent(typeof(GraphManager), typeof(GraphColors))]
    public class DashboardTimeline : MonoBehaviour
    {
        [SerializeField] private LabelsWidget m_LabelsWidget = null;
        [SerializeField] private TechnicalActionsWidget m_TechnicalActionsWidget = null;
        [SerializeField] private Text m_LabelManagerTitle = null;
        [SerializeField] private Toggle m_LabelsTabToggle = null;
        [SerializeField] private Toggle m_TechnicalActionsTabToggle = null;

        #region Properties

        private GraphManager GraphManager
        {
            // Looks the component up on every access. RequireComponent on the class keeps a
            // GraphManager on the same GameObject.
            get { return GetComponent<GraphManager>(); }
        }

        #endregion

        private void OnEnable()
        {
            if (ErgoController.Exists)
            {
                ErgoController.Instance.AddAssessmentLoadedCallback(ChangeAssessment);
            }
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded += SetUp;
                takeManager.OnTakeUnloaded += Clear;
            }
        }

        private void OnDisable()
        {
            if (ErgoController.Exists)
            {
                ErgoController.Instance.OnAssessmentLoaded -= ChangeAssessment;
            }
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded -= SetUp;
                takeManager.OnTakeUnloaded -= Clear;
            }
            // Clear runs even when neither manager exists, so the widgets and statistics are reset
            // on every disable.
            Clear();
        }

        private void SetUp(Core.Take take)
        {
            // Uses the stored take's name as the title of the label manager.
            m_LabelManagerTitle.text = take.StorageTake.Name;
            m_LabelsWidget.Load(take.RangeConfiguration.Labels);
            // Each widget's tab is made active from its toggle's current isOn state. Only the
            // widget whose tab is selected starts active, and the toggles are left as they are.
            m_LabelsWidget.SetTabActive(m_LabelsTabToggle.isOn);
            m_TechnicalActionsWidget.Load(take.RangeConfiguration.TechnicalActions);
            m_TechnicalActionsWidget.SetTabActive(m_TechnicalActionsTabToggle.isOn);
        }

        private void ChangeAssessment(RapidAssessment assessment)
        {
            // Assessments that do not depend on a limb, loaded while the graph tab is open, turn
            // the labels toggle on through its toggle group, which switches the selected tab to
            // labels.
            if (!assessment.IsLimbDependent() && GraphManager.TabOpened)
            {
                m_LabelsTabToggle.SetOnInGroup();
            }
        }

        private void Clear()
        {
            // Both widgets are emptied before the statistics are unloaded, so neither widget keeps
            // entries from the take that was just closed.
            m_LabelsWidget.ResetWidget();
            m_TechnicalActionsWidget.ResetWidget();
            GraphManager.UnloadStatistics();
        }
    }
}
