using System;
using Excel =Microsoft.Office.Interop.Excel;
using System.IO;
using System.Reflection;

namespace ODataTestFrameworkCore.shared
{
    public class ExcelHelper:IDisposable
    {
        public Excel.Application app;
        public Excel.Sheets wsSheet;
        public Excel.Worksheet CurSheet;

        public Excel.Workbook wbWorkbook;

        private string outputFileName = string.Empty;

        public ExcelHelper(string outputFileName)
        {
            app = new Excel.Application();
            wbWorkbook = app.Workbooks.Add(Missing.Value); // Create a new workbook, workbooks contains within it worksheets
            wsSheet = wbWorkbook.Worksheets;
            this.outputFileName = outputFileName;
        }

        public Excel.Range SetCell(string value, int row, int column, int WorkSheetIndex)
        {
            // Returns a spreadsheet 'Worksheet' object, setting these as Worksheets
            CurSheet = (Excel.Worksheet)wsSheet[WorkSheetIndex];

            // Locates CurSheet in Spreadsheet... then allows it the way for which cell i want to edit
            Excel.Range range = (Excel.Range)CurSheet.Cells[row, column];

            //Sets the value of the single cell
            range.set_Value(Missing.Value, value); 


            return range;
        }

        public void SaveAS(string outputFileName)
        {
            string ExportpathFile = Path.Combine(outputFileName);

            if (File.Exists(ExportpathFile))
            {  
                File.Delete(ExportpathFile); 
            }
        }

        public void Dispose()
        {
            try
            {
                if (app != null && wbWorkbook != null)
                {
                    wbWorkbook.SaveAs(outputFileName, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Excel.XlSaveAsAccessMode.xlNoChange,
                        Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value);

                    wbWorkbook.Close(Missing.Value, Missing.Value, Missing.Value);
                }
            }
            finally
            {
                app.Quit();
            }
        }
    }
}
