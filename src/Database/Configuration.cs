/*
 * Maps rows of the configuration table, each tying a take to one configuration file, with insert,
 * lookup by take, and a delete that also removes the file from the take folder. DataService either
 * creates this table or fills it from an older labelconfig table.
 */
using CYTATOR.Syverio.Common;
using SQLite;
using System.IO;

namespace CYTATOR.Syverio.Database
{
    public class Configuration : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int lc_id { get; set; }

        [Indexed]
        public int lc_take_id { get; set; }

        public string lc_filename { get; set; }

        /// <summary>
        /// Deletes the row by lc_id, then the file at takePath combined with lc_filename.
        /// </summary>
        public void Delete(string takePath)
        {
            Delete<Configuration>(lc_id);

            FileUtil.DeleteFile(Path.Combine(takePath, lc_filename));
        }

        /// <summary>
        /// Also used as the copy action when DataService merges labelconfig rows, so each copied
        /// row gets a fresh lc_id; the result is the added-row count.
        /// </summary>
        public static int Insert(int take_id, string filename)
        {
            var c = new Configuration
            {
                lc_take_id = take_id,
                lc_filename = filename
            };

            return SQL.Insert(c);
        }

        /// <summary>
        /// Returns the first row for the take, or null when there is none.
        /// </summary>
        public static Configuration SelectFromTakeId(int take_id)
        {
            return SQL.Table<Configuration>().Where(x => x.lc_take_id == take_id).FirstOrDefault();
        }

        public static int DeleteFromTakeId(int take_id)
        {
            // Deletes nothing when the take has no configuration row.
            var configuration = Configuration.SelectFromTakeId(take_id);
            return configuration == null ? 0 : Delete<Configuration>(configuration.lc_id);
        }
    }
}
