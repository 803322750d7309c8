/*
 * Tests the batch movement summary's query and Excel export end to end against
 * IntexReptServBLClient's in-memory tables. Each test fills the client's Database through AddRows
 * and runs the data object's BuildBATCH through Query. Export tests then pass that INTEXDataSet to
 * the report and read the saved workbook back with NPOI. The parameters dictionary is an instance
 * field, and xUnit builds a new class instance for each test, so every test starts with an empty
 * Database. Export checks the template's title and header cells before any test-specific
 * assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ReflectionStudio.Core.Database;
using WPFExcelReport;
using Xunit;

namespace BatchMovSum.Tests
{
    // Joins the data object and the report as the window does: the query result is merged into the
    // window's INTEXDataSet, and the export reads that set through an agent of a fresh data object.
    public class BatchMovSumTests
    {
        /// <summary>
        /// These are the source table's columns, in order. The export test expects the sheet's
        /// cells in this same order, so index 0 is the batch number and index 4 is the description.
        /// </summary>
        static readonly string[] Columns =
        {
            "WBBDPART", "WBBART", "WBBVAR", "WBBFARBE", "WBBBESCHICH",
            "CHECKEDQTY", "CHECKEDMTR", "UNCHECKEDQTY", "UNCHECKEDMTR", "INSPECTQTY", "INSPECTMTR",
            "REWORKQTY", "REWORKMTR", "CGRADEQTY", "CGRADEMTR", "PRDQTY", "PRDMTR", "SALESQTY", "SALESMTR",
            "RETURNQTY", "RETURNMTR", "INCOMEQTY", "INCOMEMTR", "SHIPQTY", "SHIPMTR"
        };

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "OracleDB", new OracleConnection() },
            { "proxy", new IntexReptServBLClient() },
            { "Company", "ZENVAREL" },
            { "ExcelFile", "ZENVAREL\\ZENVARELInventory.xls" }
        };

        /// <summary>
        /// Query and Export both reach this one client through the shared dictionary, so rows added
        /// by AddRows are what they see.
        /// </summary>
        IntexReptServBLClient Proxy => (IntexReptServBLClient)parameters["proxy"];

        // Rows as the database hands them over: WBBBESCHICH is GB2312 bytes read as Latin-1.
        void AddRows(params string[] batchNumbers)
        {
            // The name lets the client's "FROM batch_movement_total" lookup find the table. Adding
            // a second table with the same name throws, so AddRows runs at most once per test.
            DataTable table = new DataTable("batch_movement_total");
            foreach (string column in Columns)
                table.Columns.Add(column, typeof(string));
            foreach (string batchNo in batchNumbers)
            {
                DataRow row = table.NewRow();
                // Each cell gets "column-batch", e.g. SALESQTY for A2401-2 holds
                // "SALESQTY-A2401-2", so every exported cell shows its source. WBBDPART and
                // WBBBESCHICH are then overwritten.
                foreach (string column in Columns)
                    row[column] = column + "-" + batchNo;
                row["WBBDPART"] = batchNo;
                row["WBBBESCHICH"] = Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes("涤棉平布" + batchNo));
                table.Rows.Add(row);
            }
            Proxy.Database.Tables.Add(table);
        }

        INTEXDataSet Query(string batchNo)
        {
            BATCHMOVSUMData data = new BATCHMOVSUMData();
            data.OracleDB = (OracleConnection)parameters["OracleDB"];
            data.proxy = Proxy;
            // The row stays detached from tableUI; it only needs to carry the BATCHNO column.
            DataTable tableUI = new DataTable("UIData");
            tableUI.Columns.Add("BATCHNO", typeof(string));
            DataRow dwUI = tableUI.NewRow();
            dwUI["BATCHNO"] = batchNo;
            INTEXDataSet setUI = new INTEXDataSet();
            // Merge adds answered tables by name, so when the client answers an empty set,
            // Tables["BATCHMOVSUM"] stays null.
            setUI.Merge(data.BuildBATCH(dwUI));
            return setUI;
        }

        /// <summary>
        /// The saved file and its new sheet are both named by today's date, so a run crossing
        /// midnight would miss them.
        /// </summary>
        static string Stamp => DateTime.Now.ToString("yyyyMMdd");

        // Runs the export as GenerateReport does, reads back the saved workbook's new sheet, and
        // hands out the Excel that the agent used.
        ISheet Export(DataSet setUI, string printType, out Microsoft.Office.Interop.Excel.Application excel)
        {
            BATCHMOVSUMData dataX = new BATCHMOVSUMData(parameters);
            // Visible starts false so the preview case can show that it turned true.
            dataX.exAgent._app.Visible = false;
            BATCHMOVSUMReport report = new BATCHMOVSUMReport(parameters);
            report.dsSource = setUI;
            report.PrintType = printType;
            report.exAgent = dataX.exAgent;
            report.WriteExcelReport("EXCEL");
            excel = dataX.exAgent._app;
            using (FileStream stream = new FileStream("C:/intex.w/Report/ZENVAREL/Warehouse/成品仓统计" + Stamp + ".xls", FileMode.Open, FileAccess.Read))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheet(Stamp);
                Assert.Equal("成品仓统计情况", sheet.GetRow(0).GetCell(0).StringCellValue);
                // NPOI rows and cells count from zero: GetRow(2) is Excel row 3, the header row,
                // and GetCell(24) is its 25th column, one per entry in Columns.
                Assert.Equal("批号", sheet.GetRow(2).GetCell(0).StringCellValue);
                Assert.Equal("发货米数", sheet.GetRow(2).GetCell(24).StringCellValue);
                return sheet;
            }
        }

        [Fact]
        public void QueryReturnsOnlyTheTrimmedPrefixAndDecodesTheDescription()
        {
            AddRows("A2401-1", "A2401-2", "B2402-1");

            // The spaces around the prefix must be trimmed, and the B2402-1 row must not come
            // back.
            DataTable result = Query("  A2401 ").Tables["BATCHMOVSUM"];

            Assert.Equal(new[] { "A2401-1", "A2401-2" }, result.Rows.Cast<DataRow>().Select(row => row["WBBDPART"]));
            Assert.Equal("涤棉平布A2401-2", result.Rows[1]["WBBBESCHICH"]);
        }

        [Fact]
        public void QueryErrorPaths()
        {
            // No such table at the service: an empty set, and no BATCHMOVSUM table.
            Assert.Null(Query("A2401").Tables["BATCHMOVSUM"]);

            // A quote in the batch number reaches the service doubled and still finds its row.
            AddRows("O'B2401", "OB2401");
            // Only "O'B2401" starts with O'B, so a single match shows the quote was kept rather
            // than dropped.
            DataTable result = Query("O'B").Tables["BATCHMOVSUM"];
            Assert.Single(result.Rows);
            Assert.Equal("O'B2401", result.Rows[0]["WBBDPART"]);
        }

        [Fact]
        public void ExportWritesTheRowsFromRowFourInColumnOrder()
        {
            AddRows("A2401-1", "A2401-2", "B2402-1");

            // JustExcel only saves, so Excel opens no workbook and stays hidden.
            ISheet sheet = Export(Query("A2401"), "JustExcel", out var excel);

            string[] expected = Columns.Select(column => column + "-A2401-2").ToArray();
            expected[0] = "A2401-2";
            expected[4] = "涤棉平布A2401-2";
            Assert.Equal(expected, sheet.GetRow(4).Cells.Select(cell => cell.StringCellValue));
            // Data starts at Excel row 4 (NPOI row 3) with the first matching batch; the second
            // follows at NPOI row 4.
            Assert.Equal("A2401-1", sheet.GetRow(3).GetCell(0).StringCellValue);
            // No row after the two matches, so the non-matching batch was not written.
            Assert.Null(sheet.GetRow(5));
            Assert.False(excel.Visible);
            Assert.Empty(excel.Workbooks);
        }

        // Print (DirectPrint) has Excel print the saved workbook; print preview (OpenExcel) shows it.
        [Theory]
        [InlineData("DirectPrint", 1, false)]
        [InlineData("OpenExcel", 0, true)]
        public void PrintAndPreviewHandTheSavedWorkbookToExcel(string printType, int printCount, bool visible)
        {
            AddRows("A2401-1");

            Export(Query("A2401"), printType, out var excel);

            // Assert.Single also proves Excel opened exactly one workbook.
            Assert.EndsWith("成品仓统计" + Stamp + ".xls", Assert.Single(excel.Workbooks).FullName);
            Assert.Equal(printCount, excel.Workbooks[0].PrintCount);
            Assert.Equal(visible, excel.Visible);
        }

        [Fact]
        public void ExportBeforeAnyQuerySavesTheTemplateRowsOnly()
        {
            ISheet sheet = Export(new INTEXDataSet(), "JustExcel", out _);

            // LastRowNum counts from zero, so 2 means only the three template rows through the
            // header remain.
            Assert.Equal(2, sheet.LastRowNum);
        }
    }
}
