/*
 * Extracts a take archive into the current project folder as a coroutine, advancing a progress bar
 * and yielding frames so the UI stays responsive. Entries that resolve outside the project folder
 * are skipped, and existing files are never overwritten. Entries whose take folder already exists
 * only fill in missing data files and count as duplicates. Info files from new folders are
 * collected and deserialized after extraction. Each one is imported into storage under the opened
 * project or a new one named after the archive, and then deleted. A message box summarizes
 * imported takes, duplicate folders and restored files.
 */
using ProtoBuf;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class TakeImport
    {
        /// <summary>
        /// Runs as a coroutine. The caller must drive it, for example with StartCoroutine, and it
        /// ends without a message if the archive file does not exist.
        /// </summary>
        public IEnumerator Import(string archivePath, bool importInOpenedProject)
        {
            if (!File.Exists(archivePath))
                yield break;

            List<FileInfo> importTakes = new List<FileInfo>();
            HashSet<string> duplicatedDirectory = new HashSet<string>();
            // The total of 160 is the 100 spent over extraction, plus 10 for the project step,
            // plus 50 shared by the take imports.
            ProgressHandler progress = new ProgressHandler(160f);

            // Wait until the progressbar has been displayed to avoid lag
            yield return new WaitForEndOfFrame();

            string outputFolder = UserSession.Instance.ProjectPath;
            using IArchive archive = ArchiveFactory.Open(archivePath);
            // Extraction's 100 points are split evenly across entries. For example, 4 entries
            // advance the bar by 25 each.
            float fileWeight = 100f / archive.Entries.Count();
            int restoredFiles = 0;
            foreach (var file in archive.Entries)
            {
                string outputPath = Path.Combine(outputFolder, file.Key);
                // Combining a key such as "../x" can resolve outside the project. IsInsideFolder
                // rejects it, and the entry still counts toward progress.
                if (!IsInsideFolder(outputFolder, outputPath))
                {
                    Debug.LogWarning("TakeImport: Skipping archive entry outside of the project folder: " + file.Key);
                    progress.IncreaseProgress(fileWeight);
                    continue;
                }
                // The name of the entry's take folder. Duplicates are counted per folder name in a
                // set, so a folder with several existing files counts once.
                string parentDirName = Path.GetFileName(Path.GetDirectoryName(outputPath));
                if (File.Exists(outputPath))
                {
                    duplicatedDirectory.Add(parentDirName);
                    progress.IncreaseProgress(fileWeight);
                }
                else
                {
                    /*
                     * Because we don't overwrite existing files and directories at export time,
                     * we don't overwrite existing files and directories at import time either
                     * in order to preserve the totally unique structure we have created.
                     * This also helps in cases where some of the content has been restored because the whole project doesn't
                     * need to be restored from the archive.
                     */
                    if (AbstractTakeStorage.Instance.FolderExist(parentDirName))
                    {
                        duplicatedDirectory.Add(parentDirName);

                        // Restore missing files
                        if (!Path.GetExtension(outputPath).Replace(".", string.Empty).Equals(TakeExport.INFO_EXTENSION))
                        {
                            file.WriteToDirectory(outputFolder, new ExtractionOptions { ExtractFullPath = true });
                            restoredFiles++;
                        }
                    }
                    else
                    {
                        // Extracting with full paths recreates the take's folder under the project
                        // folder.
                        file.WriteToDirectory(outputFolder, new ExtractionOptions { ExtractFullPath = true });

                        // Retrieve the files to be processed
                        FileInfo fileInfo = new FileInfo(outputPath);
                        if (fileInfo.EqualsExtension(TakeExport.INFO_EXTENSION))
                        {
                            importTakes.Add(fileInfo);
                        }
                    }

                    // When IncreaseProgress returns true, the coroutine waits for the end of the
                    // frame before the next entry.
                    if (progress.IncreaseProgress(fileWeight))
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }


            if (importTakes.Any())
            {
                // Outside an opened project, a new project is created and named after the archive
                // file, e.g. "session.syverio" becomes "session".
                string projectName = Path.GetFileNameWithoutExtension(Path.GetFileName(archivePath));
                string projectComment = I18n.Tr("Imported on") + " " + DateTime.Now.ToFormatedString();
                // Takes go into the opened project, or into a new project with a comment giving
                // the import time.
                int projectId = importInOpenedProject ?
                    AbstractTakeStorage.Instance.GetCurrentProjectId() : AbstractTakeStorage.Instance.InsertProject(projectName, projectComment).ID;

                if (progress.IncreaseProgress(10f))
                {
                    yield return new WaitForEndOfFrame();
                }

                // The remaining 50 points are split across the new takes. For example, 5 takes
                // advance the bar by 10 each.
                fileWeight = 50.0f / importTakes.Count;
                foreach (FileInfo takeInfoFile in importTakes)
                {
                    TakeSerializable ts = DeserializeTakeInfo(takeInfoFile.FullName);
                    if (ts != null)
                    {
                        ts.ImportIntoStorage(outputFolder, projectId);
                    }
                    // The info file is deleted whether or not it could be read. A failed read only
                    // skips the import into storage.
                    FileUtil.DeleteFile(takeInfoFile.FullName);

                    if (progress.IncreaseProgress(fileWeight))
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            // Counts reported: new takes imported, distinct duplicate folders, and files restored
            // into existing folders.
            DisplayImportMessage(importTakes.Count, duplicatedDirectory.Count, restoredFiles);
            progress.Dispose();
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // Normalizes the root and ensures it ends with a separator, so "/proj" does not accept
            // "/project2/x". The prefix check ignores case.
            string root = Path.GetFullPath(Path.Combine(folder ?? string.Empty, "."));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private TakeSerializable DeserializeTakeInfo(string filePath)
        {
            // Registers the protobuf model on every call before deserializing.
            TakeSerializable.ProtobufInitialization();
            FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            try
            {
                var result = Serializer.Deserialize<TakeSerializable>(file);
                file.Flush();
                return result;
            }
            catch (Exception e)
            {
                Debug.LogError("TakeImport: Can't load mocap." + Environment.NewLine +
                    e.Message);
            }
            finally
            {
                file.Dispose();
            }

            return null;
        }

        private void DisplayImportMessage(int imported, int duplicated, int restored)
        {
            // Each count adds its own line only when it is above zero.
            string message = imported > 0 ? I18n.Tr("Number of takes imported successfully: {0}", imported) + Environment.NewLine : string.Empty;
            message += duplicated > 0 ? I18n.Tr("Number of duplicate takes not imported: {0}", duplicated) + Environment.NewLine : string.Empty;
            message += restored > 0 ? I18n.Tr("Number of files restored from this archive: {0}", restored) + Environment.NewLine : string.Empty;

            if (message.Length == 0)
            {
                // With every count at zero, for example an archive whose take folders all already
                // exist with all their files, a single "nothing to import" message is shown
                // instead.
                message = I18n.Tr("There is nothing to import from this archive.");
            }

            PopupManager.OpenMessageBox(message, null);
        }
    }

}
