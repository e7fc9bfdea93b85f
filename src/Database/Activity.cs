/*
 * Maps the activity table: an auto-increment id plus a name and a comment.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Activity : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int a_id { get; set; }
        public string a_name { get; set; }
        public string a_comment { get; set; }
    }
}
