using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelX.ExcelLib
{
    /// <summary>
    /// Fills a copy of a report template through NPOI, saves it, and hands the saved workbook to Excel
    /// to print or to show. Rows and columns count from 1, as in Excel.
    /// </summary>
    public class ExcelAgent
    {
        public Excel.Application _app = new Excel.Application();
        public string Company;
        public string strExcelFile;

        private string strTemplate;
        private string strNewFile;
        private HSSFWorkbook workbook;
        private ISheet sheet;

        public void Open(string fileName)
        {
            strTemplate = fileName;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                workbook = new HSSFWorkbook(stream);
            }
            sheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);
        }

        /// <summary>
        /// Copies the sheet existSheetName as newSheetName, makes the copy the sheet later calls use,
        /// and saves the workbook as newName in the template's folder.
        /// </summary>
        public void CreateNewSheet(string newName, string existSheetName, string newSheetName)
        {
            sheet = workbook.CloneSheet(workbook.GetSheetIndex(existSheetName));
            int index = workbook.GetSheetIndex(sheet);
            workbook.SetSheetName(index, newSheetName);
            workbook.SetActiveSheet(index);
            workbook.SetSelectedTab(index);
            strNewFile = Path.Combine(Path.GetDirectoryName(strTemplate), newName);
            Directory.CreateDirectory(Path.GetDirectoryName(strNewFile));
            Save();
        }

        public void Save()
        {
            using (FileStream stream = new FileStream(strNewFile, FileMode.Create))
            {
                workbook.Write(stream);
            }
        }

        public void PrintOut()
        {
            _app.Workbooks.Open(strNewFile).PrintOutEx();
        }

        public void Show()
        {
            _app.Workbooks.Open(strNewFile);
            _app.Visible = true;
        }

        public void SetCellValue(int row, int col, string value)
        {
            IRow line = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            (line.GetCell(col - 1) ?? line.CreateCell(col - 1)).SetCellValue(value);
        }

        public string GetCellValue(int row, int col)
        {
            ICell cell = sheet.GetRow(row - 1)?.GetCell(col - 1);
            return cell == null ? "" : cell.ToString();
        }

        /// <summary>
        /// As Excel's text of a range: the text that all its cells share, or "" when they differ.
        /// </summary>
        public string GetRangeValue(int row1, int row2, int col1, int col2)
        {
            string value = GetCellValue(row1, col1);
            for (int row = row1; row <= row2; row++)
                for (int col = col1; col <= col2; col++)
                    if (GetCellValue(row, col) != value)
                        return "";
            return value;
        }

        /// <summary>
        /// Hides the whole rows row1 to row2, as Excel hides the rows of a range.
        /// </summary>
        public void HideRows(int row1, int col1, int row2, int col2)
        {
            for (int row = row1; row <= row2; row++)
                (sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1)).ZeroHeight = true;
        }
    }
}
