using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ExcelX.ExcelLib;

namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// Base of the report data objects: the database connection, the report service and the Excel agent.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        /// <summary>
        /// Put before the error messages of the data object.
        /// </summary>
        public string ABPOS = "";

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// Sends the command's SQL to the report service and returns the data set it answers.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            return proxy.QueryData(command.CommandText);
        }

        /// <summary>
        /// Gives each column the default value of its type, an empty string for text.
        /// </summary>
        public void SetDefault(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                if (column.DataType == typeof(string))
                    column.DefaultValue = "";
                else if (column.DataType.IsValueType)
                    column.DefaultValue = Activator.CreateInstance(column.DataType);
            }
        }
    }
}
