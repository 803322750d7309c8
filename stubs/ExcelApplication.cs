// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel), a host program that is not served
// and does not run here. It opens and prints nothing; it keeps which saved workbooks it was asked
// to open and print, and whether it is visible, so that a run can read it.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks : List<Workbook>
    {
        public Workbook Open(string Filename)
        {
            Workbook workbook = new Workbook { FullName = Filename };
            Add(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        public string FullName { get; set; }

        /// <summary>
        /// How often this workbook was sent to the printer.
        /// </summary>
        public int PrintCount { get; private set; }

        public void PrintOutEx()
        {
            PrintCount++;
        }
    }
}
