/*
 * Drives Excel in a fixed order. Open loads a workbook, and CreateNewSheet then copies a template
 * sheet and makes the copy the target of every later write. DataTableToExcel writes a table as
 * text, BatchConvert2Number turns numeric text into numbers, and SaveAndShow saves under the name
 * that CreateNewSheet was given. The worksheet and save name stay null until CreateNewSheet runs.
 */
using System;
using System.Data;
using Microsoft.Office.Interop.Excel;

namespace WPFExcelReport
{
    public class ExcelAgent
    {
        public Application _app;
        public string strExcelFile;
        private Workbook workbook;
        private Worksheet worksheet;
        private string workbookname;

        public ExcelAgent()
        {
            _app = new Application();
        }

        public void Open(string file)
        {
            workbook = _app.Workbooks.Open(file);
        }

        /// <summary>
        /// 复制模板页为新页，之后的写入都在新页上；工作簿存为workbookname
        /// </summary>
        public void CreateNewSheet(string workbookname, string templateSheetName, string newSheetName, string start, string end)
        {
            this.workbookname = workbookname;
            Worksheet template = (Worksheet)workbook.Sheets[templateSheetName];
            // Passing the template as After places the copy directly behind it, so a template at
            // position 1 yields its copy at position 2, which the next line selects.
            template.Copy(Type.Missing, template);
            worksheet = (Worksheet)workbook.Sheets[template.Index + 1];
            worksheet.Name = newSheetName;
        }

        public void DataTableToExcel(System.Data.DataTable table, int row, int col)
        {
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Row and col are 1-based Excel coordinates, and each value is written as its
                    // ToString text, so numbers stay text until BatchConvert2Number and DBNull
                    // becomes an empty string.
                    worksheet.Cells[row + i, col + j].Value2 = table.Rows[i][j].ToString();
                }
            }
        }

        /// <summary>
        /// 把区域内的数字文本转为数字
        /// </summary>
        public void BatchConvert2Number(int row1, int col1, int row2, int col2)
        {
            for (int r = row1; r <= row2; r++)
            {
                for (int c = col1; c <= col2; c++)
                {
                    Range cell = worksheet.Cells[r, c];
                    // Only text cells that parse as a double, under the current culture, change,
                    // while blank cells and other text are left as they are.
                    if (cell.Value2 is string text && double.TryParse(text, out double number))
                    {
                        cell.Value2 = number;
                    }
                }
            }
        }

        public void SetCellValue(int row, int col, string value, bool format)
        {
            worksheet.Cells[row, col].Value2 = value;
        }

        /// <summary>
        /// 保存工作簿并显示Excel
        /// </summary>
        public void SaveAndShow()
        {
            workbook.SaveAs(workbookname);
            _app.Visible = true;
        }
    }
}
