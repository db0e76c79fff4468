/*
 * Fills the parameter dictionary with a new Oracle connection, an empty DataSet, the service
 * client, document type, company and template path, hands it to a RALTATO document's SetUp, and
 * shows that document in a WPF window until the window closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    /// <summary>
    /// 示例宿主：代替报表外壳载入RALTATO
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows must be created on a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["dsParamaters"] = new DataSet();
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["DocType"] = "RALTATO";
            dicParamater["Company"] = "GALMETRA";
            dicParamater["ExcelFile"] = @"GALMETRA\GALMETRAStandard.xls";

            RALTATO document = new RALTATO();
            document.SetUp(dicParamater);
            new Application().Run(new Window { Title = "Order_Status", Content = document });
        }
    }
}
