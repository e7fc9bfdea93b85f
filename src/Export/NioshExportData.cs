/*
 * One NIOSH export row, holding the lifting range whose values are written; the base row values
 * are not filled.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;

namespace CYTATOR.Syverio.Export
{
    public class NioshExportData:AbstractExportData
    {
        public NioshRange NioshRange;
    }
}
