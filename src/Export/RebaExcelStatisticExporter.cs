/*
 * REBA statistic export: only the template and assessment are set here, and all columns come from
 * the shared RULA/REBA base.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class RebaExcelStatisticExporter : AbstractRulaRebaExcelStatisticExporter
    {
        protected override string TemplateFileName => "SyverioRebaReportTemplate.xlsm";
        public override Assessment Assessment => Assessment.Reba;
    }
}
