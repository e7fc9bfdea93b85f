/*
 * Extension helpers that resolve a take's folder and file paths from the session's current
 * ProjectPath and forward deletion and project moves to the storage singleton.
 */
using CYTATOR.Syverio.Common;
using System.IO;

namespace CYTATOR.Syverio.Storage
{
    public static class ITakeExtensions
    {
        public static string TakeFile(this ITake take, string fileName)
        {
            return Path.Combine(take.GetFolderPath(), fileName);
        }

        public static string GenerateTakeFileName(this ITake take, string filePrefix, string extension = AbstractTakeStorage.EXTENSION)
        {
            // Joins prefix and formatted date, then replaces any extension: prefix "Mocap" gives
            // "Mocap-", the date text and ".bin". A dot inside the date text would be taken as an
            // extension start.
            return Path.ChangeExtension(filePrefix + "-" + take.Date.ToFormatedFileName(), extension);
        }

        /// <summary>
        /// Ignores take.Project and uses the session's path.
        /// </summary>
        public static string GetFolderPath(this ITake take)
        {
            return Path.Combine(UserSession.Instance.ProjectPath, take.Folder);
        }

        public static void Delete(this ITake take)
        {
            MonoBehaviourSingleton<AbstractTakeStorage>.Instance.DeleteTake(take);
        }

        public static bool UpdateProject(this ITake take, IProject project)
        {
            return MonoBehaviourSingleton<AbstractTakeStorage>.Instance.UpdateTakeProject(take, project);
        }
    }
}
