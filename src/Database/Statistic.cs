/*
 * Maps statistic rows: an auto-increment id, a name and a date value.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Statistic : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int s_id { get; set; }

        public string s_name { get; set; }

        public long s_date { get; set; }
    }
}
