/*
 * Keeps an Oracle connection and a report service client, both handed in together, in public
 * fields.
 */
using System.Data.OracleClient;
using WPFExcelReport;

namespace INTEX.DataBase.Tools
{
    public class INTEXDBC
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;

        public INTEXDBC(OracleConnection OracleDB, IntexReptServBLClient proxy)
        {
            this.OracleDB = OracleDB;
            this.proxy = proxy;
        }
    }
}
