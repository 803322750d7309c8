using System.Data;

namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// The documents' shared data set; query results are merged into it.
    /// </summary>
    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            DataSetName = "INTEXDataSet";
            Tables.Add("ABPOS");
        }

        public DataTable ABPOS
        {
            get { return Tables["ABPOS"]; }
        }
    }
}
