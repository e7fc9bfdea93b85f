/*
 * Packs takes into a zip archive with the .syverio extension. For each take it builds a
 * TakeSerializable from storage, writes it with protobuf to a temporary file, and adds that file
 * with the take's mocap, video, configuration and checklist files under one folder per take.
 * Entries point at files on disk, and the archive is written and disposed inside a loading dialog.
 * OnArchived then runs only after a successful save. Subclasses can override OnArchived and
 * TemporaryCachePath.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Graph;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using ProtoBuf;
using ProtoBuf.Meta;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class TakeExport
    {
        public TakeManagerGUI Takes { get; set; }
        public const string ARCHIVE_EXTENSION = "syverio";
        /// <summary>
        /// Extension of each take's serialized info entry. TakeImport uses it to pick out which
        /// extracted files describe takes.
        /// </summary>
        public const string INFO_EXTENSION = "take"; 
        public bool allowTakeDuplication = true;
        public CompressionType compression;

        public TakeExport()
        {
            // Registers the protobuf model for TakeSerializable only if the default runtime model
            // does not define it yet.
            if (!RuntimeTypeModel.Default.IsDefined(typeof(TakeSerializable)))
            {
                TakeSerializable.ProtobufInitialization();
            }
        }

        public void Export(string archivePath, IEnumerable<ITake> takes)
        {
            // The comparison is case-sensitive, so a path ending in ".SYVERIO" also goes through
            // ChangeExtension.
            if (!Path.GetExtension(archivePath).Equals(".syverio"))
            {
                archivePath = Path.ChangeExtension(archivePath, ARCHIVE_EXTENSION);
            }

            ZipArchive archive = ZipArchive.Create();
            foreach (ITake take in takes)
            {
                // A null take ends the loop, so takes after it are not exported.
                if (take == null)
                    break;

                TakeSerializable ts = new TakeSerializable();
                ts.InitTake(take);
                ts.InitMocap(AbstractTakeStorage.Instance.GetMocap(take.ID));
                ts.InitVideo(AbstractTakeStorage.Instance.GetVideo(take.ID));
                ts.InitConfiguration(AbstractTakeStorage.Instance.GetConfigurationFilename(take.ID));
                ts.InitChecklists(AbstractTakeStorage.Instance.GetChecklistsFilename(take.ID));

                if (allowTakeDuplication)
                {
                    // Generate a unique folder in case we want to duplicate takes
                    string suffix = DateTime.FromBinary(ts.takeDate).ToFormatedFileName();
                    // The new folder name is set before serializing, so the info file inside the
                    // archive records the same folder its entries are stored under.
                    ts.takeFolder = FileUtil.GenerateRandomPrefixedName(I18n.Tr("Import"), suffix);
                }

                // Returns the temporary path even when serialization failed and logged an error,
                // so the entry is still added.
                string ts_filename = SerializeTakeData(ts);
                // Entry names take the form "ID-date.take" inside the take's folder.
                string ts_entry_filename = string.Format("{0}-{1}.{2}", take.ID, take.Date.ToFormatedFileName(), INFO_EXTENSION);
                archive.AddEntry(ts.takeFolder + "/" + ts_entry_filename, new FileInfo(ts_filename));

                string mocap = take.TakeFile(ts.mocapFileName);
                // Each data file is added only if it exists on disk, so a take without video, for
                // example, exports without a video entry.
                if (File.Exists(mocap))
                    archive.AddEntry(ts.takeFolder + "/" + ts.mocapFileName, new FileInfo(mocap));

                string video = take.TakeFile(ts.videoFileName);
                if (File.Exists(video))
                    archive.AddEntry(ts.takeFolder + "/" + ts.videoFileName, new FileInfo(video));

                string config = take.TakeFile(ts.configurationFileName);
                if (File.Exists(config))
                    archive.AddEntry(ts.takeFolder + "/" + ts.configurationFileName, new FileInfo(config));

                string checklists = take.TakeFile(ts.checklistsFileName);
                if (File.Exists(checklists))
                    archive.AddEntry(ts.takeFolder + "/" + ts.checklistsFileName, new FileInfo(checklists));
            }

            // Entries only reference files on disk; their contents are read when ExportWork saves
            // the archive in the loading dialog, and OnArchived runs after that work if it saved.
            var archived = false;
            PopupManager.OpenLoadingDialog(
                () =>
                {
                    archived = ExportWork(archivePath, archive);
                },
                null,
                () =>
                {
                    if (archived)
                        OnArchived(archivePath);
                });
        }

        protected virtual void OnArchived(string archivePath)
        {
            Debug.Log("Archived : " + archivePath);
        }

        private bool ExportWork(string archivePath, ZipArchive archive)
        {
            // FileMode.Create truncates an existing archive at this path.
            FileStream archiveStream = new FileStream(archivePath, System.IO.FileMode.Create);
            try
            {
                // Closing the stream writes its last buffered bytes, so it can fail too.
                using (archiveStream)
                    archive.SaveTo(archiveStream, compression);
                return true;
            }
            catch (Exception e)
            {
                // A failed save is logged and its partial archive deleted; OnArchived does not run.
                Debug.LogError("Error while trying to export Takes : " + e.Message);
                File.Delete(archivePath);
                return false;
            }
            finally
            {
                // The archive is disposed whether or not the save succeeded, so an archive built
                // by Export is used for one save only.
                archive.Dispose();
            }
        }

        protected virtual string TemporaryCachePath()
        {
            // Path.GetTempFileName creates an empty, uniquely named file and returns its path.
            return Path.GetTempFileName();
        }

        private string SerializeTakeData(TakeSerializable ts)
        {
            string filePath = TemporaryCachePath();
            FileStream file = new FileStream(filePath, System.IO.FileMode.Create, FileAccess.Write);
            try
            {
                // Protobuf writes the take description into the temporary file, which is later
                // added as the take's info entry.
                Serializer.Serialize(file, ts);
                file.Flush();
            }
            catch (Exception e)
            {
                Debug.LogError("Can't save take data. " + e.Message);
            }
            finally
            {
                file.Dispose();
            }

            return filePath;
        }

    }
}
