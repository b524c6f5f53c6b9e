/*
 * Holds shared helpers: a class attribute carrying a program ID, DataTable-to-JSON conversions,
 * and the current Minguo-calendar date-time string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;

namespace BaseClass
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ProgramAttribute : Attribute
    {
        public string ProgramID { get; private set; }

        public ProgramAttribute(string sProgramID)
        {
            ProgramID = sProgramID;
        }
    }

    /// <summary>
    /// Inside namespace BaseClass the name Convert resolves to this class, so code there writes
    /// System.Convert for the framework one.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// DataTable轉Json陣列, 每列一個物件
        /// </summary>
        public static string ConvDtToJSon(DataTable dt)
        {
            // Each row becomes an object keyed by column name, with DBNull mapped to JSON null;
            // JavaScriptSerializer writes DateTime values as "\/Date(ms)\/".
            return new JavaScriptSerializer().Serialize(dt.Rows.Cast<DataRow>()
                .Select(dr => dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => dr[c] == DBNull.Value ? null : dr[c])));
        }
    }

    public class BuildControl
    {
        /// <summary>
        /// 下拉選單來源: [{"value":第1欄,"text":第2欄},...]
        /// </summary>
        public string ArrayObjectFilter(DataTable dt)
        {
            // Columns are taken by position, so a table with fewer than two columns throws here.
            return new JavaScriptSerializer().Serialize(dt.Rows.Cast<DataRow>().Select(dr => new { value = dr[0], text = dr[1] }));
        }
    }

    public static class Date
    {
        /// <summary>
        /// 民國年月日時分秒 ex: 1151210233813
        /// </summary>
        public static string GetCurrentRocDateTime()
        {
            DateTime dtNow = DateTime.Now;
            // Example: 2026-12-10 23:38:13 gives 115 plus "1210233813", i.e. "1151210233813";
            // years before 2011 give a two-digit year, so the length varies.
            return (dtNow.Year - 1911) + dtNow.ToString("MMddHHmmss");
        }
    }
}
