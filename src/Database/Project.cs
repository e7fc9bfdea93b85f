/*
 * Maps project rows and exposes them as IProject: the name and comment setters save the row right
 * away, while Path lives only on the object. Delete goes through the storage singleton, so the
 * link rows and events are handled there.
 */
using CYTATOR.Syverio.Storage;
using SQLite;

namespace CYTATOR.Syverio.Database
{
    public class Project : TableModel, IProject
    {
        [PrimaryKey, AutoIncrement]
        public int p_id { get; set; }

        public string p_name { get; set; }
        public string p_comment { get; set; }
        public long p_date { get; set; }

        [Ignore]
        public int ID => p_id;

        [Ignore]
        public string Name
        {
            get => p_name;
            set
            {
                p_name = value;
                Update(this);
            }
        }

        [Ignore]
        public string Comment
        {
            get => p_comment;
            set
            {
                p_comment = value;
                Update(this);
            }
        }

        /// <summary>
        /// Ignored by the mapper, so it is never stored and is null on any project read back from a
        /// query.
        /// </summary>
        [Ignore]
        public string Path { get; set; }

        /// <summary>
        /// Does nothing when the current storage is not a DBTakeStorage.
        /// </summary>
        public void Delete()
        {
            (AbstractTakeStorage.Instance as DBTakeStorage)?.DeleteProject(this);
        }

        public static Project Insert(string name, string comment)
        {
            var p = new Project
            {
                p_name = name,
                p_comment = comment,
                p_date = Now
            };
            // Insert sets p_id on p, so the returned project already carries its new id.
            Insert(p);
            return p;
        }

        /// <summary>
        /// Returns null when no row has that id.
        /// </summary>
        public static Project Select(int id)
        {
            return SQL.Table<Project>().Where(x => x.p_id == id).FirstOrDefault();
        }
    }
}
