/*
 * Represents a stored project folder with an ID, name, comment and path. Name, Comment and Path
 * setters write the ProjectInfo file immediately; the constructors do not. Save and Load convert
 * through ProjectSerializable, and the Takes folder and info file paths are derived from Path.
 */
using System.IO;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.IO;

namespace CYTATOR.Syverio.Storage.FileStorage
{
    public class Project : IProject
    {
        public const string PROJECT_INFO_FILENAME = "ProjectInfo" + "." + AbstractTakeStorage.EXTENSION;
        public const string TAKES_FOLDER_NAME = "Takes";

        public int ID { get; }
        private string m_Name;
        /// <summary>
        /// Each assignment rewrites the ProjectInfo file at once.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; Save(); }
        }

        private string m_Comment;
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; Save(); }
        }

        private string m_Path;
        public string Path
        {
            get { return m_Path; }
            // Saves to the info file under the new path; the file under the old path is left as it
            // is.
            set { m_Path = value; Save(); }
        }

        /// <summary>
        /// Derived on each call from Path, so it follows a changed Path.
        /// </summary>
        public string TakesDirectory
        {
            get { return System.IO.Path.Combine(Path, TAKES_FOLDER_NAME); }
        }

        public string ProjectInfoPath
        {
            get { return System.IO.Path.Combine(Path, PROJECT_INFO_FILENAME); }
        }


        /// <summary>
        /// Builds the object only; nothing is written until Save or a property setter runs.
        /// </summary>
        public Project(int id, string name, string path, string comment = "")
        {
            ID = id;
            m_Name = name;
            m_Path = path;
            m_Comment = comment;
        }

        public Project(ProjectSerializable projectSerializable)
        {
            ID = projectSerializable.ID;
            m_Name = projectSerializable.Name;
            m_Path = projectSerializable.Path;
            m_Comment = projectSerializable.Comment;
        }

        /// <summary>
        /// Acts only when the storage singleton is a FileTakeStorage; otherwise nothing happens.
        /// </summary>
        public void Delete()
        {
            (MonoBehaviourSingleton<AbstractTakeStorage>.Instance as FileTakeStorage)?.DeleteProject(this);
        }

        public override string ToString()
        {
            return $"Project [{nameof(ID)} = {ID}, {nameof(Name)} = '{Name}', {nameof(Path)} = '{Path}', {nameof(Comment)} = '{Comment}']";
        }

        public static implicit operator string(Project project) => project.ToString();



        private ProjectSerializable GetSerializable()
        {
            return new ProjectSerializable
            {
                ID = ID,
                Name = Name,
                Path = Path,
                Comment = Comment
            };
        }

        /// <summary>
        /// Load a project from the specified path
        /// </summary>
        /// <param name="path">Folder's path containing the ProjectInfo.bin</param>
        /// <returns></returns>
        public static Project Load(string path)
        {
            return new Project(Serializer.Deserialize<ProjectSerializable>(System.IO.Path.Combine(path, PROJECT_INFO_FILENAME)));
        }

        public void Save()
        {
            Serializer.Serialize(GetSerializable(), ProjectInfoPath);
        }
    }
}
