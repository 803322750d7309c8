using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.IO;
using System.Windows;
using ReflectionStudio.Core.Database;
using WPFExcelReport;

namespace Example
{
    /// <summary>
    /// Does the shell's part: hands the document its parameters, with the report service stand-in
    /// holding the sample data, and shows it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            IntexReptServBLClient proxy = new IntexReptServBLClient();
            proxy.Database.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "batch_movement_total.xml"));

            BATCHMOVSUM document = new BATCHMOVSUM();
            document.SetUp(new Dictionary<string, object>
            {
                { "OracleDB", new OracleConnection() },
                { "proxy", proxy },
                { "Company", "ZENVAREL" },
                { "ExcelFile", "ZENVAREL\\ZENVARELInventory.xls" }
            });
            new Application().Run(new Window { Title = document.Title, Content = document });
        }
    }
}
