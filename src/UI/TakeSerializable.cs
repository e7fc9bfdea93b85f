using System;
using System.IO;

using CYTATOR.Syverio.Storage;
using ProtoBuf.Meta;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Info entry of an exported take: the take record with the names and details of its mocap,
    /// video, configuration and checklist files. It has no protobuf attributes; call
    /// ProtobufInitialization before (de)serializing it. Field numbers must not change.
    /// </summary>
    public class TakeSerializable
    {
        /// <summary>
        /// Date of the take as DateTime.ToBinary.
        /// </summary>
        public long takeDate;

        /// <summary>
        /// Take folder name, relative to the project path.
        /// </summary>
        public string takeFolder = string.Empty;

        /// <summary>
        /// File names inside the take folder. They are never null: a file the take does not have
        /// is an empty name.
        /// </summary>
        public string mocapFileName = string.Empty;
        public string videoFileName = string.Empty;
        public string configurationFileName = string.Empty;
        public string checklistsFileName = string.Empty;

        private string m_TakeName;
        private string m_TakeComment;
        private string m_MocapTracking;
        private int m_MocapFrameCount;
        private long m_MocapWeight;
        private long m_VideoLength;
        private long m_VideoWeight;

        /// <summary>
        /// Registers the fields with protobuf-net's default model. Does nothing once the type is
        /// defined there.
        /// </summary>
        public static void ProtobufInitialization()
        {
            if (RuntimeTypeModel.Default.IsDefined(typeof(TakeSerializable)))
                return;

            // Passing false skips attribute discovery, so only the fields added below are mapped.
            // The names must match the fields above.
            MetaType metaType = RuntimeTypeModel.Default.Add(typeof(TakeSerializable), false);
            metaType.Add(1, "m_TakeName");
            metaType.Add(2, "m_TakeComment");
            metaType.Add(3, "takeDate");
            metaType.Add(4, "takeFolder");
            metaType.Add(5, "mocapFileName");
            metaType.Add(6, "m_MocapTracking");
            metaType.Add(7, "m_MocapFrameCount");
            metaType.Add(8, "m_MocapWeight");
            metaType.Add(9, "videoFileName");
            metaType.Add(10, "m_VideoLength");
            metaType.Add(11, "m_VideoWeight");
            metaType.Add(12, "configurationFileName");
            metaType.Add(13, "checklistsFileName");
        }

        public void InitTake(ITake take)
        {
            m_TakeName = take.Name;
            m_TakeComment = take.Comment;
            takeDate = take.Date.ToBinary();
            takeFolder = take.Folder ?? string.Empty;
        }

        /// <summary>
        /// A null mocap leaves the take without a mocap file.
        /// </summary>
        public void InitMocap(IMocap mocap)
        {
            if (mocap == null)
            {
                mocapFileName = string.Empty;
                return;
            }

            mocapFileName = mocap.Filename ?? string.Empty;
            m_MocapTracking = mocap.Tracking;
            m_MocapFrameCount = mocap.FrameCount;
            m_MocapWeight = mocap.Weight;
        }

        /// <summary>
        /// A null video leaves the take without a video file.
        /// </summary>
        public void InitVideo(IVideo video)
        {
            if (video == null)
            {
                videoFileName = string.Empty;
                return;
            }

            videoFileName = video.Filename ?? string.Empty;
            m_VideoLength = video.Length;
            m_VideoWeight = video.Weight;
        }

        public void InitConfiguration(string filename)
        {
            configurationFileName = filename ?? string.Empty;
        }

        public void InitChecklists(string filename)
        {
            checklistsFileName = filename ?? string.Empty;
        }

        /// <summary>
        /// Inserts the take into the given project, then one record for each of its files found in
        /// projectPath/takeFolder. The files must already be extracted there.
        /// </summary>
        public void ImportIntoStorage(string projectPath, int projectId)
        {
            AbstractTakeStorage storage = AbstractTakeStorage.Instance;
            ITake take = storage.InsertTake(m_TakeName, takeFolder, DateTime.FromBinary(takeDate), m_TakeComment, projectId);
            string takePath = Path.Combine(projectPath, takeFolder);

            // The export only packs files present on disk, so a file missing here gets no record.
            if (HasFile(takePath, mocapFileName))
                storage.InsertMocap(take.ID, m_MocapTracking, m_MocapFrameCount, m_MocapWeight, mocapFileName);

            if (HasFile(takePath, videoFileName))
                storage.InsertVideo(take.ID, m_VideoLength, m_VideoWeight, videoFileName);

            if (HasFile(takePath, configurationFileName))
                storage.InsertConfiguration(take.ID, configurationFileName);

            if (HasFile(takePath, checklistsFileName))
                storage.InsertChecklists(take.ID, checklistsFileName);
        }

        private static bool HasFile(string takePath, string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && File.Exists(Path.Combine(takePath, fileName));
        }
    }
}
