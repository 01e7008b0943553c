/*
 * Posts an invoice's exchange-rate gain or loss as a bizonylat with one kontirsav row and optional
 * cost splits, and runs the whole gain/loss list inside one database transaction.
 * arfolyamnyeresegveszteseglista opens a context on ConnString and lays out the PDF tables or CSV
 * header according to par.output. It then builds the three SQL texts, loads the master rows and
 * hands the per-run state to a background worker shown under a progress dialog. Afterwards it
 * saves the report, then commits only if the run was not interrupted and no error was flagged;
 * otherwise it rolls back. Two private holder classes group a context with an error flag, and the
 * per-run list state.
 */
namespace kontirdotnet
{
    using kontirdotnet.ProgressDialog;
    using Ionic.Zip;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.IO.Compression;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Collections.ObjectModel;
    using fSxStKlmqHyEdGRUYu;

    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool arfolyamnyeresegveszteseglistaTarol(kontirdataEntities _wkdc, arfifej item, decimal konyvelendo, Listaparams par, string fsql)
        {
            // Every split is recorded with f_szazalek 100.
            int szazalek = 100;
            // The document number is LIST_ARGY_ followed by the formatted par.datumviszony. Its
            // gross is the absolute amount, and its currency is fixed to EUR.
            bizonylat biz = new bizonylat
            {
                partnerid = new int?(item.partnerid),
                bizonylat_szama = "LIST_ARGY_" + par.datumviszony.ToString(m4bpguG5abU260W8Ln.iAGT7PZUW(0xce06)),
                kruserid = prgvar.Aktuseradat.kruserid,
                bizonylat_datuma = new DateTime?(par.datumviszony),
                devrovnev = "EUR",
                rogzdat = new DateTime?(DateTime.Now),
                bizonylat_brutto = new decimal?(Math.Abs(konyvelendo))
            };
            // Vanilyenbizonylat receives biz before biz.bizonylatid is copied into the posting, so
            // any id it assigns is carried over. Its result seeds the success flag b.
            bool b = this.Vanilyenbizonylat(_wkdc, biz.partnerid.GetValueOrDefault(), biz.bizonylat_szama, biz);
            kontirsav ks = new kontirsav
            {
                idoszak_azonosito = par.idoszak_azonosito,
                s35 = biz.bizonylat_szama,
                s05 = biz.bizonylat_datuma,
                valos = 1,
                konyvtip = 5,
                fiokkod = new short?(par.fiok),
                bizonylatid = biz.bizonylatid,
                kruserid = prgvar.Aktuseradat.kruserid,
                s20 = "Arfolyam",
                partnerid = biz.partnerid,
                afabais = m4bpguG5abU260W8Ln.iAGT7PZUW(0xce56)
            };
            // The sign and vevok choose the s25/s27 pair. For suppliers, a negative amount gives
            // fkszv/invoice account and a positive one gives invoice account/fkszny. For
            // customers, a negative amount gives invoice account/fkszny and a positive one gives
            // fkszv/invoice account. Zero follows the positive branch.
            if (konyvelendo < decimal.Zero)
            {
                ks.s25 = !par.vevok ? par.fkszv : item.fksz;
                ks.s27 = !par.vevok ? item.fksz : par.fkszny;
            }
            else
            {
                ks.s25 = !par.vevok ? item.fksz : par.fkszv;
                ks.s27 = !par.vevok ? par.fkszny : item.fksz;
            }
            // s40 carries the invoice number, and 0x1f6 is 502, the programkod the master and
            // detail queries use. On later runs they exclude this posting from balances and list
            // it as an ft 2 row.
            ks.s40 = item.bsz;
            ks.s60 = new decimal?(Math.Abs(konyvelendo));
            ks.programkod = 0x1f6;
            ks.hivjell = "ARFOLYAM NYER/VESZT ";
            ks.s85 = ks.s05;
            // b &= keeps b false once any step fails, but every call still runs.
            b &= this.KontirsavrUjmodi(_wkdc, ks, 0);
            if (par.felbontaskell)
            {
                // The split base is br; with felbontasnetto it is netto unless netto equals zero,
                // which falls back to br. For example, netto 0 and br 1270 pass 1270.
                List<arfifelbontas> list = (from x in _wkdc.Database.SqlQuery<arfifelbontas>(fsql, new object[] { new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0x1b35e), item.partnerid), new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f678), item.bsz), new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f686), par.felbontasnetto ? (item.netto == new decimal?(decimal.Zero) ? item.br : item.netto) : item.br) }) select x).ToList<arfifelbontas>();
                foreach (arfifelbontas obj in list)
                {
                    // Each group's value is |konyvelendo * arany| rounded to 2 decimals, so -1000
                    // * 0.25 gives 250. ks.kulcs is read after KontirsavrUjmodi has run, which
                    // ties the split to that posting.
                    felbontasdisplay felbontas = new felbontasdisplay
                    {
                        bizonylatid = new int?(biz.bizonylatid),
                        f_ertek = new decimal?(Math.Abs(strproc.mker(konyvelendo * obj.arany, 2))),
                        f_szazalek = new decimal?((decimal)szazalek),
                        kh_kod = new int?(obj.kh_kod),
                        kv_kod = new int?(obj.kv_kod),
                        m01 = new int?(obj.m01),
                        kulcs = ks.kulcs
                    };
                    // Zero-value splits are not stored.
                    if (felbontas.f_ertek.GetValueOrDefault() != decimal.Zero)
                    {
                        b &= this.felbontasUjModi(_wkdc, felbontas, 0, false, 0);
                    }
                }
            }
            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool arfolyamnyeresegveszteseglista(ref Listaparams parx)
        {
            ArfolyamKornyezet kornyezet = new ArfolyamKornyezet();
            kornyezet.provider = this;
            // Every read and write of the run goes through this one context, so the transaction
            // begun below covers all changes made through it.
            kornyezet._wkdc = new kontirdataEntities(this.ConnString);
            DbContextTransaction transaction = null;
            kornyezet.nincshiba = true;
            try
            {
                ArfolyamOsszesites allapot = new ArfolyamOsszesites();
                allapot.kornyezet = kornyezet;
                // The connection is opened before BeginTransaction so the transaction and the
                // later SqlQuery calls share it. The finally block closes it.
                allapot.kornyezet._wkdc.Database.Connection.Open();
                transaction = allapot.kornyezet._wkdc.Database.BeginTransaction();
                allapot.par = parx;
                allapot.bbreak = false;
                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool saveok = true;
                string ids = this.GetIdoszakParam((int)parx.idoszak_azonosito);
                allapot.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // output 0 produces a PDF and output 1 a CSV.
                if (allapot.par.output == 0)
                {
                    this.pdflistafejlecekkitolt(kornyezet._wkdc, ref allapot.PDFReport, allapot.par, ids);
                    allapot.par.pdffilename = allapot.PDFReport.fname;
                    int betumeret = 0;
                    if (allapot.par.pdfoldaltip == 0)
                    {
                        betumeret = 8;
                    }
                    else
                    {
                        betumeret = 8;
                    }
                    // r[2] is a one-line, four-column caption drawn at once. Its widths
                    // 38+25+25+12 fill the table width of 100.
                    allapot.PDFReport.r[2].fontsize = betumeret;
                    allapot.PDFReport.r[2].fontstyle = 2;
                    allapot.PDFReport.r[2].oszlopokszama = 4;
                    allapot.PDFReport.r[2].tablaszelesseg = 100.0;
                    allapot.PDFReport.r[2].balmargo = 0.0;
                    allapot.PDFReport.r[2].adat[0] = "";
                    allapot.PDFReport.r[2].adat[1] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f68e);
                    allapot.PDFReport.r[2].adat[2] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6a0);
                    allapot.PDFReport.r[2].adat[3] = "";
                    allapot.PDFReport.r[2].igazitas[1] = 1;
                    allapot.PDFReport.r[2].igazitas[2] = 1;
                    allapot.PDFReport.r[2].szelesseg[0] = 38.0;
                    allapot.PDFReport.r[2].szelesseg[1] = 25.0;
                    allapot.PDFReport.r[2].szelesseg[2] = 25.0;
                    allapot.PDFReport.r[2].szelesseg[3] = 12.0;
                    allapot.PDFReport.TablazatSorRajzol(2, false);
                    // r[1] is the eleven-column detail table that
                    // arfolyamnyeresegveszteseglistaSzamolok fills: columns 0 to 5 describe the
                    // invoice and 6 to 10 each settlement. Its widths 20+13+5+7+9+9+7+9+9+4+8 add
                    // up to 100.
                    allapot.PDFReport.r[1].fontsize = betumeret;
                    allapot.PDFReport.r[1].fejfontstyle = 2;
                    allapot.PDFReport.r[1].fejfontsize = 10;
                    allapot.PDFReport.r[1].fejlecalavonal = true;
                    allapot.PDFReport.r[1].oszlopokszama = 11;
                    allapot.PDFReport.r[1].tablaszelesseg = 100.0;
                    allapot.PDFReport.r[1].balmargo = 0.0;
                    allapot.PDFReport.r[1].fejlecadat[0] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ac5e);
                    allapot.PDFReport.r[1].fejlecadat[1] = m4bpguG5abU260W8Ln.iAGT7PZUW(0xcbe6);
                    allapot.PDFReport.r[1].fejlecadat[2] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2b124);
                    allapot.PDFReport.r[1].fejlecadat[3] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6bc);
                    allapot.PDFReport.r[1].fejlecadat[4] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6d0);
                    allapot.PDFReport.r[1].fejlecadat[5] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6e6);
                    allapot.PDFReport.r[1].fejlecadat[6] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f700);
                    allapot.PDFReport.r[1].fejlecadat[7] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f714);
                    allapot.PDFReport.r[1].fejlecadat[8] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f72a);
                    allapot.PDFReport.r[1].fejlecadat[9] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f744);
                    allapot.PDFReport.r[1].fejlecadat[10] = m4bpguG5abU260W8Ln.iAGT7PZUW(0x24ada);
                    allapot.PDFReport.r[1].szelesseg[0] = 20.0;
                    allapot.PDFReport.r[1].szelesseg[1] = 13.0;
                    allapot.PDFReport.r[1].szelesseg[2] = 5.0;
                    allapot.PDFReport.r[1].szelesseg[3] = 7.0;
                    allapot.PDFReport.r[1].szelesseg[4] = 9.0;
                    allapot.PDFReport.r[1].szelesseg[5] = 9.0;
                    allapot.PDFReport.r[1].szelesseg[6] = 7.0;
                    allapot.PDFReport.r[1].szelesseg[7] = 9.0;
                    allapot.PDFReport.r[1].szelesseg[8] = 9.0;
                    allapot.PDFReport.r[1].szelesseg[9] = 4.0;
                    allapot.PDFReport.r[1].szelesseg[10] = 8.0;
                    allapot.PDFReport.r[1].igazitas[4] = 2;
                    allapot.PDFReport.r[1].igazitas[5] = 2;
                    allapot.PDFReport.r[1].igazitas[7] = 2;
                    allapot.PDFReport.r[1].igazitas[8] = 2;
                    allapot.PDFReport.r[1].igazitas[10] = 2;
                    allapot.PDFReport.r[1].igazitas[9] = 2;
                    allapot.PDFReport.r[1].igazitas[3] = 1;
                    allapot.PDFReport.r[1].igazitas[6] = 1;
                    allapot.PDFReport.r[1].cfejfontsstyle[6] = 3;
                    allapot.PDFReport.r[1].cfejfontsstyle[7] = 3;
                    allapot.PDFReport.r[1].cfejfontsstyle[8] = 3;
                    // r[3] holds section headings and each invoice's result row. Its widths
                    // 20+14+4+7+9+9+7+18+4+8 also total 100.
                    allapot.PDFReport.r[3].fontsize = betumeret;
                    allapot.PDFReport.r[3].fontstyle = 2;
                    allapot.PDFReport.r[3].fejlecalavonal = true;
                    allapot.PDFReport.r[3].oszlopokszama = 10;
                    allapot.PDFReport.r[3].tablaszelesseg = 100.0;
                    allapot.PDFReport.r[3].balmargo = 0.0;
                    allapot.PDFReport.r[3].szelesseg[0] = 20.0;
                    allapot.PDFReport.r[3].szelesseg[1] = 14.0;
                    allapot.PDFReport.r[3].szelesseg[2] = 4.0;
                    allapot.PDFReport.r[3].szelesseg[3] = 7.0;
                    allapot.PDFReport.r[3].szelesseg[4] = 9.0;
                    allapot.PDFReport.r[3].szelesseg[5] = 9.0;
                    allapot.PDFReport.r[3].szelesseg[6] = 7.0;
                    allapot.PDFReport.r[3].szelesseg[7] = 18.0;
                    allapot.PDFReport.r[3].szelesseg[8] = 4.0;
                    allapot.PDFReport.r[3].szelesseg[9] = 8.0;
                    allapot.PDFReport.r[3].igazitas[4] = 2;
                    allapot.PDFReport.r[3].igazitas[5] = 2;
                    allapot.PDFReport.r[3].igazitas[6] = 2;
                    allapot.PDFReport.r[3].igazitas[7] = 2;
                    allapot.PDFReport.r[3].igazitas[8] = 2;
                    allapot.PDFReport.r[3].igazitas[9] = 2;
                    allapot.PDFReport.r[3].igazitas[3] = 1;
                    allapot.PDFReport.r[3].igazitas[6] = 1;
                }
                csvcreate create = new csvcreate
                {
                    Listakod = allapot.par.listakod
                };
                allapot.csv = create;
                // The CSV header gets seven text cells, numbered from 1 by o++, and is written
                // before any data row.
                if (allapot.par.output == 1)
                {
                    allapot.par.pdffilename = create.filename;
                    short o = 1;
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x1ac5e), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0xcbe6), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x2b124), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6bc), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6d0), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x2f6e6), csvCellState.texString);
                    create.Cellamodi(o++, m4bpguG5abU260W8Ln.iAGT7PZUW(0x24ada), csvCellState.texString);
                    create.Write(true);
                }
                // Only the master text runs here; the detail and split texts are stored on allapot
                // for the worker.
                string sql = this.arfolyamnyeresegveszteseglistasqlosszeallit_master(allapot.par);
                allapot.sql1 = this.arfolyamnyeresegveszteseglistasqlosszeallit_detail(allapot.par);
                allapot.fsql = this.arfolyamnyeresegveszteseglistasqlosszeallit_felbontas();
                allapot.b1 = true;
                // The master query is bound with the sign vevok ? 1 : -1 and the date range. It is
                // copied into an ObservableCollection, so it executes once and jx holds the row
                // count before the worker starts.
                IEnumerable<arfifej> enumerable = kornyezet._wkdc.Database.SqlQuery<arfifej>(sql, new object[] { new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0x20d26), allapot.par.vevok ? 1 : -1), new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0xbc74), allapot.par.datumtol), new SqlParameter(m4bpguG5abU260W8Ln.iAGT7PZUW(0xbc88), allapot.par.datumig) });
                allapot.observable = new ObservableCollection<arfifej>(enumerable);
                allapot.jx = allapot.observable.Count<arfifej>();
                allapot.ksum = decimal.Zero;
                // ksum is zeroed just before, so the worker's running total starts from zero. The
                // report is finalised only after this call returns.
                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, m4bpguG5abU260W8Ln.iAGT7PZUW(0x131b0), new Action<BackgroundWorker, DoWorkEventArgs>(allapot.backgroundworker_arfolyamosszesito), new ProgressDialogSettings(true, true, false));
                // The report is finalised and saved whether or not the database changes are
                // committed afterwards.
                if (allapot.par.output == 0)
                {
                    allapot.PDFReport.Vonalrajzol(0.0, 100.0);
                    allapot.PDFReport.Veglegesit();
                    allapot.PDFReport.kellsave = true;
                    byte[] zdata = new byte[1];
                    allapot.PDFReport.pdfSave(ref zdata);
                    allapot.par.pdffilename = allapot.PDFReport.fname;
                }
                if (allapot.par.output == 1)
                {
                    create.Save();
                }
                // Changes are committed only when the worker did not break off and nincshiba is
                // still true; otherwise the transaction is rolled back.
                if ((saveok && !allapot.bbreak) && kornyezet.nincshiba)
                {
                    kornyezet._wkdc.SaveChanges();
                    transaction.Commit();
                    return saveok && !allapot.bbreak;
                }
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                return saveok && !allapot.bbreak;
            }
            catch
            {
                // Any exception rolls back the transaction and returns false.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                return false;
            }
            finally
            {
                if (kornyezet._wkdc.Database.Connection.State == ConnectionState.Open)
                {
                    kornyezet._wkdc.Database.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Groups a provider, a data context and the nincshiba flag so they travel together as one
        /// object.
        /// </summary>
        private sealed class ArfolyamListaKornyezet
        {
            public kontirdataprovider provider;
            public kontirdataEntities _wkdc;
            public bool nincshiba;
        }

        private sealed partial class ArfolyamListaAllapot
        {
            /// <summary>
            /// Per-run list state: parameters, stop flag, PDF report, split and detail SQL texts, a
            /// row count, a decimal running total, a first-row flag and the loaded master rows.
            /// </summary>
            public ArfolyamListaKornyezet kornyezet;
            public Listaparams par;
            public bool bbreak;
            public TPDFReport PDFReport;
            public string fsql;
            public string sql1;
            public int jx;
            public decimal ksum;
            public bool b1;
            public ObservableCollection<arfifej> observable;
        }
    }
}
