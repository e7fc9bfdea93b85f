/*
 * Maps workstation rows, each a name and a comment, and inserts new ones.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Workstation : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int w_id { get; set; }

        public string w_name { get; set; }
        public string w_comment { get; set; }

        /// <summary>
        /// Returns the row count from Insert, not the new w_id, which is set only on the local
        /// object.
        /// </summary>
        public static int Create(string name, string comment)
        {
            var w = new Workstation
            {
                w_name = name,
                w_comment = comment
            };
            return SQL.Insert(w);
        }
    }
}
