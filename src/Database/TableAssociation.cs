namespace CYTATOR.Syverio.Database
{
    /// <summary>
    /// Base class for the join rows that link two tables by their ids; they have no key of their
    /// own.
    /// </summary>
    public abstract class TableAssociation : TableModel
    {
    }
}
