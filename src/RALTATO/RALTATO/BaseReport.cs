/*
 * Base for report writers that carries the source DataSet, print type, column list and an
 * ExcelAgent. Only the fileType "OpenExcel" saves the agent's workbook and shows Excel, and any
 * exception is passed to Tracer instead of being rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public DataSet dsSource;
        public string PrintType;
        public ExcelAgent exAgent;

        public BaseReport() { }

        public BaseReport(Dictionary<string, object> dicParamater) { }

        public virtual void WriteExcelReport(string fileType)
        {
            try
            {
                if (fileType == "OpenExcel")
                {
                    exAgent.SaveAndShow();
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }
    }
}
