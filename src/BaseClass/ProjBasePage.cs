/*
 * Gives web pages shared helpers: query-string reading with defaults, URL encoding, grid column
 * JSON with localization placeholders, an appended error log, and an Excel download. ExportExcel
 * builds the whole SpreadsheetML workbook in memory, using XmlRow for the header row and for each
 * data row. It then replaces the response with the workbook and ends the request.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace BaseClass
{
    public class ProjBasePage : System.Web.UI.Page
    {
        public string GetQueryString(string sName, string sDefault)
        {
            // A missing key gives sDefault; a key present with an empty value gives "" and not the
            // default.
            return Request.QueryString[sName] ?? sDefault;
        }

        public string GetQueryString(string sName, string sDefault, bool bDecode)
        {
            string sValue = GetQueryString(sName, sDefault);
            // QueryString values arrive already decoded, so bDecode decodes a second time: a value
            // sent as %252B reads as %2B and becomes +.
            return bDecode ? HttpUtility.UrlDecode(sValue) : sValue;
        }

        public string UrlEncode(string s)
        {
            return HttpUtility.UrlEncode(s);
        }

        public string GetPageUrl()
        {
            return Request.Path;
        }

        /// <summary>
        /// Grid的欄位: [{"field":"PATIENT_ID","title":"{l10n_Basic_rpt_01.PATIENT_ID}"},...]
        /// </summary>
        public string FilterL10nColumn(string sColumns, string sL10n)
        {
            // Example: "[PATIENT_ID, NAME]" with "l10n_X" splits into "[PATIENT_ID" and " NAME]",
            // and trimming spaces then brackets gives
            // [{"field":"PATIENT_ID","title":"{l10n_X.PATIENT_ID}"},{"field":"NAME","title":"{l10n_X.NAME}"}];
            // the title is left as that braced text.
            return new JavaScriptSerializer().Serialize(sColumns.Split(',').Select(c => c.Trim().Trim('[', ']'))
                .Select(c => new { field = c, title = "{" + sL10n + "." + c + "}" }));
        }

        public void WriteErrorLog(Exception ex)
        {
            // Only Message and StackTrace are written, not inner exceptions; the timestamp uses
            // the server culture's date format.
            File.AppendAllText(Server.MapPath("~/App_Data/ErrorLog.txt"), DateTime.Now + " " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
        }

        /// <summary>
        /// Excel 2003 XML (SpreadsheetML), 每個Table一個工作表
        /// </summary>
        public void ExportExcel(string sFileName, DataSet ds)
        {
            StringBuilder sbXml = new StringBuilder("<?xml version=\"1.0\"?>\r\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
            foreach (DataTable dt in ds.Tables)
            {
                sbXml.Append("<Worksheet ss:Name=\"" + SecurityElement.Escape(dt.TableName) + "\"><Table>\r\n");
                // The column names form the first row; every cell is typed String, so numbers and
                // dates appear as text, and DBNull becomes an empty cell.
                sbXml.Append(XmlRow(dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow dr in dt.Rows)
                {
                    sbXml.Append(XmlRow(dr.ItemArray.Select(o => System.Convert.ToString(o))));
                }
                sbXml.Append("</Table></Worksheet>\r\n");
            }
            sbXml.Append("</Workbook>");

            // Clear drops any page output already buffered so the file holds only the workbook.
            Response.Clear();
            Response.ContentType = "application/vnd.ms-excel";
            // ".xls" is appended here, so callers pass the name without an extension.
            Response.AddHeader("Content-Disposition", "attachment; filename=" + sFileName + ".xls");
            Response.Write(sbXml.ToString());
            Response.Flush();
            // SuppressContent and CompleteRequest stop the rest of the page from being rendered
            // into the file without the ThreadAbortException that Response.End raises.
            Response.SuppressContent = true;
            Context.ApplicationInstance.CompleteRequest();
        }

        private string XmlRow(System.Collections.Generic.IEnumerable<string> cells)
        {
            // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities so cell
            // text cannot break the XML.
            return "<Row>" + string.Concat(cells.Select(s => "<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(s) + "</Data></Cell>")) + "</Row>\r\n";
        }
    }
}
