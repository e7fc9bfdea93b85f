/*
 * Shows one checklist type for the take currently loaded. It listens to the take manager,
 * generates the checklist GUI under m_GenerationTransform when a take loads, and clears it when
 * the take unloads or this component is disabled. Edit mode and result mode are exclusive. In edit
 * mode the generated controls are interactable and the validate button shows. Validating marks the
 * checklist filled, shows the score sums and saves the checklists to the take's storage.
 */
using CYTATOR.Syverio.Record;
using System;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

namespace CYTATOR.Syverio.Checklist.UI
{
    public class MentalChecklistGUI : MonoBehaviour
    {
        [SerializeField]
        private ChecklistType m_ChecklistType = default;
        [SerializeField]
        private ChecklistTheme m_Theme = default;

        [SerializeField]
        private Transform m_GenerationTransform = default;

        [SerializeField]
        private Button m_ValidateChecklistButton = default;
        [SerializeField]
        private Button m_EditButton = default;

        [SerializeField]
        [Array(new string[] { "Sum good scores", "Sum average scores", "Sum bad scores", "Sum marked questions" })]
        private Text[] m_ResultsTexts = new Text[Enum.GetNames(typeof(MentalScore)).Length + 1];
        [SerializeField]
        private GameObject m_ResultsContainer = default;

        private ChecklistComponent m_Checklist;

        private void Awake()
        {
            // Clearing on Awake hides the buttons and results before any take is shown.
            ClearGui();
        }

        private void OnEnable()
        {
            m_ValidateChecklistButton.onClick.AddListener(ValidateChecklist);
            m_EditButton.onClick.AddListener(EditChecklist);

            var takeManager = TakeManager.Instance;
            takeManager.OnTakeLoaded += LoadChecklistData;
            takeManager.OnTakeUnloaded += ClearGui;
        }

        private void OnDisable()
        {
            m_ValidateChecklistButton.onClick.RemoveListener(ValidateChecklist);
            m_EditButton.onClick.RemoveListener(EditChecklist);

            // Instance is reached only when Exists reports a manager, so disabling after the
            // manager is gone removes no handlers.
            if (TakeManager.Exists)
            {
                var takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded -= LoadChecklistData;
                takeManager.OnTakeUnloaded -= ClearGui;
            }
            ClearGui();
        }

        private void LoadChecklistData(Core.Take loadedTake)
        {
            ClearGui();

            // TryGetChecklist fills m_Checklist. If the take has no checklist of this type, the
            // area stays cleared.
            if (loadedTake.ChecklistsConfiguration.TryGetChecklist(m_ChecklistType, out m_Checklist))
            {
                RootChecklistComponentGui.Generate(m_Checklist, m_GenerationTransform, m_Theme);

                // A checklist that is already filled opens in result mode, and an unfilled one
                // opens editable.
                SetEditMode(!loadedTake.ChecklistsConfiguration.IsChecklistFilled(m_ChecklistType));
            }
        }

        private void ClearGui()
        {
            m_ValidateChecklistButton.transform.parent.gameObject.Deactivate();
            m_EditButton.transform.parent.gameObject.Deactivate();
            m_ResultsContainer.Deactivate();

            m_GenerationTransform.DestroyChildren();
        }

        private void SetEditMode(bool editModeOn)
        {
            // The CanvasGroup's interactable flag locks or unlocks all generated controls below
            // the generation root at once.
            m_GenerationTransform.GetAddComponent<CanvasGroup>().interactable = editModeOn;
            m_ValidateChecklistButton.transform.parent.gameObject.SetActive(editModeOn);
            m_EditButton.transform.parent.gameObject.SetActive(!editModeOn);
            m_ResultsContainer.SetActive(!editModeOn);
            if (!editModeOn)
            {
                UpdateResults();
            }
        }

        private void UpdateResults()
        {
            int[] scores = m_Checklist.MentalScoreSums;
            // Each MentalScore value is used directly as an index into both scores and
            // m_ResultsTexts. The fixed index 3 below is the slot after the score values, which
            // holds the marked-question sum when MentalScore has three members.
            foreach (int mentalScore in Enum.GetValues(typeof(MentalScore)))
            {
                m_ResultsTexts[mentalScore].text = scores[mentalScore].ToString();
            }
            m_ResultsTexts[3].text = scores[3].ToString();
        }

        private void ValidateChecklist()
        {
            var take = TakeManager.Instance.OpenedTake;
            // Does nothing without an opened take.
            if (take != null)
            {
                take.ChecklistsConfiguration.SetChecklistFilled(m_ChecklistType, true);
                SetEditMode(false);
                take.ChecklistsConfiguration.SaveChecklists(take.StorageTake);
            }
        }

        private void EditChecklist()
        {
            SetEditMode(true);
        }
    }
}
