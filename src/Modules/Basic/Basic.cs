/*
 * Reads surgery lookup data through the SqlClientConn connection, creating a new DB for each call
 * and returning the raw DataTable.
 */
using System.Data;
using BaseClass;
using BaseClass.Data;

public class Basic
{
    /// <summary>
    /// 醫院的手術: SGY_SURGERYID, SGY_SURGERYNAME
    /// </summary>
    public DataTable GetSurgeryList(string sHospitalID)
    {
        DataTable dt = null;
        // Query's result and its Exception are not read, so a failed query returns an empty table,
        // just like a hospital with no surgeries.
        DB.CreateDB(ProjSettings.GetSqlClientConnSettings()).Query(ref dt, "select SGY_SURGERYID, SGY_SURGERYNAME from BSC_SURGERY where SGY_HOSPITALID=@SGY_HOSPITALID order by SGY_SURGERYID", new DBParam("@SGY_HOSPITALID", sHospitalID));
        return dt;
    }

    /// <summary>
    /// 手術要匯出的欄位設定
    /// </summary>
    public DataTable GetSurgeryColumns(string sSurgeryID)
    {
        DataTable dt = null;
        // There is no ORDER BY, so the row order is whatever the database returns.
        DB.CreateDB(ProjSettings.GetSqlClientConnSettings()).Query(ref dt, "select CP_TABLENAME, CP_COLUMNNAME, CP_COLUMNISREF, CP_COLUMNREFCODE from BSC_COLUMNPROPERTY where CP_SURGERYID=@CP_SURGERYID", new DBParam("@CP_SURGERYID", sSurgeryID));
        return dt;
    }
}
