/*
 * Base for data classes: keeps the Oracle connection, the report service client, a command object
 * and an ExcelAgent, sends a command's SQL text to the service, and reads a date picker as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using WPFExcelReport;

namespace INTEX.DataBase
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        public BaseFunction() { }

        /// <summary>
        /// 启动Excel
        /// </summary>
        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// 经报表服务执行查询
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            // Only the command's text reaches the service, and proxy must be assigned before this
            // is called.
            return proxy.ExecuteQuery(command.CommandText);
        }

        /// <summary>
        /// 取得日期控件的日期(yyyyMMdd)
        /// </summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            // The sender must be a DatePicker, and an empty selection gives an empty string
            // instead of yyyyMMdd text.
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }
    }
}
