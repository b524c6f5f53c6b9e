// Stand-in for SQL Server: a provider that runs the page's SQL Server text on MariaDB through ODBC.
// It rewrites only what MariaDB lacks; production names System.Data.SqlClient / System.Data.Odbc instead.
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Text.RegularExpressions;

public class SqlServerStandIn : DbProviderFactory
{
    public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

    public override DbConnection CreateConnection() { return new OdbcConnection(); }
    public override DbCommand CreateCommand() { return new StandInCommand(); }
    public override DbParameter CreateParameter() { return new OdbcParameter(); }

    private class StandInCommand : DbCommand
    {
        private OdbcCommand m_Inner = new OdbcCommand();
        private OdbcCommand m_Given = new OdbcCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return m_Inner.CommandTimeout; } set { m_Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return m_Inner.CommandType; } set { m_Inner.CommandType = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return m_Inner.UpdatedRowSource; } set { m_Inner.UpdatedRowSource = value; } }
        public override bool DesignTimeVisible { get; set; }
        protected override DbConnection DbConnection { get { return m_Inner.Connection; } set { m_Inner.Connection = (OdbcConnection)value; } }
        protected override DbTransaction DbTransaction { get { return m_Inner.Transaction; } set { m_Inner.Transaction = (OdbcTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return m_Given.Parameters; } }

        public override void Cancel() { m_Inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing in this stub, whereas SqlCommand.Prepare asks SQL Server to prepare
        /// the command before it runs.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OdbcParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Translate().ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return Translate().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Translate().ExecuteScalar(); }

        private OdbcCommand Translate()
        {
            string sSql = Regex.Replace(CommandText, @"convert\(varchar\(\d+\),\s*([\w.]+),\s*111\)", "date_format($1,'%Y/%m/%d')", RegexOptions.IgnoreCase);
            sSql = Regex.Replace(sSql, @"(ROW_NUMBER\(\)\s*over\s*\([^)]*\)\s*as\s+ROWNUM)\s*,\s*\*", "*, $1", RegexOptions.IgnoreCase);
            m_Inner.Parameters.Clear();
            // @name -> ? in order of use; text already written with ? keeps the given order
            sSql = Regex.Replace(sSql, @"@\w+", m => { m_Inner.Parameters.Add(new OdbcParameter(m.Value, m_Given.Parameters[m.Value].Value)); return "?"; });
            if (m_Inner.Parameters.Count == 0)
            {
                foreach (OdbcParameter p in m_Given.Parameters)
                {
                    m_Inner.Parameters.Add(new OdbcParameter(p.ParameterName, p.Value));
                }
            }
            m_Inner.CommandText = sSql;
            return m_Inner;
        }
    }
}
