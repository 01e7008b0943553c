/*
 * Reads and maintains felbonttipkhp breakdown-type entries and prints them as a list. The getters
 * and FelbontastipTorolheto each open a short-lived context on ConnString. FelbonttipLetezik uses
 * the context its caller passes in, and FelbontastipkMuv writes and saves through the shared wkdc
 * context. felbonttipkhplista takes its SQL from felbonttipkhplistasqlosszeallit, runs it, and
 * writes the rows to a PDF or a CSV file inside a cancellable progress dialog.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Spatial;
using System.Data.SqlClient;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using Spire.Pdf.Graphics;
using System.Windows.Media.Animation;
using kontirdotnet;
using System.Windows.Controls;
using System.Security.Principal;
using System.ServiceModel.Security;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using kontirdotnet.ProgressDialog;
using System.Security.Cryptography;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        //felbonttipkhp táblából listát ad vissza
        public List<felbonttipkhp> GetAllFelbonttip(short tipus, List<felbonttipkhp> ret = null)
        {
            using (kontirdataEntities wkdcx = new kontirdataEntities(ConnString))
            {
                if (ret == null)
                    ret = new List<felbonttipkhp>();

                // ToList runs the query before the using block disposes the context, so the caller
                // gets a materialized list. The list holds active rows (felbaktiv 1) of the given
                // fbonttip, ordered by fbontnev.
                return (from a in wkdcx.felbonttipkhp where a.fbonttip == tipus && a.felbaktiv == 1 select a).OrderBy(c => c.fbontnev).ToList();
            }
        }
        //felbonttipkhp táblából listát ad vissza
        public List<felbonttipkhp> GetAllFelbonttipmind(short tipus, List<felbonttipkhp> ret = null)
        {
            using (kontirdataEntities wkdcx = new kontirdataEntities(ConnString))
            {
                if (ret == null)
                    ret = new List<felbonttipkhp>();

                // Same query as GetAllFelbonttip, but inactive rows are included.
                return (from a in wkdcx.felbonttipkhp where a.fbonttip == tipus select a).OrderBy(c => c.fbontnev).ToList();
            }
        }
        // visszaadja, hogy létezik-e a felbonttipkhp bejegyzés  típus + id alapján
        public Boolean FelbonttipLetezik(kontirdataEntities wkdcx, short tipus, int id)
        {
            // True when at least one row has both the given fbonttip and the id. The same id under
            // another type does not count.
            return (from a in wkdcx.felbonttipkhp where a.fbonttip == tipus && a.felbonttipid == id select a).Count() > 0;
        }

        // felbonttipkhp insertálás vagy módosítás
        public int FelbontastipkMuv(felbonttipkhp adat, Int16 newormodi)
        {
            try
            {
                // An empty description is stored as null; otherwise it is trimmed.
                adat.fbontleiras = String.IsNullOrEmpty(adat.fbontleiras) ? null : adat.fbontleiras.Trim();
                Int16 modositva = 0;
                // newormodi 0 adds adat. 1 copies fbontleiras, fbontnev and felbaktiv onto every
                // stored row with the same felbonttipid. 2 deletes. Any other value only saves
                // whatever changes wkdc already holds.
                if (newormodi == 0)
                {
                    wkdc.felbonttipkhp.Add(adat);
                }
                if (newormodi == 1)
                {
                    var q = (from a in wkdc.felbonttipkhp where a.felbonttipid == adat.felbonttipid select a);
                    foreach (felbonttipkhp upd in q)
                    {
                        upd.fbontleiras = adat.fbontleiras;
                        upd.fbontnev = adat.fbontnev;
                        upd.felbaktiv = adat.felbaktiv;
                    }
                }
                if (newormodi == 2)
                {
                    // Delete guard: the column that belongs to the type is searched in
                    // felbontas_kont (m01 for projekt, kh_kod for kohely, kv_kod for
                    // kozvetitokod). If any row uses the id, nothing is removed and modositva
                    // stays 0.
                    var q2 = (from b in wkdc.felbontas_kont where (adat.fbonttip == (int)felbontipk.projekt && b.m01 == adat.felbonttipid) || (adat.fbonttip == (int)felbontipk.kohely && b.kh_kod == adat.felbonttipid) || (adat.fbonttip == (int)felbontipk.kozvetitokod && b.kv_kod == adat.felbonttipid) select b).Take(1);
                    if (q2.Count() == 0)
                    {

                        var q = (from a in wkdc.felbonttipkhp where a.felbonttipid == adat.felbonttipid select a);
                        foreach (felbonttipkhp upd in q)
                        {
                            wkdc.felbonttipkhp.Remove(upd);
                            modositva = 1;
                        }
                    }

                }
                // For delete, the result is 1 when a row was removed and 0 when it was kept.
                // Otherwise it is adat.felbonttipid, read after SaveChanges. Any exception,
                // including one from SaveChanges, gives -1.
                wkdc.SaveChanges();
                if (newormodi == 2)
                    return Convert.ToInt32(modositva);
                else
                    return adat.felbonttipid;
            }
            catch
            {
                return -1;
            }
        }

        public bool FelbontastipTorolheto(felbonttipkhp adat)
        {
            string sql = String.Empty;
            // The type picks the column both queries count: m01, kh_kod or kv_kod. UNION ALL
            // yields two count rows, one for felbontas_kont and one for felbontasr, and the entry
            // is deletable only when All finds both zero.
            if (adat.fbonttip == (int)felbontipk.projekt)
            {
                sql += " select count(a.f_id) darab  ";
                sql += " from felbontas_kont a with (nolock) ";
                sql += " where a.m01 = @id ";
                sql += " union all ";
                sql += " select count(a.f_id) darab ";
                sql += " from felbontasr a with (nolock) ";
                sql += " where a.m01 = @id ";

            }
            if (adat.fbonttip == (int)felbontipk.kohely)
            {
                sql += " select count(a.f_id) darab  ";
                sql += " from felbontas_kont a with (nolock) ";
                sql += " where a.kh_kod = @id ";
                sql += " union all ";
                sql += " select count(a.f_id) darab ";
                sql += " from felbontasr a with (nolock) ";
                sql += " where a.kh_kod = @id ";
            }
            if (adat.fbonttip == (int)felbontipk.kozvetitokod)
            {
                sql += " select count(a.f_id) darab  ";
                sql += " from felbontas_kont a with (nolock) ";
                sql += " where a.kv_kod = @id ";
                sql += " union all ";
                sql += " select count(a.f_id) darab ";
                sql += " from felbontasr a with (nolock) ";
                sql += " where a.kv_kod = @id ";

            }
            using (kontirdataEntities wkdcx = new kontirdataEntities(ConnString))
            {
                // The id is bound as the @id SqlParameter rather than written into the SQL text.
                return (from c in wkdcx.Database.SqlQuery<mennyi>(sql, new SqlParameter("@id", adat.felbonttipid)) select c).All(c => c.darab == 0);
            }
        }
        // listasqlösszeálítás
        public string felbonttipkhplistasqlosszeallit(Listaparams par)
        {
            String sql = String.Empty;
            // @p0 is filled by position: felbonttipkhplista passes par.tipus as the first argument
            // after the SQL text.
            sql += " SELECT felbonttipkhp.*	";
            sql += " FROM felbonttipkhp	";
            sql += " WHERE felbonttipkhp.felbaktiv = 1	";
            sql += " AND fbonttip = @p0	";
            return sql;
        }
        // felbonttipkhp lista beolvasása
        public Boolean felbonttipkhplista(ref Listaparams parx)
        {
            try
            {
                var par = parx;
                bool bbreak = false;
                kontirdataEntities wkdcx;
                wkdcx = new kontirdataEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                Boolean b1 = true;
                // mittolstr is the period parameter text that pdflistafejlecekkitolt uses for the
                // PDF heading.
                string mittolstr = GetIdoszakParam((int)parx.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // output 0 writes a PDF and output 1 a CSV; each branch stores its file name in
                // par.pdffilename.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(wkdcx, ref PDFReport, par, mittolstr);
                    par.pdffilename = PDFReport.fname;
                    int betum = 0;
                    // Font size is 8 for pdfoldaltip 0 and 9 otherwise. The column widths 10, 30
                    // and 60 add up to tablaszelesseg 100.
                    if (par.pdfoldaltip == 0)
                    {
                        betum = 8;
                    }
                    else
                    {
                        betum = 9;
                    }
                    PDFReport.r[1].fontsize = betum;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].oszlopokszama = 3;
                    PDFReport.r[1].fejlecadat[0] = strmost(104) + ":";
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].fejlecadat[1] = strmost(86) + "/" + strmost(87);
                    PDFReport.r[1].szelesseg[1] = 30;
                    PDFReport.r[1].fejlecadat[2] = strmost(88) + ":";
                    PDFReport.r[1].szelesseg[2] = 60;
                    PDFReport.r[1].tablaszelesseg = 100;
                }
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    Int16 cella = 1;
                    csv.Cellamodi(cella++, strmost(104), csvCellState.texString);
                    csv.Cellamodi(cella++, strmost(89), csvCellState.texString);
                    csv.Cellamodi(cella++, strmost(88), csvCellState.texString);
                    // The header row is written with Write(true); data rows later call Write()
                    // without the flag.
                    csv.Write(true);
                }
                string sql = felbonttipkhplistasqlosszeallit(par);
                b1 = true;
                Int32 sorszam = 1;
                var osszes = wkdcx.Database.SqlQuery<felbonttipkhp>(sql, par.tipus);
                // The rows are collected first so that Count gives jx, the divisor for progress.
                var observable = new ObservableCollection<felbonttipkhp>(osszes);
                Int32 jx = observable.Count();
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, strmost(2508), (bw, wlx) =>  // bw - context.
               {
                   foreach (felbonttipkhp uj in observable)
                   {

                       if (bw.CancellationPending)
                       {
                           wlx.Cancel = true;
                           bbreak = true; break;
                       }

                       // Progress is 100 * sorszam / jx in integer arithmetic; row 3 of 8 gives
                       // 37. With no rows the loop body never runs, so jx 0 is never used as a
                       // divisor.
                       bw.ReportProgress(100 * sorszam / jx, string.Concat(strkieg(2519), sorszam, "/", jx));
                       if (par.output == 0)
                       {
                           // Once the report is past maxlap pages, no further rows are drawn.
                           if (PDFReport.lapszam > PDFReport.maxlap)
                           {
                               sorszam = jx + 1;
                           }
                           else
                           {
                               PDFReport.r[1].adat[0] = uj.fbontnev;
                               PDFReport.r[1].adat[1] = uj.fbontleiras;
                               PDFReport.r[1].adat[2] = uj.felbaktiv.AsBool();
                               PDFReport.TablazatSorRajzol(1);
                           }
                       }
                       if (par.output == 1)
                       {
                           Int16 cella = 1;
                           csv.Cellamodi(cella++, uj.fbontnev, csvCellState.texString);
                           csv.Cellamodi(cella++, uj.fbontleiras, csvCellState.texString);
                           csv.Cellamodi(cella++, uj.felbaktiv.AsBool(), csvCellState.logicalvalue);
                           csv.Write();
                       }
                       sorszam++;
                   }
               }, new ProgressDialogSettings(true, true, false));
                // After the dialog the PDF gets a closing line, is finalized and saved, and
                // par.pdffilename is set again from PDFReport.fname.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] p = new byte[1];
                    PDFReport.pdfSave(ref p);
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    csv.Save();
                }

                // Returns false when the user cancelled or any exception was thrown.
                return b1 && !bbreak;
            }
            catch
            {
                return false;
            }
        }

    }
}
