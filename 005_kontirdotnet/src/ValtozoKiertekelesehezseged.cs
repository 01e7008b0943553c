/*
 * Collects, for one period, the data a set of return evaluations reads, and hands it out either as
 * lists stepped through one item at a time or as computed sums. The constructor takes the data
 * context and the period; hpparam, datumtol and datumig then drive every parameter lookup and date
 * filter. The fill methods load rows through dbclient or raw SQL into lists. Each list is read
 * through a cursor made of a current item, an end flag and an init flag, which its Next method
 * advances. Callers must set datumtol, datumig, afagyujtossorok and fokonyvitorzsertekek before
 * calling the methods that read them, and fill a list before stepping through it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace kontirdotnet
{
    /// <summary>
    /// One instance holds every list and cursor at once, so fills for different sections share
    /// hpparam, the date range and _wkdc but keep separate positions.
    /// </summary>
    public class ValtozoKiertekelesehezseged
    {
        public string cegparam { get; set; }
        /// <summary>
        /// Copied from aktidoszak.hpparam in the constructor; every strproc.FindStringParam and
        /// FindIntegerParam lookup in this class reads its keys from this string.
        /// </summary>
        public string hpparam { get; set; }
        public string SumErr { get; set; }
        /// <summary>
        /// Assigned only in the constructor; Eredetibizonylat passes its idoszak_azonosito to
        /// strproc.Vevovagyszallito_e.
        /// </summary>
        public idoszakwidthparams aktidoszak;

        /// <summary>
        /// datumtol and datumig bound every database read and SQL batch here, and the year of
        /// datumtol is appended to several parameter keys, so set both before any fill.
        /// </summary>
        public DateTime datumtol { get; set; }
        public DateTime datumig { get; set; }

        /// <summary>
        /// Cursor group: the current item, the loaded list, an end flag the Next method sets once
        /// the last item has been reached or passed, and an init flag the fill method sets so
        /// callers can see the list was loaded.
        /// </summary>
        public bevallas65A07ertekesites aktfaertekesitadat;
        public List<bevallas65A07ertekesites> faertekesitadatok;
        /// <summary>
        /// Starts true in the constructor, so Nextfaertekesitadat gives nothing until
        /// bevallas65A07ertekesitesfeltolt has cleared it for a non-empty list.
        /// </summary>
        public bool faertekesitend;
        public bool faertekesitinit;

        public bevallas65A08beszerzes aktfabeszerzesadat;
        public List<bevallas65A08beszerzes> fabeszerzesadatok;
        public bool fabeszerzesend;
        public bool fabeszerzesinit;

        /// <summary>
        /// Same cursor shape as the other groups, but Nextvpopadat has no branch that clears the
        /// current item while vpopend is already true.
        /// </summary>
        public apeh_ias aktvpopadat;
        public List<apeh_ias> vpopadatok;
        public bool vpopend;
        public bool vpopinit;

        public EUExp akteuexportadat;
        public List<EUExp> euexportadatok;
        public bool euexportend;
        /// <summary>
        /// The EU groups keep two init flags each, one per tip value passed to the fill method, so
        /// goods and services fills can be told apart.
        /// </summary>
        public bool euexportinitt;
        public bool euexportinitsz;

        public EUImp akteuimportadat;
        public List<EUImp> euimportadatok;
        public bool euimportend;
        public bool euimportinitt;
        public bool euimportinitsz;

        /// <summary>
        /// Loads the rows for datumtol..datumig, sets end only when nothing came back, then moves
        /// the cursor onto the first item with one Next call.
        /// </summary>
        public void bevallas65A07ertekesitesfeltolt()
        {
            faertekesitinit = true;
            faertekesitadatok = dbclient.GetAllFAFAErtekesitBevallashoz(_wkdc, datumtol,datumig);
            // Must run before Nextfaertekesitadat, which does nothing but clear the current item
            // while the end flag is true.
            faertekesitend = (faertekesitadatok.Count()==0) ? true : false;
            Nextfaertekesitadat();
        }
        public void Nextfaertekesitadat()
        {
            // A null or empty list forces end to true and leaves the current item as it was.
            if (faertekesitadatok == null || faertekesitadatok.Count() == 0) faertekesitend = true;
            else if (!faertekesitend)
            {
                // A null current item means nothing has been handed out yet, so the first element
                // becomes current.
                if (aktfaertekesitadat == null)
                {
                    faertekesitend = false;
                    aktfaertekesitadat = faertekesitadatok.First();
                }
                else
                {
                    // If the current item is no longer in the list, IndexOf returns -1, which is
                    // below Count-1, so the step lands on index 0.
                    int hova = faertekesitadatok.IndexOf(aktfaertekesitadat);
                    if (hova < faertekesitadatok.Count() -1)
                    {
                        aktfaertekesitadat = faertekesitadatok[hova + 1];
                        hova = faertekesitadatok.IndexOf(aktfaertekesitadat);
                        // End turns true while the last item is still current. With two items: the
                        // first call gives item 0, the second gives item 1 and sets end, the third
                        // clears the current item. With one item, end is set only when the call
                        // after it clears the current item.
                        if (hova == faertekesitadatok.Count() - 1) faertekesitend = true;
                    }
                    else
                    {
                        // Reached when the current item is already the last one: the cursor moves
                        // past the end and drops the current item.
                        aktfaertekesitadat = null;
                        faertekesitend = true;
                    }
                }
            }
            else
            {
                // Once end is true, each later call only keeps the current item null.
                aktfaertekesitadat = null;
            }
        }
        /// <summary>
        /// Same load-then-step sequence as bevallas65A07ertekesitesfeltolt, for the
        /// bevallas65A08beszerzes rows.
        /// </summary>
        public void bevallas65A08beszerzesfeltolt()
        {
            fabeszerzesinit = true;
            fabeszerzesadatok = dbclient.GetAllFAFABeszerzesBevallashoz(_wkdc, datumtol,datumig);
            fabeszerzesend = (fabeszerzesadatok.Count() == 0) ? true : false;
            Nextfabeszerzesadat();
        }
        /// <summary>
        /// Steps exactly as Nextfaertekesitadat does, over fabeszerzesadatok with its own current
        /// item and end flag.
        /// </summary>
        public void Nextfabeszerzesadat()
        {
            if (fabeszerzesadatok == null || fabeszerzesadatok.Count() == 0) fabeszerzesend = true;
            else if (!fabeszerzesend)
            {
                if (aktfabeszerzesadat == null)
                {
                    fabeszerzesend = false;
                    aktfabeszerzesadat = fabeszerzesadatok.First();
                }
                else
                {
                    int hova = fabeszerzesadatok.IndexOf(aktfabeszerzesadat);
                    if (hova < fabeszerzesadatok.Count() -1)
                    {
                        aktfabeszerzesadat = fabeszerzesadatok[hova + 1];
                        hova = fabeszerzesadatok.IndexOf(aktfabeszerzesadat);
                        if (hova == fabeszerzesadatok.Count() - 1) fabeszerzesend = true;
                    }
                    else
                    {
                        aktfabeszerzesadat = null;
                        fabeszerzesend = true;
                    }
                }
            }
            else
            {
                aktfabeszerzesadat = null;
            }
        }
        /// <summary>
        /// Loads the rows from GetAllVamhatarozatBevallashoz for the period and positions vpop on
        /// the first one.
        /// </summary>
        public void Vamhatarozatfeltolt()
        {
            vpopinit = true;
            vpopadatok = dbclient.GetAllVamhatarozatBevallashoz(_wkdc, datumtol,datumig);
            vpopend = (vpopadatok.Count() == 0) ? true : false;
            Nextvpopadat();
        }
        /// <summary>
        /// Unlike the other Next methods, vpopend turns true only when stepping past the last item,
        /// which also clears aktvpopadat. With two items: first call gives item 0, second gives
        /// item 1, third gives null and sets end.
        /// </summary>
        public void Nextvpopadat()
        {
            if (vpopadatok == null || vpopadatok.Count() == 0) vpopend = true;
            else if (!vpopend)
            {
                if (aktvpopadat == null)
                {
                    vpopend = false;
                    aktvpopadat = vpopadatok.First();
                }
                else
                {
                    int hova = vpopadatok.IndexOf(aktvpopadat);
                    if (hova < vpopadatok.Count() - 1)
                    {
                        aktvpopadat = vpopadatok[hova + 1];
                    }
                    else
                    {
                        aktvpopadat = null;
                        vpopend = true;
                    }
                }
            }
        }
        /// <summary>
        /// Narrows afagyujtossorok to the rows of one EU section and replaces the list passed in by
        /// reference. afagyujtossorok must be non-null; both callers check this first.
        /// </summary>
        public void AfagyujtossorokEUexpimpszukit(short tip, ref List<kontirsav> euadatok )
        {
            List<string> afagyujto = new List<string>();
            string afagyujtok = string.Empty;
            string gyujtokoszsz = string.Empty;
            // tip picks the parameter pair: 0 and 2 use the import keys with kt_kiad_afa_fkszamok,
            // 1 and 3 the export keys with kt_bev_afa_fkszamok. Any other tip leaves both strings
            // empty, so no row passes and the result is empty.
            switch (tip)
            {
                case 0:
                    // The year of datumtol is appended to the key, so each year has its own list
                    // of collector codes.
                    afagyujtok = strproc.FindStringParam(hpparam, "kt_afa_eu_import_" + datumtol.Year.ToString(), "");
                    gyujtokoszsz = strproc.FindStringParam(hpparam, "kt_kiad_afa_fkszamok", "");
                    break;

                case 1:
                    afagyujtok = strproc.FindStringParam(hpparam, "kt_afa_eu_export_" + datumtol.Year.ToString(), "");
                    gyujtokoszsz = strproc.FindStringParam(hpparam, "kt_bev_afa_fkszamok", "");
                    break;

                case 2:
                    afagyujtok = strproc.FindStringParam(hpparam, "kt_afa_eu_import_szolg_" + datumtol.Year.ToString(), "");
                    gyujtokoszsz = strproc.FindStringParam(hpparam, "kt_kiad_afa_fkszamok", "");
                    break;

                case 3:
                    afagyujtok = strproc.FindStringParam(hpparam, "kt_afa_eu_export_szolg_" + datumtol.Year.ToString(), "");
                    gyujtokoszsz = strproc.FindStringParam(hpparam, "kt_bev_afa_fkszamok", "");
                    break;
            }

            // Empty entries are removed, so a trailing or doubled comma adds no blank code.
            afagyujto = afagyujtok.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // A row is kept when its afagyujt appears in the comma list exactly; comparison is
            // ordinal string equality through IndexOf.
            euadatok = afagyujtossorok.Where(x => afagyujto.IndexOf(x.afagyujt)>-1).ToList();
            // Then only rows whose s30 account strproc.SzamMeglel matches against the account
            // parameter for this section are kept.
            euadatok = euadatok.Where(x => strproc.SzamMeglel(gyujtokoszsz, x.s30) ).ToList();
        }
        /// <summary>
        /// Rebuilds euexportadatok as one EUExp per distinct non-zero partner in the narrowed rows,
        /// each carrying the split result of GetEUadoszam and a signed base total. Does nothing at
        /// all while afagyujtossorok is null.
        /// </summary>
        public void EUexportfeltolt(short tip)
        {
            int szorzo = 100;
            if (afagyujtossorok!=null)
            {
                List<kontirsav> euadatok = new List<kontirsav>();
                // The list is cleared before filtering, so a fill that finds no partner still
                // drops the results of an earlier fill.
                euexportadatok.Clear();
                AfagyujtossorokEUexpimpszukit(tip, ref euadatok);
                // Rows with partnerid 0 are skipped, and Distinct leaves one entry per partner, in
                // the order of first appearance.
                List<int> partnerlist = euadatok.Where(c => (c.partnerid != 0)).Select(c => Convert.ToInt32(c.partnerid)).Distinct().ToList();
                if (partnerlist.Count() != 0)
                {
                    foreach (var item in partnerlist)
                    {
                        EUExp pa = new EUExp();
                        pa.partnerid = item;
                        string ado = dbclient.GetEUadoszam(_wkdc, pa.partnerid);
                        if (!String.IsNullOrEmpty(ado))
                        {
                            // The first up to two characters go to expeuorsz and the rest to
                            // expeuszam; a 10-character value gives 2 and 8, and a 1-character
                            // value gives 1 and an empty string.
                            pa.expeuorsz = ado.Substring(0, Math.Min(2, ado.Length));
                            pa.expeuszam = ado.Substring(Math.Min(2, ado.Length));
                        }
                        pa.expeualap = 0;
                        var c = euadatok.Where(euadat => euadat.partnerid == item);

                        foreach (var itemy in c)
                        {
                            // s65 is used as the base when non-zero. Otherwise it is derived from
                            // s70 and s55: s70 270 with s55 27 gives 100*270/27 = 1000 through
                            // strproc.mker. When s55 is 0 the row adds 0, which avoids dividing by
                            // zero.
                            decimal x = (itemy.s65.GetValueOrDefault() == 0) ? (itemy.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)szorzo * itemy.s70 / itemy.s55), 0) : 0) : itemy.s65.GetValueOrDefault();
                            // Rows with s20 "K" add to the partner total; every other row
                            // subtracts.
                            pa.expeualap += (itemy.s20 == "K") ? x : (decimal)(-1) * x;
                        }
                        // The total is divided by 1000 before strproc.mker, so a net 1,234,567
                        // enters it as 1234.567.
                        pa.expeualap = strproc.mker(pa.expeualap / 1000, 0);

                        euexportadatok.Add(pa);
                    }
                    // akteuexportadat is not reset, but after the Clear it is no longer in the
                    // list, so the Next call's IndexOf gives -1 and the cursor lands on the first
                    // new partner.
                    euexportend = false;
                    NextEUexportadat();
                    // The init flags are set only when at least one partner was found; otherwise
                    // they keep their earlier values.
                    if (tip==1) euexportinitt = true;
                    else euexportinitsz = true;
                }                    
            }
        }
        /// <summary>
        /// Same stepping rules as Nextfaertekesitadat, applied to euexportadatok and
        /// akteuexportadat.
        /// </summary>
        public void NextEUexportadat()
        {
            if (euexportadatok == null || euexportadatok.Count() == 0) euexportend = true;
            else if (!euexportend)
            {
                if (akteuexportadat == null)
                {
                    euexportend = false;
                    akteuexportadat = euexportadatok.First();
                }
                else
                {
                    int hova = euexportadatok.IndexOf(akteuexportadat);
                    if (hova < euexportadatok.Count() - 1)
                    {
                        akteuexportadat = euexportadatok[hova + 1];
                        hova = euexportadatok.IndexOf(akteuexportadat);
                        if (hova == euexportadatok.Count() - 1) euexportend = true;
                    }
                    else
                    {
                        akteuexportadat = null;
                        euexportend = true;
                    }
                }
            }
            else
            {
                akteuexportadat = null;
            }
        }
        /// <summary>
        /// Mirror of EUexportfeltolt for EUImp entries; the per-row derivation and the split of the
        /// GetEUadoszam result are the same.
        /// </summary>
        public void EUimportfeltolt(short tip)
        {
            int szorzo = 100;
            if (afagyujtossorok != null)
            {
                List<kontirsav> euadatok = new List<kontirsav>();
                euimportadatok.Clear();
                AfagyujtossorokEUexpimpszukit(tip, ref euadatok);
                List<int> partnerlist = euadatok.Where(c => (c.partnerid != 0)).Select(c => Convert.ToInt32(c.partnerid)).Distinct().ToList();
                if (partnerlist.Count() != 0)
                {
                    foreach (var item in partnerlist)
                    {
                        EUImp pa = new EUImp();
                        pa.partnerid = item;
                        string ado = dbclient.GetEUadoszam(_wkdc, pa.partnerid);
                        if (!String.IsNullOrEmpty(ado))
                        {
                            pa.impeuorsz = ado.Substring(0, Math.Min(2, ado.Length));
                            pa.impeuszam = ado.Substring(Math.Min(2, ado.Length));
                        }
                        pa.impeualap = 0;
                        var c = euadatok.Where(euadat => euadat.partnerid == item);

                        foreach (var itemy in c)
                        {
                            decimal x = (itemy.s65.GetValueOrDefault() == 0) ? (itemy.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)szorzo * itemy.s70 / itemy.s55), 0) : 0) : itemy.s65.GetValueOrDefault();
                            // The sign is the reverse of the export case: "K" rows subtract here
                            // and all others add.
                            pa.impeualap += (itemy.s20 == "K") ? (decimal)(-1) * x : x;
                        }
                        pa.impeualap = strproc.mker(pa.impeualap / 1000, 0);
                        euimportadatok.Add(pa);
                    }
                    euimportend = false;
                    NextEUimportadat();
                    // tip 0 sets euimportinitt and any other tip sets euimportinitsz.
                    if (tip == 0) euimportinitt = true;
                    else euimportinitsz = true;
                }
            }
        }
        /// <summary>
        /// Same stepping rules as Nextfaertekesitadat, applied to euimportadatok and
        /// akteuimportadat.
        /// </summary>
        public void NextEUimportadat()
        {
            if (euimportadatok == null || euimportadatok.Count() == 0) euimportend = true;
            else if (!euimportend)
            {
                if (akteuimportadat == null)
                {
                    euimportend = false;
                    akteuimportadat = euimportadatok.First();
                }
                else
                {
                    int hova = euimportadatok.IndexOf(akteuimportadat);
                    if (hova < euimportadatok.Count() - 1)
                    {
                        akteuimportadat = euimportadatok[hova + 1];
                        hova = euimportadatok.IndexOf(akteuimportadat);
                        if (hova == euimportadatok.Count() - 1) euimportend = true;
                    }
                    else
                    {
                        akteuimportadat = null;
                        euimportend = true;
                    }
                }
            }
            else
            {
                akteuimportadat = null;
            }
        }
        /// <summary>
        /// Extends kontirsav with a name and an adoszam string.
        /// </summary>
        public class kontirsav65 : kontirsav
        {
            public string nev { get; set; }
            public string adoszam { get; set; }
        }
        /// <summary>
        /// Pairs a partner id with its adoszam; alap65mlistfeltoltese fills one per distinct
        /// adoszam, and the per-partner fill methods select rows by its adoszam.
        /// </summary>
        public class alappartnerclass
        {
            public int partnerid { get; set; }
            public string adoszam { get; set; }
        }
        /// <summary>
        /// Header values for the partner being processed, set by Partneradatkitolt and emptied by
        /// alap65Minit.
        /// </summary>
        public string kpnev { get; set; }
        public string kpadosz { get; set; }
        public string kpcsadosz { get; set; }
        /// <summary>
        /// Filled by alap65mlistfeltoltese from raw SQL; null until then, so alap65M02feltoltese
        /// and alap65M02kfeltoltese need that fill to run first.
        /// </summary>
        public List<bevallas65Mbeszerzes> alap65mlist;
        public List<bevallas65MbeszerzesK> alap65mlistk;
        /// <summary>
        /// Created empty in the constructor and rebuilt on each alap65mlistfeltoltese call, one
        /// entry per distinct adoszam across both result lists.
        /// </summary>
        public List<alappartnerclass> alap65mpartnerek;

        /// <summary>
        /// Four cursor groups follow, one per list. InitProc65M starts each of them, and the
        /// matching Next method steps through it.
        /// </summary>
        public List<bevallas65Mertekesites> alap65M01;
        public bool alap65M01end;
        public bevallas65Mertekesites akt65M01;
        public bool alap65M01init;

        public List<bevallas65Mbeszerzes> alap65M02;
        public bool alap65M02end;
        public bevallas65Mbeszerzes akt65M02;
        public bool alap65M02init;

        public List<bevallas65MertekesitesK> alap65M01k;
        public bool alap65M01kend;
        public bevallas65MertekesitesK akt65M01K;
        public bool alap65M01kinit;

        public List<bevallas65MbeszerzesK> alap65M02k;
        public bool alap65M02kend;
        public bevallas65MbeszerzesK akt65M02K;
        public bool alap65M02kinit;

        public List<bevallas65Mertekesites> alap65M01d;

        /// <summary>
        /// Filled by alap65mlistfeltoltese from the year-keyed parameters. Both the SQL batches and
        /// Eredetibizonylat read them, so Eredetibizonylat depends on that fill having run.
        /// </summary>
        string afagyszuro = string.Empty;
        string afagyszuroeloleg = string.Empty;
        public int osszeghatar;

        public double eha_kiertekelohoz;
        public List<apeh_apv> apeh_apv_ossz = null;
        /// <summary>
        /// Source rows for the EU fills and AfaGyujtoSum; null from the constructor until the
        /// caller assigns it.
        /// </summary>
        public List<kontirsav> afagyujtossorok = null;

        /// <summary>
        /// Must be assigned before KontirSumF, which reads it without a null check.
        /// </summary>
        public List<fokonyvitorzsertek> fokonyvitorzsertekek = null;

        public kontirdataprovider dbclient;
        /// <summary>
        /// Every database read here goes through this context, including the raw SQL batches, whose
        /// temp tables live on its connection.
        /// </summary>
        public kontirdataEntities _wkdc = null;
        /// <summary>
        /// Resets the partner header and the four 65M cursors to their empty state, so the next
        /// InitProc65M call starts from the first element instead of continuing from an old current
        /// item. The lists must exist; the constructor creates them.
        /// </summary>
        public void alap65Minit ()
        {
            kpnev = string.Empty;
            kpadosz = string.Empty;
            kpcsadosz = string.Empty;
            alap65M01.Clear();
            alap65M02.Clear();
            alap65M01k.Clear();
            alap65M02k.Clear();
            alap65M01d.Clear();
            alap65M01end = true;
            alap65M02end = true;
            alap65M01kend = true;
            alap65M02kend = true;
            akt65M01 = null;
            akt65M01K = null;
            akt65M02 = null;
            akt65M02K = null;
            alap65M01init = false;
            alap65M01kinit = false;
            alap65M02init = false;
            alap65M02kinit = false;
        }
        /// <summary>
        /// Runs two SQL batches that build per-partner rows from kontirsav for datumtol..datumig,
        /// stores them in alap65mlist and alap65mlistk, then rebuilds alap65mpartnerek from both.
        /// bev "65M4" narrows the account list to one parameter.
        /// </summary>
        public void alap65mlistfeltoltese(string bev)
        {
            // Two parameter values joined by a comma; if either is empty, the joined string has an
            // empty entry at one end.
            string afavpsz = strproc.FindStringParam(hpparam, "kt_kiad_afa_fkszamok", "") + "," + strproc.FindStringParam(hpparam, "IFPARAM:B4010-BEV:B4020-FSZSZURO", "");
            if (bev=="65M4")
            {
                afavpsz = strproc.FindStringParam(hpparam, "IFPARAM:B4010-BEV:B4020-FSZSZURO", "");
            }
            // Both collector filters and the limit are read with the year of datumtol in the key,
            // so a range crossing a year boundary uses the first year's settings.
            afagyszuro = strproc.FindStringParam(hpparam, "IFPARAM:B4010-BEV:B4010-AFAGYUJT:" + datumtol.Year.ToString(), "");
            afagyszuroeloleg = strproc.FindStringParam(hpparam, "IFPARAM:B4010-BEV:B4020-AFAGYUJT:" + datumtol.Year.ToString(), "");
            // 2000000 is passed as the third argument of the lookup alongside the key.
            osszeghatar = strproc.FindIntegerParam(hpparam, "IFPARAM:B4010-BEV:B4010-ATVETELOSSZEGHATAR:" + datumtol.Year.ToString(), 2000000);

            string a = dbclient.Fokonyviszamok2like(afavpsz, "substring(fksz,1,3) in ('8NA')");

            string sqlstr = string.Empty;
            sqlstr += Environment.NewLine;
            // Each temp table is dropped before it is created, so running the batch again on the
            // same connection does not fail on existing tables; this syntax needs SQL Server 2016
            // or later.
            sqlstr += @"drop table if exists #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #kft (PartnerId int, kt int,tartozik numeric(14,2), kovetelni numeric(14,2));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop1 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop2";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop2 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),egyenleg decimal (24,3));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop3";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop3 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),afasuly int);";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop4 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),fragyszuros decimal (24,3),skt int,dt datetime);";
            sqlstr += Environment.NewLine;
            // One row per kontirsav entry in the period whose s25 or s27 starts with 8NA: the s25
            // side puts s65 in tartozik, the s27 side puts it in kovetelni.
            sqlstr += @"insert into #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid, 0, s65 as tartozik, 0 as kovetelni from kontirsav";
            sqlstr += Environment.NewLine;
            sqlstr += @"where s25 like '8NA%' and s05 between @datumtol and @datumig";
            sqlstr += Environment.NewLine;
            sqlstr += @"union all";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid, 0, 0 as tartozik, s65 as kovetelni from kontirsav";
            sqlstr += Environment.NewLine;
            sqlstr += @"where s27 like '8NA%' and s05 between @datumtol and @datumig;";
            sqlstr += Environment.NewLine;
            // #csop1 sums both sides per partner, and #csop2 adds egyenleg = tartozik - kovetelni;
            // a partner with 500 and 800 gets -300.
            sqlstr += @"insert into #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"SELECT partnerid,sum(tartozik),sum(kovetelni)";
            sqlstr += Environment.NewLine;
            sqlstr += @"FROM #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"group by partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop2";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid,tartozik,kovetelni,tartozik - kovetelni as egyenleg from #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"create index ix_csop2 on #csop2 (partnerid) include(tartozik,kovetelni,egyenleg)";
            sqlstr += Environment.NewLine;
            // Only partners with a negative egyenleg reach #csop3.
            sqlstr += @"insert into #csop3";
            sqlstr += Environment.NewLine;
            sqlstr += @"select a.partnerid,a.tartozik,a.kovetelni,case when b.partnerid is null then 1 else 0 end afasuly from #csop2 a";
            sqlstr += Environment.NewLine;
            sqlstr += @"left outer join #csop2 b on a.partnerid=b.partnerid and b.egyenleg>0";
            sqlstr += Environment.NewLine;
            sqlstr += @"where a.egyenleg<0";
            sqlstr += Environment.NewLine;
            // These partners are joined to all their kontirsav rows with konyvtip 3 or 7, with no
            // date filter, and then again with 4 or 7, so konyvtip 7 rows enter twice. skt keeps
            // konyvtip and dt keeps s05.
            sqlstr += @"insert into #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"select distinct a.partnerid,a.tartozik,a.kovetelni,0,b.konyvtip,b.s05 from #csop3 a inner join kontirsav b on a.partnerid=b.partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"where konyvtip in (3,7)";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"select distinct a.partnerid,a.tartozik,a.kovetelni,0,b.konyvtip,b.s05 from #csop3 a inner join kontirsav b on a.partnerid=b.partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"where konyvtip in (4,7)";
            sqlstr += Environment.NewLine;
            // #tombpid lists the distinct afagyujt and partnerid pairs whose code is in the
            // @afagyszuro comma list; string_split needs database compatibility level 130 or
            // higher.
            sqlstr += @"drop table if exists #tombpid";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #tombpid (afagyujt varchar(100),partnerid int);";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #tombpid (afagyujt ,partnerid) select distinct afagyujt ,partnerid from kontirsav where afagyujt in (select value from string_split(@afagyszuro, ',')) and partnerid is not null;";
            sqlstr += Environment.NewLine;
            // fragyszuros takes s70 from a matching in-period kontirsav row with positive s70.
            // When several rows match one #csop4 row, SQL Server applies only one of them.
            sqlstr += @"update a set fragyszuros=isnull(b.s70,0) from #csop4 a,kontirsav b,#tombpid c";
            sqlstr += Environment.NewLine;
            sqlstr += @"where a.partnerid=b.partnerid and b.afagyujt=c.afagyujt and b.partnerid=c.partnerid and ";
            sqlstr += Environment.NewLine;
            sqlstr += @"b.s05 between @datumtol and @datumig and b.s70>0";
            sqlstr += Environment.NewLine;

            // Grouping gives one row per partner, with adoszam looked up from partner and the
            // earliest dt returned as kezdodat.
            sqlstr += @"select PartnerId, (select p.adoszam from partner p where p.partnerid = #csop4.PartnerId) as adoszam, MAX(tartozik) as Tartozik, MAX(Kovetelni) as Kovetelni, MAX(fragyszuros) as FAGySzurKov, min(dt) as kezdodat from #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"group by PartnerId";
            sqlstr += Environment.NewLine;
            // min(skt)<>7 keeps partners with at least one konyvtip 3 or 4 row, and
            // max(fragyszuros) must stay below @osszeghatar.
            sqlstr += @"having min(skt)<>7 and max(fragyszuros)<@osszeghatar";
            sqlstr += Environment.NewLine;

            // SqlQuery maps result columns to bevallas65Mbeszerzes properties by name, so renaming
            // a column alias breaks the mapping; ToList runs the batch at once.
            alap65mlist = _wkdc.Database.SqlQuery<bevallas65Mbeszerzes>(sqlstr,
                                               new SqlParameter("datumtol", datumtol),
                                               new SqlParameter("datumig", datumig),
                                               new SqlParameter("afagyszuro", afagyszuro),
                                               new SqlParameter("afagyszuroeloleg", afagyszuroeloleg),
                                               new SqlParameter("osszeghatar", osszeghatar)).ToList();

            // Second batch, built the same way but without the dt column in #csop4, so its result
            // has no kezdodat and maps to bevallas65MbeszerzesK.
            sqlstr = string.Empty;
            sqlstr += @"drop table if exists #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #kft (PartnerId int, kt int,tartozik numeric(14,2), kovetelni numeric(14,2));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop1 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop2";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop2 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),egyenleg decimal (24,3));";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop3";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop3 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),afasuly int);";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #csop4 (PartnerId int,Tartozik decimal (24,3),Kovetelni decimal (24,3),fragyszuros decimal (24,3),skt int);";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid, 0, s65 as tartozik, 0 as kovetelni from kontirsav";
            sqlstr += Environment.NewLine;
            sqlstr += @"where s25 like '8NA%' and s05 between @datumtol and @datumig";
            sqlstr += Environment.NewLine;
            sqlstr += @"union all";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid, 0, 0 as tartozik, s65 as kovetelni from kontirsav";
            sqlstr += Environment.NewLine;
            sqlstr += @"where s27 like '8NA%' and s05 between @datumtol and @datumig;";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"SELECT partnerid,sum(tartozik),sum(kovetelni)";
            sqlstr += Environment.NewLine;
            sqlstr += @"FROM #kft";
            sqlstr += Environment.NewLine;
            sqlstr += @"group by partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop2";
            sqlstr += Environment.NewLine;
            sqlstr += @"select partnerid,tartozik,kovetelni,tartozik - kovetelni as egyenleg from #csop1";
            sqlstr += Environment.NewLine;
            sqlstr += @"create index ix_csop2 on #csop2 (partnerid) include(tartozik,kovetelni,egyenleg)";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop3";
            sqlstr += Environment.NewLine;
            sqlstr += @"select a.partnerid,a.tartozik,a.kovetelni,case when b.partnerid is null then 1 else 0 end afasuly from #csop2 a";
            sqlstr += Environment.NewLine;
            sqlstr += @"left outer join #csop2 b on a.partnerid=b.partnerid and b.egyenleg>0";
            sqlstr += Environment.NewLine;
            sqlstr += @"where a.egyenleg<0";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"select distinct a.partnerid,a.tartozik,a.kovetelni,0,b.konyvtip from #csop3 a inner join kontirsav b on a.partnerid=b.partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"where konyvtip in (3,7)";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"select distinct a.partnerid,a.tartozik,a.kovetelni,0,b.konyvtip from #csop3 a inner join kontirsav b on a.partnerid=b.partnerid";
            sqlstr += Environment.NewLine;
            sqlstr += @"where konyvtip in (4,7)";
            sqlstr += Environment.NewLine;
            sqlstr += @"drop table if exists #tombpid";
            sqlstr += Environment.NewLine;
            sqlstr += @"create table #tombpid (afagyujt varchar(100),partnerid int);";
            sqlstr += Environment.NewLine;
            sqlstr += @"insert into #tombpid (afagyujt ,partnerid) select distinct afagyujt ,partnerid from kontirsav where afagyujt in (select value from string_split(@afagyszuro, ',')) and partnerid is not null;";
            sqlstr += Environment.NewLine;
            sqlstr += @"update a set fragyszuros=isnull(b.s70,0) from #csop4 a,kontirsav b,#tombpid c";
            sqlstr += Environment.NewLine;
            sqlstr += @"where a.partnerid=b.partnerid and b.afagyujt=c.afagyujt and b.partnerid=c.partnerid and ";
            sqlstr += Environment.NewLine;
            sqlstr += @"b.s05 between @datumtol and @datumig and b.s70>0";
            sqlstr += Environment.NewLine;
            sqlstr += @"select PartnerId, (select p.adoszam from partner p where p.partnerid = #csop4.PartnerId) as adoszam, MAX(tartozik) as Tartozik, MAX(Kovetelni) as Kovetelni, MAX(fragyszuros) as FAGySzurKov from #csop4";
            sqlstr += Environment.NewLine;
            sqlstr += @"group by PartnerId";
            sqlstr += Environment.NewLine;
            sqlstr += @"having min(skt)<>7 and max(fragyszuros)<@osszeghatar";
            sqlstr += Environment.NewLine;

            alap65mlistk = _wkdc.Database.SqlQuery<bevallas65MbeszerzesK>(sqlstr,
                                               new SqlParameter("datumtol", datumtol),
                                               new SqlParameter("datumig", datumig),
                                               new SqlParameter("afagyszuro", afagyszuro),
                                               new SqlParameter("afagyszuroeloleg", afagyszuroeloleg),
                                               new SqlParameter("osszeghatar", osszeghatar)).ToList();

            // One entry per distinct adoszam from the main list, with the partnerid of the first
            // row that has it.
            var partnerlist = alap65mlist.Select(x => x.adoszam).Distinct().ToList();

            alap65mpartnerek.Clear();
            foreach (var item in partnerlist)
            {
                bevallas65Mbeszerzes c = alap65mlist.FirstOrDefault(x => x.adoszam == item);
                if (c!=null)
                {
                    alap65mpartnerek.Add(new alappartnerclass() { adoszam = item, partnerid = c.partnerid });
                }
            }

            // Tax numbers from the K list are added only when the main list did not already
            // provide them, so each adoszam appears once and main-list entries come first.
            var partnerlistk = alap65mlistk.Select(x => x.adoszam).Distinct().ToList();

            foreach (var item in partnerlistk)
            {
                bevallas65MbeszerzesK c = alap65mlistk.FirstOrDefault(x => x.adoszam == item);
                alappartnerclass d = alap65mpartnerek.FirstOrDefault(x => x.adoszam == item);
                if (c != null && d==null)
                {
                    alap65mpartnerek.Add(new alappartnerclass() { adoszam = item, partnerid = c.partnerid });
                }
            }
        }
        /// <summary>
        /// Sums the base and tax of the booking rows that share document number bszam for partner
        /// pid. It skips rows whose afagyujt is null or in afagyszuro, and keeps the earliest date
        /// as vtdat. afagyszuro must already be filled by alap65mlistfeltoltese.
        /// </summary>
        private bevallas65Mertekesites Eredetibizonylat (int pid, string bszam)
        {
            int rate = 100;
            string szur = string.Concat(afagyszuro, ",", afagyszuroeloleg);

            var gyujtokodok = afagyszuro.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            bevallas65Mertekesites ret = new bevallas65Mertekesites();

            // The rows are fetched from the database with konyvtip 3, 4 or 7 and filtered further
            // in memory.
            var vev = _wkdc.kontirsav.Where(c => c.partnerid == pid && c.s35 == bszam && (c.konyvtip == 3 || c.konyvtip == 4 || c.konyvtip == 7)).ToList();
            vev = vev.Where(x => x.afagyujt != null && gyujtokodok.IndexOf(x.afagyujt) == -1).ToList();
            ret.valap = 0;
            ret.vado = 0;
            // With no matching rows, the result keeps valap 0, vado 0 and vtdat DateTime.MaxValue,
            // and vbsz stays unset.
            ret.vtdat = DateTime.MaxValue;
            foreach (var item in vev)
            {
                ret.vbsz = item.s35;
                // A konyvtip 7 row passes through both blocks, so strproc.Vevovagyszallito_e is
                // checked against "8" and against "815".
                if (item.konyvtip == 3 || item.konyvtip == 7)
                {
                    if (strproc.Vevovagyszallito_e(item.s25, "8", aktidoszak.idoszak_azonosito))
                    {
                        // Same base rule as the EU fills: s65 if non-zero, else 100*s70/s55
                        // through strproc.mker, else 0. A null s65 fails the == 0 test and
                        // converts to 0.
                        ret.valap += (item.s65 == 0) ? (item.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)rate * item.s70 / item.s55), 0) : 0) : Convert.ToDecimal(item.s65);
                        ret.vado += item.s70 ?? 0;
                    }
                    if (strproc.Vevovagyszallito_e(item.s27, "8", aktidoszak.idoszak_azonosito))
                    {
                        ret.valap -= (item.s65 == 0) ? (item.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)rate * item.s70 / item.s55), 0) : 0) : Convert.ToDecimal(item.s65);
                        ret.vado -= item.s70??0;
                    }
                }
                // For konyvtip 4 and 7, the signs are the reverse of the block above: a match on
                // s25 subtracts and a match on s27 adds.
                if (item.konyvtip == 4 || item.konyvtip == 7)
                {
                    if (strproc.Vevovagyszallito_e(item.s25, "815", aktidoszak.idoszak_azonosito))
                    {
                        ret.valap -= (item.s65 == 0) ? (item.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)rate * item.s70 / item.s55), 0) : 0) : Convert.ToDecimal(item.s65);
                        ret.vado -= item.s70??0;
                    }
                    if (strproc.Vevovagyszallito_e(item.s27, "815", aktidoszak.idoszak_azonosito))
                    {
                        ret.valap += (item.s65 == 0) ? (item.s55 != 0 ? strproc.mker(Convert.ToDecimal((decimal)rate * item.s70 / item.s55), 0) : 0) : Convert.ToDecimal(item.s65);
                        ret.vado += item.s70 ?? 0;
                    }
                }
                // afadat is used when present and s05 otherwise, and the smallest of these becomes
                // vtdat.
                DateTime meret = Convert.ToDateTime(item.afadat == null ? item.s05 : item.afadat);
                if (meret < ret.vtdat) ret.vtdat = meret;
            }
            return ret;
        }
        /// <summary>
        /// Returns the earliest s05 among partner pid's rows whose s40 equals bszam and whose
        /// konyvtip is not 3, 4 or 7.
        /// </summary>
        private DateTime GetElsokiegy(int pid, string bszam)
        {
            var vev = _wkdc.kontirsav.Where(c => c.partnerid == pid && c.s40 == bszam).ToList();
            return Convert.ToDateTime(vev.Where(x => x.konyvtip != 3 && x.konyvtip != 4 && x.konyvtip != 7).Select(x => x.s05).Min());
        }
        public void alap65M01feltoltese(int pid)
        {
        }
        /// <summary>
        /// Selects the rows of alap65mlist that have the given adoszam; alap65mlistfeltoltese must
        /// have run, or the list is null.
        /// </summary>
        public void alap65M02feltoltese(alappartnerclass pid)
        {
            alap65M02 = alap65mlist.Where(x => x.adoszam == pid.adoszam).ToList();
        }
        public void alap65M01kfeltoltese(alappartnerclass pid)
        {
        }
        /// <summary>
        /// Same selection over alap65mlistk into alap65M02k.
        /// </summary>
        public void alap65M02kfeltoltese(alappartnerclass pid)
        {
            alap65M02k = alap65mlistk.Where(x => x.adoszam == pid.adoszam).ToList();
        }
        public void alap65M6dfeltoltese(int pid)
        {
        }
        /// <summary>
        /// Sets the partner header from the partner record and, when kell is true, scales the
        /// amounts of all four 65M lists in place.
        /// </summary>
        public void Partneradatkitolt(alappartnerclass pid, bool kell = true)
        {
            partner pa = new partner();
            if (dbclient.Egypartnerkiolvas(_wkdc, pid.partnerid, ref pa))
            {
                // nev2 is appended after a space only when it is non-empty.
                kpnev = pa.nev1+ (!String.IsNullOrEmpty(pa.nev2) ? " " + pa.nev2 : string.Empty);
                kpadosz = pid.adoszam;
                kpcsadosz = string.Empty;
            }
            else
            {
                // When the read fails, only kpnev changes; kpadosz and kpcsadosz keep their
                // earlier values.
                kpnev = "Ismeretlen vev.";
            }
            // Each amount is divided by 1000 before strproc.mker, in place, so calling again on
            // the same lists divides once more; call it once per fill.
            if (kell)
            {
                foreach (var item in alap65M01)
                {
                    item.vado = strproc.mker(item.vado/1000, 0);
                    item.valap = strproc.mker(item.valap / 1000, 0);
                }
                foreach (var item in alap65M02)
                {
                    item.sado = strproc.mker(item.sado / 1000, 0);
                    item.salap = strproc.mker(item.salap / 1000, 0);
                }
                foreach (var item in alap65M01k)
                {
                    item.kvado = strproc.mker(item.kvado / 1000, 0);
                    item.kvalap = strproc.mker(item.kvalap / 1000, 0);
                }
                foreach (var item in alap65M02k)
                {
                    item.ksado = strproc.mker(item.ksado / 1000, 0);
                    item.ksalap = strproc.mker(item.ksalap / 1000, 0);
                }
            }

        }
        /// <summary>
        /// A bevallhoz időszakos adókiszámítás alaphoz segédprocedúrák
        /// </summary>
        public void Next65M01adat ()
        {
            // Same stepping rules as Nextfaertekesitadat, over alap65M01 and akt65M01.
            if (alap65M01 == null || alap65M01.Count()==0) alap65M01end = true;
            else if (!alap65M01end)
            {
                if (akt65M01 == null)
                {
                    alap65M01end = false;
                    akt65M01 = alap65M01.First();
                }
                else
                {
                    int hova = alap65M01.IndexOf(akt65M01);
                    if (hova < alap65M01.Count() -1)
                    {
                        akt65M01 = alap65M01[hova + 1];
                        hova = alap65M01.IndexOf(akt65M01);
                        if (hova == alap65M01.Count() - 1) alap65M01end = true;
                    }
                    else
                    {
                        akt65M01 = null;
                        alap65M01end = true;
                    }
                }
            }
            else
            {
                akt65M01 = null;
            }
        }
        /// <summary>
        /// Same stepping rules as Nextfaertekesitadat, over alap65M02 and akt65M02.
        /// </summary>
        public void Next65M02adat()
        {
            if (alap65M02 == null || alap65M02.Count() == 0) alap65M02end = true;
            else if (!alap65M02end)
            {
                if (akt65M02 == null)
                {
                    alap65M02end = false;
                    akt65M02 = alap65M02.First();
                }
                else
                {
                    int hova = alap65M02.IndexOf(akt65M02);
                    if (hova < alap65M02.Count() - 1)
                    {
                        akt65M02 = alap65M02[hova + 1];
                        hova = alap65M02.IndexOf(akt65M02);
                        if (hova == alap65M02.Count() - 1) alap65M02end = true;
                    }
                    else
                    {
                        akt65M02 = null;
                        alap65M02end = true;
                    }
                }
            }
            else
            {
                akt65M02 = null;
            }
        }
        /// <summary>
        /// Same stepping rules as Nextfaertekesitadat, over alap65M01k and akt65M01K.
        /// </summary>
        public void Next65M01kadat()
        {
            if (alap65M01k == null || alap65M01k.Count() == 0) alap65M01kend = true;
            else if (!alap65M01kend)
            {
                if (akt65M01K == null)
                {
                    alap65M01kend = false;
                    akt65M01K = alap65M01k.First();
                }
                else
                {
                    int hova = alap65M01k.IndexOf(akt65M01K);
                    if (hova < alap65M01k.Count() - 1)
                    {
                        akt65M01K = alap65M01k[hova + 1];
                        hova = alap65M01k.IndexOf(akt65M01K);
                        if (hova == alap65M01k.Count() - 1) alap65M01kend = true;
                    }
                    else
                    {
                        akt65M01K = null;
                        alap65M01kend = true;
                    }
                }
            }
            else
            {
                akt65M01K = null;
            }
        }
        /// <summary>
        /// Same stepping rules as Nextfaertekesitadat, over alap65M02k and akt65M02K.
        /// </summary>
        public void Next65M02kadat()
        {
            if (alap65M02k == null || alap65M02k.Count() == 0) alap65M02kend = true;
            else if (!alap65M02kend)
            {
                if (akt65M02K == null)
                {
                    alap65M02kend = false;
                    akt65M02K = alap65M02k.First();
                }
                else
                {
                    int hova = alap65M02k.IndexOf(akt65M02K);
                    if (hova < alap65M02k.Count() - 1)
                    {
                        akt65M02K = alap65M02k[hova + 1];
                        hova = alap65M02k.IndexOf(akt65M02K);
                        if (hova == alap65M02k.Count() - 1) alap65M02kend = true;
                    }
                    else
                    {
                        akt65M02K = null;
                        alap65M02kend = true;
                    }
                }
            }
            else
            {
                akt65M02K = null;
            }
        }

        /// <summary>
        /// Starts one of the four 65M cursors: tip 1 is alap65M01, 2 is alap65M02, 3 is alap65M01k
        /// and 4 is alap65M02k; any other value does nothing.
        /// </summary>
        public void InitProc65M(short tip)
        {
            switch (tip)
            {
                case 1:
                    alap65M01init = true;
                    // End must be cleared first, because a Next call with end true only nulls the
                    // current item. The current item is not reset here, so call alap65Minit before
                    // refilling if the cursor should start at the first element.
                    alap65M01end = false;
                    Next65M01adat();
                    break;
                case 2:
                    alap65M02init = true;
                    alap65M02end = false;
                    Next65M02adat();
                    break;
                case 3:
                    alap65M01kinit = true;
                    alap65M01kend = false;
                    Next65M01kadat();
                    break;
                case 4:
                    alap65M02kinit = true;
                    alap65M02kend = false;
                    Next65M02kadat();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sums s70 (when afavagyalap) or s65 over the afagyujtossorok rows whose afagyujt is in
        /// the code list. Rows can be narrowed by rate, by the sales or purchase account parameter,
        /// and by a month window. The sign depends on ertekesites and on s20.
        /// </summary>
        public double AfaGyujtoSum(string gyujtokodokstring, string afakulcsokstring, bool ertekesites, bool afavagyalap,
                                        int evtol=0, int hotol = 0, int evig = 0, int hoig = 0)
        {
            int rate = 100;
            double retert = 0;
            List<string> gyujtokodok = gyujtokodokstring.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // afagyujtossorok must be assigned before this call.
            var adatok = afagyujtossorok.Where(x => gyujtokodok.IndexOf(x.afagyujt) > -1).ToList();
            if (!String.IsNullOrEmpty(afakulcsokstring))
            {
                // Each rate is parsed with decimal.TryParse using the current culture; a value
                // that fails to parse adds 0 to the list.
                string[] sktomb = afakulcsokstring.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<decimal> sktomball = new List<decimal>();
                foreach (var item in sktomb)
                {
                    if (!String.IsNullOrEmpty(item))
                    {
                        decimal iitem = 0;
                        decimal.TryParse(item, out iitem);
                        sktomball.Add(iitem);
                    }
                }
                // A row with null s55 is compared as 0.
                adatok = adatok.Where(x => sktomball.IndexOf(x.s55.GetValueOrDefault()) >= 0).ToList();
            }
            string szur = string.Empty;
            // ertekesites picks kt_bev_afa_fkszamok and otherwise kt_kiad_afa_fkszamok, and s30
            // must match that list through strproc.SzamMeglel.
            if (ertekesites) szur = strproc.FindStringParam(hpparam, "kt_bev_afa_fkszamok", "");
            else szur = strproc.FindStringParam(hpparam, "kt_kiad_afa_fkszamok", "");
            adatok = adatok.Where(x => strproc.SzamMeglel(szur, x.s30)).ToList();
            // The date window applies only when all four bounds are non-zero; otherwise every date
            // passes.
            if (evtol!=0 && evig != 0 && hotol != 0 && hoig != 0)
            {
                // Month 13 is treated as 12, so hotol 1 and hoig 13 cover the first day of month 1
                // in evtol through the last day of month 12 in evig.
                int hotols = (hotol == 0) ? 1 : (hotol == 13) ? 12 : hotol;
                DateTime d0 = new DateTime(evtol, hotols, 1);
                int hoigs = (hoig == 0) ? 1 : (hoig == 13) ? 12 : hoig;
                DateTime d1 = new DateTime(evig, hoigs, 1);
                // One month forward and one day back gives the last day of month hoig.
                d1 = d1.AddMonths(1).AddDays(-1);
                adatok = adatok.Where(x => x.s05 >= d0 && x.s05 <= d1).ToList();
            }

            double eredeti = 0;
            double elolegos = 0;
            foreach (var item in adatok)
            {
                // Rows with s20 "T" go into elolegos and all others into eredeti; a null amount
                // converts to 0.
                if (item.s20 == "T")
                {
                    elolegos += System.Convert.ToDouble(afavagyalap?item.s70:item.s65);
                }
                else
                {
                    eredeti += System.Convert.ToDouble(afavagyalap ? item.s70 : item.s65);
                }
                // When summing bases and s65 is 0, the base is derived as 100*s70/s55 and added
                // straight to retert, with the same sign the final combination gives that kind of
                // row.
                if (!afavagyalap && item.s65 == 0 && item.s55 != 0)  
                {
                    if (item.s20 == "T")
                    {
                        retert += strproc.mker(Convert.ToDouble((ertekesites ? -1 : 1) * (decimal)rate * item.s70 / item.s55), 0);
                    }
                    else
                    {
                        retert += strproc.mker(Convert.ToDouble((ertekesites ? 1 : -1) * (decimal)rate * item.s70 / item.s55), 0);
                    }
                }
            }
            // Sales give eredeti - elolegos and purchases elolegos - eredeti. A sales non-T row
            // with s65 0, s70 270 and s55 27 gives 0 from this line plus 1000 derived above.
            retert += ertekesites ? eredeti - elolegos : elolegos - eredeti;
            return retert;
        }

        /// <summary>
        /// Sums fokonyvitorzsertekek rows whose fksz starts with any listed prefix within the month
        /// range. tip chooses the total: "T" for tart, "K" for kov and "E" for the balance; any
        /// other tip returns 0.
        /// </summary>
        public double KontirSumF(string szamlaszam, int evtol, int hotol, int evig, int hoig, string tip)
        {
            int evtol1 = evtol;
            int hotol1 = hotol;
            int evig1 = evig;
            int hoig1 = hoig;
            double retert = 0;
            string[] szamok = szamlaszam.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in szamok)
            {
                // Prefixes of one character are skipped. Each prefix is summed separately, so a
                // row that matches both "38" and "381" is counted twice.
                if (!string.IsNullOrEmpty(item) && item.Length > 1)
                {
                    // evhonap is compared as year*100+month, so evtol with hotol 3 gives a lower
                    // bound of evtol*100+3. Grouping on a constant gives one group, or none when
                    // no row matches.
                    var szamlaitem = fokonyvitorzsertekek.
                        Where(c => c.evhonap >= evtol1 * 100 + hotol1 && c.evhonap <= evig1 * 100 + hoig1 && c.fksz.StartsWith(item)).
                        GroupBy(c => 1, c => new { c = c }).
                        Select(g => new { tart = g.Sum(x => x.c.tart), kov = g.Sum(x => x.c.kov), 
                            egy = g.Sum(x => (x.c.egyenleg == 1) ? x.c.tart - x.c.kov : x.c.kov - x.c.tart) }).ToList();
                    decimal ss = 0;
                    decimal sst = 0;
                    decimal sse = 0;
                    foreach (var itemok in szamlaitem)
                    {
                        ss += itemok.tart;
                        sst += itemok.kov;
                        sse += itemok.egy;
                    }

                    switch (tip)
                    {
                        case "T":
                            retert += System.Convert.ToDouble(ss);
                            break;
                        case "K":
                            retert += System.Convert.ToDouble(sst);
                            break;
                        case "E":
                            retert += System.Convert.ToDouble(sse);
                            break;
                        default:
                            break;
                    }
                }
            }
            return retert;
        }
        /// <summary>
        /// Sets every cursor to its empty state, then loads cegparam and apeh_apv_ossz through a
        /// new kontirdataprovider on wkdc. _aktidoszak must be non-null, because its hpparam is
        /// read at once.
        /// </summary>
        public ValtozoKiertekelesehezseged(kontirdataEntities wkdc, idoszakwidthparams _aktidoszak)
        {
            aktidoszak = null;
            aktfaertekesitadat = null;
            faertekesitadatok = null;
            faertekesitend = true;
            faertekesitinit = false;
            aktfabeszerzesadat = null;
            fabeszerzesadatok = null;
            fabeszerzesend = true;
            fabeszerzesinit = false;
            aktvpopadat = null;
            vpopadatok = null;
            vpopend = true;
            vpopinit = false;
            akteuexportadat = null;
            // The EU and 65M lists are created empty here because their fill and init methods call
            // Clear on them; the vpop and bevallas65A07 and bevallas65A08 lists stay null until
            // their fill methods run.
            euexportadatok = new List<EUExp>();
            euexportend = true;
            euexportinitt = false;
            euexportinitsz = false;
            akteuimportadat = null;
            euimportadatok = new List<EUImp>();
            euimportend = true;
            euimportinitt = false;
            euimportinitsz = false;

            alap65mlist = null;
            alap65mlistk = null;
            alap65mpartnerek = new List<alappartnerclass>();

            alap65M01 = new List<bevallas65Mertekesites>();
            alap65M01end = true;
            akt65M01 = null;
            alap65M01init = false;
            alap65M02 = new List<bevallas65Mbeszerzes>();
            alap65M02end = true;
            akt65M02 = null;
            alap65M02init = false;

            alap65M01k = new List<bevallas65MertekesitesK>();
            alap65M01kend = true;
            akt65M01K = null;
            alap65M01kinit = false;
            alap65M02k = new List<bevallas65MbeszerzesK>();
            alap65M02kend = true;
            akt65M02K = null;
            alap65M02kinit = false;
            alap65M01d = new List<bevallas65Mertekesites>();

            afagyszuro = string.Empty;
            afagyszuroeloleg = string.Empty;
            osszeghatar = 0;

            eha_kiertekelohoz = 0;
            apeh_apv_ossz = null;
            afagyujtossorok = null;

            fokonyvitorzsertekek = null;

            dbclient = new kontirdataprovider();
            _wkdc = null;

            _wkdc = wkdc;
            cegparam = dbclient.GetCegadatok(_wkdc);
            apeh_apv_ossz = dbclient.GetAllApeh_apv(_wkdc);
            SumErr = string.Empty;
            aktidoszak = _aktidoszak;
            // hpparam is taken from the period object and not from cegparam, so parameter lookups
            // follow the period passed in.
            hpparam = aktidoszak.hpparam;
        }
    }
}
