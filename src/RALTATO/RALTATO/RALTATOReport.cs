/*
 * Writes the last query result into an Excel workbook. WriteExcelReport opens a template through
 * exAgent, adds a new sheet named from the current date and time, calls FillInExcelData, and then
 * runs the base report's output step. FillInExcelData copies the VKPOS table into a table with a
 * fixed column order and fixed types, writes it starting at row 3, converts the quantity columns
 * to numbers and puts a heading in the first cell. The caller must assign exAgent and dsSource
 * before WriteExcelReport runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ReflectionStudio.Core;
using System.Windows.Controls;
using ReflectionStudio.Core.Events;
using Microsoft.Office.Interop.Excel;

namespace WPFExcelReport
{
    class RALTATOReport : BaseReport
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;


        public DataSet dsResult;
        private string ABPAUFFKRS;
        private string ABPAUFFLFD;
        private string ABPAUFFPOS;
        private string DocType;
        private string strCompany;
        private string strExcelFile;

        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();

        private string CellName = "";
        private string CellValue = "";

        //建構子
        public RALTATOReport() { }

        public RALTATOReport(Dictionary<string, object> dicParamater) : base(dicParamater)
        {
            // The DocType, Company and ExcelFile keys must all be in the dictionary, or
            // construction throws.
            DocType = dicParamater["DocType"].ToString().Trim();
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            columns.Add("DD");
            columns.Add("DELDATEF");
            columns.Add("DELDATE");
            columns.Add("ORDERDATE");
            columns.Add("CUSTOMER");
            columns.Add("TYPE");
            columns.Add("ORDERNO");
            columns.Add("VKPAUFPOS");
            columns.Add("ENTERUSER");
            columns.Add("ARTICLE");
            columns.Add("COLOR");
            columns.Add("ORDQTY");
            columns.Add("ALLQTY");
            columns.Add("SHIPQTY");
            columns.Add("INVQTY");
            columns.Add("OPENQTY");
            columns.Add("UNIT");
            columns.Add("REMARK");
        } 


        public void FillInExcelData(ArrayList columns, DataSet setSoruce, int xStart = 2, int yStart = 1)
        {
            try
            {
                int cStartX = xStart;
                int cStartY = yStart;
                System.Data.DataTable c = setSoruce.Tables["VKPOS"];

                //重建table格式
                System.Data.DataTable excelTable = new System.Data.DataTable();
                excelTable.Columns.Add("DD", typeof(string));
                excelTable.Columns.Add("DELDATEF", typeof(string));
                excelTable.Columns.Add("DELDATE", typeof(string));
                excelTable.Columns.Add("ORDERDATE", typeof(string));
                excelTable.Columns.Add("CUSTOMER", typeof(string));
                excelTable.Columns.Add("ORDERNO", typeof(string));
                excelTable.Columns.Add("ITEM", typeof(string));
                excelTable.Columns.Add("ENTERUSER", typeof(string));
                excelTable.Columns.Add("ARTICLE", typeof(string));
                excelTable.Columns.Add("COLOR", typeof(string));
                excelTable.Columns.Add("ORDQTY", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("ALLQTY", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("SHIPQTY", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("ORDNO2", typeof(string));
                excelTable.Columns.Add("ALLQTY2", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("SPDATE2", typeof(string));
                excelTable.Columns.Add("ALLDATE2", typeof(string));
                excelTable.Columns.Add("PFDATE2", typeof(string));
                excelTable.Columns.Add("ORDSTATUS2", typeof(string));
                excelTable.Columns.Add("FDATE2", typeof(string));
                excelTable.Columns.Add("FINISHQTY2", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("ORDNO1", typeof(string));
                excelTable.Columns.Add("ALLQTY1", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("SPDATE1", typeof(string));
                excelTable.Columns.Add("ALLDATE1", typeof(string));
                excelTable.Columns.Add("PFDATE1", typeof(string));
                excelTable.Columns.Add("RECSTATUS1", typeof(string));
                excelTable.Columns.Add("RECDATE1", typeof(string));
                excelTable.Columns.Add("RECQTY1", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("ORDSTATUS1", typeof(string));
                excelTable.Columns.Add("FDATE1", typeof(string));
                excelTable.Columns.Add("FINISHQTY1", System.Type.GetType("System.Decimal"));
                excelTable.Columns.Add("REMARK", typeof(string));

                // With MissingSchemaAction.Ignore, source columns that are not defined above are
                // dropped and do not become extra Excel columns.
                excelTable.Merge(c, false, MissingSchemaAction.Ignore);

                // The data rows start at row 3, column 1, matching the row range used by the
                // number conversions below.
                exAgent.DataTableToExcel(excelTable, 3, 1);

                //单元格式调整
                int rows = excelTable.Rows.Count;
                //数字格式转换
                exAgent.BatchConvert2Number(3, 11, rows + 2, 13);
                // With the call above, these conversions cover the rows from 3 to rows + 2 (10
                // data rows end at row 12). Positions 11–13, 15, 21, 23, 29 and 32 are exactly the
                // Decimal columns of excelTable: ORDQTY to SHIPQTY, ALLQTY2, FINISHQTY2, ALLQTY1,
                // RECQTY1 and FINISHQTY1. Adding or reordering columns above means changing these
                // numbers too.
                exAgent.BatchConvert2Number(3, 15, rows + 2, 15);
                exAgent.BatchConvert2Number(3, 21, rows + 2, 21);
                exAgent.BatchConvert2Number(3, 23, rows + 2, 23);
                exAgent.BatchConvert2Number(3, 29, rows + 2, 29);
                exAgent.BatchConvert2Number(3, 32, rows + 2, 32);

                // Cell 1,1 gets the heading for DD, the days remaining until delivery.
                exAgent.SetCellValue(1, 1, "剩余天数", false);




            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }

        public override void WriteExcelReport(string fileType)
        {
            try
            {
                string workbookname = "";
                string worksheetname = "";
                string cSheetName = "RALTATO";
                // The template path is fixed here, so it replaces the ExcelFile value read in the
                // constructor.
                strExcelFile = @"GALMETRA\GALMETRAStandard.xls";
                string strOpenExcelFile = @"C:\intex.w\Report\" + strExcelFile;

                //開啟黑Excel檔，將Excel Sheet選到指定的報表
                exAgent.Open(strOpenExcelFile);
                exAgent.strExcelFile = strExcelFile;
                

                // The parts are joined without zero padding, so month 3 and day 5 add "35" to the
                // year.
                string day = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
                workbookname = "orderstatus" + day + ".xls";
                // The sheet name is the short time without colons, for example "14:05" becomes
                // "1405"; the format follows the current culture.
                worksheetname = DateTime.Now.ToShortTimeString().Replace(":", "");
                exAgent.CreateNewSheet(workbookname, cSheetName, worksheetname, "", "");

                // dsSource is the setUI of the screen, which holds the VKPOS table that
                // FillInExcelData reads.
                FillInExcelData(columns, dsSource,3,1);

                base.WriteExcelReport("OpenExcel");

            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }
    }
}
