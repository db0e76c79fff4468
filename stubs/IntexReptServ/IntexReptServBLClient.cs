// Stand-in for the report service client (IntexReptServ): nothing here can run the Oracle SQL it is sent,
// so it keeps the text and answers with the rows of IntexReptServ.VKPOS.xml, shipped beside it.
using System;
using System.Data;
using System.IO;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        /// <summary>
        /// The last command text the service was sent.
        /// </summary>
        public string LastCommandText { get; private set; }

        public DataSet ExecuteQuery(string commandText)
        {
            LastCommandText = commandText;
            DataSet result = new DataSet();
            result.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IntexReptServ.VKPOS.xml"), XmlReadMode.ReadSchema);
            return result;
        }
    }
}
