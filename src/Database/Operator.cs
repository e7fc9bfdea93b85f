/*
 * Maps operator rows with name, first name, height, weight and a creation date, and inserts new
 * ones stamped with the current time.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Operator : TableModel
    {
        [PrimaryKey, AutoIncrement]
        public int o_id { get; set; }

        public string o_name { get; set; }
        public string o_firstname { get; set; }
        public long o_height { get; set; }
        public long o_weight { get; set; }
        public long o_date { get; set; }

        /// <summary>
        /// o_date gets Now, the local time in DateTime.ToBinary form; the result is the row count
        /// from Insert, not the new o_id.
        /// </summary>
        public static int Create(string name, string firstname, long height, long weight)
        {
            var o = new Operator
            {
                o_name = name,
                o_firstname = firstname,
                o_height = height,
                o_weight = weight,
                o_date = Now
            };
            return SQL.Insert(o);
        }
    }
}
