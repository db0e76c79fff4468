/*
 * Shows an order status screen: SetUp takes the Oracle connection, the parameter set and the
 * service proxy from a shared dictionary, and builds a one-row UI table that carries the search
 * filters. Window_Loaded creates that row, and the date pickers store their dates in fields. The
 * query button, or Enter in the article box, fills the row, replaces blank filters with sentinel
 * values, and asks RALTATOData for the VKPOS table, which is bound to the grid. Print preview
 * passes that same result set to RALTATOReport for Excel output.
 */
using System;
using ReflectionStudio.Core.Events;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.OracleClient;
using ReflectionStudio.Core;

namespace WPFExcelReport
{

    public partial class RALTATO : ReflectionStudio.Components.UserControls.DocumentBase
    {

        public OracleConnection OracleDB;

        public IntexReptServBLClient proxy;

        private Dictionary<string, object> dicParamater;


        public DataSet dsResult;
        private RALTATOData m_Data;

        /// <summary>
        /// Used only by GenerateReport; it is built from the parameter dictionary so that its
        /// exAgent can be lent to the report.
        /// </summary>
        private RALTATOData m_DataX;

        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();
        public DataSet dsParamaters;

        public DataRow dwABPOS;


        public INTEX.DataBase.Tools.INTEXDBC INTEXDBC;


        public DataRow dwVKPOS;

        /// <summary>
        /// Filter row created in Window_Loaded from tableUI, so it stays null until the window has
        /// loaded; a query before that throws, and the error is only logged.
        /// </summary>
        private DataRow dwUI;
        private System.Data.DataTable tableUI;

        /// <summary>
        /// These fields keep their value between queries: once a sentinel or a picked date is
        /// stored, it is reused until a date picker changes it.
        /// </summary>
        private string fromdate = "";
        private string enddate = "";

        public RALTATO()
        {
            InitializeComponent();
            base.Name = "Order_Status";
        }

        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            InitializeComponent();
            this.dicParamater = dicParamater;
            // Each key must be present in the dictionary; a missing key throws here, and nothing
            // in SetUp catches it.
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];

            orlReadCommand = OracleDB.CreateCommand();
            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

            // m_Data runs the queries and reads the picker dates, using the same connection and
            // proxy as this control.
            m_Data = new RALTATOData();
            m_Data.OracleDB = this.OracleDB;
            m_Data.proxy = this.proxy;

            INTEXDBC = new INTEX.DataBase.Tools.INTEXDBC(this.OracleDB, this.proxy);
            // The column names must match the ones GetVKPOS reads from the filter row.
            tableUI = new System.Data.DataTable("UIData");
            tableUI.Columns.Add("ORDER", typeof(string));
            tableUI.Columns.Add("ARTICLE", typeof(string));
            tableUI.Columns.Add("CUSTOMER", typeof(string));
            tableUI.Columns.Add("fromdate", typeof(string));
            tableUI.Columns.Add("enddate", typeof(string));

        }

        private void InitDataBinding()
        {

        }

        //----------------------事件处理-----------------------
        //窗口载入
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dwUI = tableUI.NewRow();
                InitDataBinding();
                this.txtORDER.Focus();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnQuery_Click(object sender, System.EventArgs e)
        {
            try
            {
                DataSet setDS = new DataSet();
                // Emptying setUI before the merge keeps rows from an earlier query out of the grid
                // and the report.
                setUI.Clear();
                setUI.AcceptChanges();

                string ord = this.txtORDER.Text.Trim();
                string art = this.txtARTICLE.Text.Trim();
                string cus = this.txtCUSTOMER.Text.Trim();

                // Each sentinel matches an "OR '...' = sentinel" clause in GetVKPOS that switches
                // that filter off. The dates are compared as text with the yyyymmdd delivery term,
                // so "20000000" to "99999999" admits every delivery term from 20000101 onward.
                if (ord == "") { ord = "999999"; }
                if (art == "") { art = "AAA"; }//因为品号不一定都是AAA开头
                if (cus == "") { cus = "99999999"; }
                if (fromdate == "") { fromdate = "20000000"; }
                if (enddate == "") { enddate = "99999999"; }

                dwUI["ORDER"] = ord;
                dwUI["ARTICLE"] = art;
                dwUI["CUSTOMER"] = cus;
                dwUI["fromdate"] = fromdate;
                dwUI["enddate"] = enddate;

                // On failure this returns an empty DataSet; setUI then has no VKPOS table, and the
                // grid is bound to null and shows nothing.
                setDS = m_Data.BuildRALTATOData(dwUI);
                setUI.Merge(setDS);

                MasterDg.DataContext = setUI.Tables["VKPOS"];

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            string strParam = "OpenExcel";
            GenerateReport(strParam);
        }
        private void GenerateReport(string PrintType)
        {
            //生成报表
            try
            {
                m_DataX = new RALTATOData(dicParamater);
                // Excel runs hidden while the report is written.
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = proxy;
                RALTATOReport m_report = new RALTATOReport(dicParamater);
                // The report prints whatever the last query left in setUI, and nothing if no query
                // has run yet.
                m_report.dsSource = setUI;
                m_report.PrintType = "OpenExcel";

                m_report.exAgent = m_DataX.exAgent;

                m_report.WriteExcelReport("EXCEL");
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void FROM_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing the field first means a failing GetDate leaves "", so the next query
                // falls back to the sentinel date.
                fromdate = "";
                fromdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void END_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                enddate = "";
                enddate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
        /// <summary>
        /// Event invoked while the key is being released
        /// </summary>
        private void txtART_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter triggers a query; the query handler ignores its arguments, so nulls are
            // fine.
            if (e.Key != Key.Return)
                return;
            btnQuery_Click(null, null);
        }
    }

}
