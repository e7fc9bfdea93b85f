/*
 * Base class for the mapped tables: it gives each subclass the shared connection from DataService
 * and thin generic wrappers for insert, update, select, delete and raw queries. Now holds the
 * current local time as DateTime.ToBinary, and Take reads its date back with DateTime.FromBinary.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace CYTATOR.Syverio.Database
{
    public abstract class TableModel
    {
        protected static SQLiteConnection SQL { get => DataService.SQLite; }
        protected static long Now { get => DateTime.Now.ToBinary(); }

        /// <summary>
        /// Returns the row count; the auto-increment key is written into data.
        /// </summary>
        protected static int Insert<T>(T data) where T : TableModel, new() => SQL.Insert(data);
        public static int Update<T>(T data) where T : TableModel, new() => SQL.Update(data);
        public static IEnumerable<T> SelectAll<T>() where T : TableModel, new() => SQL.Table<T>();
        /// <summary>
        /// Deletes by primary key value and returns the number of rows removed, 0 when none
        /// matches.
        /// </summary>
        public static int Delete<T>(int id) where T : TableModel => SQL.Delete<T>(id);
        public static int DeleteAll<T>() where T : TableModel => SQL.DeleteAll<T>();
        public static List<T> Query<T>(string query) where T : TableModel, new() => SQL.Query<T>(query);
        public static TableQuery<T> Table<T>() where T : TableModel, new() => SQL.Table<T>();
    }
}
