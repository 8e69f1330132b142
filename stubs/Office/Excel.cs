/*
 * Stand-in for Microsoft Excel, a host program that these machines do not have (no Excel, no COM).
 * It holds only the members that ExcelHelper and ProgramHelper call. A workbook keeps its cells in
 * memory and SaveAs writes each sheet's cells as tab-separated lines, under a line with the sheet's
 * name, so that a report can be read back. Colours, links and row height are kept in memory only.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public class Application
    {
        public Workbooks Workbooks = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object Template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public Sheets Worksheets = new Sheets();

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            using (StreamWriter writer = new StreamWriter((string)Filename))
            {
                for (int i = 1; i <= Sheets.Count; i++)
                {
                    writer.WriteLine("Sheet" + i);
                    Worksheets.Items[i - 1].Cells.Write(writer);
                }
            }
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Sheets
    {
        /// <summary>
        /// a new workbook has three sheets, as Excel's has
        /// </summary>
        public const int Count = 3;

        internal List<Worksheet> Items = Enumerable.Range(0, Count).Select(i => new Worksheet()).ToList();

        /// <summary>
        /// sheets are numbered from 1
        /// </summary>
        public object this[object Index]
        {
            get { return Items[(int)Index - 1]; }
        }
    }

    public class Worksheet
    {
        public Cells Cells;

        /// <summary>
        /// all rows of the sheet, for row height
        /// </summary>
        public Range Rows;

        public Worksheet()
        {
            Cells = new Cells(this);
            Rows = new Cell(this);
        }
    }

    public class Cells
    {
        private Worksheet sheet;

        private SortedDictionary<int, SortedDictionary<int, Cell>> rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();

        internal Cells(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = (int)RowIndex, column = (int)ColumnIndex;
                if (!rows.ContainsKey(row))
                {
                    rows[row] = new SortedDictionary<int, Cell>();
                }
                if (!rows[row].ContainsKey(column))
                {
                    rows[row][column] = new Cell(sheet);
                }
                return rows[row][column];
            }
        }

        internal void Write(TextWriter writer)
        {
            for (int row = 1; rows.Count > 0 && row <= rows.Keys.Last(); row++)
            {
                SortedDictionary<int, Cell> cells;
                rows.TryGetValue(row, out cells);
                int columns = cells == null ? 0 : cells.Keys.Last();
                writer.WriteLine(string.Join("\t", Enumerable.Range(1, columns)
                    .Select(column => cells.ContainsKey(column) ? string.Concat(cells[column].Value) : string.Empty)));
            }
        }
    }

    /// <summary>
    /// a cell, with its colour and link
    /// </summary>
    public class Cell : Range, Interior, Hyperlinks
    {
        private Worksheet sheet;

        public object Value;

        public string Address;

        internal Cell(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public void set_Value(object RangeValueDataType, object value)
        {
            Value = value;
        }

        public Interior Interior
        {
            get { return this; }
        }

        public object ColorIndex { get; set; }

        public object RowHeight { get; set; }

        public Worksheet Worksheet
        {
            get { return sheet; }
        }

        public Hyperlinks Hyperlinks
        {
            get { return this; }
        }

        public object Add(object Anchor, string Address, object SubAddress, object ScreenTip, object TextToDisplay)
        {
            this.Address = Address;
            return this;
        }
    }
}
