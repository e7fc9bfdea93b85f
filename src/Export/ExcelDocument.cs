/*
 * Sequential cell writer over an NPOI workbook: it keeps a selected sheet, a current row and the
 * next row and column indexes. Callers select a sheet, create a row, then write cells left to
 * right; each cell call advances one column, and each new row restarts at column 0.
 */
using NPOI.SS.UserModel;

namespace CYTATOR.Syverio.Export
{
    public class ExcelDocument
    {
        public IWorkbook Workbook { get; }

        /// <summary>
        /// Starts on the first sheet and its existing row 0, which NPOI returns as null when that
        /// row is absent.
        /// </summary>
        public ExcelDocument(IWorkbook workbook)
        {
            Workbook = workbook;
            m_SelectedSheet = Workbook.GetSheetAt(0);
            m_SelectedRow = m_SelectedSheet.GetRow(0);
        }

        /// <summary>
        /// Gets the named sheet or creates it, and resets the cursor to row 0, column 0; the
        /// current row is left unchanged, so CreateRow must come before any cell is written on the
        /// new sheet.
        /// </summary>
        public ISheet SelectSheet(string name)
        {         
            m_SelectedSheet = Workbook.GetSheet(name) ?? Workbook.CreateSheet(name);
            m_NextRowIndex = 0;
            m_NextColumnIndex = 0;

            return m_SelectedSheet;
        }

        /// <summary>
        /// Creates the row at the next row index, makes it current and moves the row index down by
        /// one.
        /// </summary>
        public void CreateRow()
        {
            m_SelectedRow = m_SelectedSheet.CreateRow(m_NextRowIndex);
            m_NextColumnIndex = 0;
            ++m_NextRowIndex;
        }

        public void CreateTextCell(string content)
        {
            var cell = m_SelectedRow.CreateCell(m_NextColumnIndex);
            cell.SetCellValue(content);
            ++m_NextColumnIndex;
        }

        public void CreateNumericCell(double content)
        {
            var cell = m_SelectedRow.CreateCell(m_NextColumnIndex);
            cell.SetCellValue(content);
            ++m_NextColumnIndex;
        }

        public void CreateBooleanCell(bool content)
        {
            var cell = m_SelectedRow.CreateCell(m_NextColumnIndex);
            cell.SetCellValue(content);
            ++m_NextColumnIndex;
        }

        /// <summary>
        /// Sets the recalculate-on-open flag on every sheet of the workbook.
        /// </summary>
        public void ForceFormulaRecalculation()
        { 
            for (int i = 0; i < Workbook.NumberOfSheets; i++)
            {
                var sheet = Workbook.GetSheetAt(i);

                if (sheet != null)
                {
                    sheet.ForceFormulaRecalculation = true;
                }
            }
        }

        private ISheet m_SelectedSheet;
        private IRow m_SelectedRow;
        private int m_NextRowIndex;
        private int m_NextColumnIndex;
    } 
}
