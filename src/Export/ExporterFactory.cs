/*
 * Chooses the concrete exporter for the focused avatar's assessment type, with one factory method
 * for each format and report kind. Every method returns null when there is no focused avatar, and
 * ExportRunner turns that into a warning popup. Rula and Reba share the RulaRebaExportData layout
 * for XML. Any assessment type not listed falls back to the default exporter or data type.
 */
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;

namespace CYTATOR.Syverio.Export
{
    public class ExporterFactory
    {
        public static AbstractExporter CreateExcelStatisticExporter()
        {
            var activeAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            if (activeAvatar == null)
                return null;

            // A composite lets one statistics export hold the assessment-specific exporter plus an
            // optional NIOSH exporter.
            var composite = new ExporterComposite();
            switch (activeAvatar.AssessmentType)
            {
                case RapidAssessment.Rula:
                    composite.AddExporter(new RulaExcelStatisticExporter());
                    break;

                case RapidAssessment.Reba:
                    composite.AddExporter(new RebaExcelStatisticExporter());
                    break;

                case RapidAssessment.Muri:
                    composite.AddExporter(new MuriExcelStatisticExporter());
                    break;

                case RapidAssessment.ReachZones:
                    composite.AddExporter(new ReachZonesExcelStatisticExporter());
                    break;

                default:
                    composite.AddExporter(new DefaultExcelStatisticExporter());
                    break;
            }

            // The NIOSH part is added when any label in the opened take's range configuration is a
            // NIOSH assessment, whatever the avatar's assessment type; with no such label the
            // composite holds just one exporter.
            var takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
            var containsNioshLine = takeManager.OpenedTake.RangeConfiguration.Labels.Any(label =>
                label.Assessment == Assessment.Niosh);
            if (containsNioshLine)
            {
                composite.AddExporter(new NioshExcelStatisticsExporter());
            }

            return composite;
        }

        public static AbstractExporter CreateXmlStatisticExporter()
        {
            var activeAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            if (activeAvatar == null)
                return null;
            // Rula and Reba both map to RulaRebaExportData, so their XML frames have the same
            // fields.
            switch (activeAvatar.AssessmentType)
            {
                case RapidAssessment.Rula:
                case RapidAssessment.Reba:
                    return new XMLStatisticExporter<RulaRebaExportData>();

                case RapidAssessment.Muri:
                    return new XMLStatisticExporter<MuriExportData>();

                case RapidAssessment.ReachZones:
                    return new XMLStatisticExporter<ReachZonesExportData>();

                default:
                    return new XMLStatisticExporter<DefaultExportData>();
            }
        }

        public static AbstractExporter CreateExcelSingleFrameExporter(List<byte[]> imagesBuffer)
        {
            var activeAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            if (activeAvatar == null)
                return null;

            // Only Rula has its own single-frame spreadsheet; Reba, Muri, ReachZones and all other
            // types use the default one, and both receive the captured images.
            return activeAvatar.AssessmentType == RapidAssessment.Rula
                ? (AbstractExporter) new RulaExcelSingleFrameExporter(imagesBuffer)
                : new DefaultExcelSingleFrameExporter(imagesBuffer);
        }

        /// <summary>
        /// Unlike the Excel variant, the XML single-frame export takes no images.
        /// </summary>
        public static AbstractExporter CreateXmlSingleFrameExporter()
        {
            var activeAvatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            if (activeAvatar == null)
                return null;
            switch (activeAvatar.AssessmentType)
            {
                case RapidAssessment.Rula:
                case RapidAssessment.Reba:
                    return new XMLSingleFrameExporter<RulaRebaExportData>();

                case RapidAssessment.Muri:
                    return new XMLSingleFrameExporter<MuriExportData>();

                case RapidAssessment.ReachZones:
                    return new XMLSingleFrameExporter<ReachZonesExportData>();

                default:
                    return new XMLSingleFrameExporter<DefaultExportData>();
            }
        }
    }
}
