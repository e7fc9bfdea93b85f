/*
 * Maps the take_workstation link table and inserts one row joining a take to a workstation.
 */
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Take_workstation : TableAssociation
    {
        [Indexed, NotNull]
        public int take_id { get; set; }

        [Indexed, NotNull]
        public int workstation_id { get; set; }

        /// <summary>
        /// Reads t_id and w_id from the objects, so both need their ids assigned by an earlier
        /// insert.
        /// </summary>
        public static int Insert(Take t, Workstation w)
        {
            return Insert(new Take_workstation
            {
                take_id = t.t_id,
                workstation_id = w.w_id
            });
        }
    }
}
