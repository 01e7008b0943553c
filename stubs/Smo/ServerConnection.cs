// Stand-in for Microsoft.SqlServer.Management.Common.ServerConnection and SqlServerManagementException (SMO, not restorable here).
// A connection to SQL Server over System.Data.SqlClient; ExecuteNonQuery runs a script batch by batch, split at GO lines, as SMO does.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Microsoft.SqlServer.Management.Common
{
    public class SqlServerManagementException : Exception
    {
        public SqlServerManagementException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ServerConnection
    {
        private SqlConnection conn;
        private readonly string serverInstance;

        public ServerConnection(string serverInstance)
        {
            this.serverInstance = serverInstance;
            LoginSecure = true;
        }

        public ServerConnection(SqlConnection sqlConnection)
        {
            conn = sqlConnection;
            serverInstance = sqlConnection.DataSource;
        }

        public bool LoginSecure { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public string ServerInstance => serverInstance;

        // Opened on first use, with Windows or SQL Server login as set; open until Disconnect.
        internal SqlConnection Kapcsolat
        {
            get
            {
                if (conn == null)
                {
                    var sb = new SqlConnectionStringBuilder { DataSource = serverInstance, IntegratedSecurity = LoginSecure };
                    if (!LoginSecure)
                    {
                        sb.UserID = Login ?? string.Empty;
                        sb.Password = Password ?? string.Empty;
                    }
                    conn = new SqlConnection(sb.ConnectionString);
                }
                if (conn.State != ConnectionState.Open) conn.Open();
                return conn;
            }
        }

        public int ExecuteNonQuery(string sqlCommand)
        {
            int n = 0;
            // Each batch runs with CommandTimeout 0 and so may wait without limit, whereas SMO's
            // ServerConnection gives statements a StatementTimeout of 600 seconds by default.
            foreach (string batch in Kotegek(sqlCommand))
                using (var cmd = new SqlCommand(batch, Kapcsolat) { CommandTimeout = 0 })
                    n += cmd.ExecuteNonQuery();
            return n;
        }

        public void Disconnect()
        {
            conn?.Close();
        }

        internal DataTable Tabla(string sql, params SqlParameter[] parameterek)
        {
            using (var cmd = new SqlCommand(sql, Kapcsolat) { CommandTimeout = 0 })
            {
                cmd.Parameters.AddRange(parameterek);
                var dt = new DataTable();
                using (var rd = cmd.ExecuteReader())
                    dt.Load(rd);
                return dt;
            }
        }

        // The batches of a script: the text between lines that hold only GO.
        internal static IEnumerable<string> Kotegek(string script)
        {
            foreach (string batch in Regex.Split(script ?? string.Empty, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                if (!string.IsNullOrWhiteSpace(batch)) yield return batch;
        }
    }
}
