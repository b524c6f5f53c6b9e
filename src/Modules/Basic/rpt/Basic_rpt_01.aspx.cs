/*
 * Lists patients whose medical-advice records match a surgery filter, and exports surgery data to
 * Excel. Page_Load first fills the fields through GetRequestValue, then acts on the "action" query
 * value. loadJSon and countJSon return one grid page or a row count through listJSon, which wraps
 * the shared query from strInnerSql. doPreExport resolves a surgery ID through GetSurgeryID, runs
 * the queries from GetEachSurgerySql and caches the resulting DataSet. doExport only reads that
 * cache under a key built from the hospital ID and the qrySGY_SURGERYID value, so it finds data
 * only after doPreExport has cached it under the same pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseClass;
using BaseClass.Data;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Text.RegularExpressions;

[Program("02-05-01")]
public class Modules_Basic_rpt_Basic_rpt_01 : ProjBasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Receives the hospital's surgery list as its "source" attribute on first load.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl qrySGY_SURGERY;
    /// <summary>
    /// Grid container; its url, params and column attributes are set on first load and drive the
    /// grid's later JSON requests.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl Basic_rpt_01;

    /// <summary>
    /// Raw query values; m_Size and m_Index are parsed with int.Parse only in loadJSon, so a
    /// missing or non-numeric value throws there.
    /// </summary>
    private string m_Action;
    private string m_Size;
    private string m_Index;

    /// <summary>
    /// Taken from the logged-in user, not from the query string, and used to scope every query on
    /// this page.
    /// </summary>
    private string m_HOSPITAL_ID;
    /// <summary>
    /// Filter values; an empty string means that filter is not applied in any of the queries.
    /// </summary>
    private string m_SGY_SURGERY;
    private string m_SGY_SURGERYID;
    private string m_SGY_SURGERYNAME;

    //Grid's ORDER
    private string m_KeyORDER;
    /// <summary>
    /// Inserted into SQL text as written, so it is kept to a comma list of optionally bracketed
    /// word names by GetRequestValue.
    /// </summary>
    private string m_KeyCOLUMN;
    /// <summary>
    /// Column list for the grid after FilterL10nColumn; only this one is sent to the client.
    /// </summary>
    private string m_KeyGridColumn;

    /// <summary>
    /// False until a filter value is given; strInnerSql then appends "and 1=2", so the grid returns
    /// no rows on an unfiltered load.
    /// </summary>
    private bool bPreLoad;

    /// <summary>
    /// Supplies the surgery list and the per-surgery column metadata used for export.
    /// </summary>
    private Basic m_Basic = new Basic();


    /// <summary>
    /// Must run before any other method, because every query and cache key reads the fields set
    /// here.
    /// </summary>
    private void GetRequestValue()
    {
        m_HOSPITAL_ID = UserInfo.GetCurrent().login_SysType;
        m_SGY_SURGERY = GetQueryString("qrySGY_SURGERY", "");
        m_SGY_SURGERYID = GetQueryString("qrySGY_SURGERYID", "");
        m_SGY_SURGERYNAME = GetQueryString("qrySGY_SURGERYNAME", "");

        // Defaults apply when the query values are absent; both values are checked again below
        // before use.
        m_KeyORDER = GetQueryString("order", " order by [PATIENT_ID] ", true);
        m_KeyCOLUMN = GetQueryString("column", "[PATIENT_ID],[PATIENT_NAME],[Trans_ID],[GENDER],[Doctor],[SGY_SURGERYNAME],[Date_of_Admission],[Date_of_Discharge]", true);

        //Only plain column names may reach the SQL text
        if (m_KeyORDER == null || !Regex.IsMatch(m_KeyORDER, @"^\s*order\s+by\s+\[?\w+\]?(\s+(asc|desc))?(\s*,\s*\[?\w+\]?(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase))
        {
            // Example: " order by [PATIENT_NAME] desc, [Trans_ID] " passes the pattern, while
            // "order by PATIENT_ID; select 1" fails and is replaced by this default.
            m_KeyORDER = " order by [PATIENT_ID] ";
        }
        if (m_KeyCOLUMN == null || !Regex.IsMatch(m_KeyCOLUMN, @"^\s*\[?\w+\]?(\s*,\s*\[?\w+\]?)*\s*$"))
        {
            // Any list with characters other than word names, brackets, commas and spaces falls
            // back to the full default column list.
            m_KeyCOLUMN = "[PATIENT_ID],[PATIENT_NAME],[Trans_ID],[GENDER],[Doctor],[SGY_SURGERYNAME],[Date_of_Admission],[Date_of_Discharge]";
        }

        m_KeyGridColumn = FilterL10nColumn(m_KeyCOLUMN, "l10n_Basic_rpt_01");

        m_Action = GetQueryString("action", "");
        m_Size = GetQueryString("size", "");
        m_Index = GetQueryString("index", "");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Fields are filled before any action runs, so each action sees the same filter values.
        GetRequestValue();

        //Check PreLoad
        if ((m_SGY_SURGERY + m_SGY_SURGERYID + m_SGY_SURGERYNAME) != "")
        {
            bPreLoad = true;
        }

        //Action
        switch (m_Action)
        {
            case "loadJSon":
            case "countJSon":
                // Response.End ends the request, so the JSON is the whole body and no page markup
                // follows.
                Response.Clear();
                Response.Write(listJSon(m_Action, m_Size, m_Index));
                Response.End();
                break;
            case "doPreExport":
                Response.Clear();
                Response.Write(doPreExport());
                Response.End();
                break;
            case "doExport":
                // doExport writes the file itself and, on failure, writes the error text and ends
                // the response.
                doExport();
                break;
            default:
                break;
        }

        //Page Load
        if (!IsPostBack)
        {
            // Set only on the first request and not on postbacks; the grid reads these attributes
            // to build its loadJSon calls.
            Basic_rpt_01.Attributes["url"] = GetPageUrl();
            Basic_rpt_01.Attributes["params"] = sParams();
            Basic_rpt_01.Attributes["column"] = m_KeyGridColumn;

            //BuildControl
            BuildControl oBuild = new BuildControl();
            // Only surgeries of the user's hospital are offered in the drop-down.
            DataTable dt = m_Basic.GetSurgeryList(m_HOSPITAL_ID);
            qrySGY_SURGERY.Attributes["source"] = oBuild.ArrayObjectFilter(dt);
            // Lets the drop-down start with an empty choice, which maps to the "no filter" empty
            // string.
            qrySGY_SURGERY.Attributes["firstempty"] = "true";
        }
    }


    /// <summary>
    /// 取得Grid Json資料
    /// </summary>
    /// <returns>Json Object</returns>
    private string listJSon(string sAction, string sSize, string sIndex)
    {
        string sJSon = "";
        // ODBC takes positional "?" markers, so parameters bind by the order they are added, and
        // the names given to DBParam do not select a marker.
        DB oDB = DB.CreateDB(ProjSettings.GetOdbcConnSettings());
        DataTable dtJSon;
        switch (sAction)
        {
            case "loadJSon":
                StringBuilder sbQuery = new StringBuilder();
                DBParams oParam = new DBParams();

                //select
                sbQuery.Append(" select " + m_KeyCOLUMN);
                sbQuery.Append(" from (");

                sbQuery.Append(" 	select  ");
                // Numbers the filtered rows in the validated order, so paging stays stable for one
                // sort order.
                sbQuery.Append(" 	ROW_NUMBER() over (" + m_KeyORDER + ") as ROWNUM,*  ");
                sbQuery.Append(" 	from(");

                //Inner sql
                sbQuery.Append(strInnerSql(sAction, ref oParam));

                sbQuery.Append(" 	) as LoadJSon_Inner");
                sbQuery.Append(" ) as LoadJSon_Outer");
                // Example: size 20 and index 2 give bounds 41 and 61, returning rows 41 to 60;
                // index is zero-based.
                sbQuery.Append(" where ROWNUM>=? ");
                sbQuery.Append(" and ROWNUM<?");

                // Added after strInnerSql's seven parameters, matching the two trailing markers in
                // the text.
                oParam.Add(new DBParam("@ROWNUM", int.Parse(sSize) * int.Parse(sIndex) + 1));
                oParam.Add(new DBParam("@ROWNUM", int.Parse(sSize) * int.Parse(sIndex) + 1 + int.Parse(sSize)));

                dtJSon = new DataTable();
                // A failed query yields a noDataFound token, or the database error message when
                // one was recorded.
                if (oDB.Query(ref dtJSon, sbQuery.ToString(), oParam.ToArray()))
                {
                    sJSon = BaseClass.Convert.ConvDtToJSon(dtJSon);
                }
                else
                {
                    sJSon = "{l10n_Common.noDataFound}";

                    if (oDB.Exception != null)
                    {
                        sJSon = oDB.Exception.Message;
                    }
                }
                break;
            // The count uses the same joins and filters as loadJSon, so the grid's total matches
            // its pages.
            case "countJSon":
                //Inner sql
                oParam = new DBParams();
                sbQuery = new StringBuilder();
                sbQuery.Append(" select ");
                sbQuery.Append(" count(*)");
                sbQuery.Append(" from (");
                sbQuery.Append(strInnerSql(sAction, ref oParam));
                sbQuery.Append(" ) as CountJSon");
                // Returns "0" when no value can be read.
                sJSon = oDB.QueryFld<String>(sbQuery.ToString(), oParam.ToArray(), "0");
                break;

        }

        return sJSon;
    }

    /// <summary>
    /// Both callers add parameters to oParam, so the order of the Add calls here must match the
    /// order of the "?" markers.
    /// </summary>
    private string strInnerSql(string sAction, ref DBParams oParam)
    {
        StringBuilder sbQuery = new StringBuilder();

        switch (sAction)
        {
            case "loadJSon":
                // Column names here match the default m_KeyCOLUMN names, since the outer select
                // picks them by name; style 111 formats the dates as yyyy/mm/dd text.
                sbQuery.Append(@" 
                select
                P.PATIENT_ID
                , PATIENT_NAME
                , (select WD_NAME from BSC_WORD where WD_TYPE='PG' and WD_CODE=GENDER) as GENDER
                , Trans_ID
                , (select Doctor_Name from Doctor D where D.Doctor_ID=R.Doctor_ID) as Doctor
                , SGY_SURGERYNAME
                , convert(varchar(20),Date_of_Admission,111) as Date_of_Admission
                , convert(varchar(20),Date_of_Discharge,111) as Date_of_Discharge
                ");
                break;
            case "countJSon":
                // Only one column is needed for counting rows.
                sbQuery.Append(@" 
                select 
                Trans_ID
                ");
                break;
        }

        // Each optional filter uses "?='' or column=?", so its value is bound twice;
        // qrySGY_SURGERY and qrySGY_SURGERYID both compare against SGY_SURGERYID.
        sbQuery.Append(@"
        from Patient P inner join Seek_Medical_Advice_Record R on R.Hospital_ID=P.HOSPITAL_ID and R.Patient_ID=P.PATIENT_ID
        left join BSC_SURGERY S on S.SGY_HOSPITALID=R.Hospital_ID and S.SGY_SURGERYID=R.SM_SURGERYID
        where R.HOSPITAL_ID=?
        and (?='' or SGY_SURGERYID=?)
        and (?='' or SGY_SURGERYID=?)
        and (?='' or SGY_SURGERYNAME=?)
        ");

        if (!bPreLoad)
        {
            // Keeps the result empty until a filter is given.
            sbQuery.Append(" and 1=2");
        }

        // One hospital value, then each filter value twice, in marker order.
        oParam.Add(new DBParam("@HOSPITAL_ID", m_HOSPITAL_ID));
        oParam.Add(new DBParam("@SGY_SURGERY", m_SGY_SURGERY));
        oParam.Add(new DBParam("@SGY_SURGERY", m_SGY_SURGERY));
        oParam.Add(new DBParam("@SGY_SURGERYID", m_SGY_SURGERYID));
        oParam.Add(new DBParam("@SGY_SURGERYID", m_SGY_SURGERYID));
        oParam.Add(new DBParam("@SGY_SURGERYNAME", m_SGY_SURGERYNAME));
        oParam.Add(new DBParam("@SGY_SURGERYNAME", m_SGY_SURGERYNAME));

        return sbQuery.ToString();
    }

    /// <summary>
    /// Builds a small JSON object with the URL-encoded column and order values, stored in the
    /// grid's params attribute.
    /// </summary>
    private string sParams()
    {
        StringBuilder sbParams = new StringBuilder();

        sbParams.Append("{");
        sbParams.Append("\"column\": \"" + UrlEncode(m_KeyCOLUMN) + "\",");
        sbParams.Append("\"order\": \"" + UrlEncode(m_KeyORDER) + "\"");
        sbParams.Append("}");

        return sbParams.ToString();
    }

    private string doPreExport()
    {
        // Uses the SqlClient settings rather than the ODBC ones used by listJSon.
        DB oDB = DB.CreateDB(ProjSettings.GetSqlClientConnSettings());
        string sMsg = "";

        try
        {
            // An empty result means no surgery matched the filter, which ends in the failure
            // message below.
            sMsg = GetSurgeryID();
            if (sMsg == "")
            {
                throw new Exception("@l10n_Common.noDataFound@");
            }
            // A cached DataSet for this hospital and surgery is reused and not rebuilt until it
            // expires.
            if (Cache[m_HOSPITAL_ID + "_" + sMsg + "_preexcel"] == null)
            {
                DataSet ds = new DataSet();
                List<List<string>> eachSurgeryList = GetEachSurgerySql(m_HOSPITAL_ID, sMsg);
                DataTable dt = new DataTable();
                for (int i = 0; i < eachSurgeryList.Count; i++)
                {
                    // A failed query that records no exception is not treated as an error, and its
                    // table is still added.
                    if (!oDB.Query(ref dt, eachSurgeryList[i][1]) && oDB.Exception != null)
                    {
                        throw new Exception(oDB.Exception.Message);
                    }
                    else
                    {
                        // The first element of each pair becomes the table name, and so the sheet
                        // name.
                        dt.TableName = eachSurgeryList[i][0];
                        ds.Tables.Add(dt);
                    }
                }

                // Sliding expiration: each read within 30 minutes keeps the entry alive.
                Cache.Insert(m_HOSPITAL_ID + "_" + sMsg + "_preexcel", ds, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(30));
                Cache.Insert(m_HOSPITAL_ID + "_" + sMsg + "_filename", "Patient", null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(30));
            }

            // The success message carries the resolved surgery ID.
            sMsg = ProjSettings.GenMsgObj(ProjSettings.MsgKinds.MSG_4, sMsg, "@l10n_Common.exportSuccess@");
        }
        catch (Exception ex)
        {
            WriteErrorLog(ex);
            // Errors are logged and returned as a message object instead of being thrown to the
            // client.
            sMsg = ProjSettings.GenMsgObj(ProjSettings.MsgKinds.MSG_2, "@l10n_Common.exportFailed@" + "<br/>" + ex.Message);
        }

        return sMsg;
    }

    private void doExport()
    {
        try
        {
            // If no entry exists under this key, the ToString call below throws, and the catch
            // writes the error text to the client.
            DataSet ds = (DataSet)Cache[m_HOSPITAL_ID + "_" + m_SGY_SURGERYID + "_preexcel"];
            string sFileName = Cache[m_HOSPITAL_ID + "_" + m_SGY_SURGERYID + "_filename"].ToString();
            if (ds.Tables.Count > 0)
            {
                // The file name is the cached base name plus an underscore and the value of
                // Date.GetCurrentRocDateTime.
                ExportExcel(sFileName + "_" + Date.GetCurrentRocDateTime(), ds);
            }
            else
            {
                throw new Exception("@l10n_Common.noDataFound@");
            }
        }
        catch (Exception ex)
        {
            WriteErrorLog(ex);
            Response.Clear();
            Response.Write(ex.Message);
            Response.End();
        }
    }

    /// <summary>
    /// Uses named @ parameters on a SqlClient connection, so each value is bound once however often
    /// it appears; returns "" when nothing is read.
    /// </summary>
    public string GetSurgeryID()
    {
        DB oDB = DB.CreateDB(ProjSettings.GetSqlClientConnSettings());

        StringBuilder sbQuery = new StringBuilder();
        sbQuery.Append(@"
        select SGY_SURGERYID from BSC_SURGERY
        where SGY_HOSPITALID=@SGY_HOSPITALID
        and (@SGY_SURGERY='' or SGY_SURGERYID=@SGY_SURGERY)
        and (@SGY_SURGERYID='' or SGY_SURGERYID=@SGY_SURGERYID)
        and (@SGY_SURGERYNAME='' or SGY_SURGERYNAME=@SGY_SURGERYNAME)
        ");

        DBParams oParam = new DBParams();
        oParam.Add(new DBParam("@SGY_HOSPITALID", m_HOSPITAL_ID));
        oParam.Add(new DBParam("@SGY_SURGERY", m_SGY_SURGERY));
        oParam.Add(new DBParam("@SGY_SURGERYID", m_SGY_SURGERYID));
        oParam.Add(new DBParam("@SGY_SURGERYNAME", m_SGY_SURGERYNAME));

        return oDB.QueryFld<string>(sbQuery.ToString(), oParam.ToArray(), "");
    }

    /// <summary>
    /// Builds a single query that left joins every table listed in the surgery's column metadata
    /// and adds one aliased column per metadata row.
    /// </summary>
    private string GetSurgerySql(string strHospitalID, string strSurgeryID)
    {
        string result = "";
        DataTable dt = new DataTable();
        try
        {
            dt = m_Basic.GetSurgeryColumns(strSurgeryID);

            //join的表格 ex: Nursing_Encounter
            string sJoinTable = "";
            //select的欄位組成的list
            List<string> sColumnNameList = new List<string>();
            //檔案的名稱 ex: Nursing_Encounter
            string sTableName = "";

            // Each table is joined once; the check looks for its join text in the string built so
            // far.
            foreach (DataRow item in dt.Rows)
            {
                if (!sJoinTable.Contains(" left join " + item["CP_TABLENAME"]))
                {
                    sJoinTable += "\r\n left join " + item["CP_TABLENAME"] + @" on " + item["CP_TABLENAME"] + @".TRANS_ID=R.Trans_ID";
                }
                //如果第一個欄位進入code table的話要用括號
                sTableName = item["CP_TABLENAME"].ToString().Substring("SGY_".Length);
                // Coded columns are shown through BSC_WORD using the row's CP_COLUMNREFCODE.
                // Example alias: table SGY_Nursing_Encounter and column X_Y give [Nursing
                // Encounter.X Y]; a table name shorter than four characters makes Substring throw.
                if (System.Convert.ToBoolean(item["CP_COLUMNISREF"]))
                {
                    sColumnNameList.Add("(select WD_NAME from BSC_WORD where WD_TYPE='" + item["CP_COLUMNREFCODE"] + "' and WD_CODE=" + item["CP_TABLENAME"] + "." + item["CP_COLUMNNAME"] + ") as [" + (sTableName + "." + item["CP_COLUMNNAME"]).Replace("_", " ") + "]");
                }
                else
                {
                    sColumnNameList.Add(item["CP_TABLENAME"] + "." + item["CP_COLUMNNAME"] + " as [" + (sTableName + "." + item["CP_COLUMNNAME"]).Replace("_", " ") + "]");
                }
            }

            //這樣子折行的方式我的花括號會開在下一行的開始位置 如果這種情況都是這樣處理
            result = string.Format(@"
            select
            (select HPT_HOSPITALNAME from BSC_HOSPITAL where HPT_HOSPITALID=R.Hospital_ID) as [Hospital]
            , P.PATIENT_ID as [Patient ID]
            , P.PATIENT_NAME as[Patient Name]
            , (select WD_NAME from BSC_WORD where WD_TYPE='PG' and WD_CODE=GENDER) as [Gender]
            , R.Trans_ID as [Trans ID]
            , (select Doctor_Name from Doctor D where D.Doctor_ID=R.Doctor_ID) as [Doctor]
            , (select SGY_SURGERYNAME from BSC_SURGERY where SGY_HOSPITALID=R.Hospital_ID and SGY_SURGERYID=R.SM_SURGERYID) as [Surgery]
            , R.Date_of_Admission as [Date of Admission]
            , R.Date_of_Discharge as [Date of Discharge]
            {0}
            from Seek_Medical_Advice_Record R left join Patient P on ({2}='' or R.Hospital_ID={2}) and P.HOSPITAL_ID=R.Hospital_ID and P.PATIENT_ID=R.Patient_ID
            {1}
            where ({2}='' or R.Hospital_ID={2})
            and R.Patient_ID>''
            and ({3}='' or R.SM_SURGERYID={3})
            order by R.Patient_ID"
            , sColumnNameList.Count > 0 ? "\r\n," + string.Join("\r\n, ", sColumnNameList.ToArray()) : ""
            , sJoinTable
            , "'" + (strHospitalID ?? "").Replace("'", "''") + "'"
            , "'" + (strSurgeryID ?? "").Replace("'", "''") + "'"
            );
        }
        catch (Exception ex)
        {
            // Rethrows with the original stack, so callers see the first failure.
            throw;
        }
        return result;
    }

    /// <summary>
    /// Returns pairs of sheet name and SQL text: first "Basic" for the patient columns, then one
    /// pair for each distinct CP_TABLENAME in the surgery's metadata.
    /// </summary>
    private List<List<string>> GetEachSurgerySql(string strHospitalID, string strSurgeryID)
    {
        List<List<string>> result = new List<List<string>>();
        DataTable dt = new DataTable();
        try
        {
            dt = m_Basic.GetSurgeryColumns(strSurgeryID);

            // Same patient columns as GetSurgerySql, but without the joined surgery tables; those
            // go into their own sheets.
            result.Add(new List<string>() { "Basic"
            , string.Format(@"
                    select
                    (select HPT_HOSPITALNAME from BSC_HOSPITAL where HPT_HOSPITALID=R.Hospital_ID) as [Hospital]
                    , P.PATIENT_ID as [Patient ID]
                    , P.PATIENT_NAME as[Patient Name]
                    , (select WD_NAME from BSC_WORD where WD_TYPE='PG' and WD_CODE=GENDER) as [Gender]
                    , R.Trans_ID as [Trans ID]
                    , (select Doctor_Name from Doctor D where D.Doctor_ID=R.Doctor_ID) as [Doctor]
                    , (select SGY_SURGERYNAME from BSC_SURGERY where SGY_HOSPITALID=R.Hospital_ID and SGY_SURGERYID=R.SM_SURGERYID) as [Surgery]
                    , R.Date_of_Admission as [Date of Admission]
                    , R.Date_of_Discharge as [Date of Discharge]
                    from Seek_Medical_Advice_Record R left join Patient P on ({0}='' or R.Hospital_ID={0}) and P.HOSPITAL_ID=R.Hospital_ID and P.PATIENT_ID=R.Patient_ID
                    where ({0}='' or R.Hospital_ID={0})
                    and R.Patient_ID>''
                    and ({1}='' or R.SM_SURGERYID={1})
                    order by R.Patient_ID;"
            , "'" + (strHospitalID ?? "").Replace("'", "''") + "'"
            , "'" + (strSurgeryID ?? "").Replace("'", "''") + "'"
            )});


            List<string> sColumnNameList = new List<string>();
            string sTableName = "";

            //先group by table name然後處理
            var tableNames = dt.AsEnumerable().GroupBy(tableTemp => tableTemp["CP_TABLENAME"]).Select(g => new { table = g.Key });
            foreach (var table in tableNames)
            {
                string strTableName = table.table.ToString();

                EnumerableRowCollection<DataRow> tableRows = from tableTemp in dt.AsEnumerable()
                                                             where tableTemp["CP_TABLENAME"].Equals(strTableName)
                                                             select tableTemp;
                // Each group has at least one row, so CopyToDataTable always has rows to copy
                // here.
                DataTable dtSplitByName = tableRows.CopyToDataTable();
                sColumnNameList = new List<string>();
                foreach (DataRow item in dtSplitByName.Rows)
                {
                    //如果第一個欄位進入code table的話要用括號
                    sTableName = item["CP_TABLENAME"].ToString().Substring("SGY_".Length);
                    if (System.Convert.ToBoolean(item["CP_COLUMNISREF"]))
                    {
                        // Unlike GetSurgerySql, the alias is only the column name with underscores
                        // replaced by spaces, since each sheet holds one table.
                        sColumnNameList.Add("(select WD_NAME from BSC_WORD where WD_TYPE='" + item["CP_COLUMNREFCODE"] + "' and WD_CODE=" + item["CP_TABLENAME"] + "." + item["CP_COLUMNNAME"] + ") as [" + item["CP_COLUMNNAME"].ToString().Replace("_", " ") + "]");
                    }
                    else
                    {
                        sColumnNameList.Add(item["CP_TABLENAME"] + "." + item["CP_COLUMNNAME"] + " as [" + item["CP_COLUMNNAME"].ToString().Replace("_", " ") + "]");
                    }
                }
                result.Add(new List<string>() {
                    sTableName,
                    string.Format(@"
                        select
                        {1}.TRANS_ID as [Trans ID]
                        {0}
                        from Seek_Medical_Advice_Record R left join {1} on {1}.TRANS_ID=R.Trans_ID
                        where ({2}='' or R.Hospital_ID={2})
						and R.Patient_ID>''
                        and ({3}='' or R.SM_SURGERYID={3})
                        order by R.Patient_ID;"
                        , sColumnNameList.Count > 0 ? ", " + string.Join("\r\n, ", sColumnNameList.ToArray()) : ""
                        , strTableName, "'" + (strHospitalID ?? "").Replace("'", "''") + "'"
                        , "'" + (strSurgeryID ?? "").Replace("'", "''") + "'"
                    )
                });
            }
        }
        catch (Exception ex)
        {
            throw;
        }
        return result;
    }
}
