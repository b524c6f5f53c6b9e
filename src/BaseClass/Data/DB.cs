/*
 * Runs parameterized SQL through whichever ADO.NET provider the connection settings name. CreateDB
 * resolves a DbProviderFactory from the provider name and keeps the connection string. Each Query
 * or QueryFld call then opens its own connection through Open, builds a command through
 * CreateCommand, runs it and disposes everything, so no connection outlives a call. Errors inside
 * those calls are caught and stored in Exception, which each call clears on success or overwrites
 * on failure, so callers read it afterwards instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace BaseClass.Data
{
    public class DBParam
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public DBParam(string sName, object oValue)
        {
            Name = sName;
            Value = oValue;
        }
    }

    public class DBParams : List<DBParam>
    {
    }

    public class DB
    {
        private DbProviderFactory m_Factory;
        private string m_ConnString;

        /// <summary>最後一次查詢的錯誤, 成功時為null</summary>
        public Exception Exception { get; private set; }

        public static DB CreateDB(ConnectionStringSettings oSettings)
        {
            // Unlike Query and QueryFld, failures here are thrown to the caller rather than stored
            // in Exception, for example null settings or a provider name that is not registered.
            return new DB { m_Factory = DbProviderFactories.GetFactory(oSettings.ProviderName), m_ConnString = oSettings.ConnectionString };
        }

        /// <summary>
        /// 查詢到新的DataTable, 有資料時回傳true
        /// </summary>
        public bool Query(ref DataTable dt, string sSql, params DBParam[] oParams)
        {
            // The table is replaced before the try, so the caller never gets back its old table or
            // null, even when opening the connection fails.
            dt = new DataTable();
            try
            {
                using (DbConnection oConn = Open())
                using (DbCommand oCmd = CreateCommand(oConn, sSql, oParams))
                using (DbDataReader oReader = oCmd.ExecuteReader())
                {
                    dt.Load(oReader);
                }
                Exception = null;
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            // A failure before any row loads also returns false, the same as an empty result, so
            // only Exception tells the two apart.
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// 第一列第一個欄位, 沒有時回傳預設值
        /// </summary>
        public T QueryFld<T>(string sSql, DBParam[] oParams, T oDefault)
        {
            try
            {
                using (DbConnection oConn = Open())
                using (DbCommand oCmd = CreateCommand(oConn, sSql, oParams))
                {
                    object oValue = oCmd.ExecuteScalar();
                    Exception = null;
                    // ExecuteScalar gives null when there are no rows and DBNull for a SQL NULL,
                    // and both give oDefault. Otherwise ChangeType converts the value, e.g. a
                    // decimal 5 asked for as int gives 5; a value that cannot convert throws into
                    // the catch, which also returns oDefault.
                    return oValue == null || oValue == DBNull.Value ? oDefault : (T)System.Convert.ChangeType(oValue, typeof(T));
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
                return oDefault;
            }
        }

        /// <summary>
        /// The returned connection is already open and owned by the caller, which disposes it
        /// through its using block.
        /// </summary>
        private DbConnection Open()
        {
            DbConnection oConn = m_Factory.CreateConnection();
            oConn.ConnectionString = m_ConnString;
            oConn.Open();
            return oConn;
        }

        private DbCommand CreateCommand(DbConnection oConn, string sSql, DBParam[] oParams)
        {
            DbCommand oCmd = m_Factory.CreateCommand();
            oCmd.Connection = oConn;
            oCmd.CommandText = sSql;
            // Only name and value are copied, so type, size and direction are left to the provider
            // to infer; a null array throws here and is caught by the calling method.
            foreach (DBParam oParam in oParams)
            {
                DbParameter oDbParam = m_Factory.CreateParameter();
                oDbParam.ParameterName = oParam.Name;
                oDbParam.Value = oParam.Value;
                oCmd.Parameters.Add(oDbParam);
            }
            return oCmd;
        }
    }
}
