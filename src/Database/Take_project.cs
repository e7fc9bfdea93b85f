/*
 * Maps the take_project link table and manages a take's project link: inserts, lookups by take,
 * and bulk deletes by take or by project, with the id formatted into the SQL text. UpdateProject
 * replaces a link by deleting and re-inserting it.
 */
using CYTATOR.Syverio.Storage;
using SQLite;
using System.Linq;

namespace CYTATOR.Syverio.Database
{
    public class Take_project : TableAssociation
    {
        [Indexed, NotNull]
        public int take_id { get; set; }

        [Indexed, NotNull]
        public int project_id { get; set; }

        /// <summary>
        /// Returns 0 when already on projectId; otherwise every link row for the take is deleted
        /// and this object is inserted again with the new project, returning the Insert result.
        /// </summary>
        public int UpdateProject(int projectId)
        {
            if (project_id == projectId)
            {
                return 0;
            }
            else
            {
                DeleteTake(take_id);
                project_id = projectId;
                return Insert(this);
            }
        }

        public static int Insert(Take take, Project project)
        {
            return Insert(take.t_id, project.p_id);
        }

        public static int Insert(int takeId, int projectId)
        {
            return Insert(new Take_project()
            {
                take_id = takeId,
                project_id = projectId
            });
        }

        /// <summary>
        /// Runs the DELETE through Query; the returned list is discarded.
        /// </summary>
        public static void DeleteTake(int take_id)
        {
            SQL.Query<Take_project>(string.Format("DELETE FROM take_project WHERE take_id = {0}", take_id));
        }

        public static void DeleteProject(int project_id)
        {
            SQL.Query<Take_project>(string.Format("DELETE FROM take_project WHERE project_id = {0}", project_id));
        }

        /// <summary>
        /// Reads project_id from the first link row for the take.
        /// </summary>
        public static int SelectProject(int take_id)
        {
            return SQL.Query<Take_project>(string.Format("SELECT * FROM take_project WHERE take_id = {0}", take_id)).FirstOrDefault().project_id;
        }

        /// <summary>
        /// Returns the first link row for the take, or null when it has none.
        /// </summary>
        public static Take_project Select(int take_id)
        {
            return SQL.Query<Take_project>(string.Format("SELECT * FROM take_project WHERE take_id = {0}", take_id)).FirstOrDefault();
        }
    }
}
