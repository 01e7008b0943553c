/*
 * Runs a statistics query once for each selected user on a background worker and writes the result
 * rows to a PDF table or a CSV file. The caller fills the fields before Futtat runs. Futtat
 * reports progress per user and records a cancellation in bbreak.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // a statlista háttérmunkája: a kijelölt felhasználónként lefuttatja a lista sql-jét (@kruserid, @datumtol, @datumig, @idoszak_azonosito),
        // és a sorok oszlopait sorban a PDF 1. sordefiníciójába (az első, rejtett oszlop a felhasználó) vagy a CSV-be írja
        private sealed class StatListaMunka
        {
            public Listaparams par;
            /// <summary>
            /// Set when the user cancels; the loop stops at that user.
            /// </summary>
            public bool bbreak;
            public kontirdataEntities _wkdc;
            public TPDFReport PDFReport;
            public csvcreate csv;
            public string sql;
            /// <summary>
            /// Line flag for the first drawn PDF row only. It is cleared after that row, so every
            /// later row, across all users, gets false.
            /// </summary>
            public bool b1;
            /// <summary>
            /// Divisor for the progress percentage; every user in the list counts, selected or not.
            /// </summary>
            public int jx;

            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                DbConnection cn = _wkdc.Database.Connection;
                // The connection is opened here only if needed, and is left open.
                if (cn.State != ConnectionState.Open) cn.Open();
                foreach (kruserkijelol u in par.userek)
                {
                    if (u.van)
                    {
                        DbCommand cmd = cn.CreateCommand();
                        cmd.CommandText = sql;
                        cmd.Parameters.Add(new SqlParameter("kruserid", u.kruserid));
                        cmd.Parameters.Add(new SqlParameter("datumtol", par.datumtol));
                        cmd.Parameters.Add(new SqlParameter("datumig", par.datumig));
                        cmd.Parameters.Add(new SqlParameter("idoszak_azonosito", par.idoszak_azonosito));
                        DataTable t = new DataTable();
                        using (DbDataReader rd = cmd.ExecuteReader()) t.Load(rd);
                        foreach (DataRow row in t.Rows)
                        {
                            if (par.output == 0)
                            {
                                PDFReport.r[1].adat[0] = u.krusernev;
                                // PDF cells 1 to 9 take result columns 0 to 8. With 4 columns,
                                // cells 5 to 9 stay empty; columns past the ninth are not printed.
                                for (int i = 1; i < 10; i++)
                                    PDFReport.r[1].adat[i] = i <= t.Columns.Count ? row[i - 1].ToString() : string.Empty;
                                PDFReport.TablazatSorRajzol(1, b1);
                                b1 = false;
                            }
                            if (par.output == 1)
                            {
                                // Result column i goes to CSV cell i+1; the user name is not
                                // written to the CSV.
                                for (int i = 0; i < t.Columns.Count; i++)
                                    csv.Cellamodi(i + 1, row[i].ToString(), csvCellState.texString);
                                csv.Write(true);
                            }
                        }
                    }
                    // Example: with jx = 4, the first user gives 100*1/4 = 25 percent. A true
                    // return means cancellation.
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, 100 * a / jx, "{0}/{1} Statisztika lista", a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }
    }
}
