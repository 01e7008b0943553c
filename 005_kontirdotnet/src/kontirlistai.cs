/*
 * Saves a user's per-list item selections to the database and produces an asset-register PDF
 * report from SQL text that is assembled at run time. The save method swaps the current user's
 * rows for one list code inside a single transaction. The register builder creates the report and
 * lays out its two table formats. It then runs a master query and hands the remaining work to a
 * progress dialog through a worker callback. The query text builders append numbered fragments
 * line by line, and a few parameter fields decide which fragments are included. Both public entry
 * points catch every exception and report failure as false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Holds the list code so the query predicate in eszkozKijeloltSave reads it from one
        /// object.
        /// </summary>
        private sealed class EszkozKijeloltKornyezet
        {
            public int listakod;
        }
        /// <summary>
        /// Replaces the current user's stored selection for listakod with the items in adatok whose
        /// van flag is set, and returns true on success. Example: with three items of which two
        /// have van true, the list ends up holding exactly those two eszkkod rows, and all earlier
        /// rows for this user and list are gone. Any failure, including a null adatok, returns
        /// false and leaves the stored rows unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool eszkozKijeloltSave(List<eszkozdisplay> adatok, int listakod)
        {
            EszkozKijeloltKornyezet wui = new EszkozKijeloltKornyezet();
            wui.listakod = listakod;
            // A fresh context is built per call, so nothing tracked here leaks into other
            // operations of the provider.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;

            try
            {
                // The connection is opened explicitly so the transaction and every later command
                // run on that one connection until the finally block closes it.
                _wkdc.Database.Connection.Open();
                transaction = _wkdc.Database.BeginTransaction();
                // Only rows of the current user and this list code are matched, so other users'
                // selections for the same list are never removed.
                var toDelete = _wkdc.kiveszkoz.Where(x => x.listakod == wui.listakod && x.kruserid == prgvar.Aktuseradat.kruserid);
                // Removing only marks the rows for deletion; nothing reaches the database until
                // SaveChanges, so the deletes and inserts are applied together.
                foreach (kiveszkoz akiveszkoz in toDelete)
                {
                    _wkdc.kiveszkoz.Remove(akiveszkoz);
                }
                // Items whose van flag is false add nothing, so an empty list or one with no
                // flagged items clears the selection entirely. Two flagged items with the same
                // eszkkod each add a row; if the table rejects that, SaveChanges throws and the
                // whole save is rolled back.
                foreach (eszkozdisplay item in adatok)
                {
                    if (item.van)
                    {
                        kiveszkoz k = new kiveszkoz();
                        k.kruserid = prgvar.Aktuseradat.kruserid;
                        k.listakod = wui.listakod;
                        k.eszkkod = item.eszkkod;
                        _wkdc.kiveszkoz.Add(k);
                    }
                }
                // The commit comes after SaveChanges, so a failure in either step falls into the
                // catch block with nothing committed.
                _wkdc.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch
            {
                // The transaction is null when opening the connection or beginning the transaction
                // failed, so in that case there is nothing to roll back.
                if (transaction != null) transaction.Rollback();
                return false;
            }
            finally
            {
                // The connection closes on both the success path and the failure path, but only if
                // it is still open.
                if (_wkdc.Database.Connection.State == ConnectionState.Open) _wkdc.Database.Connection.Close();
            }
        }


        /// <summary>
        /// Builds the master query text for the register. Each line is a numbered fragment followed
        /// by a newline. Example: partnerek 1, csakazok false and sorrend 2 give five fixed lines,
        /// one partner line, one fixed line, three partner lines, one closing line and one sort
        /// line, for twelve lines in all.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EszknylmasterListasqlosszeallit(Listaparams par)
        {
            string s = string.Empty;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221258) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221300) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221452) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(70046) + Environment.NewLine;

            // Values 0 and 1 share one fragment and 2 takes another; any other value adds neither.
            if (par.partnerek == 0 || par.partnerek == 1) s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221664) + Environment.NewLine;
            if (par.partnerek == 2) s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221682) + Environment.NewLine;


            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221934) + Environment.NewLine;
            // Three more lines are added only when partnerek is exactly 1.
            if (par.partnerek == 1)
            {
                s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222016) + Environment.NewLine;
                s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222052) + Environment.NewLine;
                s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222198) + Environment.NewLine;
            }
            // The csakazok flag adds one extra condition line before the closing fragment.
            if (par.csakazok) s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222384) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(179954) + Environment.NewLine;

            // Only sorrend 0, 1 or 2 appends a final line; any other value leaves the text ending
            // at the previous fragment.
            switch (par.sorrend)
            {
                case 0:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222442) + Environment.NewLine;
                    break;
                case 1:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222476) + Environment.NewLine;
                    break;
                case 2:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222510) + Environment.NewLine;
                    break;
            }

            return s;
        }

        /// <summary>
        /// Builds the first detail query from a fixed list of fragments with no conditions. The
        /// text is stored on the work object as sql2 rather than run here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EszknyldetailListasqlosszeallit(Listaparams par)
        {
            string s = string.Empty;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222560) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222720) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222752) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222794) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222884) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222996) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223106) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(87328) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223236) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223290) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77130) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223334) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(203296) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223434) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(169024) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(134412) + Environment.NewLine;
            return s;
        }

        /// <summary>
        /// Builds the second detail query from a fixed list of fragments with no conditions. It
        /// opens with the same five fragments as the first detail query and reuses several of its
        /// later ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Eszknyldetail2Listasqlosszeallit(Listaparams par)
        {
            string s = string.Empty;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222560) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222720) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222752) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222794) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222884) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223480) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223510) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(87328) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223236) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223542) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223290) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77130) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223334) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(203296) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223434) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(169024) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77424) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223618) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223672) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223710) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223836) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(223952) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224068) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224184) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224300) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224416) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224532) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224648) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224764) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224806) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224834) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224866) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224914) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(224974) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(134412) + Environment.NewLine;

            return s;
        }


        /// <summary>
        /// Generates the asset register PDF. The method sets up the report layout, builds the three
        /// query texts, and loads the master rows. It then runs wui.Futtat under a progress dialog
        /// and finalizes and saves the file. It returns true only if no exception occurred and
        /// wui.bbreak is still false afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool enyilvlista(ref Listaparams parx)
        {
            try
            {
                EszkozNyilvListaMunka wui = new EszkozNyilvListaMunka();
                wui.par = parx;
                wui.bbreak = false;
                wui._wkdc = new kontirdataEntities(ConnString);

                Int32 kruid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool dbban = true;

                // Resolves the period identifier into the text that the header filler receives.
                string idopar = GetIdoszakParam((int)parx.idoszak_azonosito);

                // pdflistafejlecekkitolt runs before fname is read, so the caller's parameters
                // receive the name the report holds once its headers are filled.
                wui.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                pdflistafejlecekkitolt(wui._wkdc, ref wui.PDFReport, wui.par, idopar);
                wui.par.pdffilename = wui.PDFReport.fname;
                int fonts = 0;
                // Page type 0 uses an 8-point body font and any other value uses 9.
                if (wui.par.pdfoldaltip == 0)
                {
                    fonts = 8;
                }
                else
                {
                    fonts = 9;
                }

                // Table format 1 has four columns with widths 30, 20, 30 and 20, which add up to
                // the table width of 100.
                wui.PDFReport.r[1].fontsize = fonts;
                wui.PDFReport.r[1].fejfontstyle = 2;
                wui.PDFReport.r[1].fejfontsize = 8;
                wui.PDFReport.r[1].fejlecalavonal = true;
                wui.PDFReport.r[1].oszlopokszama = 4;
                wui.PDFReport.r[1].tablaszelesseg = 100;
                wui.PDFReport.r[1].balmargo = 0;
                wui.PDFReport.r[1].szelesseg[0] = 30;
                wui.PDFReport.r[1].szelesseg[1] = 20;
                wui.PDFReport.r[1].szelesseg[2] = 30;
                wui.PDFReport.r[1].szelesseg[3] = 20;


                // Table format 2 has ten columns, each given a header fragment and a width.
                wui.PDFReport.r[2].fontsize = fonts;
                wui.PDFReport.r[2].fejfontstyle = 2;
                wui.PDFReport.r[2].fejfontsize = 8;
                wui.PDFReport.r[2].fejlecalavonal = true;
                wui.PDFReport.r[2].oszlopokszama = 10;
                wui.PDFReport.r[2].tablaszelesseg = 100;
                wui.PDFReport.r[2].balmargo = 0;
                wui.PDFReport.r[2].fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52184);
                wui.PDFReport.r[2].fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149578);
                wui.PDFReport.r[2].fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228);
                wui.PDFReport.r[2].fejlecadat[3] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225052);
                wui.PDFReport.r[2].fejlecadat[4] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225070);
                wui.PDFReport.r[2].fejlecadat[5] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225092);
                wui.PDFReport.r[2].fejlecadat[6] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225118);
                wui.PDFReport.r[2].fejlecadat[7] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225138);
                wui.PDFReport.r[2].fejlecadat[8] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225162);
                wui.PDFReport.r[2].fejlecadat[9] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225190);
                // The widths 8 + 10 + 12 plus seven tens sum to 100, matching tablaszelesseg;
                // changing one width without another breaks that total.
                wui.PDFReport.r[2].szelesseg[0] = 8;
                wui.PDFReport.r[2].szelesseg[1] = 10;
                wui.PDFReport.r[2].szelesseg[2] = 12;
                wui.PDFReport.r[2].szelesseg[3] = 10;
                wui.PDFReport.r[2].szelesseg[4] = 10;
                wui.PDFReport.r[2].szelesseg[5] = 10;
                wui.PDFReport.r[2].szelesseg[6] = 10;
                wui.PDFReport.r[2].szelesseg[7] = 10;
                wui.PDFReport.r[2].szelesseg[8] = 10;
                wui.PDFReport.r[2].szelesseg[9] = 10;
                // Columns 3 through 9 get alignment code 2, and columns 0 to 2 keep the default.
                wui.PDFReport.r[2].igazitas[3] = 2;
                wui.PDFReport.r[2].igazitas[4] = 2;
                wui.PDFReport.r[2].igazitas[5] = 2;
                wui.PDFReport.r[2].igazitas[6] = 2;
                wui.PDFReport.r[2].igazitas[7] = 2;
                wui.PDFReport.r[2].igazitas[8] = 2;
                wui.PDFReport.r[2].igazitas[9] = 2;

                // Only sql1 is run here. sql2 and sql3 are stored on the work object for the
                // callback to use.
                string sql1 = EszknylmasterListasqlosszeallit(wui.par);
                wui.sql2 = EszknyldetailListasqlosszeallit(wui.par);
                wui.sql3 = Eszknyldetail2Listasqlosszeallit(wui.par);

                wui.b1 = true;


                // The current user, the list code and the end date are passed as named parameters
                // rather than written into the query text.
                IEnumerable<eszkoznylap> teljeslista1 = wui._wkdc.Database.SqlQuery<eszkoznylap>(sql1,
                    new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(96310), prgvar.Aktuseradat.kruserid),
                    new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(96290), wui.par.listakod),
                    new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48264), wui.par.datumig)
                    );
                // Copying into the collection runs the query at this point, inside the try, so a
                // database error makes the method return false. jx then holds the master row
                // count.
                wui.observable = new ObservableCollection<eszkoznylap>(teljeslista1);
                wui.jx = wui.observable.Count();
                // The dialog runs wui.Futtat and blocks until it finishes, so the PDF is finalized
                // only after the callback has done its work.
                ProgressDialog.ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78256), wui.Futtat, new ProgressDialog.ProgressDialogSettings(true, true, false));
                // Draws a closing line across the full 0–100 width before the document is
                // finalized.
                wui.PDFReport.Vonalrajzol(0, 100);
                wui.PDFReport.Veglegesit();
                wui.PDFReport.kellsave = true;
                byte[] Pdffile = new byte[1];
                // A one-byte array is passed by ref for pdfSave to fill.
                wui.PDFReport.pdfSave(ref Pdffile);
                // The file name is read again after saving, so the caller's parameters carry the
                // name the report holds at the end.
                wui.par.pdffilename = wui.PDFReport.fname;

                // dbban is never changed above, so the result depends on wui.bbreak alone.
                return dbban && !wui.bbreak;
            }
            catch
            {
                // Any exception, whether from setup, the query or saving, is turned into false
                // with no further detail.
                return false;
            }
        }

        /// <summary>
        /// Builds the inventory query text. It starts with a fixed run of fragments and repeats
        /// fragments 171804, 225644 and 225760 in two places. It then adds one optional line and
        /// ends with a sort line chosen by sorrend.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EszkozleltariListasqlosszeallit(Listaparams par)
        {
            string s = string.Empty;

            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225216) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(173746) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225250) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225302) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225338) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225374) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225416) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225460) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(171804) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225644) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225760) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225952) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226032) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(171804) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225644) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(225760) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226274) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226356) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226408) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(221934) + Environment.NewLine;
            // The csakazok flag adds a single extra line here. It uses a different fragment from
            // the one in the master query.
            if (par.csakazok)
            {
                s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226436) + Environment.NewLine;
            }
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(222016) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226490) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226624) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226762) + Environment.NewLine;
            s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(179954) + Environment.NewLine;

            // As in the master builder, sorrend 0, 1 or 2 chooses one final fragment and any other
            // value adds none.
            switch (par.sorrend)
            {
                case 0:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226832) + Environment.NewLine;
                    break;
                case 1:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226852) + Environment.NewLine;
                    break;
                case 2:
                    s += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(226872) + Environment.NewLine;
                    break;
            }
            return s;
        }
    }
}
