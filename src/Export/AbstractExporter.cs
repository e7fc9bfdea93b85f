/*
 * Lets the user pick a save location and then writes the export there through the subclass's
 * Generate. The chosen name is forced to the subclass's Extension. Generate runs inside the
 * ThreadStart delegate handed to the loading dialog. Access-right failures during writing are
 * reported by posting an error box through the Dispatcher.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.UI.Popups;

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;

using UnityEngine;

using SFB = CYTATOR.StandaloneFileBrowser;

namespace CYTATOR.Syverio.Export
{
    public abstract class AbstractExporter
    {
        /// <summary>
        /// Used both as the save dialog's filter and to replace whatever extension the user typed.
        /// </summary>
        public abstract string Extension { get; }
        public abstract Assessment Assessment { get; }

        /// <summary>
        /// When the dialog returns a null, empty or whitespace path, nothing is exported and no
        /// message is shown.
        /// </summary>
        public void OpenExportLocationPopup()
        {
            string path;

            // Filename exemple: "Postural analysis-2019-07-23T17_02_02"
            try
            {
                path = SFB.FileBrowser.SaveFile(I18n.Tr("Save File"),
                                                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                                $"{I18n.Tr("Export")}-{DateTime.Now.ToFormatedFileName()}",
                                                new[] { Extension });
                if (!string.IsNullOrWhiteSpace(path))
                {
                    // Path.ChangeExtension swaps the typed extension, so "report.txt" with
                    // Extension "pdf" becomes "report.pdf".
                    path = Path.ChangeExtension(path, Extension);
                    PopupManager.OpenLoadingDialog(new ThreadStart(() =>
                    {
                        try
                        {
                            Generate(path);
                        }
                        catch (Exception e) when (e is UnauthorizedAccessException || e is SecurityException)
                        {
                            Debug.LogError($"{nameof(AbstractExporter)}: Invalid access rights.");
                            // The error box is queued through Dispatcher.InvokeAsync instead of
                            // being opened directly from inside the ThreadStart delegate.
                            Dispatcher.InvokeAsync(() =>
                                PopupManager.OpenMessageBox("Invalid access rights.", type: PopupType.Error));
                        }
                    }), onClose: () =>
                        PopupManager.OpenMessageBox(
                            I18n.Tr("Ergonomic report successfully saved."),
                            type: PopupType.Information)
                        );
                }
            }
            catch (ArgumentException e)
            {
                Debug.LogError($"{nameof(AbstractExporter)}: {e.Message}");
                PopupManager.OpenMessageBox(I18n.Tr("Invalid file name"), type: PopupType.Error);
            }
            catch (InvalidDataException e)
            {
                // InvalidDataException is only logged; the user sees no popup for it.
                Debug.LogError($"{nameof(AbstractExporter)}: {e.Message}");
            }

        }

        /// <summary>
        /// Receives the path with Extension already applied and writes the whole export to it.
        /// </summary>
        public abstract void Generate(string path);
    }
}
