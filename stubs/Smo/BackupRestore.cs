// Stand-in for Microsoft.SqlServer.Management.Smo.Backup and Restore (SMO, not restorable here).
// They build the BACKUP DATABASE ... TO DISK and RESTORE ... FROM DISK statements from the options that the callers set
// and run them over the Server's connection; STATS progress messages (error 3211) raise PercentComplete.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum DeviceType
    {
        File
    }

    public enum BackupActionType
    {
        Database
    }

    public enum RestoreActionType
    {
        Database
    }

    // Log truncation applies to log backups only; a database backup leaves the log alone.
    public enum BackupTruncateLogType
    {
        Truncate
    }

    public class PercentCompleteEventArgs : EventArgs
    {
        public PercentCompleteEventArgs(int percent, string message)
        {
            Percent = percent;
            Message = message;
        }

        public int Percent { get; }
        public string Message { get; }
    }

    public delegate void PercentCompleteEventHandler(object sender, PercentCompleteEventArgs e);

    public class BackupDeviceList
    {
        internal readonly List<string> Fajlok = new List<string>();

        /// <summary>
        /// deviceType is ignored and every device is written as DISK. With File as the only enum
        /// value, this matches SMO for the one case the stub allows.
        /// </summary>
        public void AddDevice(string name, DeviceType deviceType)
        {
            Fajlok.Add(name);
        }

        internal string Sql => string.Join(", ", Fajlok.Select(f => "DISK = " + BackupRestoreBase.Szoveg(f)));
    }

    public class RelocateFile
    {
        public string LogicalFileName { get; set; }
        public string PhysicalFileName { get; set; }
    }

    public abstract class BackupRestoreBase
    {
        public BackupDeviceList Devices { get; } = new BackupDeviceList();
        public string Database { get; set; }
        public int PercentCompleteNotification { get; set; }

        public event PercentCompleteEventHandler PercentComplete;

        internal static string Szoveg(string s) => "N'" + (s ?? string.Empty).Replace("'", "''") + "'";
        internal static string Nev(string s) => "[" + (s ?? string.Empty).Replace("]", "]]") + "]";

        internal string Stats => PercentCompleteNotification > 0 ? "STATS = " + PercentCompleteNotification : null;

        // Runs the statement; SQL Server's errors come back as SmoException, with the SqlException inside.
        internal void Futtat(Server server, string sql, string hiba)
        {
            SqlConnection conn = null;
            SqlInfoMessageEventHandler info = (s, e) =>
            {
                foreach (SqlError err in e.Errors)
                    if (err.Number == 3211)
                        PercentComplete?.Invoke(this, new PercentCompleteEventArgs(int.Parse(new string(err.Message.TakeWhile(char.IsDigit).ToArray())), err.Message));
            };
            try
            {
                conn = server.ConnectionContext.Kapcsolat;
                conn.InfoMessage += info;
                server.ConnectionContext.ExecuteNonQuery(sql);
            }
            catch (SqlException ex)
            {
                // SMO throws FailedOperationException, a subclass of SmoException, with a message
                // of this form and the SqlException inside. This stub throws SmoException itself,
                // so a catch of FailedOperationException does not match it. Olvas does the same.
                throw new SmoException(string.Format(hiba, server.Name), ex);
            }
            finally
            {
                if (conn != null) conn.InfoMessage -= info;
            }
        }
    }

    public class Backup : BackupRestoreBase
    {
        public BackupActionType Action { get; set; }
        public bool Initialize { get; set; }
        public bool Incremental { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string BackupSetDescription { get; set; }
        public string BackupSetName { get; set; }
        /// <summary>
        /// LogTruncation and both Action properties are stored but never read when the statements
        /// are built.
        /// </summary>
        public BackupTruncateLogType LogTruncation { get; set; }

        public string Script(Server server)
        {
            var with = new List<string>();
            if (Incremental) with.Add("DIFFERENTIAL");
            with.Add(Initialize ? "INIT" : "NOINIT");
            if (ExpirationDate != default(DateTime)) with.Add("EXPIREDATE = N'" + ExpirationDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'");
            if (!string.IsNullOrEmpty(BackupSetDescription)) with.Add("DESCRIPTION = " + Szoveg(BackupSetDescription));
            if (!string.IsNullOrEmpty(BackupSetName)) with.Add("NAME = " + Szoveg(BackupSetName));
            if (Stats != null) with.Add(Stats);
            return "BACKUP DATABASE " + Nev(Database) + " TO " + Devices.Sql + " WITH " + string.Join(", ", with);
        }

        public void SqlBackup(Server server)
        {
            Futtat(server, Script(server), "Backup failed for Server '{0}'.");
        }
    }

    public class Restore : BackupRestoreBase
    {
        public RestoreActionType Action { get; set; }
        public bool ReplaceDatabase { get; set; }
        public bool NoRecovery { get; set; }
        public List<RelocateFile> RelocateFiles { get; } = new List<RelocateFile>();

        // RESTORE VERIFYONLY: false, with SQL Server's message, where the backup cannot be read or the server not reached.
        public bool SqlVerify(Server server, out string errorMessage)
        {
            try
            {
                server.ConnectionContext.ExecuteNonQuery("RESTORE VERIFYONLY FROM " + Devices.Sql);
                errorMessage = string.Empty;
                return true;
            }
            catch (SqlException ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        public DataTable ReadBackupHeader(Server server) => Olvas(server, "RESTORE HEADERONLY FROM " + Devices.Sql);

        public DataTable ReadFileList(Server server) => Olvas(server, "RESTORE FILELISTONLY FROM " + Devices.Sql);

        // Run from master, so that the connection itself does not hold the database being restored.
        public void SqlRestore(Server server)
        {
            var with = new List<string>();
            foreach (RelocateFile rf in RelocateFiles)
                with.Add("MOVE " + Szoveg(rf.LogicalFileName) + " TO " + Szoveg(rf.PhysicalFileName));
            if (ReplaceDatabase) with.Add("REPLACE");
            with.Add(NoRecovery ? "NORECOVERY" : "RECOVERY");
            if (Stats != null) with.Add(Stats);
            Futtat(server, "USE [master];\nRESTORE DATABASE " + Nev(Database) + " FROM " + Devices.Sql + " WITH " + string.Join(", ", with),
                "Restore failed for Server '{0}'.");
        }

        private DataTable Olvas(Server server, string sql)
        {
            try
            {
                return server.ConnectionContext.Tabla(sql);
            }
            catch (SqlException ex)
            {
                throw new SmoException(string.Format("Read failed for Server '{0}'.", server.Name), ex);
            }
        }
    }
}
