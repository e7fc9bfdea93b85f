/*
 * Export row with only the base values, for exports that write no scores.
 */
namespace CYTATOR.Syverio.Export
{
    public class DefaultExportData : AbstractExportData
    {
    }
}
