/*
 * Writes the RULA/REBA score columns into an Excel row: four header methods write text cells, and
 * four data methods write the matching RulaRebaExportData fields as numeric cells. Each header
 * method pairs with one Add method, and both write the same 11 columns in the same order, so a
 * caller that uses one call sequence for header and data rows gets aligned columns. Columns are
 * never addressed by position here; they follow the order of the CreateTextCell and
 * CreateNumericCell calls. After all four groups a row has 44 columns beyond the base ones.
 */
namespace CYTATOR.Syverio.Export
{
    public static class RulaRebaExcelExporterHelper
    {
        /// <summary>
        /// Header for the combined results read from the assessment's result array; AddResultScore
        /// writes the values under these 11 labels.
        /// </summary>
        public static void CreateResultScoreHeader(ExcelDocument excelDocument)
        {
            // Labels are written as literal text and not passed through I18n.
            excelDocument.CreateTextCell("LeftScore");
            excelDocument.CreateTextCell("RightScore");
            excelDocument.CreateTextCell("LeftUpperArmScore");
            excelDocument.CreateTextCell("RightUpperArmScore");
            excelDocument.CreateTextCell("LeftLowerArmScore");
            excelDocument.CreateTextCell("RightLowerArmScore");
            excelDocument.CreateTextCell("LeftWristScore");
            excelDocument.CreateTextCell("RightWristScore");
            excelDocument.CreateTextCell("HeadScore");
            excelDocument.CreateTextCell("TrunkScore");
            excelDocument.CreateTextCell("LegsScore");
        }

        /// <summary>
        /// Right-side detail header; its labels mirror CreateLeftSideScoreHeader with the Right
        /// prefix, and AddRightSideScore fills them.
        /// </summary>
        public static void CreateRightSideScoreHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("RightUpperArmFlexionScore");
            excelDocument.CreateTextCell("RightShoulderScore");
            excelDocument.CreateTextCell("RightAbductionScore");
            excelDocument.CreateTextCell("RightSupportedArmScore");
            excelDocument.CreateTextCell("RightLowerArmFlexionScore");
            excelDocument.CreateTextCell("RightMiddleLineScore");
            excelDocument.CreateTextCell("RightWristFlexionScore");
            excelDocument.CreateTextCell("RightWristBentScore");
            excelDocument.CreateTextCell("RightWristTwistScore");
            excelDocument.CreateTextCell("RightMuscleScore");
            excelDocument.CreateTextCell("RightForceScore");
        }

        /// <summary>
        /// Left-side counterpart of the right-side header, with the same 11 labels in the same
        /// order.
        /// </summary>
        public static void CreateLeftSideScoreHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("LeftUpperArmFlexionScore");
            excelDocument.CreateTextCell("LeftShoulderScore");
            excelDocument.CreateTextCell("LeftAbductionScore");
            excelDocument.CreateTextCell("LeftSupportedArmScore");
            excelDocument.CreateTextCell("LeftLowerArmFlexionScore");
            excelDocument.CreateTextCell("LeftMiddleLineScore");
            excelDocument.CreateTextCell("LeftWristFlexionScore");
            excelDocument.CreateTextCell("LeftWristBentScore");
            excelDocument.CreateTextCell("LeftWristTwistScore");
            excelDocument.CreateTextCell("LeftMuscleScore");
            excelDocument.CreateTextCell("LeftForceScore");
        }

        /// <summary>
        /// Header for the middle values; LegsMiddleScore is a separate column from LegsScore in the
        /// result header.
        /// </summary>
        public static void CreateMiddleScoreHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("NeckFlexionScore");
            excelDocument.CreateTextCell("NeckTwistScore");
            excelDocument.CreateTextCell("NeckBendingScore");
            excelDocument.CreateTextCell("TrunkFlexionScore");
            excelDocument.CreateTextCell("SeatScore");
            excelDocument.CreateTextCell("TrunkTwistScore");
            excelDocument.CreateTextCell("TrunkBendingScore");
            excelDocument.CreateTextCell("LegsMiddleScore");
            excelDocument.CreateTextCell("MuscleScore");
            excelDocument.CreateTextCell("ForceScore");
            excelDocument.CreateTextCell("LegsBendScore");
        }

        /// <summary>
        /// Values follow exactly the label order of CreateResultScoreHeader; reordering one list
        /// without the other shifts every following column.
        /// </summary>
        public static void AddResultScore(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            // The values are the int scores already stored on the data object; nothing is computed
            // here.
            excelDocument.CreateNumericCell(data.LeftScore);
            excelDocument.CreateNumericCell(data.RightScore);
            excelDocument.CreateNumericCell(data.LeftUpperArmScore);
            excelDocument.CreateNumericCell(data.RightUpperArmScore);
            excelDocument.CreateNumericCell(data.LeftLowerArmScore);
            excelDocument.CreateNumericCell(data.RightLowerArmScore);
            excelDocument.CreateNumericCell(data.LeftWristScore);
            excelDocument.CreateNumericCell(data.RightWristScore);
            excelDocument.CreateNumericCell(data.HeadScore);
            excelDocument.CreateNumericCell(data.TrunkScore);
            excelDocument.CreateNumericCell(data.LegsScore);
        }

        /// <summary>
        /// Writes the right-side values in CreateRightSideScoreHeader's order;
        /// RulaRebaExportData.SetData fills them from the right-side score array.
        /// </summary>
        public static void AddRightSideScore(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            excelDocument.CreateNumericCell(data.RightUpperArmFlexionScore);
            excelDocument.CreateNumericCell(data.RightShoulderScore);
            excelDocument.CreateNumericCell(data.RightAbductionScore);
            excelDocument.CreateNumericCell(data.RightSupportedArmScore);
            excelDocument.CreateNumericCell(data.RightLowerArmFlexionScore);
            excelDocument.CreateNumericCell(data.RightMiddleLineScore);
            excelDocument.CreateNumericCell(data.RightWristFlexionScore);
            excelDocument.CreateNumericCell(data.RightWristBentScore);
            excelDocument.CreateNumericCell(data.RightWristTwistScore);
            excelDocument.CreateNumericCell(data.RightMuscleScore);
            excelDocument.CreateNumericCell(data.RightForceScore);
        }

        /// <summary>
        /// Same column order as AddRightSideScore but reading the Left fields, which SetData fills
        /// from the left-side score array.
        /// </summary>
        public static void AddLeftSideScore(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            excelDocument.CreateNumericCell(data.LeftUpperArmFlexionScore);
            excelDocument.CreateNumericCell(data.LeftShoulderScore);
            excelDocument.CreateNumericCell(data.LeftAbductionScore);
            excelDocument.CreateNumericCell(data.LeftSupportedArmScore);
            excelDocument.CreateNumericCell(data.LeftLowerArmFlexionScore);
            excelDocument.CreateNumericCell(data.LeftMiddleLineScore);
            excelDocument.CreateNumericCell(data.LeftWristFlexionScore);
            excelDocument.CreateNumericCell(data.LeftWristBentScore);
            excelDocument.CreateNumericCell(data.LeftWristTwistScore);
            excelDocument.CreateNumericCell(data.LeftMuscleScore);
            excelDocument.CreateNumericCell(data.LeftForceScore);
        }

        /// <summary>
        /// Matches CreateMiddleScoreHeader; these values come from the middle score array, not the
        /// result array.
        /// </summary>
        public static void AddMiddleScore(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            excelDocument.CreateNumericCell(data.NeckFlexionScore);
            excelDocument.CreateNumericCell(data.NeckTwistScore);
            excelDocument.CreateNumericCell(data.NeckBendingScore);
            excelDocument.CreateNumericCell(data.TrunkFlexionScore);
            excelDocument.CreateNumericCell(data.SeatScore);
            excelDocument.CreateNumericCell(data.TrunkTwistScore);
            excelDocument.CreateNumericCell(data.TrunkBendingScore);
            excelDocument.CreateNumericCell(data.LegsMiddleScore);
            excelDocument.CreateNumericCell(data.MuscleScore);
            excelDocument.CreateNumericCell(data.ForceScore);
            excelDocument.CreateNumericCell(data.LegsBendScore);
        }
    }
}
