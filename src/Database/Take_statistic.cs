/*
 * Maps the take_statistic link table and inserts one row joining a take to a statistic.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Take_statistic : TableAssociation
    {
        [Indexed, NotNull]
        public int take_id { get; set; }

        [Indexed, NotNull]
        public int statistic_id { get; set; }

        /// <summary>
        /// Reads t_id and s_id from the objects, so both need their ids assigned by an earlier
        /// insert.
        /// </summary>
        public static int Insert(Take t, Statistic s)
        {
            return Insert(new Take_statistic()
            {
                take_id = t.t_id,
                statistic_id = s.s_id
            });
        }
    }
}
