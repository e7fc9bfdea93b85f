/*
 * Switches between the NIOSH and X35109 statistics panels through a dropdown, keeping at most one
 * panel open. Awake fills the dropdown with two entries whose order gives the NIOSH_ID and
 * X35109_ID indices, and routes value changes to OpenView. When a take loads, the open panel is
 * closed and the take's first manual handling label picks the panel to open. Without such a label,
 * an information message is shown and NIOSH opens by default. Panels chosen in code are also
 * opened through the dropdown, so its value and the panel shown stay in step.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Manages Manual Handling statistics views (<see cref="NioshStatisticsGUI"/> and <see cref="X35109StatisticsGUI"/>).
    /// </summary>
    public class ManualHandlingView : MonoBehaviour
    {
        [SerializeField]
        private NioshStatisticsGUI m_NioshStatisticsGUI;

        [SerializeField]
        private X35109StatisticsGUI m_X35109StatisticsGUI;

        [SerializeField]
        private Dropdown m_ManualHandlingDropdown;

        /// <summary>
        /// The one panel now shown, or null; OpenView and CloseOpenedView keep it in step with what
        /// is active.
        /// </summary>
        private AbstractManualHandlingStatisticsGUI m_OpenedView;

        /// <summary>
        /// These indices must follow the order of the options added in Awake.
        /// </summary>
        private const int NIOSH_ID = 0;
        private const int X35109_ID = 1;

        void Awake()
        {
            if (!m_NioshStatisticsGUI)
            {
                Debug.LogError($"{nameof(ManualHandlingView)}: missing m_NioshStatisticsGUI reference.");
            }
            if (!m_X35109StatisticsGUI)
            {
                Debug.LogError($"{nameof(ManualHandlingView)}: missing m_X35109StatisticsGUI reference.");
            }

            m_ManualHandlingDropdown.ClearOptions();
            // The list order sets the option indices: NIOSH first, X35109 second.
            m_ManualHandlingDropdown.AddOptions(new List<string>() { Assessment.Niosh.GetTranslation(), Assessment.X35109.GetTranslation() });

            // Any index other than the two known ones is ignored and leaves the current panel
            // open.
            m_ManualHandlingDropdown.onValueChanged.AddListener((int index) =>
            {
                if (index == NIOSH_ID)
                {
                    OpenView(m_NioshStatisticsGUI);
                }
                else if (index == X35109_ID)
                {
                    OpenView(m_X35109StatisticsGUI);
                }
            });
        }

        private void OnEnable()
        {
            if (MonoBehaviourSingleton<TakeManager>.Exists)
            {
                MonoBehaviourSingleton<TakeManager>.Instance.OnTakeLoaded += LoadAvailableManualHandlingView;
            }
        }
        private void OnDisable()
        {
            if (MonoBehaviourSingleton<TakeManager>.Exists)
            {
                MonoBehaviourSingleton<TakeManager>.Instance.OnTakeLoaded -= LoadAvailableManualHandlingView;
            }
            CloseOpenedView();
        }

        private void OpenView(AbstractManualHandlingStatisticsGUI view)
        {
            // Choosing the panel already open does nothing, so it is neither reset nor
            // reactivated.
            if (view != m_OpenedView)
            {
                // The previous panel is reset and deactivated before the new one is shown.
                CloseOpenedView();

                m_OpenedView = view;
                m_OpenedView.gameObject.Activate();
            }
        }

        private void OpenView(Assessment assessment)
        {
            // Any assessment other than X35109 maps to the NIOSH entry.
            int index = (assessment == Assessment.X35109) ? X35109_ID : NIOSH_ID;
            // Setting a Unity Dropdown to its current value raises no change event, so the
            // listener is invoked by hand. Without this, a take whose label matches the current
            // selection would leave no panel open after CloseOpenedView.
            if (m_ManualHandlingDropdown.value == index)
            {
                m_ManualHandlingDropdown.onValueChanged.Invoke(index);
            }
            else
            {
                // A new value raises onValueChanged, whose listener opens the matching panel.
                m_ManualHandlingDropdown.value = index;
            }
        }

        private void OpenDefaultView()
        {
            OpenView(Assessment.Niosh);
        }

        private void CloseOpenedView()
        {
            // Unity's object check is also false for a destroyed panel, which is then not touched.
            if (m_OpenedView)
            {
                m_OpenedView.ResetStatistics();
                m_OpenedView.gameObject.Deactivate();
                m_OpenedView = null;
            }
        }

        private void LoadAvailableManualHandlingView(Take take)
        {
            // Closing first clears m_OpenedView, so OpenView reopens even the same panel with
            // fresh data.
            CloseOpenedView();

            // The first matching label in label order decides; labels [other, X35109, Niosh] open
            // the X35109 panel.
            LabelLine manualHandlingLabel = take.RangeConfiguration.Labels.FirstOrDefault((label) => label.Assessment == Assessment.Niosh || label.Assessment == Assessment.X35109);
            if (manualHandlingLabel != null)
            {
                OpenView(manualHandlingLabel.Assessment);
            }
            else
            {
                string messageTr = I18n.Tr("There isn't any NIOSH or X35109 label set on this Take.");
                string hint = I18n.Tr("Please add at least one to access manual handling information.");
                Popups.PopupManager.OpenMessageBox(messageTr + Environment.NewLine + hint, null, Popups.PopupType.Information);
                // A panel still opens after the message, so the view is never left empty.
                OpenDefaultView();
            }
        }
    }
}
