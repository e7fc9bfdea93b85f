/*
 * Maps mesh rows: a file with a comment, a weight and a date, indexed by a workstation id spelled
 * m_worstation_id as in the schema.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Mesh : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int m_id { get; set; }

        [Indexed]
        public int m_worstation_id { get; set; }

        public string m_filename { get; set; }
        public string m_comment { get; set; }
        public long m_weight { get; set; }
        public long m_date { get; set; }
    }
}
