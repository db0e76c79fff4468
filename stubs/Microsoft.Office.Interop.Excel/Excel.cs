// Stand-in for Microsoft.Office.Interop.Excel: Microsoft Excel can't be had here. Only the members that
// ExcelAgent calls, with the workbook's work handed to NPOI (.xls files). A drive path such as
// C:\intex.w\Report\x.xls is looked up under the program's own folder as intex.w/Report/x.xls;
// a bare file name stands in the current folder.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();

        internal static string Locate(string file)
        {
            if (file.Length > 2 && file[1] == ':')
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.Substring(3));
            return Path.GetFullPath(file.Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            using (FileStream stream = File.OpenRead(Application.Locate(Filename)))
                return new Workbook(new HSSFWorkbook(stream));
        }
    }

    public class Workbook
    {
        private readonly HSSFWorkbook book;

        internal Workbook(HSSFWorkbook book)
        {
            this.book = book;
            Sheets = new Sheets(book);
        }

        public Sheets Sheets { get; }

        public void SaveAs(object Filename)
        {
            using (FileStream stream = File.Create(Application.Locate(Filename.ToString())))
                book.Write(stream);
        }
    }

    public class Sheets
    {
        private readonly HSSFWorkbook book;

        internal Sheets(HSSFWorkbook book)
        {
            this.book = book;
        }

        /// <summary>
        /// A sheet by its name, or by its number counted from 1.
        /// </summary>
        public object this[object Index]
        {
            get
            {
                // An unknown name gives null from NPOI, and the Worksheet constructor then throws
                // ArgumentException, whereas Excel itself throws a COM exception.
                ISheet sheet = Index is string name ? book.GetSheet(name) : book.GetSheetAt(Convert.ToInt32(Index) - 1);
                return new Worksheet(book, sheet);
            }
        }
    }

    public class Worksheet
    {
        private readonly HSSFWorkbook book;
        private readonly ISheet sheet;

        internal Worksheet(HSSFWorkbook book, ISheet sheet)
        {
            this.book = book;
            this.sheet = sheet ?? throw new ArgumentException("No such sheet");
            Cells = new Range(sheet);
        }

        public string Name
        {
            get { return sheet.SheetName; }
            set { book.SetSheetName(book.GetSheetIndex(sheet), value); }
        }

        public int Index => book.GetSheetIndex(sheet) + 1;

        public Range Cells { get; }

        /// <summary>
        /// Copies the sheet and puts the copy right after the sheet given as After.
        /// </summary>
        public void Copy(object Before, object After)
        {
            ISheet copy = book.CloneSheet(book.GetSheetIndex(sheet));
            // Before is ignored here, while Excel places the copy ahead of a Before sheet when one
            // is given, and After must be a Worksheet.
            book.SetSheetOrder(copy.SheetName, ((Worksheet)After).Index);
        }
    }

    public class Range
    {
        private readonly ISheet sheet;
        private readonly int row;
        private readonly int column;

        internal Range(ISheet sheet, int row = 0, int column = 0)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        public Range this[object RowIndex, object ColumnIndex] => new Range(sheet, Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex));

        public object Value2
        {
            get
            {
                ICell cell = sheet.GetRow(row - 1)?.GetCell(column - 1);
                if (cell == null || cell.CellType == CellType.Blank)
                    return null;
                return cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue : cell.StringCellValue;
            }
            set
            {
                IRow cells = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
                ICell cell = cells.GetCell(column - 1) ?? cells.CreateCell(column - 1);
                // A string is always stored as text here, whereas Excel converts numeric-looking
                // text assigned to Value2 into a number.
                if (value is double number)
                    cell.SetCellValue(number);
                else
                    cell.SetCellValue(value?.ToString());
            }
        }
    }
}
