/*
 * Maps rows of the checklists table, each tying a take to one checklist file, and handles
 * inserting the row, finding it by take, and deleting it together with the file kept in the take
 * folder.
 */
using CYTATOR.Syverio.Common;
using SQLite;
using System.IO;

namespace CYTATOR.Syverio.Database
{
    public class Checklists : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int take_id { get; set; }

        public string filename { get; set; }

        /// <summary>
        /// Removes the database row by id first, then the file named by filename inside takePath.
        /// </summary>
        public void Delete(string takePath)
        {
            TableModel.Delete<Checklists>(id);

            FileUtil.DeleteFile(Path.Combine(takePath, filename));
        }

        /// <summary>
        /// Returns the row count from SQLite's Insert, not the new id; the id is set on the local
        /// object only.
        /// </summary>
        public static int Insert(int take_id, string filename)
        {
            var c = new Checklists
            {
                take_id = take_id,
                filename = filename
            };

            return SQL.Insert(c);
        }

        /// <summary>
        /// Returns the first row whose take_id matches, or null when the take has none.
        /// </summary>
        public static Checklists SelectFromTakeId(int take_id)
        {
            return SQL.Table<Checklists>().Where(x => x.take_id == take_id).FirstOrDefault();
        }

        public static int DeleteFromTakeId(int take_id)
        {
            // Deletes nothing when the take has no checklist row.
            var checklist = Checklists.SelectFromTakeId(take_id);
            return checklist == null ? 0 : Delete<Checklists>(checklist.id);
        }
    }
}
