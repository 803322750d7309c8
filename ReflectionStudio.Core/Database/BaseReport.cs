using System.Collections;
using System.Collections.Generic;
using System.Data;
using ExcelX.ExcelLib;

namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// Base of the Excel reports: the columns to write, the data set they come from and the Excel agent.
    /// </summary>
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public DataSet dsSource;
        /// <summary>
        /// JustExcel: only save; DirectPrint: save and print; OpenExcel: save and show in Excel.
        /// </summary>
        public string PrintType;
        public ExcelAgent exAgent;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        /// <summary>
        /// Saves the filled workbook, then prints or shows it as PrintType says.
        /// </summary>
        public virtual void WriteExcelReport(string fileType)
        {
            exAgent.Save();
            if (PrintType == "DirectPrint")
                exAgent.PrintOut();
            else if (PrintType == "OpenExcel")
                exAgent.Show();
        }
    }
}
