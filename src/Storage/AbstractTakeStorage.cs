/*
 * Defines the singleton storage contract for takes, projects and their attached mocap, video,
 * checklist and configuration records, plus the events raised when these change. Awake runs SetUp
 * on the surviving instance and OnDestroy runs Dispose, while concrete storages implement the data
 * access. Helper methods resolve the current project through UserSession, create a fresh take
 * folder on disk and forward to the abstract members; protected Trigger methods let subclasses
 * raise the events.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.Storage
{
    public abstract class AbstractTakeStorage : MonoBehaviourSingleton<AbstractTakeStorage>
    {
        /// <summary>
        /// Extension shared by the default record filenames here and by the ProjectInfo,
        /// StorageInfo and TakeInfo files.
        /// </summary>
        public const string EXTENSION = "bin";
        public const string DEFAULT_CHECKLISTS_FILENAME = "Checklists" + "." + EXTENSION;
        public const string DEFAULT_CONFIGURATION_FILENAME = "Configuration" + "." + EXTENSION;
        public const string DEFAULT_VIDEO_FILENAME = "Video.mp4";
        public const string DEFAULT_MOCAP_FILENAME = "MotionCapture" + "." + EXTENSION;

        public abstract void SetUp();
        public abstract void Dispose();

        public abstract bool Initialized { get; }

        public abstract ITake GetTake(int takeId);
        public abstract IProject GetProject(int projectId);
        public abstract IEnumerable<IProject> GetProjects();
        public abstract IMocap GetMocap(int takeId);
        public abstract IVideo GetVideo(int takeId);
        public abstract string GetConfigurationFilename(int takeId);
        public abstract string GetChecklistsFilename(int takeId);

        public abstract ITake InsertTake(string name, string folder, DateTime time, string comment, int projectId);
        public abstract void DeleteTake(ITake take);
        public abstract bool UpdateTakeProject(ITake take, IProject project);

        public abstract IProject InsertProject(string name, string comment, string path = null);
        public abstract void DeleteProject(IProject project);

        public abstract void InsertMocap(int takeId, string trackingSystem, int frameCount, long weight, string filename = null);
        public abstract void InsertVideo(int takeId, long length, long weight, string filename = null);

        public abstract void InsertConfiguration(int takeId, string filename = null);
        public abstract void InsertChecklists(int takeId, string filename = null);

        public abstract IProject GetProjectOrDefault(int projectId);
        public abstract bool ProjectExist(int projectId);
        public abstract int GetProjectID(int takeId);
        public abstract IEnumerable<ITake> ProjectTakes(int projectId);

        public abstract bool FolderExist(string folder);

        public event Action<ITake> OnTakeInserted;
        public event Action<ITake> OnTakeDeleted;
        public event Action<ITake, IProject> OnTakeProjectChanged;
        public event Action<int> OnCurrentProjectChanged;
        public event Action<IProject> OnProjectInserted;
        public event Action<IProject> OnProjectDeleted;

        /// <summary>
        /// SetUp runs only when this component is Instance after the base Awake, so an extra
        /// storage component loads nothing.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (Instance == this)
            {
                SetUp();
            }
        }

        /// <summary>
        /// Dispose runs for every destroyed component, whether or not it ran SetUp.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Dispose();
        }

        // Utilitary methods

        public ITake InsertTake(string name, DateTime time, string comment, int projectId)
        {
            return InsertTake(name, GenerateTakeFolder(time, UserSession.Instance.ProjectPath), time, comment, projectId);
        }

        public ITake InsertTakeCurrentProject(string name, string folder, DateTime time, string comment)
        {
            return InsertTake(name, folder, time, comment, GetCurrentProjectId());
        }

        public ITake InsertTakeCurrentProject(string name, DateTime time, string comment)
        {
            return InsertTake(name, time, comment, GetCurrentProjectId());
        }

        /// <summary>
        /// Can change the session's current project, or create a project, when the stored ProjectId
        /// is unknown, depending on the GetProjectOrDefault override.
        /// </summary>
        public int GetCurrentProjectId()
        {
            return GetProjectOrDefault(UserSession.Instance.ProjectId).ID;
        }

        /// <summary>
        /// Does nothing for an unknown project or for the one already current, so the event fires
        /// only on a real change.
        /// </summary>
        public virtual void SetCurrentProject(int projectId)
        {
            if (ProjectExist(projectId) && UserSession.Instance.ProjectId != projectId)
            {
                UserSession.Instance.ProjectId = projectId;
                OnCurrentProjectChanged?.Invoke(projectId);
            }
        }

        public virtual IEnumerable<ITake> CurrentProjectTakes()
        {
            return ProjectTakes(UserSession.Instance.ProjectId);
        }

        /**
         * Generating a unique take folder in the project path, named from the input datetime.
         * The folder is created and its name is returned.
         */
        public string GenerateTakeFolder(DateTime startTime, string projectPath)
        {
            string prefix = startTime.ToFormatedFileName();
            string folderName;
            string generatedPath;

            do
            {
                folderName = FileUtil.GenerateRandomPrefixedName("Take", prefix);
                generatedPath = Path.Combine(projectPath, folderName);
            } while (Directory.Exists(generatedPath));

            Directory.CreateDirectory(generatedPath);

            return folderName;
        }

        // Trigger Events

        protected void TriggerTakeInsertedEvent(ITake take)
        {
            OnTakeInserted?.Invoke(take);
        }

        protected void TriggerTakeDeletedEvent(ITake take)
        {
            OnTakeDeleted?.Invoke(take);
        }

        protected void TriggerTakeProjectChanged(ITake take, IProject project)
        {
            OnTakeProjectChanged?.Invoke(take, project);
        }

        protected void TriggerCurrentProjectChangedEvent(int projectId)
        {
            OnCurrentProjectChanged?.Invoke(projectId);
        }

        protected void TriggerProjectInsertedEvent(IProject project)
        {
            OnProjectInserted?.Invoke(project);
        }

        protected void TriggerProjectDeletedEvent(IProject project)
        {
            OnProjectDeleted?.Invoke(project);
        }
    }
}
