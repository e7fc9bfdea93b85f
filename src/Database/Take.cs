/*
 * Maps take rows and exposes them as ITake: the name and comment setters save the row immediately,
 * the date is kept in DateTime binary form, and Project is looked up through the take_project link
 * on each read. Equality and hashing use only t_id.
 */
using CYTATOR.Syverio.Storage;
using SQLite;
using System;

namespace CYTATOR.Syverio.Database
{
    public class Take : TableModel, ITake
    {
        [PrimaryKey, AutoIncrement]
        public int t_id { get; set; }

        public string t_name { get; set; }

        public string t_comment { get; set; }

        public string t_folder { get; set; }

        public long t_date { get; set; }

        [Ignore]
        public string Folder => t_folder;

        /// <summary>
        /// t_date holds DateTime.ToBinary, so FromBinary restores both the value and its kind.
        /// </summary>
        [Ignore]
        public DateTime Date => DateTime.FromBinary(t_date);

        [Ignore]
        public int ID => t_id;

        [Ignore]
        public string Name
        {
            get => t_name; set
            {
                t_name = value;
                Update(this);
            }
        }

        [Ignore]
        public string Comment
        {
            get => t_comment;
            set
            {
                t_comment = value;
                Update(this);
            }
        }

        /// <summary>
        /// Runs two queries on every access: the link row for t_id, then the project with its
        /// project_id.
        /// </summary>
        [Ignore]
        public IProject Project => Database.Project.Select(Take_project.Select(t_id).project_id);

        public static Take Insert(string name, string comment, string folder, DateTime date)
        {
            var t = new Take
            {
                t_name = name,
                t_comment = comment,
                t_folder = folder,
                t_date = date.ToBinary()
            };
            // Insert fills t_id on t, so InsertTake can link the take by ID right after.
            Insert(t);
            return t;
        }

        public static Take Select(int id)
        {
            return SQL.Table<Take>().Where(x => x.t_id == id).FirstOrDefault();
        }

        /// <summary>
        /// Two takes are equal when their t_id values match, whatever their other columns; any
        /// object that is not a Take gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var take = obj as Take;
            if (take == null) return false;
            return t_id.Equals(take.t_id);
        }

        /// <summary>
        /// Depends only on t_id.
        /// </summary>
        public override int GetHashCode()
        {
            return t_id.GetHashCode();
        }
    }
}
