using System.Windows.Controls;

namespace Labs.Filtering
{
    /// <summary>
    /// The data grid of the report documents.
    /// </summary>
    public class FilteringDataGrid : DataGrid
    {
    }
}
