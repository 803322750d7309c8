// Stand-in for the report service client IntexReptServBLClient: the real service runs the SQL it is
// sent on the company's Oracle database, which can't be had here. This one keeps the tables in a
// DataSet and answers "SELECT * FROM <table> WHERE <condition>" by filtering that table.
using System.Data;
using System.Text.RegularExpressions;

namespace ReflectionStudio.Core.Database
{
    public class IntexReptServBLClient
    {
        /// <summary>
        /// The tables the service answers from; compares text case-sensitively, as Oracle does.
        /// </summary>
        public DataSet Database = new DataSet { CaseSensitive = true };

        /// <summary>
        /// Runs the query and answers its rows in a new table; a table it does not hold gives an empty set.
        /// </summary>
        public DataSet QueryData(string strSQL)
        {
            DataSet setReturn = new DataSet();
            Match query = Regex.Match(strSQL, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s+WHERE\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!query.Success || !Database.Tables.Contains(query.Groups[1].Value))
            {
                return setReturn;
            }
            DataTable table = Database.Tables[query.Groups[1].Value];
            DataTable answer = table.Clone();
            foreach (DataRow row in table.Select(query.Groups[2].Value))
            {
                answer.ImportRow(row);
            }
            setReturn.Tables.Add(answer);
            return setReturn;
        }
    }
}
