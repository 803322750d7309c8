/*
 * Shows batch movement totals from Oracle in a WPF grid and writes the same rows into an Excel
 * workbook. SetUp stores the connection and proxy from the parameter dictionary, and Window_Loaded
 * creates the detached row dwUI that carries the batch number. A query writes the uppercased batch
 * number into dwUI, calls BATCHMOVSUMData.BuildBATCH and merges the result into the shared
 * INTEXDataSet resource that the grid binds to. The report buttons build fresh data and report
 * objects over that same dataset, so the workbook shows the last query. SetUp and Window_Loaded
 * must run before a query, because dwUI is null until the window loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data.OracleClient;
using System.Diagnostics;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.SystemPolicies;
using ReflectionStudio.Core.Helpers;
using Excel = Microsoft.Office.Interop.Excel;
using ExcelX.ExcelLib;
using System.Diagnostics.Eventing.Reader;
using Microsoft.Win32;
using System.Windows.Markup;

namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for BATCHMOVSUM.xaml
    /// </summary>
    public partial class BATCHMOVSUM : DocumentBase
    {
        /// <summary>
        /// Set in SetUp from the "OracleDB" entry and passed on to every BATCHMOVSUMData this
        /// window creates.
        /// </summary>
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;

        /// <summary>
        /// Kept so GenerateReport can build new BATCHMOVSUMData and BATCHMOVSUMReport objects from
        /// the same settings each time it runs.
        /// </summary>
        Dictionary<string, object> dicParamater;

        /// <summary>
        /// m_Data serves every query and is created once in SetUp; m_DataX is replaced on each
        /// report run and only supplies its exAgent.
        /// </summary>
        BATCHMOVSUMData m_Data = null;
        BATCHMOVSUMData m_DataX = null;
        public DataSet setResult = new DataSet();

        /// <summary>
        /// A detached row of tableUI that carries query input. A query clicked before Window_Loaded
        /// fails on this null row, and the catch in btnQuery_Click traces the error.
        /// </summary>
        DataRow dwUI = null;
        BATCHMOVSUMReport m_rpt;

        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;

        public OracleCommand orlReadCommand = new OracleCommand();
        DataSet setANINFOR = new DataSet();
        /// <summary>
        /// Stays true only for the duration of a single query started from
        /// btnRegenerateLastInv_Click.
        /// </summary>
        bool flagRegenerateLastMonthData = false;

        private ExcelAgent m_exAgent;
        private DataTable tableUI = null;
        private string LASTINVDATE = "";

        /// <summary>
        /// Looked up again on each access; TryFindResource gives null when the resource is absent,
        /// and the cast keeps that null.
        /// </summary>
        public INTEXDataSet setUI
        {
            get { return (INTEXDataSet)TryFindResource("iNTEXDataSet"); }
        }

        public BATCHMOVSUM()
        {
            InitializeComponent();
            this.Name = "成品仓统计情况";
            this.Title = "成品仓统计情况";
        }

        /// <summary>
        /// Takes the connection from the "OracleDB" entry and the client from the "proxy" entry; a
        /// missing key throws, and the catch below only traces it.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();

                this.dicParamater = dicParamater;
                this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
                this.proxy = (IntexReptServBLClient)dicParamater["proxy"];

                orlReadCommand = OracleDB.CreateCommand();
                // Adds an empty "OrdNum" parameter so the command already has this parameter
                // before any text is set on it.
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

                m_Data = new BATCHMOVSUMData();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = proxy;

                // Only defines the schema for dwUI; the row made from it is never added to the
                // table.
                tableUI = new DataTable("UIData");
                tableUI.Columns.Add("BATCHNO", typeof(string));

                flagRegenerateLastMonthData = false;
            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }
        }

        /// <summary>
        /// 成品仓统计情况查询功能
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                finishedcount = 0;
                // Emptied and accepted first, so rows from a previous query are dropped rather
                // than held as pending deletions.
                setUI.Clear();
                setUI.AcceptChanges();
                //得到输入参数,其中BATCHNO 必须有
                string BatchNo = this.txtBATCHNO.Text.ToUpper();
                // Uppercased before the query, so "ab12" and "AB12" search the same batch-number
                // prefix.
                dwUI["BATCHNO"] = BatchNo;

                // Copies the window flag onto the data object just before the query runs.
                m_Data.flagRegenerateLastMonthData = flagRegenerateLastMonthData;
                using (LongOperation oRview = new LongOperation(this, "读取符合条件的记录"))
                {
                    setResult = m_Data.BuildBATCH(dwUI);
                    // Cleared again right before the merge, so only this query's rows reach the
                    // grid.
                    setUI.Clear();
                    setUI.Merge(setResult);

                    // Counted from the ABPOS table after the merge, not from the BATCHMOVSUM table
                    // shown in the grid.
                    totalrecord = setUI.ABPOS.Rows.Count;
                    // The grid binds to the "BATCHMOVSUM" table, the name that GetBATCHMOVSUM
                    // gives the query result.
                    this.MasterDg.DataContext = setUI.Tables["BATCHMOVSUM"];
                }
            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                this.dateChooser = (DatePicker)this.FindName("DateChooser");
                // Creates the row that btnQuery_Click fills; until this runs, dwUI stays null.
                dwUI = tableUI.NewRow();
                if (this.setUI != null)
                {
                }

            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }
        }

        public void ItemsControls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }



        private void Date_GotFocus(object sender, RoutedEventArgs e)
        {
        }



        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GenerateReport("JustExcel");
            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Unlike btnReport_Click, this handler has no try block, so an exception from
            // GenerateReport leaves this handler.
            GenerateReport("DirectPrint");
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            GenerateReport("OpenExcel");
        }

        /// <summary>
        /// 生成报表EXCEL格式入口,strPrintType含有如下类型:
        /// 直接打印:DirectPrint
        /// 母卷信息产品结构表或单幅结构表生成报表:产品结构分析表: StructureReport
        /// 报表分析：报表分析表:ReportAnalysis
        /// 导出EXCEL：导出当前视图到EXCEL中:JustExcel
        /// 打印预览信息:OpenExcel
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            using (LongOperation oRview = new LongOperation(this, "读取符合条件的记录"))
            {
                // Built with the dictionary constructor, which skips BuildTrisList; only its
                // exAgent is used below.
                m_DataX = new BATCHMOVSUMData(dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;
                this.m_rpt = new BATCHMOVSUMReport(dicParamater);
                // The report reads the "BATCHMOVSUM" table from the current grid dataset, so it
                // prints whatever the last query loaded.
                this.m_rpt.dsSource = setUI;
                //PrintType参数
                this.m_rpt.PrintType = PrintType;
                // Gives the report the Excel agent created by the data object, so the report
                // writes through that one instance.
                this.m_rpt.exAgent = m_DataX.exAgent;

                //直接打印,调用父类的对象exAgent,传输到本类
                this.m_rpt.WriteExcelReport("EXCEL");
            }

        }


        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox currentTxt = sender as TextBox;
        }



        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            // The flag is reset after the call, and btnQuery_Click catches its own exceptions, so
            // the reset runs even when the query fails.
            flagRegenerateLastMonthData = true;
            btnQuery_Click(null, null);
            flagRegenerateLastMonthData = false;
        }

        private void SUMDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

    }

    /// <summary>
    /// Queries batch movement totals through the proxy and turns the text column into readable form
    /// before returning the rows.
    /// </summary>
    public class BATCHMOVSUMData : BaseFunction
    {
        /// <summary>
        /// Holds pairs of a transaction code and its sign ("+" or "-"), each with a label; it is
        /// filled only by the parameterless constructor.
        /// </summary>
        private ArrayList ListTris = new ArrayList();
        /// <summary>
        /// Every code is followed by a semicolon, including the last one.
        /// </summary>
        private string TrisInclude = "";
        DataSet set4Return = new DataSet();

        public bool flagRegenerateLastMonthData;

        private List<WGSummary> ListWGSummary;

        public int ThreadCount;

        string OrderNum;

        private DataTable tbWGSummary;

        /// <summary>
        /// Only this constructor fills ListTris; the dictionary constructor leaves it as an empty
        /// list.
        /// </summary>
        public BATCHMOVSUMData()
        {
            //设置产品流转标识
            BuildTrisList();
        }
        public BATCHMOVSUMData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara)
        {

        }
        /// <summary>
        /// 建立整个的TRIS,在一般的情况下可以直接查找,否则可调用RSKT001进行rebuild
        /// </summary>
        private void BuildTrisList()
        {
            // Starts from a new list, so calling this again rebuilds the list instead of adding
            // duplicates.
            ListTris = new ArrayList();
            TrisType trisTypex = null;
            //明确哪些类型要给与显示,0:表示要给与显示,1:表示不显示
            TrisInclude = "01;10;11;13;";

            trisTypex = new TrisType("01", "+", "净长");
            ListTris.Add(trisTypex);
            //列表TrisList中的数据符合roll_tris表中的数据这一点非常重要,不要轻易改变操作符
            trisTypex = new TrisType("10", "+", "货物收入");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("11", "+", "货物收入");
            ListTris.Add(trisTypex); trisTypex = new TrisType("12", "-", "销售返回");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("13", "+", "产品录入");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("20", "-", "货物发出");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("21", "+", "货物进入");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("26", "-", "旧布卷减少");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("27", "+", "新布卷增加");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("31", "-", "发货");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("32", "+", "退货");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("36", "-", "生产消耗");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("40", "-", "等级修改减少");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("41", "-", "等级修改增加");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("42", "+", "库存修正减少");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("43", "+", "库存修正增加");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("48", "-", "生产差异-");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("49", "+", "生产差异+");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("51", "+", "消耗差异");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("61", "-", "留位");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("62", "+", "取消留位");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("64", "+", "留位剪布");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("65", "+", "锁定");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("66", "+", "解锁");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("69", "+", "其他修正");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("80", "+", "发票数量");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("88", "-", "价值更改-");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("89", "+", "价值更改");
            ListTris.Add(trisTypex);
            trisTypex = new TrisType("IN", "+", "系统自动调节");
            ListTris.Add(trisTypex);



        }
        /// <summary>
        /// Returns an empty DataSet when the query gives no tables or throws; otherwise it returns
        /// one table named "BATCHMOVSUM".
        /// </summary>
        public DataSet GetBATCHMOVSUM(DataRow dwUI)
        {
            DataSet returnSet = new DataSet();
            DataSet set4Return = new DataSet();
            DataTable BATCHMOVSUMTable = null;

            // Trimmed, so trailing spaces in the input do not narrow the prefix match.
            string ShowBatchNO = dwUI["BATCHNO"].ToString().Trim();

            try
            {
                OracleCommand LocalCommand = OracleDB.CreateCommand();
                //得到所有的布次信息
                LocalCommand.CommandText = "SELECT * FROM batch_movement_total " + " WHERE WBBDPART LIKE '" + ShowBatchNO.Replace("'", "''") + "%'";
                set4Return = Connect2Proxy(LocalCommand);
                if (set4Return.Tables.Count > 0)
                {
                    BATCHMOVSUMTable = set4Return.Tables[0];
                    BATCHMOVSUMTable.TableName = "BATCHMOVSUM";
                    // Called before the text loop below, so that loop runs on rows that SetDefault
                    // has already handled.
                    SetDefault(BATCHMOVSUMTable);
                    byte[] varbinary;
                    string strRstName;
                    foreach (DataRow drRow in BATCHMOVSUMTable.Rows)
                    {
                        // The column holds GB2312 bytes delivered as one character per byte. Each
                        // ISO-8859-1 character maps to exactly one byte from 0 to 255, so this
                        // step gets the original bytes back without loss.
                        varbinary = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(drRow["WBBBESCHICH"].ToString().Trim());
                        // Decodes those bytes as GB2312, so a pair of bytes becomes one Chinese
                        // character in the value written back.
                        strRstName = System.Text.Encoding.GetEncoding("gb2312").GetString(varbinary);
                        drRow["WBBBESCHICH"] = strRstName;
                    }


                    // Accepts the rewritten text as the current values, so merging does not carry
                    // it as pending row changes.
                    set4Return.AcceptChanges();

                    returnSet.Merge(BATCHMOVSUMTable);

                }

            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }
            return returnSet;
        }

        /// <summary>
        /// Brackets the query with start and stop status events. If the query throws, the catch
        /// here runs and no StopProgress event is raised.
        /// </summary>
        public DataSet BuildBATCH(DataRow dwUI)
        {
            DataSet returnSet = new DataSet();

            try
            {


                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.StartProgress);
                // GetBATCHMOVSUM catches its own errors, so a failed query reaches this line as an
                // empty set.
                returnSet.Merge(GetBATCHMOVSUM(dwUI));


                EventDispatcher.Instance.RaiseStatus("查询完成", StatusEventType.StopProgress);
            }
            catch (Exception oException)
            {
                Tracer.Error(ABPOS + oException.StackTrace, oException);
            }
            return returnSet;
        }

    }

    public class BATCHMOVSUMReport : BaseReport
    {
        /// <summary>
        /// 报表文件夹
        /// </summary>
        private string strCompany = "ZENVAREL";
        /// <summary>
        /// 报表文件名
        /// </summary>
        private string strExcelFile = "";
        /// <summary>
        /// 对应Excel文件中的表名
        /// </summary>
        private string sheetName = "";

        private string Standard = "BATCHMOVSUM";
        private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELInventory.xls";

        public BATCHMOVSUMReport()
            : base()
        {

        }

        public BATCHMOVSUMReport(Dictionary<string, object> dicParamater) : base(dicParamater)
        {
            // The "Company" and "ExcelFile" keys must both be present, or the constructor throws;
            // the ExcelFile value is replaced on the next line.
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            strExcelFile = "ZENVAREL\\ZENVARELInventory.xls";
            // Fills the column list at construction, so FillInExcelData and WriteExcelReport can
            // use it.
            AssignColumns();

        }


        /// <summary>
        /// column 的赋值
        /// </summary>
        private void AssignColumns()
        {
            // The order of this list is the order of the sheet columns. With a start column of 1,
            // WBBDPART goes to column 1 and SHIPMTR, the 25th entry, to column 25.
            columns.Clear();
            columns.Add("WBBDPART");
            columns.Add("WBBART");
            columns.Add("WBBVAR");
            columns.Add("WBBFARBE");
            columns.Add("WBBBESCHICH");

            columns.Add("CHECKEDQTY");
            columns.Add("CHECKEDMTR");
            columns.Add("UNCHECKEDQTY");
            columns.Add("UNCHECKEDMTR");

            columns.Add("INSPECTQTY");
            columns.Add("INSPECTMTR");
            columns.Add("REWORKQTY");
            columns.Add("REWORKMTR");
            columns.Add("CGRADEQTY");
            columns.Add("CGRADEMTR");

            columns.Add("PRDQTY");
            columns.Add("PRDMTR");
            columns.Add("SALESQTY");
            columns.Add("SALESMTR");
            columns.Add("RETURNQTY");
            columns.Add("RETURNMTR");
            columns.Add("INCOMEQTY");
            columns.Add("INCOMEMTR");
            columns.Add("SHIPQTY");
            columns.Add("SHIPMTR");





        }


        /// <summary>
        /// 实际数据导入Excel中的起始行和列
        /// </summary>
        /// <param name="columns">要导入的列名，不要变,由程序自动生成</param>
        /// <param name="setSoruce">数据集</param>
        /// <param name="xStart">起始行</param>
        /// <param name="yStart">起始列</param>
        public void FillInExcelData(ArrayList columns, DataSet setSoruce, int xStart = 2, int yStart = 1)

        {
            try
            {

                // The row and column are 1-based, as passed to exAgent.SetCellValue.
                int startRow = xStart;
                int startCol = yStart;

                //导入数据行从startRow起始，实际数据从BATCHMOVSUMTable里面去
                DataTable BATCHMOVSUMTable = setSoruce.Tables["BATCHMOVSUM"];
                // A missing "BATCHMOVSUM" table or a listed column the table lacks throws here.
                // The catch below traces it and the rows already written stay in the sheet.
                foreach (DataRow drRow in BATCHMOVSUMTable.Rows)
                {
                    //一行的起始列
                    startCol = yStart;
                    foreach (string columnName in columns)
                    {

                        exAgent.SetCellValue(startRow, startCol, drRow[columnName].ToString());
                        startCol++;

                    }

                    startRow++;
                }

            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }

        }


        /// <summary>
        /// Checks rows 5 to 500 and hides each row whose trimmed value across columns 6 to 7 reads
        /// exactly "0"; index counts the hidden rows.
        /// </summary>
        private void HideNullRows()
        {
            int index = 0;//用来计算要删除的行数
            int startRow = 1, offsetStartCol = 1, offsetEndCol;
            int endRow, offsetFromStartCol = 7, offsetFromEndCol = 7;
            string value;

            try
            {
                exAgent.GetCellValue(1, 1);

                startRow = 5;//为要预处理的行的起始行+5
                endRow = 500;//多少行+ startRonw
                offsetFromStartCol = 6;//为准备去掉的列行的起始行+8
                offsetFromEndCol = 7;//多少行+ startRonw

                for (int i = startRow; i <= endRow; i++)
                {
                    value = exAgent.GetRangeValue(i, i, offsetFromStartCol, offsetFromEndCol).Trim();
                    if (value == "0")
                    {
                        index++;
                        exAgent.HideRows(i, offsetFromStartCol, i, offsetFromEndCol);
                    }
                }
            }
            catch (Exception oException)
            {
                Tracer.Error(oException.StackTrace, oException);
            }



        }

        public override void WriteExcelReport(string fileType)
        {
            //创建报表文件
            string newName = "";
            string newSheetName = "";
            string existSheetName = "BATCHMOVSUM";

            strExcelFile = "ZENVAREL\\ZENVARELInventory.xls";
            // The template path is fixed under the report folder, whatever the constructor set
            // earlier.
            string fileName = @"C:\intex.w\Report\" + strExcelFile;

            exAgent.Open(fileName);
            // Passes the company and file name to the agent before the new sheet is created.
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;

            // Month and day are zero-padded, e.g. 5 January 2024 gives "20240105", so no two dates
            // share a stamp. The same stamp names both the saved file and the new sheet.
            string strDateStamp = DateTime.Now.ToString("yyyyMMdd");
            newName = "Warehouse\\成品仓统计" + strDateStamp + ".xls";
            newSheetName = strDateStamp;

            // Passes the dated output file name, the template sheet "BATCHMOVSUM" and the
            // date-stamp sheet name to the agent.
            exAgent.CreateNewSheet(newName, existSheetName, newSheetName);

            // Data starts at row 4, column 1, so rows 1 to 3 of the sheet are not written by this
            // fill.
            FillInExcelData(columns, dsSource, 4, 1);

            // The fill is finished before the base class handles the file type and the PrintType
            // set by the window.
            base.WriteExcelReport(fileType);


        }
    }

}
