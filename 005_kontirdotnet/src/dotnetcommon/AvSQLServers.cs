using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using Microsoft.Win32;

namespace dotnetcommon
{
    /// <summary>
    /// Az elérhető SQL Server példányok nevei (GÉP vagy GÉP\PÉLDÁNY): helyinél a gép regisztrált példányai (a gépnévvel, ".", "(local)" és "localhost" alakban),
    /// különben a hálózaton hirdetett szerverek. A mentés/visszatöltés (wind_backup) csak ezeken engedélyezett.
    /// </summary>
    public static class AvSQLServers
    {
        public static List<string> GetAvSQLServers(bool helyi)
        {
            List<string> servers = new List<string>();
            if (helyi)
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
                {
                    if (key != null)
                        foreach (string instance in key.GetValueNames())
                            foreach (string gep in new[] { Environment.MachineName, ".", "(local)", "localhost" })
                                servers.Add(instance == "MSSQLSERVER" ? gep : gep + @"\" + instance);
                }
            }
            else
            {
                foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
                {
                    string instance = row["InstanceName"] as string;
                    servers.Add(string.IsNullOrEmpty(instance) ? row["ServerName"].ToString() : row["ServerName"] + @"\" + instance);
                }
            }
            return servers;
        }
    }
}
