/*
 * Adds schema helpers to the SQLite connection: checking sqlite_master for a table, renaming and
 * dropping tables, and RenameIfExists, which moves an old table to a new name or merges it into an
 * existing one.
 */
using SQLite;
using System;

namespace CYTATOR.Syverio.Database
{
    public static class SQLiteConnectionExtension
    {
        public static bool TableExists(this SQLiteConnection sqlite, string tableName)
        {
            // Counts sqlite_master entries of type table with that name; the name is bound as a
            // parameter.
            return sqlite.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = ?", tableName) != 0;
        }

        public static void RenameTable(this SQLiteConnection sqlite, string oldName, string newName)
        {
            sqlite.Execute("ALTER TABLE " + oldName + " RENAME TO " + newName);
        }

        public static void DropTable(this SQLiteConnection sqlite, string tableName)
        {
            sqlite.Execute("DROP TABLE " + tableName);
        }

        public static void DropTableIfExists(this SQLiteConnection sqlite, string tableName)
        {
            sqlite.Execute("DROP TABLE IF EXISTS " + tableName);
        }

        /// <summary>
        /// Three cases: only oldName exists, so it is renamed; both exist, so old rows whose idName
        /// value is missing from newName go to insertAction and oldName is dropped; oldName absent,
        /// so notExistingRequest runs if given. Example: labelconfig rows with lc_take_id 4 and 9,
        /// and configuration holding 4, pass only the row for 9.
        /// </summary>
        public static void RenameIfExists<TableType>(this SQLiteConnection sqlite, string oldName, string newName, string idName, Action<TableType> insertAction, string notExistingRequest = null) where TableType : new()
        {
            if (TableExists(sqlite, oldName))
            {
                if (TableExists(sqlite, newName))
                {
                    // Query returns a complete list, so every row is read before the table is
                    // dropped.
                    var rows = sqlite.Query<TableType>("SELECT * FROM " + oldName + " t WHERE t." + idName + " NOT IN (SELECT " + idName + " FROM " + newName + ")");
                    foreach (var t in rows)
                    {
                        insertAction.Invoke(t);
                    }
                    DropTable(sqlite, oldName);
                }
                else
                {
                    RenameTable(sqlite, oldName, newName);
                }
            }
            else if (notExistingRequest != null)
            {
                sqlite.Execute(notExistingRequest);
            }
        }
    }
}
