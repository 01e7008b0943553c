/*
 * Data-access members of the partial provider class for asset records (eszkoz) and breakdown types
 * (felbonttipkhp), all going through Entity Framework contexts. The list methods each build a new
 * context from ConnString and return ordered, fully loaded lists. Three of them keep only rows
 * with eszkallapot 1, and one also drops assets referenced by certain kontirsav rows.
 * FelbonttipLetezikXml finds or inserts a breakdown type and writes its id back into the display
 * object. EgyEszkozAdatKiolvas copies one stored asset's columns into a caller-supplied object,
 * using either the given context or the shared wkdc.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Resolves a breakdown-type id for one of three kinds chosen by tipus: 0 uses the m
        /// fields, 1 the kh fields, and any other value the kv fields. The id is written back only
        /// for 0, 1 and 2. The method returns true in every path; failures surface as exceptions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool FelbonttipLetezikXml(kontirdataEntities wkdcx, short tipus, felbontasdisplay adat)
        {
            bool ret = true;
            bool letezik = false;
            // Matches on both type and name. If several rows match, the loop leaves the id of the
            // last one enumerated in adat.
            var ftip = from t in wkdcx.felbonttipkhp
                       where t.fbonttip == tipus &&
                       t.fbontnev == (tipus == 0 ? adat.mname : (tipus == 1 ? adat.khname : adat.kvname))
                       select t;
            foreach (var t in ftip)
            {
                switch (tipus)
                {
                    case 0:
                        adat.m01 = t.felbonttipid;
                        break;
                    case 1:
                        adat.kh_kod = t.felbonttipid;
                        break;
                    case 2:
                        adat.kv_kod = t.felbonttipid;
                        break;
                }
                letezik = true;
            }
            // With no match, a new active row (felbaktiv 1) is inserted. An empty description or
            // name is stored as null rather than as an empty string.
            if (!letezik)
            {
                // adjuk hozzá
                felbonttipkhp ftk = new felbonttipkhp();
                ftk.fbontleiras = tipus == 0 ? adat.mleiras : (tipus == 1 ? adat.khleiras : adat.kvleiras);
                if (string.IsNullOrEmpty(ftk.fbontleiras)) ftk.fbontleiras = null;
                ftk.fbontnev = tipus == 0 ? adat.mname : (tipus == 1 ? adat.khname : adat.kvname);
                if (string.IsNullOrEmpty(ftk.fbontnev)) ftk.fbontnev = null;
                ftk.fbonttip = tipus;
                ftk.felbaktiv = 1;
                wkdcx.felbonttipkhp.Add(ftk);
                // The id is read only after SaveChanges, so a key generated by the store on insert
                // is already present on ftk.
                wkdcx.SaveChanges();
                switch (tipus)
                {
                    case 0:
                        adat.m01 = ftk.felbonttipid;
                        break;
                    case 1:
                        adat.kh_kod = ftk.felbonttipid;
                        break;
                    case 2:
                        adat.kv_kod = ftk.felbonttipid;
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns every asset, whatever its state, as full entities ordered by eszkkod.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<eszkoz> GetAllEszkoz()
        {
            kontirdataEntities wkdcx = new kontirdataEntities(ConnString);
            var eszklist = from eszk in wkdcx.eszkoz
                           orderby eszk.eszkkod 
                           select eszk;
            return eszklist.ToList();
        }

        /// <summary>
        /// Returns active assets (eszkallapot 1) as code/name pairs, leaving out the one whose code
        /// equals nemkell. For example, nemkell "A1" omits asset A1. A null nemkell becomes an
        /// empty string, so only an asset with an empty code would then be left out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<eszkozmin> GetAllEszkozmin(string nemkell)
        {
            kontirdataEntities wkdcx = new kontirdataEntities(ConnString);
            var eszklist = from eszk in wkdcx.eszkoz
                           where eszk.eszkallapot == 1 && eszk.eszkkod != (nemkell == null ? string.Empty : nemkell)
                           orderby eszk.eszkkod
                           select new eszkozmin
                           {
                                eszkkod = eszk.eszkkod ,
                                eszknev = eszk.eszknev
                           };
            return eszklist.ToList();
        }

        /// <summary>
        /// Unlike the string overload, this one excludes no code but also requires eszkecsmod to be
        /// at most 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<eszkozmin> GetAllEszkozmin()
        {
            kontirdataEntities wkdcx = new kontirdataEntities(ConnString);
            var eszklist = from eszk in wkdcx.eszkoz
                           where eszk.eszkallapot == 1 && eszk.eszkecsmod <= 1
                           orderby eszk.eszkkod
                           select new eszkozmin
                           {
                               eszkkod = eszk.eszkkod,
                               eszknev = eszk.eszknev
                           };
            return eszklist.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<eszkozmin> GetAllEszkozminKivezetheto()
        {
            kontirdataEntities wkdcx = new kontirdataEntities(ConnString);
            // Like the parameterless overload, but it also drops any asset whose code appears in
            // kontirsav.s90 with programkod between 602 and 610 inclusive; the Any check runs in
            // the database. For example, a row with programkod 605 hides the asset, while one with
            // 611 does not.
            var eszklist = from eszk in wkdcx.eszkoz
                           where !wkdcx.kontirsav.Any( k => k.s90 == eszk.eszkkod && k.programkod >= 602 && k.programkod <=610) && eszk.eszkallapot == 1 && eszk.eszkecsmod <= 1
                           orderby eszk.eszkkod
                           select new eszkozmin
                           {
                               eszkkod = eszk.eszkkod,
                               eszknev = eszk.eszknev
                           };
            return eszklist.ToList();
        }

        /// <summary>
        /// Fills adat in place, using the asset code already set in adat.eszkkod as the key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgyEszkozAdatKiolvas(kontirdataEntities _wkdc, eszkoz adat)
        {
            // A null _wkdc falls back to the shared wkdc context.
            kontirdataEntities wkdcx = _wkdc ?? wkdc;
            string sid = adat.eszkkod;
            try
            {
                var eszk = from eszkk in wkdcx.eszkoz
                           where eszkk.eszkkod == sid
                           select eszkk;
                // The code is cleared before the loop, so after the call an empty adat.eszkkod
                // tells the caller that no asset matched. The method still returns true in that
                // case.
                adat.eszkkod = string.Empty;
                foreach (var eszkk in eszk)
                {
                    adat.eszkkod = eszkk.eszkkod;
                    adat.eszkleltariszam = eszkk.eszkleltariszam;
                    adat.eszknev = eszkk.eszknev;
                    adat.eszkecsmod = eszkk.eszkecsmod;
                    adat.eszkecsszt = eszkk.eszkecsszt;
                    adat.eszkecsat = eszkk.eszkecsat;
                    adat.eszkmaradvany = eszkk.eszkmaradvany;
                    adat.eszkmaxbrutto = eszkk.eszkmaxbrutto;
                    adat.eszkszulo = eszkk.eszkszulo;
                    adat.eszkbeszerzes = eszkk.eszkbeszerzes;
                    adat.eszkuzembe = eszkk.eszkuzembe;
                    adat.eszkecskezd = eszkk.eszkecskezd;
                    adat.eszkidokerlkedv = eszkk.eszkidokerlkedv;
                    adat.eszkokmany = eszkk.eszkokmany;
                    adat.eszkvamtarifa = eszkk.eszkvamtarifa;
                    adat.eszkbeszmod = eszkk.eszkbeszmod;
                    adat.eszkbeszrelacio = eszkk.eszkbeszrelacio;
                    adat.eszkszallpartner = eszkk.eszkszallpartner;
                    adat.eszkbizszam = eszkk.eszkbizszam;
                    adat.eszkfizmod = eszkk.eszkfizmod;
                    adat.eszkgyariszam = eszkk.eszkgyariszam;
                    adat.eszknyitobrutto = eszkk.eszknyitobrutto;
                    adat.eszknyitoecsszt = eszkk.eszknyitoecsszt;
                    adat.eszknyitoecsat = eszkk.eszknyitoecsat;
                    adat.eszkfoksz =eszkk.eszkfoksz;
                    adat.eszkecs = eszkk.eszkecs;
                    adat.eszkecsfkolt = eszkk.eszkecsfkolt;
                    adat.eszktecsf = eszkk.eszktecsf;
                    adat.eszktecsfkolt = eszkk.eszktecsfkolt;
                    adat.eszkfejltartakek = eszkk.eszkfejltartakek;
                    adat.eszkmszam = eszkk.eszkmszam;
                    adat.eszkkh = eszkk.eszkkh;
                    adat.eszkkv = eszkk.eszkkv;
                    adat.eszkallapot = eszkk.eszkallapot;
                }
                return true;
            }
            catch
            {
                // Any exception during the query or the copy yields false. In that case adat may
                // already be partly overwritten.
                return false;
            }
        }

    }
}
