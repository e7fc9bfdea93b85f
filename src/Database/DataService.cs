/*
 * Owns the single SQLite connection shared by every table class. The first read of SQLite creates
 * the database directory when needed, opens or creates the database file, runs the CREATE TABLE IF
 * NOT EXISTS statements and carries an older labelconfig table over into configuration. Close
 * disposes the connection and clears it, so a later read opens it again. A failure while opening
 * is logged and leaves the connection null, so the next read tries again.
 */
using System;
using System.IO;
using CYTATOR.Syverio;
using SQLite;
using UnityEngine;

namespace CYTATOR.Syverio.Database
{
    public class DataService
    {
        /// <summary>
        /// Set lazily by the SQLite getter and cleared by Close; null means no connection is open.
        /// </summary>
        private static SQLiteConnection m_SQLite;

        public const string DB_NAME = "ergaudit";
        public const string DB_EXTENSION = "s3db";
        /// <summary>
        /// Combined with the session's database directory to form DatabaseFilePath.
        /// </summary>
        public const string DB_FULL_NAME = DB_NAME + "." + DB_EXTENSION;

        /// <summary>
        /// Table schemas; each uses IF NOT EXISTS, so running all of them on every open leaves
        /// existing tables and their data untouched.
        /// </summary>
        private const string TAKE =
            @"CREATE TABLE IF NOT EXISTS take
                (t_id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
                t_name TEXT,
                t_comment TEXT,
                t_folder TEXT,
                t_date INTEGER);";
        private const string ACTIVITY =
            @"CREATE TABLE IF NOT EXISTS activity
                (a_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                a_name TEXT,
                a_comment TEXT);";
        /// <summary>
        /// The m_worstation_id column name matches the Mesh property of the same spelling, so both
        /// must change together.
        /// </summary>
        private const string MESH =
            @"CREATE TABLE IF NOT EXISTS mesh
                (m_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                m_worstation_id INTEGER REFERENCES workstation (w_id),
                m_filename TEXT,
                m_comment TEXT,
                m_weight INTEGER,
                m_date INTEGER);";
        /// <summary>
        /// m_framecount here maps to the Mocap property m_frameCount because SQLite column names
        /// are case-insensitive.
        /// </summary>
        private const string MOCAP =
            @"CREATE TABLE IF NOT EXISTS mocap
                (m_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                m_take_id INTEGER REFERENCES Take (t_id),
                m_filename TEXT,
                m_tracking TEXT,
                m_framecount INTEGER,
                m_weight INTEGER);";
        /// <summary>
        /// Executed only when no labelconfig table exists; otherwise that table is renamed to, or
        /// merged into, configuration.
        /// </summary>
        private const string CONFIGURATION =
            @"CREATE TABLE IF NOT EXISTS configuration
                (lc_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                lc_take_id INTEGER REFERENCES Take (t_id),
                lc_filename TEXT);";
        private const string CHECKLISTS =
            @"CREATE TABLE IF NOT EXISTS checklists
                (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                take_id INTEGER REFERENCES Take (t_id),
                filename TEXT);";
        private const string OPERATOR =
            @"CREATE TABLE IF NOT EXISTS operator
                (o_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                o_name TEXT,
                o_firstname TEXT,
                o_height INTEGER,
                o_weight INTEGER,
                o_date INTEGER);";
        private const string PROJECT =
            @"CREATE TABLE IF NOT EXISTS project
                (p_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                p_name TEXT,
                p_comment TEXT,
                p_date INTEGER);";
        private const string RANGE =
            @"CREATE TABLE IF NOT EXISTS range
                (r_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                r_statistic_id INTEGER REFERENCES statistic (s_id),
                r_start INTEGER NOT NULL,
                r_end INTEGER NOT NULL);";
        private const string SENSOR =
            @"CREATE TABLE IF NOT EXISTS sensor
                (s_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                s_take_id INTEGER REFERENCES take (t_id),
                s_filename TEXT,
                s_framecount INTEGER,
                s_weight INTEGER);";
        private const string STATISTIC =
            @"CREATE TABLE IF NOT EXISTS statistic
                (s_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                s_name TEXT,
                s_date INTEGER);";
        private const string VIDEO =
            @"CREATE TABLE IF NOT EXISTS video
                (v_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                v_take_id INTEGER REFERENCES take (t_id),
                v_filename TEXT,
                v_length INTEGER,
                v_weight INTEGER);";
        private const string WORKSTATION =
            @"CREATE TABLE IF NOT EXISTS workstation
                (w_id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                w_name TEXT,
                w_comment TEXT);";
        /// <summary>
        /// Association tables have no primary key and hold just two NOT NULL ids.
        /// </summary>
        private const string STATISTIC_ACTIVITY =
            @"CREATE TABLE IF NOT EXISTS statistic_activity
                (statistic_id INTEGER REFERENCES statistic (s_id) NOT NULL,
                activity_id INTEGER REFERENCES activity (a_id) NOT NULL);";
        private const string TAKE_OPERATOR =
            @"CREATE TABLE IF NOT EXISTS take_operator
                (take_id INTEGER REFERENCES take (t_id) NOT NULL,
                operator_id INTEGER REFERENCES operator (o_id) NOT NULL);";
        private const string TAKE_PROJECT =
            @"CREATE TABLE IF NOT EXISTS take_project
                (take_id INTEGER REFERENCES take (t_id) NOT NULL,
                project_id INTEGER REFERENCES project (p_id) NOT NULL);";
        private const string TAKE_STATISTIC =
            @"CREATE TABLE IF NOT EXISTS take_statistic
                (take_id INTEGER REFERENCES take (t_id) NOT NULL,
                statistic_id INTEGER REFERENCES statistic (s_id) NOT NULL);";
        private const string TAKE_WORKSTATION =
            @"CREATE TABLE IF NOT EXISTS take_workstation
                (take_id INTEGER REFERENCES take (t_id) NOT NULL,
                workstation_id INTEGER REFERENCES workstation (w_id) NOT NULL);";

        /// <summary>
        /// Opens on first access; if opening failed the field stays null and the next access
        /// retries.
        /// </summary>
        public static SQLiteConnection SQLite
        {
            get
            {
                return m_SQLite ?? (m_SQLite = OpenSyverioDatabase());
            }
        }

        /// <summary>
        /// True once a connection has been opened and not yet closed.
        /// </summary>
        public static bool Initialized => m_SQLite != null;
        public static string DatabaseFilePath => Path.Combine(UserSession.Instance.DatabaseDirectory, DataService.DB_FULL_NAME);

        /// <summary>
        /// Does nothing when no connection is open; afterwards Initialized is false.
        /// </summary>
        public static void Close()
        {
            if (Initialized)
            {
                m_SQLite.Dispose();
                m_SQLite = null;
            }
        }

        private static SQLiteConnection OpenSyverioDatabase()
        {
            // The check looks for any file with the database extension, not this particular file;
            // when none is found, the directory is created, which does nothing if it already
            // exists, and a warning is logged.
            if (!IsDatabaseAvailable(UserSession.Instance.DatabaseDirectory))
            {
                Directory.CreateDirectory(UserSession.Instance.DatabaseDirectory);
                Debug.LogWarning("Database directory not found. A new database directory has been created at '" + UserSession.Instance.DatabaseDirectory + "'");
            }
            try
            {
                // The Create flag makes SQLite create the file when it is missing.
                var sqlite = new SQLiteConnection(DatabaseFilePath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);
                // The entity tables are created before the association tables that reference them;
                // configuration is handled separately by the migration below.
                sqlite.Execute(ACTIVITY);
                sqlite.Execute(OPERATOR);
                sqlite.Execute(TAKE);
                sqlite.Execute(MOCAP);
                sqlite.Execute(VIDEO);
                sqlite.Execute(SENSOR);
                sqlite.Execute(PROJECT);
                sqlite.Execute(STATISTIC);
                sqlite.Execute(RANGE);
                sqlite.Execute(WORKSTATION);
                sqlite.Execute(MESH);
                sqlite.Execute(CHECKLISTS);

                sqlite.Execute(STATISTIC_ACTIVITY);
                sqlite.Execute(TAKE_OPERATOR);
                sqlite.Execute(TAKE_PROJECT);
                sqlite.Execute(TAKE_STATISTIC);
                sqlite.Execute(TAKE_WORKSTATION);

                // An old labelconfig table becomes configuration: it is renamed when configuration
                // is absent; when both exist, its rows whose lc_take_id is not yet in
                // configuration are passed to Configuration.Insert and labelconfig is dropped;
                // with no labelconfig, the CONFIGURATION statement runs.
                sqlite.RenameIfExists<Configuration>("labelconfig", "configuration", "lc_take_id", (Configuration configuration) => Configuration.Insert(configuration.lc_take_id, configuration.lc_filename), CONFIGURATION);

                return sqlite;
            }
            catch (Exception e)
            {
                // Any failure in opening or schema setup lands here; returning null keeps
                // Initialized false.
                Debug.LogError(string.Format("SQLite connection failed: {0}", e));
                return null;
            }
        }

        /// <summary>
        /// Returns true when the directory exists and holds at least one file whose extension,
        /// without its dot, equals DB_EXTENSION ignoring case; for example "backup.S3DB" counts,
        /// while a file with no extension does not.
        /// </summary>
        private static bool IsDatabaseAvailable(string directory)
        {
            if (Directory.Exists(directory))
            {
                var directoryInfo = new DirectoryInfo(directory);
                var files = directoryInfo.EnumerateFiles();
                foreach (var file in files)
                {
                    // FileInfo.Extension includes the leading dot or is empty; Remove(0, 1) strips
                    // the dot, and the length check keeps Remove off an empty string.
                    string extension = file.Extension.Length > 0 ? file.Extension.Remove(0, 1) : file.Extension;
                    if (extension.Equals(DB_EXTENSION, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
