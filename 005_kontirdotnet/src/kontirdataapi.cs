/*
 * Reads, saves and lists chart-of-accounts rows (szamlatukor) for a period id, and builds filtered
 * lists of cash, bank, foreign-currency and VAT accounts. Single-row lookups, SzamlatukorMuv and
 * AFAszamlaszamok use the shared context wkdc (or a context passed in), while the deletability
 * check, the list report and the cash and bank lists open their own kontirdataEntities on
 * ConnString. The account lists read comma-separated account numbers from the period's hpparam
 * text and turn them into SQL through Fokonyviszamok2like; the cash and bank variants then filter
 * each row with strproc.Penztarvagybank_e and the dev_raszam_ entries. Szamlatukorlista writes the
 * rows to a PDF or CSV output inside a cancellable progress dialog.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.IO.Ports;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Xml.Schema;
using System.Dynamic;
using System.Windows.Forms;
using System.Data.SqlClient;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data;
using Ionic.Zip;
using System.Collections;
using System.Web;
using System.Data.Entity.Infrastructure ;
    
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        //null ez a elstso parameter
        public szamlatukor EgySzamlatukoradatKiolvas(kontirdataEntities _wkdc, int iid, string f01)
        {
            // A null context falls back to the shared wkdc, so callers without their own context
            // read through the shared one.
            kontirdataEntities wkdxc = (_wkdc == null) ? wkdc : _wkdc;
            // Returns null when no row has this period and account number, which callers such as
            // FokonyviszamExistesnemosszesito rely on.
            return wkdxc.szamlatukor.FirstOrDefault(r => ((int)r.idoszak_azonosito == iid && r.f01 == f01));
        }
        public bool SzamlatukorMuv(szamlatukor adat, Int16 newormodi)
        {
            try
            {
                // An empty idegen is stored as null, so blank and missing values are saved the
                // same way.
                adat.idegen = (string.IsNullOrEmpty(adat.idegen) ? null : adat.idegen);


                // newormodi selects the operation: 0 adds, 1 overwrites matching rows and 2
                // removes them; any other value changes nothing before SaveChanges.
                switch (newormodi)
                {
                    case 0: // new
                        wkdc.szamlatukor.Add(adat);
                        break;
                    case 1:
                        // Rows are matched on period and f01, and only the five fields below are
                        // copied, so the key fields stay as they are; if several rows match, all
                        // of them get the same values.
                        IQueryable<szamlatukor> result1 = wkdc.szamlatukor.Where(r => (int)r.idoszak_azonosito == adat.idoszak_azonosito && r.f01 == adat.f01);
                        foreach (var item in result1)
                        {
                            item.egyenleg = adat.egyenleg;
                            item.f00 = adat.f00;
                            item.f02 = adat.f02;
                            item.hasznalt = adat.hasznalt;
                            item.idegen = adat.idegen;
                        }
                        break;
                    case 2:
                        IQueryable<szamlatukor> result = wkdc.szamlatukor.Where(r => (int)r.idoszak_azonosito == adat.idoszak_azonosito && r.f01 == adat.f01);
                        foreach (var item in result)
                        {
                            // Each matching row is only marked deleted here; the delete reaches
                            // the database at the SaveChanges call below.
                            wkdc.szamlatukor.Remove(item);
                        }
                        break;
                }
                // One SaveChanges commits whichever operation ran, so an add, update or delete
                // either all succeeds or falls into the catch.
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                // On failure the shared context's pending changes are undone so later calls on
                // wkdc do not resend them: added entries are detached, and the rest get their
                // original values back and become Unchanged. This resets every tracked change in
                // wkdc, not only this call's. ToList takes a snapshot before states are changed.
                foreach (var entry in wkdc.ChangeTracker.Entries().Where(e => e.State != System.Data.Entity.EntityState.Unchanged).ToList())
                {
                    if (entry.State == System.Data.Entity.EntityState.Added)
                        entry.State = System.Data.Entity.EntityState.Detached;
                    else
                    {
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                    }
                }
                // The exception is swallowed; callers only see false.
                return false;
            }
        }
        /// <summary>
        /// Sums the kontirsav and kontirsavr lines in the period whose s25 or s27 holds the account
        /// number; for example 3 lines in kontirsav and 0 in kontirsavr give darab 3 and false.
        /// </summary>
        public bool SzamlatukorTorolheto (szamlatukor adat)
        {
            string sqlszoveg = String.Empty;
            sqlszoveg += "SELECT SUM(darab) as darab ";
            sqlszoveg += "from ";
            sqlszoveg += "( ";
            sqlszoveg += " select COUNT(*) as darab ";
            sqlszoveg += "from kontirsav where (s25 = @f01 or s27 = @f01) and idoszak_azonosito = @idoszak_azonosito ";
            sqlszoveg += "union all ";
            sqlszoveg += "select COUNT(*) as darab ";
            sqlszoveg += "from kontirsavr where (s25 = @f01 or s27 = @f01) and idoszak_azonosito = @idoszak_azonosito ";
            sqlszoveg += ") as x1 ";

            // A separate context is used and disposed right after the query, so the shared wkdc's
            // tracked state is not touched.
            using (kontirdataEntities wkdx = new kontirdataEntities(ConnString))
            {
                var q1 = wkdx.Database.SqlQuery<mennyi>(sqlszoveg,
                        new SqlParameter("@idoszak_azonosito", adat. idoszak_azonosito),
                        new SqlParameter("@f01", adat.f01)
                        ).FirstOrDefault();
                // The outer SUM over two COUNT rows always yields exactly one row, so darab 0
                // means no line in either table refers to the account.
                return (q1.darab == 0);
            }
        }

        public string SzamlatukorListasqlosszeallit(Listaparams par ) 
        {
            string sqlszoveg = string.Empty;

            // Both bounds of the f01 range are inclusive; the values are bound as parameters by
            // Szamlatukorlista.
            sqlszoveg += "SELECT * from szamlatukor where f01 >= @fokonyviszamtol and f01 <= @fokonyviszamig ";
            sqlszoveg += " and idoszak_azonosito=@idoszak_azonosito order by f01 ";
            return sqlszoveg;
        }

        public bool Szamlatukorlista(ref Listaparams parx) 
        {
            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                kontirdataEntities wkdx = new kontirdataEntities(ConnString);
                int kruser = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool bsiker = true;
                // The period parameter text is passed to pdflistafejlecekkitolt for the report
                // header.
                string s1 = GetIdoszakParam((int)par.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // output 0 builds a PDF and output 1 a CSV; with any other value the query and the
                // loop still run but nothing is written.
                if (par.output == 0) 
                {
                    pdflistafejlecekkitolt(wkdx, ref PDFReport, par, s1);
                    par.pdffilename = PDFReport.fname;

                    int fontsi = 0;
                    // pdfoldaltip 0 gives font size 8, any other value 9.
                    if (par.pdfoldaltip == 0) //Álló
                    {
                        fontsi = 8;
                    }
                    else 
                    {
                        fontsi = 9;
                    }
                    PDFReport.r[1].fontsize = fontsi;
                    PDFReport.r[1].fontstyle = 0;
                    // The column widths always add up to the table width of 100: with the balance
                    // column 1+29+60+10, without it 1+29+70+0, where column 3 has zero width.
                    PDFReport.r[1].oszlopokszama = (par.egyenlegis == true) ? 4 : 3;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].szelesseg[0] = 1;

                    PDFReport.r[1].fejlecadat[1] = "Főkönyvi szám";
                    PDFReport.r[1].szelesseg[1] = 29;
                    PDFReport.r[1].fejlecadat[2] = "Megnevezés";
                    PDFReport.r[1].szelesseg[2] = (par.egyenlegis == true) ? 60 : 70;
                    PDFReport.r[1].fejlecadat[3] = "Maradvány";
                    PDFReport.r[1].szelesseg[3] = (par.egyenlegis == true) ? 10 : 0;
                    PDFReport.r[1].igazitas[3] = 2;

                }

                // The CSV object is created for every output type but only filled when output is
                // 1.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                if (par.output == 1) 
                {
                    par.pdffilename = csv.filename;
                    Int16 j1 = 1;
                    // j1++ moves to the next column starting at 1; the balance header is added
                    // only with egyenlegis, so the header matches the row cells written in the
                    // loop.
                    csv.Cellamodi(j1++, "Főkönyvi szám", csvCellState.texString );
                    csv.Cellamodi(j1++, "Megnevezés", csvCellState.texString);
                    if (par.egyenlegis)
                        csv.Cellamodi(j1++, "Maradvány", csvCellState.texString); 
                    csv.Write(true);
                }

                string sqlszoveg = SzamlatukorListasqlosszeallit(par);

                bool b1 = true;              

                // SqlQuery runs lazily; the ObservableCollection below runs it once and holds the
                // rows, so the count is known before the progress loop starts.
                IEnumerable<szamlatukor> szamlatukorlista = wkdx.Database.SqlQuery<szamlatukor>(sqlszoveg,
                        new SqlParameter("@fokonyviszamtol", par .fokonyviszamtol),
                        new SqlParameter("@fokonyviszamig", par.fokonyviszamig),
                        new SqlParameter("@idoszak_azonosito", par.idoszak_azonosito)
                        );

                ObservableCollection<szamlatukor> observable = new ObservableCollection<szamlatukor>(szamlatukorlista);

                // jx is the divisor of the percentage; when it is zero the loop body never runs,
                // so no division happens.
                int jx = observable.Count();

                var result = ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "kérem várjon...", (bw, we) =>
                {
                    int jpos = 0;
                    int j = 0;

                    foreach (szamlatukor szamlatukoraktualis in observable)
                    {
                        j += 1;

                        // Progress is reported only when the whole percentage grows; with 250
                        // rows, rows 1 and 2 give 0 and row 3 gives 1, the first report.
                        if ((int)(100.0 * j / jx) > jpos)
                        {
                            jpos = (int)(100.0 * j / jx);
                            bw.ReportProgress(jpos);
                        }

                        // Cancelling from either the worker or PBSdialog sets bbreak, which makes
                        // the method return false after the dialog closes.
                        if (bw.CancellationPending || PBSdialog.ShowCancel)
                        {
                            bbreak = true;     // we can't write here: return true;
                            we.Cancel = true;
                            break;
                        }



                        if (par.output == 0)
                        {
                            PDFReport.r[1].adat[1] = szamlatukoraktualis.f01; PDFReport.r[1].adat[2] = szamlatukoraktualis.f02;
                            if (par.egyenlegis)
                                PDFReport.r[1].adat[3] = Convert.ToDouble(szamlatukoraktualis.egyenleg).ToString("##,##", CultureInfo.GetCultureInfo("hu-HU"));
                            PDFReport.TablazatSorRajzol(1);
                        }
                        if (par.output == 1)
                        {
                            csvcreate csv1 = csv; // a sorok a fejléc munkafüzetébe, amelyet a csv.Save() ment
                            Int16 j1 = 1;
                            csv1.Cellamodi(j1++, szamlatukoraktualis.f01, csvCellState.texString );
                            csv1.Cellamodi(j1++, szamlatukoraktualis.f02, csvCellState.texString ); 
                            if (par.egyenlegis)
                                csv1.Cellamodi(j1++, Convert.ToDouble(szamlatukoraktualis.egyenleg).ToString("##,##"), csvCellState.texString );
                            csv1.Write (true);
                        }
                    }
  
                }, new ProgressDialog.ProgressDialogSettings(true, true, false));

                // The PDF is closed and saved even after a cancel, so a partial report still gets
                // a file name while the method returns false.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] mem = new byte[1];
                    PDFReport.pdfSave(ref mem);
                    par.pdffilename = PDFReport.fname;
                }

                if (par.output == 1)
                {
                    csv.Save();
                }

                // bsiker stays true here, so the result depends only on whether the loop was
                // cancelled.
                return bsiker && (!bbreak);
            }
            catch
            {
                // Any exception that reaches this point ends the list with false and no message.
                return false;
            }
        }

        //-----

        public List<szamlatukor> PenztarBankszamlaszamok(int iid, bool penztar=true)
        {
            // Cash or bank accounts of the period: penztar true joins the cash and
            // foreign-currency cash lists, false joins the bank and foreign-currency bank lists.
            List<szamlatukor> penztarb = new List<szamlatukor>();

            using (kontirdataEntities wkdxy = new kontirdataEntities(ConnString))
            {
                string sqlszoveg = string.Empty;
                sqlszoveg += "SELECT * FROM szamlatukor where idoszak_azonosito = {0} and ";

                // If the period is not in prgvar.idoszakok, Find returns null and reading
                // iwp.hpparam throws.
                idoszakwidthparams iwp = prgvar.idoszakok.Find(r => r.idoszak_azonosito == iid);
                // a pénztár/bank főkönyvi számai, ahogy a paraméterlap (altparfokonyviszamok) írja és a PenztarBankszamlaszamokHUF olvassa, a deviza pénztárak/bankok is (a devizanemük, dev_raszam_, kell)
                string devnc = penztar ? strproc.FindStringParam(iwp.hpparam, "kt_penz_fkszamok", "") + "," + strproc.FindStringParam(iwp.hpparam, "kt_deviza_fkszamok", "") : strproc.FindStringParam(iwp.hpparam, "kt_bank_fkszamok", "") + "," + strproc.FindStringParam(iwp.hpparam, "kt_deviza_bank_fkszamok", "");
                sqlszoveg += Fokonyviszamok2like(devnc);

                sqlszoveg += " order by f01 ";

                // Entity Framework binds iid as a parameter in place of {0}.
                DbRawSqlQuery<szamlatukor> szamlatukorl2 = wkdxy.Database.SqlQuery<szamlatukor>(sqlszoveg, iid);
                bool b1 = true;
                foreach (szamlatukor szamlm in szamlatukorl2)
                {
                    // b1 starts true for each row: rows not recognised by Penztarvagybank_e are
                    // kept, and recognised ones only when they have a non-empty dev_raszam_ entry.
                    b1 = true;
                    if (strproc.Penztarvagybank_e(szamlm.f01, "", iid))
                    {
                        b1 = (!string.IsNullOrEmpty(strproc.FindStringParam(iwp.hpparam, "dev_raszam_" + szamlm.f01, string.Empty)));
                    }
                    if (b1)
                    {
                        szamlatukor szt1 = new szamlatukor();
                        // Each row is copied into a new object, so the returned items are not tied
                        // to the context disposed at the end of the using block.
                        strproc.CloneObject(szamlm, szt1);
                        penztarb.Add(szt1);
                    }
                }
            }
            return penztarb;
        }

        public List<szamlatukor> DevizaPenztarBankszamlaszamok(int iid, bool penztar = true)
        {
            List<szamlatukor> penztarb = new List<szamlatukor>();

            using (kontirdataEntities wkdxy = new kontirdataEntities(ConnString))
            {
                string sqlszoveg = string.Empty;
                sqlszoveg += "SELECT * FROM szamlatukor where idoszak_azonosito = {0} and ";

                idoszakwidthparams iwp = prgvar.idoszakok.Find(r => r.idoszak_azonosito == iid);
                // a deviza pénztár/bank főkönyvi számai és számlánként a devizanem (dev_raszam_), ahogy a paraméterlap (altparfokonyviszamok) írja, mint a getvalutapenztar
                string devnc = penztar ? (strproc.FindStringParam(iwp.hpparam, "kt_deviza_fkszamok", "")) : (strproc.FindStringParam(iwp.hpparam, "kt_deviza_bank_fkszamok", ""));
                sqlszoveg += Fokonyviszamok2like(devnc);


                sqlszoveg += " order by f01 ";

                DbRawSqlQuery<szamlatukor> szamlatukorl2 = wkdxy.Database.SqlQuery<szamlatukor>(sqlszoveg, iid);
                bool b1 = true;
                foreach (szamlatukor szamlm in szamlatukorl2)
                {
                    // Unlike PenztarBankszamlaszamok, b1 starts false, so only rows recognised by
                    // Penztarvagybank_e that also have a non-empty dev_raszam_ entry are returned.
                    b1 = false;
                    if (strproc.Penztarvagybank_e(szamlm.f01, "", iid))
                    {
                        b1 = (!string.IsNullOrEmpty(strproc.FindStringParam(iwp.hpparam, "dev_raszam_" + szamlm.f01, string.Empty)));
                    }
                    if (b1)
                    {
                        szamlatukor szt1 = new szamlatukor();
                        strproc.CloneObject(szamlm, szt1);
                        penztarb.Add(szt1);
                    }
                }
            }
            return penztarb;
        }

        public List<szamlatukor> DevizaBankszamlaszamok(int iid, string devrovnev)
        {
            List<szamlatukor> penztarb = new List<szamlatukor>();

            using (kontirdataEntities wkdxy = new kontirdataEntities(ConnString))
            {
                string sqlszoveg = string.Empty;
                sqlszoveg += "SELECT * FROM szamlatukor where idoszak_azonosito = {0} and ";

                idoszakwidthparams iwp = prgvar.idoszakok.Find(r => r.idoszak_azonosito == iid);
                // Only the foreign-currency bank list is read; the currency is matched per row
                // below.
                string devnc =  strproc.FindStringParam(iwp.hpparam, "kt_deviza_bank_fkszamok", "");
                sqlszoveg += Fokonyviszamok2like(devnc);

                sqlszoveg += " order by f01 ";

                DbRawSqlQuery<szamlatukor> szamlatukorl2 = wkdxy.Database.SqlQuery<szamlatukor>(sqlszoveg, iid);
                bool b1 = true;
                foreach (szamlatukor szamlm in szamlatukorl2)
                {
                    b1 = false;
                    if (strproc.Penztarvagybank_e(szamlm.f01, "<>", iid))
                    {
                        // A row is kept only when its dev_raszam_ entry equals devrovnev exactly,
                        // so an account with no entry or a different value is dropped.
                        b1 = (strproc.FindStringParam(iwp.hpparam, "dev_raszam_" + szamlm.f01, string.Empty) == devrovnev);
                    }
                    if (b1)
                    {
                        szamlatukor szt1 = new szamlatukor();
                        strproc.CloneObject(szamlm, szt1);
                        penztarb.Add(szt1);
                    }
                }
            }
            return penztarb;
        }
        
        
        /// <summary>
        /// Returns the output VAT and input VAT accounts of the period in f01 order, read through
        /// the shared wkdc without per-row filtering.
        /// </summary>
        public List<szamlatukor> AFAszamlaszamok( int iid, bool osszesitois = true)
        {
            List<szamlatukor> lst1 = new List<szamlatukor>();

            string sqlszoveg = string.Empty;
            sqlszoveg += "SELECT * FROM szamlatukor where idoszak_azonosito = {0} and ";

            idoszakwidthparams iwp = prgvar.idoszakok.Find(r => r.idoszak_azonosito == iid);
            // a fizetendő és az előzetesen felszámított ÁFA főkönyvi számai, ahogy a paraméterlap (altparfokonyviszamok) írja; a Fokonyviszamok2like vesszőnél bont
            string hnc = strproc.FindStringParam(iwp.hpparam, "kt_bev_afa_fkszamok", "") + ',' +
                strproc.FindStringParam(iwp.hpparam, "kt_kiad_afa_fkszamok", "");

            sqlszoveg += Fokonyviszamok2like(hnc);

            sqlszoveg += " order by f01 ";

            // ToList runs the query at once, so the rows are read before the method returns.
            DbRawSqlQuery<szamlatukor> szamlatukorl2 = wkdc.Database.SqlQuery<szamlatukor>(sqlszoveg, iid);

            return szamlatukorl2.ToList();

        }

        //-----

        public bool FokonyviszamExistesnemosszesito(kontirdataEntities _wkdc, int iid, string f01)
        {
            // A null context falls back to the shared wkdc, as in EgySzamlatukoradatKiolvas.
            kontirdataEntities wkdxc = (_wkdc == null) ? wkdc : _wkdc;
            szamlatukor szt1 = EgySzamlatukoradatKiolvas(wkdxc, iid, f01);
            // True only when the account exists in the period and its f00 is exactly "I"; a
            // missing account gives false.
            return (szt1 != null && szt1.f00 == "I");
        }
    }
}
