/*
 * Implements the abstract take storage on the SQLite database: takes, projects and their mocap,
 * video, checklist and configuration records are read and written through the table classes. Each
 * insert or delete of a take or project raises the matching base-class event after the database
 * work is done. Deleting a take clears its dependent rows and their files, then its project link
 * and its own row, then its folder. GetProjectOrDefault falls back to the first stored project, or
 * creates one when none exist.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.Database
{
    public class DBTakeStorage : AbstractTakeStorage
    {
        /// <summary>
        /// Reading DataService.SQLite opens the connection and creates the tables on first use; the
        /// value itself is discarded.
        /// </summary>
        public override void SetUp()
        {
            _ = DataService.SQLite;
        }

        /// <summary>
        /// Closes the shared connection; the next access to DataService.SQLite opens it again.
        /// </summary>
        public override void Dispose()
        {
            DataService.Close();
        }

        public override bool Initialized => DataService.Initialized;

        public override ITake GetTake(int takeId)
        {
            return Take.Select(takeId);
        }

        public override IProject GetProject(int projectId)
        {
            return Project.Select(projectId);
        }

        public override IEnumerable<IProject> GetProjects()
        {
            return Project.SelectAll<Project>().Cast<IProject>();
        }

        public override IMocap GetMocap(int takeId)
        {
            return Mocap.SelectFromTakeId(takeId);
        }

        public override IVideo GetVideo(int takeId)
        {
            return Video.SelectFromTakeId(takeId);
        }

        /// <summary>
        /// Null when the take has no checklist row.
        /// </summary>
        public override string GetChecklistsFilename(int takeId)
        {
            return Checklists.SelectFromTakeId(takeId)?.filename;
        }

        public override string GetConfigurationFilename(int takeId)
        {
            return Configuration.SelectFromTakeId(takeId)?.lc_filename;
        }

        /// <summary>
        /// The take row is inserted first so that it has its assigned id for the take_project link;
        /// listeners are told only after both rows are written.
        /// </summary>
        public override ITake InsertTake(string name, string folder, DateTime time, string comment, int projectId)
        {
            var take = Take.Insert(name, comment, folder, time);
            Take_project.Insert(take.ID, projectId);
            TriggerTakeInsertedEvent(take);
            return take;
        }

        /// <summary>
        /// Dependent rows and their files are removed before the take row, and the folder goes
        /// last, after each record has deleted its own file inside it.
        /// </summary>
        public override void DeleteTake(ITake take)
        {
            var takeFolder = take.GetFolderPath();
            var takeId = take.ID;

            // Each lookup yields null when the take lacks that record, and the null-conditional
            // call then skips it.
            Mocap.SelectFromTakeId(takeId)?.Delete(takeFolder);
            Video.SelectFromTakeId(takeId)?.Delete(takeFolder);
            Configuration.SelectFromTakeId(takeId)?.Delete(takeFolder);
            Checklists.SelectFromTakeId(takeId)?.Delete(takeFolder);

            Take_project.DeleteTake(takeId);
            Take.Delete<Take>(takeId);

            FileUtil.DeleteFolder(takeFolder);
            TriggerTakeDeletedEvent(take);
        }

        /// <summary>
        /// Returns true only when the link changed: UpdateProject gives 0 for the same project, a
        /// missing link row gives 0 here, and otherwise the insert result is compared to 1. The
        /// change event is raised in every case.
        /// </summary>
        public override bool UpdateTakeProject(ITake take, IProject project)
        {
            var takeProject = Take_project.Select(take.ID);

            var result = (takeProject == null) ? 0
                                       : takeProject.UpdateProject(project.ID);
            TriggerTakeProjectChanged(take, project);
            return result == 1;
        }

        /// <summary>
        /// Stores the project with its name, comment and the current time, then raises the inserted
        /// event.
        /// </summary>
        public override IProject InsertProject(string name, string comment, string path = null)
        {
            Project project = Project.Insert(name, comment);
            TriggerProjectInsertedEvent(project);
            return project;
        }

        /// <summary>
        /// Link rows go before the project row; the takes themselves stay in the take table.
        /// </summary>
        public override void DeleteProject(IProject project)
        {
            Take_project.DeleteProject(project.ID);
            Project.Delete<Project>(project.ID);
            TriggerProjectDeletedEvent(project);
        }

        public override void InsertMocap(int takeId, string trackingSystem, int frameCount, long weight, string filename = null)
        {
            // A null filename falls back to the base class default mocap filename.
            Mocap.Insert(takeId, filename ?? DEFAULT_MOCAP_FILENAME, trackingSystem, frameCount, weight);
        }

        public override void InsertVideo(int takeId, long length, long weight, string filename = null)
        {
            Video.Insert(takeId, filename ?? DEFAULT_VIDEO_FILENAME, length, weight);
        }

        public override void InsertChecklists(int takeId, string filename = null)
        {
            Checklists.Insert(takeId, filename ?? DEFAULT_CHECKLISTS_FILENAME);
        }

        public override void InsertConfiguration(int takeId, string filename = null)
        {
            Configuration.Insert(takeId, filename ?? DEFAULT_CONFIGURATION_FILENAME);
        }

        /// <summary>
        /// Example: if project 7 does not exist and other projects do, the first one returned by
        /// the table is made current through SetCurrentProject; with no projects at all, a new
        /// project with translated default name and comment is inserted.
        /// </summary>
        public override IProject GetProjectOrDefault(int projectId)
        {
            IProject project = Project.Select(projectId);
            if (project == null)
            {
                var projects = Project.SelectAll<Project>().ToList();
                if (projects.Count != 0)
                {
                    project = projects.First();
                    SetCurrentProject(project.ID);
                }
                else
                {
                    project = InsertProject(I18n.Tr("New project"),
                                         I18n.Tr("This is a brand new project to get started !"));
                }
            }
            return project;
        }

        public override bool ProjectExist(int projectId)
        {
            return Project.Select(projectId) != null;
        }

        public override int GetProjectID(int takeId)
        {
            return Take_project.SelectProject(takeId);
        }

        /// <summary>
        /// Joins take with take_project on the take id and keeps only links to projectId, so a take
        /// without a link row never appears.
        /// </summary>
        public override IEnumerable<ITake> ProjectTakes(int projectId)
        {
            return TableModel.Query<Take>("SELECT t.* " +
                                     "FROM take AS t " +
                                     "INNER JOIN take_project AS tp ON tp.take_id = t.t_id " +
                                     $"AND tp.project_id = {projectId}").Cast<ITake>();
        }

        /// <summary>
        /// True when at least one take row has t_folder equal to folder.
        /// </summary>
        public override bool FolderExist(string folder)
        {
            return TableModel.Table<Take>().Count(take => take.t_folder.Equals(folder)) > 0;
        }
    }
}
