/*
 * Imports company, asset and tax-decision data from a Firebird database into the SQL Server
 * context and reads and writes single tax-decision records. KontirFBlsImport opens both
 * connections and starts a context transaction. It then runs krcegimport, eszkozimport and
 * apeh_iasimport in that order inside a progress dialog's worker, and commits only if none of them
 * failed and no cancel was pending. Errors are reported back through the ref err string instead of
 * being thrown. The remaining methods use their own short-lived contexts or the caller's to look
 * up apeh_ias or apeh_iasr rows by kulcs, to insert or update them, and to check through two count
 * queries whether an import may run.
 */
namespace kontirdotnet
{
    using FirebirdSql.Data.FirebirdClient;
    using kontirdotnet.ProgressDialog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Windows;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Read by the import worker after the three steps. When it holds Cancel the run is treated
        /// as failed, and it is then reset to None so the next import starts clean.
        /// </summary>
        private ProgressDialogPendingCommand cmd;
        /// <summary>
        /// Set to true when a pending cancel is acted on during KontirFBlsImport. It is never reset
        /// in these methods.
        /// </summary>
        private bool cancelflag;
        /// <summary>
        /// Runs a parameterless command on the context first, then copies data from one Firebird
        /// row into SQL Server through a parameterised command.
        /// </summary>
        public void krcegimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            _wkdc.Database.ExecuteSqlCommand(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e558), new object[0]);
            string commandText = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e574);
            string cmdText = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e614);
            FbCommand command2 = new FbCommand(cmdText, fbkontir);
            FbDataReader reader = command2.ExecuteReader();
            // Counts inserted rows, so that only the first row read is inserted. Later rows are
            // still read but skipped.
            int num = 0;
            while (reader.Read())
            {
                if (num == 0)
                {
                    // A NULL in this column becomes an empty string rather than DBNull, because it
                    // is always passed through strproc.Kontirfbparam2xmlparam_tablabol before
                    // being sent as the second parameter.
                    string param = reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e652))) ? string.Empty : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e652)].ToString();
                    param = strproc.Kontirfbparam2xmlparam_tablabol(param);
                    _wkdc.Database.ExecuteSqlCommand(commandText, new object[3]
                    {
                         new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e664), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e664))) ? ((object) DBNull.Value) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e664)].ToString()),
                         new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e652), param),
                         new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e674), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e674))) ? ((object) DBNull.Value) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e674)].ToString())
                    });
                    num++;
                }
            }
        }

        /// <summary>
        /// Runs a parameterless command on the context, then adds one eszkoz entity per Firebird
        /// row through the EF set instead of raw SQL.
        /// </summary>
        public void eszkozimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            _wkdc.Database.ExecuteSqlCommand(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e686), new object[0]);
            string cmdText = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6a4);
            FbCommand command2 = new FbCommand(cmdText, fbkontir);
            FbDataReader reader = command2.ExecuteReader();
            while (reader.Read())
            {
                // The three date fields all come from the same source column. NULL gives today's
                // date, a value before SqlDateTime.MinValue is raised to 1753-01-01, and anything
                // else is kept. NULL amounts become 0, a NULL eszkallapot becomes 0, a NULL
                // eszknev gets a fixed text, and the remaining fields get constant values.
                eszkoz item = new eszkoz {
                    eszkkod = reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6d2))) ? null : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6d2)].ToString(),
                    eszknev = reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6dc))) ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0xdb54) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6dc)].ToString(),
                    eszkecsmod = 1,
                    eszkecsszt = 0,
                    eszkecsat = 0,
                    eszkmaradvany = 0,
                    eszkmaxbrutto = 0,
                    eszkszallpartner = 0,
                    eszkbeszerzes = new DateTime?(reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6))) ? DateTime.Today : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)]) < SqlDateTime.MinValue.Value ? SqlDateTime.MinValue.Value : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)])),
                    eszkuzembe = reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6))) ? DateTime.Today : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)]) < SqlDateTime.MinValue.Value ? SqlDateTime.MinValue.Value : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)]),
                    eszkecskezd = reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6))) ? DateTime.Today : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)]) < SqlDateTime.MinValue.Value ? SqlDateTime.MinValue.Value : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6e6)]),
                    eszknyitobrutto = new decimal?(reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6f0))) ? 0M : Convert.ToDecimal(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6f0)])),
                    eszknyitoecsszt = new decimal?(reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6fa))) ? 0M : Convert.ToDecimal(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e6fa)])),
                    eszknyitoecsat = 0,
                    eszkfoksz = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e704),
                    eszkecs = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e70e),
                    eszkecsfkolt = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e71a),
                    eszkallapot = new short?(reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1a6a0))) ? ((short) 0) : Convert.ToInt16(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1a6a0)])),
                    eszkfejltartakek = 0
                };
                // SaveChanges runs after each Add, so each asset is written before the next row is
                // read. A failure part way leaves earlier rows written, within whatever
                // transaction the caller holds.
                _wkdc.eszkoz.Add(item);
                _wkdc.SaveChanges();
            }
        }

        /// <summary>
        /// Runs a parameterless command, then inserts one row per Firebird record with seven
        /// parameters. Two text columns are trimmed, and two dates and two decimals are converted.
        /// The dates are passed as read, with no clamping to SqlDateTime.MinValue.
        /// </summary>
        public void apeh_iasimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            _wkdc.Database.ExecuteSqlCommand(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e726), new object[0]);
            string str = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e748);
            string cmdText = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e8f6);
            FbCommand command2 = new FbCommand(cmdText, fbkontir);
            FbDataReader reader = command2.ExecuteReader();
            while (reader.Read())
            {
                _wkdc.Database.ExecuteSqlCommand(str, new object[7]
                {
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1d33e), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1d33e))) ? ((object) DBNull.Value) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1d33e)].ToString()),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e928), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e928))) ? ((object) DBNull.Value) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e928)].ToString().Trim()),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e948), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e948))) ? ((object) DBNull.Value) : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e948)])),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e96a), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e96a))) ? ((object) DBNull.Value) : Convert.ToDecimal(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e96a)])),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e988), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e988))) ? ((object) DBNull.Value) : reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e988)].ToString().Trim()),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9a2), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9a2))) ? ((object) DBNull.Value) : Convert.ToDateTime(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9a2)])),
                     new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9ba), reader.IsDBNull(reader.GetOrdinal(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9ba))) ? ((object) DBNull.Value) : Convert.ToDecimal(reader[fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9ba)]))
                });
            }
        }

        /// <summary>
        /// Returns true only when all three imports finished without an exception and no cancel was
        /// pending. Otherwise it returns false, rolls back the context transaction and sets err.
        /// </summary>
        public bool KontirFBlsImport(kontirfbcegek fbpar, ref string err)
        {
            err = string.Empty;
            // The context is opened and the transaction begun on it explicitly, so every
            // ExecuteSqlCommand and SaveChanges in the import methods runs inside this one
            // transaction and can be undone together.
            kontirdataEntities _wkdc = new kontirdataEntities(this.ConnString);
            DbContextTransaction transaction = null;
            try
            {
                _wkdc.Database.Connection.Open();
                transaction = _wkdc.Database.BeginTransaction();
                // The connection string is assembled by concatenating fbpar's username, password,
                // filenev and server between fixed pieces.
                FbConnection fbkontir = new FbConnection {
                    ConnectionString = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9d6) + fbpar.username + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x12a32) + fbpar.password + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1e9ea) + fbpar.filenev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ea02) + fbpar.server + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ea1e)
                };
                int cglimit = 1;
                fbkontir.Open();
                bool progressenbelulihiba = false;
                string errr = string.Empty;
                // The delegate runs on the dialog's BackgroundWorker, so failures inside it are
                // caught there and recorded in the captured progressenbelulihiba and errr. They
                // are not thrown to the outer catch.
                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ea3e), delegate (BackgroundWorker worker) {
                    try
                    {
                        // Progress traced through: after krcegimport num is 20 and num3 is 40, so
                        // 40 is reported. num3 then becomes 60 and is reported after eszkozimport.
                        // num4 becomes 80 and is reported after apeh_iasimport.
                        double num = 0.0;
                        krcegimport(_wkdc, fbkontir);
                        num = 20.0;
                        double num3 = num + 20.0;
                        worker.ReportProgress((int) num3, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x24c36));
                        num3 += 20.0;
                        eszkozimport(_wkdc, fbkontir);
                        double num4 = num3;
                        worker.ReportProgress((int) num4, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x24c0a));
                        num4 += 20.0;
                        apeh_iasimport(_wkdc, fbkontir);
                        double num5 = num4;
                        worker.ReportProgress((int) num5, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1eae8));
                        // The cancel request is only checked after all three imports have run.
                        // Honouring it marks the run as failed, so the data already written is
                        // rolled back below.
                        if (cmd == ProgressDialogPendingCommand.Cancel)
                        {
                            progressenbelulihiba = true;
                            errr = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x24cc0);
                            cancelflag = true;
                            fbkontir.Close();
                            cmd = ProgressDialogPendingCommand.None;
                        }
                    }
                    catch (Exception exception)
                    {
                        progressenbelulihiba = true;
                        // The message holds the exception text and, when an inner exception
                        // exists, its message and stack trace joined by fixed separators.
                        errr = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1eb04) + exception.Message + (exception.InnerException != null ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1eb1e) + exception.InnerException.Message + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1eb20) + exception.InnerException.StackTrace : string.Empty);
                    }
                }, ProgressDialogSettings.WithSubLabel);
                // Closing here also covers the case where the cancel branch already closed the
                // connection.
                fbkontir.Close();
                if (progressenbelulihiba)
                {
                    err = errr;
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    return false;
                }
                // The final SaveChanges flushes any pending entity changes before the commit makes
                // every import step permanent together.
                _wkdc.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch (Exception exception)
            {
                // This catch handles failures outside the worker, such as opening either
                // connection or starting the transaction. Here err gets the message, a newline,
                // and the inner exception's text.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                err = exception.Message + Environment.NewLine + exception.InnerException;
                return false;
            }
            finally
            {
                // The context connection is closed whether the import committed, rolled back or
                // threw.
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                {
                    _wkdc.Database.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs two integer queries on the shared wkdc context. It returns false if any value
        /// returned by either query is greater than zero, and true when both return only zeros,
        /// negatives or no rows.
        /// </summary>
        public bool Importalnilehete()
        {
            bool flag = true;
            IEnumerable<int> enumerable = this.wkdc.Database.SqlQuery<int>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ea5e), new object[0]);
            foreach (int num in enumerable)
            {
                if (num > 0)
                {
                    flag = false;
                }
            }
            IEnumerable<int> enumerable2 = this.wkdc.Database.SqlQuery<int>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1eb28), new object[0]);
            foreach (int num in enumerable2)
            {
                if (num > 0)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Looks up apeh_ias rows when Tools is true and apeh_iasr rows otherwise, copying the
        /// matching fields into a new apeh_ias. If no row matches, kulcs stays 0 and the other
        /// fields keep their defaults, so callers can test kulcs == 0 for not found. If several
        /// match, the last one enumerated wins.
        /// </summary>
        public apeh_ias GetVamhatarozatrogzitobol(int kulcs, bool Tools)
        {
            using (kontirdataEntities entities = new kontirdataEntities(this.ConnString))
            {
                apeh_ias ias2 = new apeh_ias();
                if (Tools)
                {
                    IQueryable<apeh_ias> query = from a in entities.apeh_ias
                        where a.kulcs == kulcs
                        select a;
                    ias2.kulcs = 0;
                    foreach (apeh_ias ias in query)
                    {
                        ias2.bef_bizszam = ias.bef_bizszam;
                        ias2.fizetendo_ado = ias.fizetendo_ado;
                        ias2.fizetett_ado = ias.fizetett_ado;
                        ias2.hatarozat_datum = ias.hatarozat_datum;
                        ias2.hatarozat_szam = ias.hatarozat_szam;
                        ias2.kulcs = ias.kulcs;
                        ias2.megfiz_dat = ias.megfiz_dat;
                    }
                }
                else
                {
                    IQueryable<apeh_iasr> queryr = from a in entities.apeh_iasr
                        where a.kulcs == kulcs
                        select a;
                    ias2.kulcs = 0;
                    foreach (apeh_iasr ias3 in queryr)
                    {
                        ias2.bef_bizszam = ias3.bef_bizszam;
                        ias2.fizetendo_ado = ias3.fizetendo_ado;
                        ias2.fizetett_ado = ias3.fizetett_ado;
                        ias2.hatarozat_datum = ias3.hatarozat_datum;
                        ias2.hatarozat_szam = ias3.hatarozat_szam;
                        ias2.kulcs = ias3.kulcs;
                        ias2.megfiz_dat = ias3.megfiz_dat;
                    }
                }
                return ias2;
            }
        }

        /// <summary>
        /// Same lookup against apeh_iasr only, but on the caller's context, so it sees that
        /// context's connection and any open transaction. kulcs stays 0 when nothing matches.
        /// </summary>
        public apeh_ias GetVamhatarozatrogzitobol(kontirdataEntities _wkdc, int kulcs)
        {
            IQueryable<apeh_iasr> query = from a in _wkdc.apeh_iasr
                where a.kulcs == kulcs
                select a;
            apeh_ias ias = new apeh_ias();
            ias.kulcs = 0;
            foreach (apeh_iasr x in query)
            {
                ias.bef_bizszam = x.bef_bizszam;
                ias.fizetendo_ado = x.fizetendo_ado;
                ias.fizetett_ado = x.fizetett_ado;
                ias.hatarozat_datum = x.hatarozat_datum;
                ias.hatarozat_szam = x.hatarozat_szam;
                ias.kulcs = x.kulcs;
                ias.megfiz_dat = x.megfiz_dat;
            }
            return ias;
        }

        /// <summary>
        /// Inserts or updates a tax-decision record by kulcs in apeh_ias when Tools is true, or in
        /// apeh_iasr otherwise, in a context of its own. It returns true after SaveChanges, or
        /// false with err set on any exception.
        /// </summary>
        public bool VamhatarozatrInsertModiRogzito(apeh_ias adat, ref string err, bool Tools)
        {
            using (var entities = new kontirdataEntities(ConnString))
            {
                try
                {
                    if (Tools)
                    {
                        IQueryable<apeh_ias> query = from a in entities.apeh_ias
                            where a.kulcs == adat.kulcs
                            select a;
                        // Every existing row with this kulcs gets the new field values. kulcs
                        // itself is not copied, since it already matches.
                        if (query.Count() > 0)
                        {
                            foreach (var ias in query)
                            {
                                ias.bef_bizszam = adat.bef_bizszam;
                                ias.fizetendo_ado = adat.fizetendo_ado;
                                ias.fizetett_ado = adat.fizetett_ado;
                                ias.hatarozat_datum = adat.hatarozat_datum;
                                ias.hatarozat_szam = adat.hatarozat_szam;
                                ias.megfiz_dat = adat.megfiz_dat;
                            }
                        }
                        else
                        {
                            // The caller's adat object itself is added, so it becomes tracked by
                            // this context and any key values filled in by SaveChanges are written
                            // back onto it.
                            entities.apeh_ias.Add(adat);
                        }
                    }
                    else
                    {
                        IQueryable<apeh_iasr> queryr = from a in entities.apeh_iasr
                            where a.kulcs == adat.kulcs
                            select a;
                        if (queryr.Count() > 0)
                        {
                            foreach (var iasr in queryr)
                            {
                                iasr.bef_bizszam = adat.bef_bizszam;
                                iasr.fizetendo_ado = adat.fizetendo_ado;
                                iasr.fizetett_ado = adat.fizetett_ado;
                                iasr.hatarozat_datum = adat.hatarozat_datum;
                                iasr.hatarozat_szam = adat.hatarozat_szam;
                                iasr.megfiz_dat = adat.megfiz_dat;
                            }
                        }
                        else
                        {
                            // apeh_iasr rows are built as a new entity, copying each field
                            // including kulcs from adat.
                            apeh_iasr uj = new apeh_iasr();
                            uj.bef_bizszam = adat.bef_bizszam;
                            uj.fizetendo_ado = adat.fizetendo_ado;
                            uj.fizetett_ado = adat.fizetett_ado;
                            uj.hatarozat_datum = adat.hatarozat_datum;
                            uj.hatarozat_szam = adat.hatarozat_szam;
                            uj.megfiz_dat = adat.megfiz_dat;
                            uj.kulcs = adat.kulcs;
                            entities.apeh_iasr.Add(uj);
                        }
                    }
                    entities.SaveChanges();
                    return true;
                }
                catch (Exception exception)
                {
                    // When there is no inner exception, the null concatenates as an empty string,
                    // so err is just the outer message.
                    err = exception.Message + ((exception.InnerException != null)
                              ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ebfe) + exception.InnerException.Message
                              : null);
                    return false;
                }
            }
        }
    }
}
