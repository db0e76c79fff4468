/*
 * Runs the order status query. BuildRALTATOData passes the filter row to GetVKPOS, which builds
 * one Oracle SELECT with the filter values inlined as quoted literals, runs it through
 * Connect2Proxy, names the result table VKPOS and decodes the REMARK text again. Order lines are
 * joined to customer master data, to order_network and to two remark subqueries, using outer joins
 * so that lines without network or remark rows still appear. Errors are logged, and an empty
 * DataSet is returned in place of an exception.
 */
using INTEX.DataBase;
using ReflectionStudio.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Text;

namespace WPFExcelReport
{
    public class RALTATOData : BaseFunction
    {
        public RALTATOData(){}

        public RALTATOData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara){}

        /// <summary>
        /// 取得订单明细
        /// </summary>
        public DataSet GetVKPOS(DataRow dwABPOS)
        {
            DataSet dsResult = new DataSet();
            DataSet setDS = new DataSet();
            string _result_table = "VKPOS";
            // Doubling single quotes keeps each value inside its SQL string literal; for example,
            // O'B becomes O''B.
            string vAUFLFD = dwABPOS["ORDER"].ToString().Trim().Replace("'", "''");
            string art = dwABPOS["ARTICLE"].ToString().Trim().Replace("'", "''");
            string cus = dwABPOS["CUSTOMER"].ToString().Trim().Replace("'", "''");

            string fromdate = dwABPOS["fromdate"].ToString().Trim().Replace("'", "''");
            string enddate = dwABPOS["enddate"].ToString().Trim().Replace("'", "''");

            // In the WHERE clause, each filter is an OR with its sentinel: when ORDER is "999999",
            // "'999999' = '999999'" is true for every row. Otherwise TO_NUMBER makes the order and
            // customer comparisons numeric, so "012345" and "12345" match the same order. The
            // article is compared after TRIM. The delivery term is compared as text, which orders
            // yyyymmdd values by date. Fixed conditions on VKPSA, VKPMANDANT and VKPERL apply to
            // every query. Rows are sorted by DD, then ORDERDATE, then CUSTOMER.
            try
            {
                orlReadCommand = OracleDB.CreateCommand();
                // DD is the number of days from today to the delivery term, negative when the term
                // has passed. The quantities are stored in hundredths, so 1250 becomes 12.5. Each
                // DECODE keeps '0' as '0' and formats any other yyyymmdd as dd/Mon/yy. H collects
                // the line-level texts, keyed by the order number in characters 3–8 of TXTISIND
                // and the position in characters 9–11. G collects the order-level texts, where the
                // position is '000'. When G is blank or '-', REMARK is H alone; otherwise it is G,
                // a line feed, then H.
                this.orlReadCommand.CommandText = "SELECT TO_DATE(A.VKPLIEFTERM,'YYYYMMDD')-TO_DATE(TO_CHAR(SYSDATE,'YYYYMMDD'),'YYYYMMDD') AS DD," +
                                                 "  to_char(to_date(A.VKPLIEFTERM,'yyyymmdd'),'dd/Mon/yy') AS DELDATEF,  " +
                                                 " A.VKPLIEFTERM AS DELDATE,  " +
                                                 "  to_char(to_date(A.VKPNEUDAT,'yyyymmdd'),'dd/Mon/yy') AS ORDERDATE,  " +
                                                 "  B.KDKUNDNA AS CUSTOMER, A.VKPAUFLFD AS ORDERNO,A.VKPAUFPOS as item,  " +
                                                 "  A.VKPNEUBEN AS ENTERUSER,A.VKPART AS ARTICLE,A.VKPFARBE AS COLOR,  " +
                                                 "  A.VKPMENGE1*0.01 AS ORDQTY, A.VKPZUGET*0.01 AS ALLQTY,  " +
                                                 "  A.VKPVERS*0.01 AS SHIPQTY,C.ORDNO2,C.ALLQTY2,  " +
                                                 "  DECODE(C.SPDATE2,'0','0',to_char(to_date(C.SPDATE2,'yyyymmdd'),'dd/Mon/yy')) AS SPDATE2,  " +
                                                 "  DECODE(C.ALLDATE2,'0','0',to_char(to_date(C.ALLDATE2,'yyyymmdd'),'dd/Mon/yy')) AS ALLDATE2,  " +
                                                 "  DECODE(C.PFDATE2,'0','0',to_char(to_date(C.PFDATE2,'yyyymmdd'),'dd/Mon/yy'))AS PFDATE2,  " +
                                                 "  C.ORDSTATUS2,  " +
                                                 "  DECODE(C.FDATE2,'0','0',to_char(to_date(C.FDATE2,'yyyymmdd'),'dd/Mon/yy'))AS FDATE2,  " +
                                                 "  C.FINISHQTY2,C.ORDNO1,C.ALLQTY1,  " +
                                                 "  DECODE(C.SPDATE1,'0','0',to_char(to_date(C.SPDATE1,'yyyymmdd'),'dd/Mon/yy')) AS SPDATE1,  " +
                                                 "  DECODE(C.ALLDATE1,'0','0',to_char(to_date(C.ALLDATE1,'yyyymmdd'),'dd/Mon/yy'))AS ALLDATE1,  " +
                                                 "  DECODE(C.PFDATE1,'0','0',to_char(to_date(C.PFDATE1,'yyyymmdd'),'dd/Mon/yy'))AS PFDATE1,  " +
                                                 "  C.RECSTATUS1,  " +
                                                 "  DECODE(C.RECDATE1,'0','0',to_char(to_date(C.RECDATE1,'yyyymmdd'),'dd/Mon/yy'))AS RECDATE1,  " +
                                                 "  C.RECQTY1,C.ORDSTATUS1,  " +
                                                 "  DECODE(C.FDATE1,'0','0',to_char(to_date(C.FDATE1,'yyyymmdd'),'dd/Mon/yy'))AS FDATE1,  " +
                                                 "  C.FINISHQTY1,(CASE WHEN NVL(TRIM(G.REMARK),'-')='-' THEN H.REMARK ELSE G.REMARK||CHR(10)||H.REMARK  END) AS REMARK  " +
                                                 "  FROM VKPOS A,KDSTAMM B,order_network c,  " +

                                                 "  (SELECT distinct SUBSTR(A.TXTISIND,3,6) AS FLFD,SUBSTR(A.TXTISIND,9,3) AS FPOS,    " +
                                                 "    STRAGG(trim(B.TXTKTEXT))over(partition by TXTISIND) AS REMARK    " +
                                                 "    FROM TXTIND A,TXTKON B WHERE A.TXTIMANDANT = B.TXTKMANDANT     " +
                                                 "     AND A.TXTIPIND = B.TXTKPIND AND A.TXTITXTART = 'VKT'    " +
                                                 "    AND SUBSTR(A.TXTISIND,1,2) = '  '   " +
                                                 "    AND SUBSTR(A.TXTISIND,12,4) = 'IVDI') H,    " +

                                                 "    (SELECT distinct SUBSTR(A.TXTISIND,3,6) AS FLFD,   " +
                                                 "   STRAGG(trim(B.TXTKTEXT))over(partition by SUBSTR(A.TXTISIND,3,6)) AS REMARK    " +
                                                 "    FROM TXTIND A,TXTKON B WHERE A.TXTIMANDANT = B.TXTKMANDANT     " +
                                                 "     AND A.TXTIPIND = B.TXTKPIND AND A.TXTITXTART = 'VKT' AND SUBSTR(A.TXTISIND,9,3) ='000'    " +
                                                 "    AND SUBSTR(A.TXTISIND,1,2) = '  '   " +
                                                 "    AND SUBSTR(A.TXTISIND,12,4) = 'IVDI') G  " +
                                                 "  WHERE A.VKPMANDANT = B.KDMANDANT  AND A.VKPKUNDNR = B.KDKUNDNR  " +
                                                 "  and a.vkpaufkrs = c.ABAVKAUFKRS(+) and a.vkpauflfd = c.ABAVKAUFLFD(+)  " +
                                                 "  and a.vkpaufpos = c.ABAVKAUFPOS(+) AND A.VKPAUFLFD = H.FLFD(+)   " +
                                                 "  AND A.VKPAUFPOS = H.FPOS(+) AND A.VKPAUFLFD = G.FLFD(+)  " +
                                                 "  AND A.VKPSA <>'AJ' AND A.VKPMANDANT = '00'   " +
                                                 "  AND A.VKPERL = ' '  AND (TO_NUMBER(A.VKPAUFLFD) = '" + vAUFLFD + "' OR '" + vAUFLFD + "' = '999999')  " +
                                                 "  AND (TRIM(A.VKPART) = '" + art + "' OR '" + art + "' = 'AAA')  " +
                                                 "  AND (TO_NUMBER(A.VKPKUNDNR) = '" + cus + "' OR  '" + cus + "'='99999999')  " +
                                                 "  AND A.VKPLIEFTERM >='" + fromdate + "' AND A.VKPLIEFTERM <= '" + enddate + "'  " +
                                                 "  ORDER BY 1,4,5 ";
               

                dsResult = Connect2Proxy(orlReadCommand);

                // The first table is renamed because both the grid and the report look it up by
                // the name VKPOS.
                if (dsResult.Tables.Count > 0)
                {
                    dsResult.Tables[0].TableName = _result_table;
                    foreach (DataRow row in dsResult.Tables[_result_table].Rows)//解决汉字乱码的关键，进行格式的转换
                    {
                        // REMARK arrives with each byte read as a Latin-1 character. Turning the
                        // characters back into bytes one for one and decoding them as GB2312
                        // restores the Chinese text. A null REMARK becomes an empty string through
                        // ToString.
                        byte[] byStr = Encoding.GetEncoding("ISO-8859-1").GetBytes(row["REMARK"].ToString().Trim());
                        string strAfter = (Encoding.GetEncoding("gb2312")).GetString(byStr);
                        row["REMARK"] = strAfter;
                    }
                }

                setDS.Merge(dsResult);


            }
            catch (Exception ex)
            {
                ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex);
            }

            // If the query failed, setDS is still empty, and the caller finds no VKPOS table.
            return setDS;
        }

        /// <summary>
        /// 构建查询
        /// </summary>
        public DataSet BuildRALTATOData(DataRow dwUI)
        {
            DataSet result = new DataSet();
            DataSet dstemp = new DataSet();
            try
            {

                //带入VKPOS号
                dstemp = GetVKPOS(dwUI);
                // The filter row goes straight through to GetVKPOS, whose tables are copied into a
                // fresh DataSet.
                result.Merge(dstemp);

            }
            catch (Exception ex)
            {
                ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex);
            }
            return result;
        }
    }
}
