/*
 * Holds two independent operations. Ujpartnerlista prints the given new partners into a PDF on a
 * background worker under a progress dialog, saves the file, and shows it in a view; it returns
 * true only if the run was not cancelled and the view closed with a true result. vtszbetoltese
 * reads an XML document and, for each listed document, attaches a quantity and value row to a
 * matching ledger row inside one database transaction. Only when no error text accumulates does it
 * stamp the XML as loaded, write it back to the file and commit.
 */
using cbar;
using kontirdotnet.ProgressDialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using FontStyle = System.Drawing.FontStyle;

namespace kontirdotnet
{

    public partial class kontirdataprovider
    {

        /// <summary>
        /// Shared state between Ujpartnerlista, which fills it before showing the progress dialog,
        /// and Listaz, which runs as the dialog's worker and reports cancellation back through
        /// bbreak.
        /// </summary>
        private class UjpartnerListaAllapot
        {
             public Listaparams par;
             public bool b1;
             public bool b2;
             /// <summary>
             /// Set by Listaz on cancellation and read by Ujpartnerlista after the dialog to skip
             /// the preview and return false.
             /// </summary>
             public bool bbreak;
             public TPDFReport PDFReport;
             public ObservableCollection<xmlpartnerek> observable;
             /// <summary>
             /// Row count of observable, used both as the loop bound and as the progress
             /// denominator.
             /// </summary>
             public int jx;
            /// <summary>
            /// Prints one report row per partner in observable order, calling oldalvege before each
            /// row. Whenever the page number reads 1 at that point, it prints the title lines and
            /// both header rows first.
            /// </summary>
            public void Listaz(BackgroundWorker bw, DoWorkEventArgs e)
            {
                int kf = 0;
                double mx = 0d;
                while (kf < jx)
                {
                    if (par.output == 0)
                    {
                        PDFReport.oldalvege(0d, 0d, false, false, false, false, 0);
                        if (PDFReport.oldalszam == 1)
                        {
                            PDFReport.nyomtat();
                            PDFReport.nyomtat_4(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(31576), 1, false, false, 10);
                            PDFReport.nyomtat_4(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(23438), 2, true, false, 0);
                            PDFReport.nyomtat_4(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(73902), 2, true, false, 0);
                            PDFReport.nyomtat_4(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(105), 2, true, false, 0);
                            PDFReport.vsor();
                            PDFReport.fejlec(1);
                            PDFReport.fejlec(2);
                        }
                    }
                    xmlpartnerek item = observable[kf];
                    if (par.output == 0)
                    {
                        // Only columns 1 to 3 of row layout 2 are filled here: partner id, nev1
                        // and adoszam.
                        PDFReport.r[2].fejlecadat[1] = item.partnerid.ToString();
                        PDFReport.r[2].fejlecadat[2] = item.nev1;
                        PDFReport.r[2].fejlecadat[3] = item.adoszam;
                        PDFReport.nyomtat_3(2);
                    }
                    kf++;
                    // Progress is reported every 50 rows and on the last row, truncated rather
                    // than rounded. With jx = 120, kf 50 gives 41.67 and reports 41; kf 100
                    // reports 83; kf 120 reports 100. With jx = 0 the loop never runs and nothing
                    // is reported.
                    if (kf % 50 == 0 || kf == jx)
                    {
                        mx = (100d / jx) * kf;
                        bw.ReportProgress(Convert.ToInt32(decimal.Truncate(Convert.ToDecimal(mx))), null);
                    }
                    // Cancellation is checked after the current row is printed, so the row in
                    // progress is always completed.
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        bbreak = true;
                        break;
                    }

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Ujpartnerlista(kontirdataEntities _wkdc,List<xmlpartnerek> sorok)
        {
            try
            {
                UjpartnerListaAllapot nox = new UjpartnerListaAllapot();
                nox.par = new Listaparams();
                
                // Output type 0 selects the PDF branch, so every branch below guarded by output ==
                // 0 runs in this method.
                nox.par.output = 0;
                nox.par.listakod = (int)xlistakodok.ukNewPartner;
                
                nox.par.pdffont = 0;
                nox.par.pdfoldaltip = 0;
                
                nox.bbreak = false;

                int IDX = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool b = true;
                nox.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);




                if (nox.par.output == 0)
                {
                    // The report is passed by ref and may be replaced, so its file name is read
                    // only after this call.
                    pdflistafejlecekkitolt(_wkdc, ref nox.PDFReport, nox.par, string.Empty);

                    nox.par.pdffilename = nox.PDFReport.fname;

                    int ffs = 0;
                    // pdfoldaltip was set to 0 above, so the font size depends on whether that
                    // value equals the printer page type: 8 for printer, otherwise 9.
                    if (nox.par.pdfoldaltip == (int)xoldaltipus.otNyomtato)
                    {
                        ffs = 8;
                    }
                    else
                    { ffs = 9; }

                    nox.PDFReport.r[1].fontsize = ffs;
                    nox.PDFReport.r[1].fontstyle = (int)FontStyle.Italic;
                    nox.PDFReport.r[1].balmargo = 0;
                    nox.PDFReport.r[1].oszlopokszama = 2;
                    nox.PDFReport.r[1].fejlecadat[0] = "Adatok:";
                    nox.PDFReport.r[1].szelesseg[0] = 80;
                    
                    nox.PDFReport.r[1].fejlecadat[1] = "db";
                    nox.PDFReport.r[1].szelesseg[1] = 20;


                    // Column widths of row layout 2 add up to 100 (20 + 10 + 55 + 15), as do
                    // layout 1's (80 + 20).
                    nox.PDFReport.r[2].fontsize = ffs;
                    nox.PDFReport.r[2].fontstyle = 0;
                    nox.PDFReport.r[2].balmargo = 30;
                    nox.PDFReport.r[2].oszlopokszama = 4;
                    nox.PDFReport.r[2].fejlecadat[0] = "Azonosító";
                    nox.PDFReport.r[2].szelesseg[0] = 20;
                    nox.PDFReport.r[2].fejlecadat[1] = "Számlakibocsátó azonosító";
                    nox.PDFReport.r[2].szelesseg[1] = 10;
                    nox.PDFReport.r[2].igazitas[1] = (int)align.visszatores;
                    nox.PDFReport.r[2].fejlecadat[2] = "Adatok:";
                    nox.PDFReport.r[2].szelesseg[2] = 55;
                    nox.PDFReport.r[2].fejlecadat[3] = "db";
                    nox.PDFReport.r[2].szelesseg[3] = 15;


                }

                nox.b1 = true;

                nox.b2 = true;

                    // The caller's list is copied into the collection Listaz reads, and jx is
                    // taken from that copy.
                    nox.observable = new ObservableCollection<xmlpartnerek>(sorok);
                    nox.jx = nox.observable.Count();
                    ProgressDialogResult pres = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Adatok beolvasása...",nox.Listaz, new ProgressDialogSettings(true, true, false));
                    if (nox.par.output == 0)
                    {
                        // The report is finalised and saved even after a cancellation, because
                        // this runs whatever the dialog returned.
                        nox.PDFReport.Vonalrajzol(0, 100);
                        nox.PDFReport.Veglegesit();

                        nox.PDFReport.kellsave = true;

                        byte[] idx = new byte[1];
                        // kellsave is set first, and a one-byte buffer is passed by ref. The file
                        // name is re-read afterwards for par.
                        nox.PDFReport.pdfSave(ref idx);
                        nox.par.pdffilename = nox.PDFReport.fname;
                    }

                bool breturn = false;

                // The preview opens only for a completed run and receives the saved PDF's file
                // name.
                if (b && !nox.bbreak)
                {
                    kontirdotnet.konyveles.betolteshezujpartnerekview parti = new kontirdotnet.konyveles.betolteshezujpartnerekview(nox.PDFReport.fname);
                    parti.Owner = Application.Current.MainWindow;
                    parti.ShowDialog();
                    if ( parti.DialogResult.HasValue && parti.DialogResult.Value)
                        breturn = true;
                }

        


                // b is never changed from true, so the result depends on completion and on the
                // view's DialogResult being true.
                return b && !nox.bbreak && breturn;
            }
            catch 
            {
                // Any exception, including one from the dialog or PDF calls, yields false.
                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool vtszbetoltese(string filename,string xmladat,ref string err)
        {
            // Uses its own context with an explicitly opened connection, so every fafaadatok row
            // added below is committed or dropped together with the transaction.
            kontirdataEntities wdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction dbt = null;


            try
            {
                wdc.Database.Connection.Open();
                dbt = wdc.Database.BeginTransaction();


                // The content is deserialised from xmladat; filename is used only to write the
                // stamped XML back.
                XmlSerializer serializer = new XmlSerializer(typeof(vtszkonyveles));
                XmlReader reader = XmlReader.Create(new StringReader(xmladat));
                vtszkonyveles ads = (vtszkonyveles)serializer.Deserialize(reader);
                DateTime dt = ads.beolvasva;
                // A beolvasva value other than DateTime.MinValue marks data as already loaded. The
                // method then returns false with nothing added or committed, and the finally block
                // closes the connection.
                if (dt != DateTime.MinValue)
                {
                    err += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149472);
                    return false;
                }
                foreach(vtszkonyvelesBizonylat item in ads.bizonylatok)
                {
                    var idoszak = GetIdoszak(item.tejldatum);
                    // The period's two parameters, keyed by a text plus the document's year, are
                    // joined and split on commas with empty pieces dropped. This gives the
                    // collection codes that a ledger row's afagyujt must match.
                    var gyujtokodok = (strproc.FindStringParam(idoszak.hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(148200) + item.tejldatum.Year.ToString(), "") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418)
                        + strproc.FindStringParam(idoszak.hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(148286) + item.tejldatum.Year.ToString(), "")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    // The partner is matched on tax number, and the first match wins. A missing
                    // partner only adds an error line and moves on, but any error line later
                    // blocks the commit.
                    var part = wdc.partner.FirstOrDefault(x=> x.adoszam.Equals(item.adoszam));
                    if (part == null)
                    {
                        err += item.partnernev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + item.adoszam + Environment.NewLine;
                        continue;
                    }
                    List<bizonylat> bzs = wdc.bizonylat.Where(x => x.partnerid == part.partnerid && x.bizonylat_szama == item.bizonylatszam).ToList();
                    // More than one document with this number for the partner is reported as
                    // ambiguous; zero documents is reported in the last else branch.
                    if(bzs.Count() > 1)
                    {
                        err += item.partnernev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + item.adoszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + item.bizonylatszam + Environment.NewLine;
                    }
                    else if(bzs.Count() == 1)
                    {
                        var bx = bzs.First();
                        int kulcs = 0;
                        // Ledger rows are searched by booking type in a fixed order: ktdij first,
                        // then ktstornodij, then ktkovetelesnovekmeny, each restricted to this
                        // document and period. The afagyujt test runs in memory after ToList, and
                        // kulcs 0 means nothing matched.
                        var ks = wdc.kontirsav.Where(x => x.bizonylatid == bx.bizonylatid && x.konyvtip == (int)xkonyvelestipus.ktdij && x.idoszak_azonosito == idoszak.idoszak_azonosito).ToList().FirstOrDefault(x=>gyujtokodok.Contains(x.afagyujt));
                        if (ks != null)
                            kulcs = ks.kulcs;
                        if (kulcs == 0)
                        {
                            ks = wdc.kontirsav.Where(x => x.bizonylatid == bx.bizonylatid && x.konyvtip == (int)xkonyvelestipus.ktstornodij && x.idoszak_azonosito == idoszak.idoszak_azonosito).ToList().FirstOrDefault(x => gyujtokodok.Contains(x.afagyujt));
                            if (ks != null)
                                kulcs = ks.kulcs;
                        }
                        if (kulcs == 0)
                        {
                            ks = wdc.kontirsav.Where(x => x.bizonylatid == bx.bizonylatid && x.konyvtip == (int)xkonyvelestipus.ktkovetelesnovekmeny && x.idoszak_azonosito == idoszak.idoszak_azonosito).ToList().FirstOrDefault(x => gyujtokodok.Contains(x.afagyujt));
                            if (ks != null)
                                kulcs = ks.kulcs;
                        }
                        if(kulcs != 0)
                        {
                            // The tariff must exist by vtsz. The new row is only added to the
                            // context here and is written on SaveChanges.
                            fafavamtarifa ffvt = wdc.fafavamtarifa.FirstOrDefault(x => x.vtsz.Equals(item.vtsz));
                            if (ffvt == null)
                            {
                                err += item.partnernev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149520) + item.vtsz + Environment.NewLine;
                            }
                            else
                            {
                                fafaadatok faffa = new fafaadatok();
                                faffa.kulcs = kulcs;
                                faffa.mennyiseg = item.mennyiseg;
                                faffa.osszeg = item.ertek;
                                faffa.vtsz = item.vtsz;
                                wdc.fafaadatok.Add(faffa);
                            }
                        }
                        else
                        {
                            err += item.partnernev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149580) + item.adoszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + item.bizonylatszam + Environment.NewLine;
                        }

                    }
                    else
                    {
                        err += item.partnernev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149648) + item.adoszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + item.bizonylatszam + Environment.NewLine;
                    }
                }
                // err is passed by ref, so text already in it on entry also prevents the stamping,
                // the file write and the commit.
                if (string.IsNullOrWhiteSpace(err))
                {
                    // The current time is written into beolvasva, so a later run with this file
                    // content stops at the check at the top.
                    ads.beolvasva = DateTime.Now;

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    XmlSerializer serializer2 = new XmlSerializer(typeof(vtszkonyveles));

                    using (StringWriterUtf8 sw = new StringWriterUtf8())
                    {
                        using (XmlWriter writer = XmlWriter.Create(sw, settings))
                        {
                            writer.WriteProcessingInstruction(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149796), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149828));
                            serializer2.Serialize(writer, ads);
                            // A failed file write is recorded in err, which keeps the database
                            // changes from being committed.
                            try
                            {
                                File.WriteAllText(filename, sw.ToString());
                            }
                            catch
                            {
                                err += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149976);
                            }
                        }
                    }
                    if (string.IsNullOrWhiteSpace(err))
                    {
                        // The rows are saved and the transaction committed only after the stamped
                        // file has been written.
                        wdc.SaveChanges();
                        dbt.Commit();
                    }
                }
                return string.IsNullOrWhiteSpace(err);

            }
            catch (Exception ex)
            {
                // The error text collects the message and, if present, the inner exception's
                // message, and the transaction is rolled back if it was started.
                err += ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : string.Empty);
                if (dbt != null)
                    dbt.Rollback();
                return false;

            }
            finally
            {
                // Runs on every exit path, including the early return and the paths that end
                // without a commit.
                if (wdc.Database.Connection.State == System.Data.ConnectionState.Open)
                    wdc.Database.Connection.Close();
            }
        }

    }
}
