/*
 * Nested holder classes for the values that row predicates and report loops need. A predicate like
 * IsValtozo or IsSameIdoszak compares an entity field to a held value, and a caller can hand it
 * over as a delegate. NavEllenorzoListaContext is the only type here with real work: it prints the
 * special-case rows of a report from its own fields and uses bbreak to tell the caller the loop
 * was cancelled. FokonyviKartonContext only stores the report objects, flags and Kartonclass
 * filter delegates that another part of the class sets.
 */
using FirebirdSql.Data.FirebirdClient;
using KifejezesKiertekeloLib;
using navonline;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
  {
        private sealed partial class EmptyContext
        {
        }

        private sealed class NyomtatvanyNevContext
      {
            public string nynev;
        }

        private sealed class DateRangeContext
      {
            public DateTime dfrom;
            public DateTime dto;
        }

        private sealed class BevallasEvContext
      {
            public int bevev;

            /// <summary>
            /// Both ends are inclusive and compare only the year part. A null idoszak_vege counts
            /// as ending today. For a period that starts in 2021 with no end, every bevev from 2021
            /// to the current year matches, and 2020 does not.
            /// </summary>
            internal bool IsYearInPeriod(idoszakwidthparams x) => x.idoszak_kezdete.Year <= bevev && bevev <= (x.idoszak_vege?? DateTime.Today).Year;
        }

        private sealed class ApvContext
      {
            public apeh_apv nyt;
        }

        private sealed class IdoszakContext
      {
            public idoszakwidthparams ido_szak;

            /// <summary>
            /// The periods are matched by idoszak_azonosito alone, so two different
            /// idoszakwidthparams objects with the same id count as the same period.
            /// </summary>
            internal bool IsSameIdoszak(idoszakwidthparams dsp) => dsp.idoszak_azonosito == ido_szak.idoszak_azonosito;
        }

        private sealed class IdoszakIdContext
      {
            public int iid;
            public idoszakwidthparams akt;

            internal bool HasIdoszakId(idoszakwidthparams dsp) => dsp.idoszak_azonosito == iid;
        }

        private sealed class IdContext
      {
            public int iid;
        }

        private sealed class EntitiesContext
      {
            public kontirdataEntities _wkdc;
        }

        private sealed class DebugValtozoContext
      {
            public string debug;
            public Func<apeh_apv, bool> debugFilter;

            /// <summary>
            /// This is the ordinary C# string ==, so the match is ordinal and case-sensitive. A
            /// null debug matches only a null valt_nev.
            /// </summary>
            internal bool IsDebugValtozo(apeh_apv c) => c.valt_nev == debug;
        }

        private sealed class ValtozoContext
      {
            public string valt;

            internal bool IsValtozo(apeh_apv c) => c.valt_nev == valt;
        }

        private sealed class NyomtatvanyLapContext
      {
            public string nyomtnev;
            public string lap;
        }

        private sealed class NyomtatvanyContext
      {
            public string nyomtnev;
        }

        /// <summary>
        /// Callers fill every field before calling PrintKulonosEsetek. jx is the denominator for
        /// the progress percentage, and bbreak is the only result the method hands back.
        /// </summary>
        private sealed class NavEllenorzoListaContext
      {
            public ObservableCollection<apeh_ael> observable;
            public Listaparams par;
            public ValtozoKiertekelesehezseged vseged;
            public TPDFReport PDFReport;
            public kontirdataEntities _wkdc;
            public int jx;
            public bool bbreak;
            public kontirdataprovider provider;

            internal void PrintKulonosEsetek(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (var c in observable)
                {
                    // && binds tighter than ||, so a row passes when ertekesit is 0 and beszerzes
                    // is requested, or when ertekesit is 1 and ertekesites is requested. Rows with
                    // any other ertekesit value are skipped but still advance the progress
                    // counter.
                    if (c.ertekesit == 0 && par.beszerzes || c.ertekesit == 1 && par.ertekesites)
                    {
                        var i = new NAVellenorzoListaSeged(vseged, par, PDFReport);
                        switch (c.sorfajta)
                        {
                            case 0:
                                // afagyujtossorok is loaded at most once and then kept on vseged
                                // for later rows and later callers. The load happens even when
                                // this row's gyujtokodok is empty and nothing gets printed.
                                if (vseged.afagyujtossorok == null) vseged.afagyujtossorok = provider.GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                                // Cases 0, 1 and 4 differ only in the two flags passed:
                                // (true,false), (false,false) and (true,true).
                                if (!String.IsNullOrEmpty(c.gyujtokodok)) i.ReszletesSorPrintPDF(c, true, false); break;
                            case 1:
                                if (vseged.afagyujtossorok == null) vseged.afagyujtossorok = provider.GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                                if (!String.IsNullOrEmpty(c.gyujtokodok)) i.ReszletesSorPrintPDF(c, false, false); break;
                            case 2: i.Szovegsor(c); break;
                            // A sorfajta value outside 0–5 prints nothing but is still counted for
                            // progress.
                            case 3: PDFReport.Soremeles(5); break;
                            case 4:
                                if (vseged.afagyujtossorok == null) vseged.afagyujtossorok = provider.GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                                if (!String.IsNullOrEmpty(c.gyujtokodok)) i.ReszletesSorPrintPDF(c, true, true); break;
                            case 5: i.ReszletesSorPrintPDF65M(c); break;
                        }
                    }
                    a++;
                    // The percentage uses integer division, so jx must not be 0. For example, a=3
                    // and jx=8 gives 300/8 = 37.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "Különös eset {0}/{1}", new object[] { a, jx }))
                    {
                        // bbreak is set on cancellation so the caller can tell a cancelled run
                        // from a finished one.
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        private sealed class PartnerContext
      {
            public int partnerid;
        }

        private sealed class HivDisplayContext
      {
            public HivDisplay item;
        }

        private sealed class PartnerBizonylatContext
      {
            public int partnerid;
            public string bsz;
        }

        private sealed class PartnerBizonylatDatumContext
      {
            public DateTime d0;
            /// <summary>
            /// The date holder links to the partner holder, so a predicate that uses both can reach
            /// partnerid and bsz through partnerScope.
            /// </summary>
            public PartnerBizonylatContext partnerScope;
        }

        private sealed class BizonylatContext
      {
            public bizonylat item;
        }

        private sealed class PartnerBizonylatszamContext
      {
            public int partnerid;
            public string bsz;
        }

        private sealed class WkdcxContext
      {
            public kontirdataEntities wkdcx;
        }

        private sealed class KapcsfContext
      {
            public kapcsf adat;
        }

        private sealed class KapcsfAdatContext
      {
            public kapcsf adat;
        }

        private sealed partial class FokonyviKartonContext
      {
            public Listaparams par;
            public ObservableCollection<fokonyvitorzsdisplay> observable;
            public kontirdataEntities _wkdc;
            public bool elso;
            public TPDFReport PDFReport;
            public bool b2;
            public csvcreate csv;
            public int jx;
            public bool bbreak;
            public kontirdataprovider provider;
            /// <summary>
            /// The filter and match delegates are supplied by whoever builds the context. This
            /// class only stores them.
            /// </summary>
            public Func<Kartonclass, bool> firstKartonFilter;
            public Func<Kartonclass, bool> secondKartonFilter;
            public Predicate<Kartonclass> firstKartonMatch;
            public Func<Kartonclass, bool> thirdKartonFilter;
            public Func<Kartonclass, bool> fourthKartonFilter;
            public Predicate<Kartonclass> secondKartonMatch;
        }
    }
}
