/*
 * Global storage record saved as a StorageInfo file in the session's database directory: the next
 * free take and project IDs and the registered project folders. Handing out an ID saves the record
 * at once.
 */
using System.Collections.Generic;
using System.IO;
using CYTATOR.Syverio.IO;
using ProtoBuf;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    [ProtoContract]
    public class StorageInformation
    {
        public const string STORAGE_INFO_FILENAME = "StorageInfo" + "." + AbstractTakeStorage.EXTENSION;

        /// <summary>
        /// Next take ID to hand out; this code only ever increases it.
        /// </summary>
        [ProtoMember(1)]
        public int UnusedTakeID { get; set; }
        [ProtoMember(2)]
        public int UnusedProjectID { get; set; }
        [ProtoMember(3)]
        public List<string> ProjectsPaths { get; set; }

        public static string StorageInfoPath => Path.Combine(UserSession.Instance.DatabaseDirectory, STORAGE_INFO_FILENAME);

        public StorageInformation()
        {
            UnusedTakeID = 0;
            UnusedProjectID = 0;
            ProjectsPaths = new List<string>();
        }

        /// <summary>
        /// Returns the current value and saves the increment; with UnusedTakeID at 5 it returns 5
        /// and stores 6.
        /// </summary>
        public int GetNextTakeID()
        {
            var result = UnusedTakeID;
            UnusedTakeID++;
            Save();
            return result;
        }

        public int GetNextProjectID()
        {
            var result = UnusedProjectID;
            UnusedProjectID++;
            Save();
            return result;
        }

        /// <summary>
        /// A missing file yields a fresh record with zero counters, saved straight away.
        /// </summary>
        public static StorageInformation Load()
        {
            if (!File.Exists(StorageInfoPath))
            {
                var value = new StorageInformation();
                value.Save();
                return value;
            }
            return IO.Serializer.Deserialize<StorageInformation>(StorageInfoPath);
        }

        public void Save()
        {
            IO.Serializer.Serialize(this, StorageInfoPath);
        }
    }
}
