/*
 * Maps range rows: a start and end pair, indexed by the statistic they belong to.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Range : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int r_id { get; set; }

        [Indexed]
        public int r_statistic_id { get; set; }

        public int r_start { get; set; }
        public int r_end { get; set; }
    }
}
