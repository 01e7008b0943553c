// Stand-in for Microsoft.SqlServer.Management.Smo.Server, its Databases and their files (SMO, not restorable here).
// Each member asks SQL Server itself over the ServerConnection: the version from SERVERPROPERTY,
// the files of a database from sys.master_files, the sessions to end from sys.sysprocesses.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public class SmoException : SqlServerManagementException
    {
        public SmoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class Server
    {
        public Server(ServerConnection serverConnection)
        {
            ConnectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext { get; }

        public string Name => ConnectionContext.ServerInstance;

        public int VersionMajor
        {
            get
            {
                string v = Convert.ToString(ConnectionContext.Tabla("SELECT CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion'))").Rows[0][0]);
                return int.Parse(v.Split('.')[0]);
            }
        }

        public DatabaseCollection Databases => new DatabaseCollection(this);

        // Ends every other session that uses the database, so that it can be restored.
        public void KillAllProcesses(string databaseName)
        {
            var dt = ConnectionContext.Tabla("SELECT spid FROM master.sys.sysprocesses WHERE dbid = DB_ID(@db) AND spid <> @@SPID",
                new SqlParameter("@db", databaseName));
            foreach (DataRow row in dt.Rows)
                ConnectionContext.ExecuteNonQuery("KILL " + Convert.ToInt32(row[0]));
        }
    }

    public class DatabaseCollection
    {
        private readonly Server server;
        internal DatabaseCollection(Server server) { this.server = server; }

        /// <summary>
        /// Any name gives a Database here, even one the server does not have, and its file lists
        /// then come back empty; SMO's indexer gives null for a name it does not find.
        /// </summary>
        public Database this[string name] => new Database(server, name);
    }

    public class Database
    {
        private readonly Server server;
        private readonly string name;

        internal Database(Server server, string name)
        {
            this.server = server;
            this.name = name;
        }

        private DataTable Fajlok(int tipus) => server.ConnectionContext.Tabla(
            "SELECT data_space_id, physical_name FROM master.sys.master_files WHERE database_id = DB_ID(@db) AND type = @tipus ORDER BY data_space_id, file_id",
            new SqlParameter("@db", name), new SqlParameter("@tipus", tipus));

        // Data files by file group (the primary group first).
        public List<FileGroup> FileGroups => Fajlok(0).Rows.Cast<DataRow>()
            .GroupBy(r => Convert.ToInt32(r["data_space_id"]))
            .Select(g => new FileGroup { Files = g.Select(r => new DataFile { FileName = Convert.ToString(r["physical_name"]) }).ToList() })
            .ToList();

        public List<LogFile> LogFiles => Fajlok(1).Rows.Cast<DataRow>()
            .Select(r => new LogFile { FileName = Convert.ToString(r["physical_name"]) }).ToList();
    }

    /// <summary>
    /// A plain object without a Name, unlike SMO's FileGroup; FileGroups is an ordered list sorted
    /// by data_space_id, so callers find a group by position rather than by name.
    /// </summary>
    public class FileGroup
    {
        public List<DataFile> Files { get; internal set; }
    }

    public class DataFile
    {
        public string FileName { get; internal set; }
    }

    public class LogFile
    {
        public string FileName { get; internal set; }
    }
}
