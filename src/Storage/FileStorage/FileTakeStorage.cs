/*
 * Keeps projects and takes as serialized files on disk. A StorageInformation record lists project
 * folders and hands out IDs; each project folder holds a ProjectInfo file and a Takes folder, and
 * each take subfolder holds a TakeInfo file. SetUp loads the record and projects once, then fills
 * a take cache for the session's current project only, so take lookups and the Insert* calls work
 * only on that project's takes. Each change saves the touched record straight away and then raises
 * the matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    /// <summary>
    /// Storage implementation that stores data in file system. Uses ProtoBufs for serialization.
    /// </summary>
    public class FileTakeStorage : AbstractTakeStorage
    {
        /// <summary>
        /// Cache of the current project's takes by ID, refilled by each SetUp.
        /// </summary>
        private Dictionary<int, Take> m_Takes = new Dictionary<int, Take>();
        /// <summary>
        /// Null until SetUp and again after Dispose; members that read it throw in that state.
        /// </summary>
        private Dictionary<int, Project> m_Projects;
        private StorageInformation m_StorageInformation;

        /// <summary>
        /// Projects and the storage record are loaded only when null, so a repeat call just refills
        /// the take cache. Listed paths without a ProjectInfo file are dropped and the record is
        /// saved; two projects with the same ID make Add throw.
        /// </summary>
        public override void SetUp()
        {
            m_Takes.Clear();

            if (m_StorageInformation == null)
                m_StorageInformation = StorageInformation.Load();

            if (m_Projects == null)
            {
                m_Projects = new Dictionary<int, Project>();
                var invalidProjects = new List<string>();

                foreach (string projectPath in m_StorageInformation.ProjectsPaths)
                {
                    if (File.Exists(Path.Combine(projectPath, Project.PROJECT_INFO_FILENAME)))
                    {
                        Project project = Project.Load(projectPath);
                        m_Projects.Add(project.ID, project);
                    }
                    else
                    {
                        invalidProjects.Add(projectPath);
                    }
                }

                // Remove invalid paths from the storage information list
                if (invalidProjects.Count != 0)
                {
                    foreach (var invalidProject in invalidProjects)
                    {
                        m_StorageInformation.ProjectsPaths.Remove(invalidProject);
                    }
                    
                    m_StorageInformation.Save();
                }
            }

            // When the session project is unknown, ProjectTakes yields nothing and the cache stays
            // empty.
            foreach (Take take in ProjectTakes(UserSession.Instance.ProjectId))
                m_Takes.Add(take.ID, take);
        }

        public override void Dispose()
        {
            m_Projects?.Clear();
            m_Projects = null;
            m_Takes.Clear();
            m_StorageInformation = null;
        }

        public override bool Initialized => m_StorageInformation != null;

        public override ITake GetTake(int takeId)
        {
            return TryGetTake(takeId);
        }

        public override IProject GetProject(int projectId)
        {
            if (m_Projects.TryGetValue(projectId, out Project project))
                return project;
            return null;
        }

        public override IEnumerable<IProject> GetProjects()
        {
            return m_Projects.Values;
        }

        public override IMocap GetMocap(int takeId)
        {
            return TryGetTake(takeId)?.Mocap;
        }

        public override IVideo GetVideo(int takeId)
        {
            return TryGetTake(takeId)?.Video;
        }

        public override string GetChecklistsFilename(int takeId)
        {
            return TryGetTake(takeId)?.ChecklistsFilename;
        }

        public override string GetConfigurationFilename(int takeId)
        {
            return TryGetTake(takeId)?.ConfigurationFilename;
        }

        /// <summary>
        /// The ID is taken and persisted before the project lookup, so an unknown projectId throws
        /// with that ID already used. The take is saved under the session's ProjectPath through
        /// GetFolderPath.
        /// </summary>
        public override ITake InsertTake(string name, string folder, DateTime time, string comment, int projectId)
        {
            var take = new Take(
                m_StorageInformation.GetNextTakeID(),
                name,
                folder,
                time,
                comment,
                m_Projects[projectId]
                );
            m_Takes.Add(take.ID, take);
            take.Save();
            TriggerTakeInsertedEvent(take);
            return take;
        }

        /// <summary>
        /// Deletes the folder on disk first, then drops the cache entry and raises the event.
        /// </summary>
        public override void DeleteTake(ITake take)
        {
            FileUtil.DeleteFolder(take.GetFolderPath());

            m_Takes.Remove(take.ID);
            TriggerTakeDeletedEvent(take);
        }

        /// <summary>
        /// Compares projects by reference, so an equal but different instance counts as a change.
        /// The take must be a Take, and it stays in the current cache.
        /// </summary>
        public override bool UpdateTakeProject(ITake take, IProject project)
        {
            if (take.Project == project)
                return false;

            var fileTake = (Take)take;
            fileTake.Project = project;
            fileTake.Save();

            TriggerTakeProjectChanged(take, project);

            return true;
        }

        /// <summary>
        /// The full path lets the duplicate check match differently written forms of one folder; a
        /// duplicate returns null without taking an ID.
        /// </summary>
        public override IProject InsertProject(string name, string comment, string path = null)
        {
            path = Path.GetFullPath(path ?? UserSession.Instance.ProjectPath );

            if (m_StorageInformation.ProjectsPaths.Contains(path))
                return null;

            var project = new Project(
               m_StorageInformation.GetNextProjectID(),
               name,
               path,
               comment
               );

            m_StorageInformation.ProjectsPaths.Add(path);
            m_StorageInformation.Save();

            m_Projects.Add(project.ID, project);
            project.Save();
            Directory.CreateDirectory(project.TakesDirectory);
            TriggerProjectInsertedEvent(project);
            return project;
        }

        /// <summary>
        /// Removes the ProjectInfo file and Takes folder but not the project folder itself, then
        /// unregisters its path.
        /// </summary>
        public override void DeleteProject(IProject project)
        {
            FileUtil.DeleteFile(((Project)project).ProjectInfoPath);
            FileUtil.DeleteFolder(((Project)project).TakesDirectory);

            m_StorageInformation.ProjectsPaths.Remove(m_Projects[project.ID].Path);
            m_StorageInformation.Save();

            m_Projects.Remove(project.ID);

            TriggerProjectDeletedEvent(project);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the take is not in the current project's cache; a null
        /// filename picks the default name.
        /// </summary>
        public override void InsertMocap(int takeId, string trackingSystem, int frameCount, long weight, string filename = null)
        {
            var take = m_Takes[takeId];
            take.Mocap = new Mocap {
                Tracking = trackingSystem,
                Filename = filename ?? DEFAULT_MOCAP_FILENAME,
                FrameCount = frameCount,
                Weight = weight
            };
            take.Save();
        }

        public override void InsertVideo(int takeId, long length, long weight, string filename = null)
        {
            var take = m_Takes[takeId];
            take.Video = new Video
            {
                Length = length,
                Weight = weight,
                Filename = filename ?? DEFAULT_VIDEO_FILENAME
            };
            take.Save();
        }

        public override void InsertChecklists(int takeId, string filename = null)
        {
            var take = m_Takes[takeId];
            take.ChecklistsFilename = filename ?? DEFAULT_CHECKLISTS_FILENAME;
            take.Save();
        }

        public override void InsertConfiguration(int takeId, string filename = null)
        {
            var take = m_Takes[takeId];
            take.ConfigurationFilename = filename ?? DEFAULT_CONFIGURATION_FILENAME;
            take.Save();
        }

        /// <summary>
        /// Points ProjectPath at the new project's Takes folder, which GetFolderPath then uses for
        /// every take path.
        /// </summary>
        public override void SetCurrentProject(int projectId)
        {
            if (ProjectExist(projectId) && UserSession.Instance.ProjectId != projectId)
            {
                var session = UserSession.Instance;
                session.ProjectId = projectId;
                session.ProjectPath = m_Projects[projectId].TakesDirectory;

                // Reloads the take cache for the new project before listeners are notified, so
                // handlers that read takes see the new project's.
                SetUp();

                TriggerCurrentProjectChangedEvent(projectId);
            }
        }

        /// <summary>
        /// Falls back in order: the requested project, then the first stored one made current, then
        /// a new project at the session's ProjectPath made current.
        /// </summary>
        public override IProject GetProjectOrDefault(int projectId)
        {
            if (m_Projects.TryGetValue(projectId, out var project))
            {
                return project;
            }

            // Set First as the current porject.
            if (m_Projects.Count != 0)
            {
                project = m_Projects.First().Value;
                SetCurrentProject(project.ID);

                return project;
            }

            // Create a new project if no project was found.
            var newProject = InsertProject(I18n.Tr("New project"), I18n.Tr("This is a brand new project to get started !"));
            SetCurrentProject(newProject.ID);

            return newProject;
        }

        public override bool ProjectExist(int projectId)
        {
            return m_Projects.ContainsKey(projectId);
        }

        public override int GetProjectID(int takeId)
        {
            return m_Takes[takeId].Project.ID;
        }

        /// <summary>
        /// Lazy: each enumeration lists the Takes folder again, and Take.Load may rewrite a take's
        /// stored project ID. Subfolders without a readable TakeInfo file are skipped.
        /// </summary>
        public override IEnumerable<ITake> ProjectTakes(int projectId)
        {
            if (!m_Projects.ContainsKey(projectId))
                yield break;

            // Get project.
            var project = m_Projects[projectId];

            // List all directories in the project folder and parse them in Take if there is a TakeInfo file.
            var directories = Directory.GetDirectories(project.TakesDirectory, "*", SearchOption.TopDirectoryOnly);
            foreach (var directory in directories)
            {
                var take = Take.Load(directory, project);
                if (take != null)
                    yield return take;
            }
        }

        /// <summary>
        /// Returns the cache rather than scanning the disk again.
        /// </summary>
        public override IEnumerable<ITake> CurrentProjectTakes()
        {
            return m_Takes.Values;
        }

        private Take TryGetTake(int takeId) =>
            m_Takes.TryGetValue(takeId, out var take) ? take : null;

        /// <summary>
        /// Checks only the cached takes of the current project, comparing folder names exactly.
        /// </summary>
        public override bool FolderExist(string folder)
        {
            return m_Takes.Values.Count(take => take.Folder == folder) > 0;
        }
    }
}
