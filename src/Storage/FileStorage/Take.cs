/*
 * Represents one take folder: ID, name, folder name, date, comment, owning project and optional
 * mocap, video, checklist and configuration records. Name and Comment setters save at once, while
 * Mocap, Video and the filenames need an explicit Save. Load and Save go through TakeSerializable
 * in a TakeInfo file inside the folder, which GetFolderPath resolves against the session's current
 * ProjectPath.
 */
using System;
using System.IO;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.IO;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    /// <summary>
    /// A take stored in the file system.
    /// </summary>
    public class Take : ITake
    {
        public const string TAKE_INFO_FILENAME = "TakeInfo" + "." + AbstractTakeStorage.EXTENSION;

        public int ID { get; }

        private string m_Name;
        /// <summary>
        /// Represents the take name in the database.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; Save(); }
        }

        /// <summary>
        /// Folder name only; GetFolderPath joins it with the session's ProjectPath.
        /// </summary>
        public string Folder { get; }
        public DateTime Date { get; }

        private string m_Comment;
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; Save(); }
        }
        /// <summary>
        /// Set by FileTakeStorage when the take moves, which saves afterwards.
        /// </summary>
        public IProject Project { get; internal set; }
        /// <summary>
        /// Plain setters without saving; FileTakeStorage calls Save after assigning them.
        /// </summary>
        public Mocap Mocap { get; set; }
        public Video Video { get; set; }
        public string ChecklistsFilename { get; set; }
        public string ConfigurationFilename { get; set; }

        public Take(
            int id,
            string name,
            string folder,
            DateTime date,
            string comment,
            Project project,
            Mocap mocap = null,
            Video video = null,
            string checklistsFilename = null,
            string configurationFilename = null
            )
        {
            ID = id;
            m_Name = name;
            Folder = folder;
            Date = date;
            m_Comment = comment;
            Project = project;
            Mocap = mocap;
            Video = video;
            ChecklistsFilename = checklistsFilename;
            ConfigurationFilename = configurationFilename;
        }

        public Take(
            TakeSerializable takeSerializable,
            Project project
            )
        {
            ID = takeSerializable.ID;
            m_Name = takeSerializable.Name;
            Folder = takeSerializable.Folder;
            // Date round-trips through ToBinary and FromBinary, which keeps its Kind.
            Date = DateTime.FromBinary(takeSerializable.Date);
            m_Comment = takeSerializable.Comment;
            Project = project;
            Mocap = takeSerializable.Mocap;
            Video = takeSerializable.Video;
            ChecklistsFilename = takeSerializable.ChecklistsFilename;
            ConfigurationFilename = takeSerializable.ConfigurationFilename;
        }

        public override string ToString()
        {
            return
                $"Take [{nameof(ID)} = {ID}, {nameof(Name)} = '{Name}', {nameof(Folder)} = '{Folder}', {nameof(Date)} = {Date}, {nameof(Comment)} = '{Comment}']" +
                $"{Environment.NewLine}Attached {Project}" +
                $"{Environment.NewLine}Attached {Mocap}" +
                $"{Environment.NewLine}Attached {Video}" +
                $"{Environment.NewLine}Checklists filename = {ChecklistsFilename}" +
                $"{Environment.NewLine}Configuration filename = {ConfigurationFilename}" +
                $"{Environment.NewLine}Path = {this.GetFolderPath()}"
                ;

        }

        public static implicit operator string(Take take) => take.ToString();

        /// <summary>
        /// Project must not be null, since its ID is copied.
        /// </summary>
        private TakeSerializable GetSerializableTake()
        {
            return new TakeSerializable
            {
                ID = ID,
                Name = Name,
                Folder = Folder,
                Date = Date.ToBinary(),
                Comment = Comment,
                ProjectID = Project.ID,
                Video = Video,
                Mocap = Mocap,
                ChecklistsFilename = ChecklistsFilename,
                ConfigurationFilename = ConfigurationFilename
            };
        }

        /// <summary>
        /// Takes the take folder path and returns null when the TakeInfo file is missing or reads
        /// as null. A stored project ID that differs from the given project is overwritten and
        /// saved back, so the folder's location decides ownership.
        /// </summary>
        public static Take Load(string path, Project project)
        {
            path = System.IO.Path.Combine(path, TAKE_INFO_FILENAME);

            if(!File.Exists(path))
                return null;

            var takeSerializable = Serializer.Deserialize<TakeSerializable>(path);
            if (takeSerializable == null)
                return null;

            if(takeSerializable.ProjectID != project.ID)
            {
                takeSerializable.ProjectID = project.ID;
                Serializer.Serialize(takeSerializable, path);
            }

            return new Take(
                takeSerializable,
                project
                );
        }

        /// <summary>
        /// The target path is built from the session's current ProjectPath, not from Project.
        /// </summary>
        public void Save()
        {
            Serializer.Serialize(
                GetSerializableTake(),
                this.TakeFile(TAKE_INFO_FILENAME));
        }
    }
}
