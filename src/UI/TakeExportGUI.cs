/*
 * Keeps the set of take IDs chosen for export. Each take item's toggle adds or removes its ID, and
 * the export button is interactable only while the set is non-empty. Takes deleted from storage
 * drop out through OnTakeDeleted. Export asks for a save path asynchronously, writes the chosen
 * takes to an archive, and clears the selection. Import picks one file and runs the importer as a
 * coroutine.
 */
namespace CYTATOR.Syverio.UI
{
    using CYTATOR.Syverio.Common;
    using CYTATOR.Syverio.Record;
    using CYTATOR.Syverio.Storage;
    using CYTATOR.Syverio.UI.Popups;
    using CYTATOR.StandaloneFileBrowser;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class TakeExportGUI : MonoBehaviour
    {
        /// <summary>
        /// The set outlives the take items being destroyed and recreated, because SetUpTakeItem
        /// restores each toggle from it.
        /// </summary>
        private readonly HashSet<int> m_TakeIds = new HashSet<int>();

        [SerializeField] TriStateToggle m_SelectAllToggle;
        [SerializeField] Button m_ClearSelectionButton;
        [SerializeField] Button m_ImportButton;
        [SerializeField] Button m_ExportButton;

        [SerializeField] protected bool m_ImportInOpenedProject;

        protected virtual TakeExport Exporter
        {
            get { return new TakeExport(); }
        }
        protected virtual TakeImport Importer
        {
            get { return new TakeImport(); }
        }

        protected virtual string[] ImportAvailableExtensions
        {
            get { return new[] { "syverio" }; }
        }

        void OnEnable()
        {
            UpdateExportInteractivity();

            // Subscribed only while enabled, and only if the storage singleton exists at that
            // moment.
            if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
                MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnTakeDeleted += RemoveExportTake;
        }

        void Start()
        {
            m_ExportButton.onClick.AddListener(OpenExportBrowser);
            m_ImportButton.onClick.AddListener(OpenImportBrowser);
            m_ClearSelectionButton.onClick.AddListener(ClearExportList);
        }

        void OnDisable()
        {
            if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
                MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnTakeDeleted -= RemoveExportTake;

            // Disabling also drops the whole selection and unticks the subscribed toggles.
            ClearExportList();
        }

        public void SetUpTakeItem(AbstractTakeItem takeItem)
        {
            // Set without notify, so restoring the state does not re-enter SetExportStatus.
            takeItem.ExportToggle.SetIsOnWithoutNotify(m_TakeIds.Contains(takeItem.Take.ID));
            takeItem.ExportToggle.onValueChanged.AddListener((value) => SetExportStatus(value, takeItem.Take.ID));
            m_SelectAllToggle.SubscribeToggle(takeItem.ExportToggle);
        }

        public void ResetTakeItem(AbstractTakeItem takeItem)
        {
            m_SelectAllToggle.UnsubscribeToggle(takeItem.ExportToggle);
        }

        void UpdateExportInteractivity()
        {
            m_ExportButton.interactable = m_TakeIds.Count > 0;
        }

        void AddExportTake(int takeId)
        {
            m_TakeIds.Add(takeId);
            UpdateExportInteractivity();
        }

        void RemoveExportTake(ITake take)
        {
            RemoveExportTake(take.ID);
        }

        void RemoveExportTake(int takeId)
        {
            m_TakeIds.Remove(takeId);
            UpdateExportInteractivity();
        }

        void ClearExportList()
        {
            // Unticks the toggles subscribed to the select-all toggle, then empties the set.
            m_SelectAllToggle.SetAllSubTogglesOn(false, false);
            m_TakeIds.Clear();
            UpdateExportInteractivity();
        }

        void SetExportStatus(bool export, int takeId)
        {
            if (export)
                AddExportTake(takeId);
            else
                RemoveExportTake(takeId);
        }

        void OpenExportBrowser()
        {
            // The default name is the translated prefix, a dash, and the current local time as
            // day, month, year, 12-hour hour, minutes and seconds joined by underscores.
            var initialFileName = string.Format("{0}-{1:d_M_yyyy_hh_mm_ss}", I18n.Tr("SyverioExport"), DateTime.Now);

            FileBrowser.SaveFileAsync(ExportTakesArchive, I18n.Tr("Save File"), UserSession.DesktopPath, initialFileName, new[] { "syverio" });
        }

        void ExportTakesArchive(string archivePath)
        {
            // A null or empty path ends the export with nothing written.
            if (string.IsNullOrEmpty(archivePath))
                return;

            if (m_TakeIds.Count == 0)
            {
                Debug.LogError("TakeExportGUI: there is not any takes selected to export. Export aborted.");
                return;
            }

            // Takes are looked up by ID as the exporter enumerates them. Exporter returns a new
            // TakeExport on every read.
            Exporter.Export(archivePath, m_TakeIds.Select((takeId) => MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetTake(takeId)));
            ClearExportList();
        }

        void OpenImportBrowser()
        {
            // Unlike the export dialog this one is synchronous, and it is limited to extensions
            // that subclasses can override.
            var filePath = FileBrowser.OpenSingleFile(I18n.Tr("Import SYVERIO archive"), UserSession.DesktopPath, ImportAvailableExtensions );

            if (string.IsNullOrEmpty(filePath))
                return;

            Import(filePath);
        }

        protected virtual void Import(string filePath)
        {
            // The coroutine runs on this component, so deactivating this GameObject stops the
            // import.
            StartCoroutine(Importer.Import(filePath, m_ImportInOpenedProject));
        }

    }

}
