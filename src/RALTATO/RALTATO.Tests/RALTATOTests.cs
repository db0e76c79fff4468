/*
 * Two xUnit tests share one query. Query fills a one-row UI table and runs BuildRALTATOData
 * through a service client that records the SQL text and answers with fixed VKPOS rows. The first
 * test checks the decoded remarks and the filter values in that text. The second writes the rows
 * through RALTATOReport, reads the saved .xls back with NPOI and compares it cell by cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class RALTATOTests
    {
        // 与RALTATO.SetUp一样连接RALTATOData，以界面表的一行查询
        private static DataSet Query(IntexReptServBLClient proxy)
        {
            RALTATOData data = new RALTATOData { OracleDB = new OracleConnection(), proxy = proxy };
            DataTable tableUI = new DataTable("UIData");
            foreach (string name in new[] { "ORDER", "ARTICLE", "CUSTOMER", "fromdate", "enddate" })
                tableUI.Columns.Add(name, typeof(string));
            DataRow dwUI = tableUI.NewRow();
            dwUI["ORDER"] = "123456";
            // The apostrophe makes the first test check that quotes are doubled when the value is
            // placed in the SQL text.
            dwUI["ARTICLE"] = "A'B01";
            dwUI["CUSTOMER"] = "99999999";
            dwUI["fromdate"] = "20261201";
            dwUI["enddate"] = "20261231";
            return data.BuildRALTATOData(dwUI);
        }

        [Fact]
        public void QueryDecodesRemarksAndSendsTheFields()
        {
            IntexReptServBLClient proxy = new IntexReptServBLClient();
            DataTable vkpos = Query(proxy).Tables["VKPOS"];

            Assert.Equal(3, vkpos.Rows.Count);
            Assert.Equal("备注", vkpos.Rows[0]["REMARK"]);
            Assert.Equal("", vkpos.Rows[1]["REMARK"]);
            Assert.Contains("TO_NUMBER(A.VKPAUFLFD) = '123456'", proxy.LastCommandText);
            Assert.Contains("TRIM(A.VKPART) = 'A''B01'", proxy.LastCommandText);
            Assert.Contains("A.VKPLIEFTERM >='20261201' AND A.VKPLIEFTERM <= '20261231'", proxy.LastCommandText);
        }

        [Fact]
        public void ExportWritesEveryRowWithNumericQuantities()
        {
            DataTable vkpos = Query(new IntexReptServBLClient()).Tables["VKPOS"];
            Dictionary<string, object> dic = new Dictionary<string, object>
            {
                ["DocType"] = "RALTATO", ["Company"] = "GALMETRA", ["ExcelFile"] = @"GALMETRA\GALMETRAStandard.xls"
            };
            // Year, month and day are joined without padding, so month 3 and day 5 end the name in
            // 35. A bare name resolves against the current folder, which is also where the Excel
            // stub's Locate puts it.
            string file = Path.GetFullPath("orderstatus" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + ".xls");
            // Removing an earlier run's output means the later open succeeds only if this run
            // wrote the file.
            File.Delete(file);

            RALTATOReport report = new RALTATOReport(dic) { dsSource = vkpos.DataSet, exAgent = new RALTATOData(dic).exAgent };
            report.WriteExcelReport("EXCEL");

            HSSFWorkbook book;
            using (FileStream stream = File.OpenRead(file))
                book = new HSSFWorkbook(stream);
            // Index 0 is the template sheet RALTATO, and CreateNewSheet puts the filled copy right
            // after it, at index 1.
            ISheet sheet = book.GetSheetAt(1);
            Assert.Equal("RALTATO", book.GetSheetName(0));
            Assert.Equal("剩余天数", sheet.GetRow(0).GetCell(0).StringCellValue);
            IRow headings = sheet.GetRow(1);
            // These zero-based columns must hold numbers after the export, and every other column
            // is compared as text.
            int[] quantities = { 10, 11, 12, 14, 20, 22, 28, 31 };
            for (int i = 0; i < vkpos.Rows.Count; i++)
            {
                for (int j = 0; j < 33; j++)
                {
                    // Data starts on the third sheet row, below a title row and a row of VKPOS
                    // column names that locate each cell's source value.
                    ICell cell = sheet.GetRow(i + 2).GetCell(j);
                    object value = vkpos.Rows[i][headings.GetCell(j).StringCellValue];
                    if (Array.IndexOf(quantities, j) >= 0)
                        Assert.Equal(Convert.ToDouble(value), cell.NumericCellValue);
                    else
                        Assert.Equal(value.ToString(), cell.StringCellValue);
                }
            }
            Assert.Null(sheet.GetRow(vkpos.Rows.Count + 2));
        }
    }
}
