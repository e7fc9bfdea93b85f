/*
 * The kinds of table change that are reported: insert, update or delete.
 */
namespace SQLite
{
    public enum NotifyTableChangedAction
    {
        Insert,
        Update,
        Delete
    }
}
