/*
 * Handles the asset (eszkoz) records: a deletability check, adding, updating or deleting one asset
 * row, and a bulk import from XML. EszkozTorolheto asks the database with raw SQL whether the
 * asset code appears in the s90 column of kontirsav or kontirsavr. Both EszkozMuv overloads first
 * turn empty text and DateTime.MinValue into null, then act by a mode code: 0 adds, 1 updates, 2
 * deletes. The two-argument overload works on the shared wkdc context and saves at once, while the
 * three-argument one only stages changes in a context the caller passes in. The importer uses the
 * second overload inside one transaction and commits only if every row succeeded.
 */
using navonline;
using SqlDataReader = System.Data.SqlClient.SqlDataReader;
using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using DataTable = System.Data.DataTable;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// Returns true when the asset may be deleted, meaning no matching asset row is both not in
        /// state '1' and referenced from kontirsav or kontirsavr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EszkozTorolheto(eszkoz adat)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT COUNT(*) as darab ");
            sb.Append("  from eszkoz  ");
            sb.Append(" WHERE eszkoz.eszkkod = @EszkKod  ");
            // Rows in state '1' are never counted, so such an asset is reported deletable even
            // when posting rows reference it.
            sb.Append("   and eszkoz.eszkallapot != '1'  ");
            sb.Append("   and(  ");
            sb.Append("      (select count(*) from kontirsav where kontirsav.s90 = eszkoz.eszkkod and eszkoz.eszkallapot != '1') > 0  ");
            sb.Append("     or   ");
            sb.Append("      (select count(*) from kontirsavr where kontirsavr.s90 = eszkoz.eszkkod and eszkoz.eszkallapot != '1') > 0  ");
            sb.Append("      )  ");

            using (kontirdataEntities dc = new kontirdataEntities(this.ConnString))
            {
                // An aggregate COUNT without GROUP BY always yields exactly one row, so
                // FirstOrDefault gets a value. For example, code 'A1' in state '0' with two
                // kontirsav rows gives darab 1 and returns false. The same code in state '1', or a
                // code that does not exist, gives 0 and returns true.
                return dc.Database.SqlQuery<mennyi>(sb.ToString(), new SqlParameter("EszkKod", adat.eszkkod)).FirstOrDefault().darab == 0;
            }

        }



        /// <summary>
        /// Applies mode newormodi to adat on the shared context and saves at once. It returns false
        /// when a delete is blocked or when any exception occurs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EszkozMuv(eszkoz adat, short newormodi)
        {
            // wkdc is shared, so the SaveChanges below also writes any changes that other calls
            // left pending in it.
            kontirdataEntities dc = wkdc;
            try
            {
                bool rv = true;

                // Empty strings are stored as NULL rather than as '' in these text columns.
                adat.eszkbeszmod = string.IsNullOrEmpty(adat.eszkbeszmod) ? null : adat.eszkbeszmod;
                adat.eszkbeszrelacio = string.IsNullOrEmpty(adat.eszkbeszrelacio) ? null : adat.eszkbeszrelacio;
                adat.eszkbizszam = string.IsNullOrEmpty(adat.eszkbizszam) ? null : adat.eszkbizszam;
                adat.eszkecs = string.IsNullOrEmpty(adat.eszkecs) ? null : adat.eszkecs;
                adat.eszkecsfkolt = string.IsNullOrEmpty(adat.eszkecsfkolt) ? null : adat.eszkecsfkolt;
                adat.eszkfoksz = string.IsNullOrEmpty(adat.eszkfoksz) ? null : adat.eszkfoksz;
                adat.eszkgyariszam = string.IsNullOrEmpty(adat.eszkgyariszam) ? null : adat.eszkgyariszam;
                adat.eszkleltariszam = string.IsNullOrEmpty(adat.eszkleltariszam) ? null : adat.eszkleltariszam;
                adat.eszknev = string.IsNullOrEmpty(adat.eszknev) ? null : adat.eszknev;
                adat.eszkokmany = string.IsNullOrEmpty(adat.eszkokmany) ? null : adat.eszkokmany;
                adat.eszkszulo = string.IsNullOrEmpty(adat.eszkszulo) ? null : adat.eszkszulo;
                adat.eszktecsf = string.IsNullOrEmpty(adat.eszktecsf) ? null : adat.eszktecsf;
                adat.eszktecsfkolt = string.IsNullOrEmpty(adat.eszktecsfkolt) ? null : adat.eszktecsfkolt;
                adat.eszkvamtarifa = string.IsNullOrEmpty(adat.eszkvamtarifa) ? null : adat.eszkvamtarifa;

                // DateTime.MinValue is treated as "no date" and stored as NULL.
                adat.eszkidokerlkedv = adat.eszkidokerlkedv == null || adat.eszkidokerlkedv == DateTime.MinValue ? null : adat.eszkidokerlkedv;

                // Mode 0 adds the caller's own object, so adat becomes tracked by the shared
                // context.
                if (newormodi == 0)
                {
                    dc.eszkoz.Add(adat);
                }

                // Mode 1 copies the listed fields onto every tracked row with the same key.
                // eszkkod itself is not copied. If no row matches, nothing changes and the result
                // is still true.
                if (newormodi == 1)
                {
                    var q = from c in dc.eszkoz where c.eszkkod == adat.eszkkod select c;
                    foreach (var elem in q)
                    {
                        elem.eszkleltariszam = adat.eszkleltariszam;
                        elem.eszknev = adat.eszknev;
                        elem.eszkecsmod = adat.eszkecsmod;
                        elem.eszkecsszt = adat.eszkecsszt;
                        elem.eszkecsat = adat.eszkecsat;
                        elem.eszkmaradvany = adat.eszkmaradvany;
                        elem.eszkmaxbrutto = adat.eszkmaxbrutto;
                        elem.eszkszulo = adat.eszkszulo;
                        elem.eszkbeszerzes = adat.eszkbeszerzes;
                        elem.eszkuzembe = adat.eszkuzembe;
                        elem.eszkecskezd = adat.eszkecskezd;
                        elem.eszkidokerlkedv = adat.eszkidokerlkedv;
                        elem.eszkokmany = adat.eszkokmany;
                        elem.eszkvamtarifa = adat.eszkvamtarifa;
                        elem.eszkbeszmod = adat.eszkbeszmod;
                        elem.eszkbeszrelacio = adat.eszkbeszrelacio;
                        elem.eszkszallpartner = adat.eszkszallpartner;
                        elem.eszkbizszam = adat.eszkbizszam;
                        elem.eszkfizmod = adat.eszkfizmod;
                        elem.eszkgyariszam = adat.eszkgyariszam;
                        elem.eszknyitobrutto = adat.eszknyitobrutto;
                        elem.eszknyitoecsszt = adat.eszknyitoecsszt;
                        elem.eszknyitoecsat = adat.eszknyitoecsat;
                        elem.eszkfoksz = adat.eszkfoksz;
                        elem.eszkecs = adat.eszkecs;
                        elem.eszkecsfkolt = adat.eszkecsfkolt;
                        elem.eszktecsf = adat.eszktecsf;
                        elem.eszktecsfkolt = adat.eszktecsfkolt;
                        elem.eszkfejltartakek = adat.eszkfejltartakek;
                        elem.eszkmszam = adat.eszkmszam;
                        elem.eszkkh = adat.eszkkh;
                        elem.eszkkv = adat.eszkkv;
                        elem.eszkallapot = adat.eszkallapot;
                    }
                }

                // The loop only sets a flag, so any kontirsav row with this code blocks the delete
                // and makes the result false. Only kontirsav is checked here, whereas
                // EszkozTorolheto also checks kontirsavr and ignores state '1'.
                if (newormodi == 2)
                {
                    bool l = false;
                    var q = from c in dc.kontirsav where c.s90 == adat.eszkkod select c;
                    foreach (var elem in q)
                    {
                        l = true;
                    }
                    if (!l)
                    {
                        var r = from c in dc.eszkoz where c.eszkkod == adat.eszkkod select c;
                        foreach (var elem in r)
                        {
                            dc.eszkoz.Remove(elem);
                        }
                    }
                    else
                        rv = false;
                }

                // This runs for every mode. Codes other than 0, 1 and 2 change nothing and return
                // true.
                dc.SaveChanges();

                return rv;

            }
            catch
            {
                // Every exception, including one from SaveChanges, is swallowed and reported only
                // as false.
                return false;
            }
        }

        /// <summary>
        /// Same normalisation and mode handling as the overload above, but on the context wkdcx
        /// that the caller supplies. Nothing is saved here, so true only means the change was
        /// staged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EszkozMuv(eszkoz adat, short newormodi, kontirdataEntities wkdcx)
        {
            try
            {
                bool rv = true;

                adat.eszkbeszmod = string.IsNullOrEmpty(adat.eszkbeszmod) ? null : adat.eszkbeszmod;
                adat.eszkbeszrelacio = string.IsNullOrEmpty(adat.eszkbeszrelacio) ? null : adat.eszkbeszrelacio;
                adat.eszkbizszam = string.IsNullOrEmpty(adat.eszkbizszam) ? null : adat.eszkbizszam;
                adat.eszkecs = string.IsNullOrEmpty(adat.eszkecs) ? null : adat.eszkecs;
                adat.eszkecsfkolt = string.IsNullOrEmpty(adat.eszkecsfkolt) ? null : adat.eszkecsfkolt;
                adat.eszkfoksz = string.IsNullOrEmpty(adat.eszkfoksz) ? null : adat.eszkfoksz;
                adat.eszkgyariszam = string.IsNullOrEmpty(adat.eszkgyariszam) ? null : adat.eszkgyariszam;
                adat.eszkleltariszam = string.IsNullOrEmpty(adat.eszkleltariszam) ? null : adat.eszkleltariszam;
                adat.eszknev = string.IsNullOrEmpty(adat.eszknev) ? null : adat.eszknev;
                adat.eszkokmany = string.IsNullOrEmpty(adat.eszkokmany) ? null : adat.eszkokmany;
                adat.eszkszulo = string.IsNullOrEmpty(adat.eszkszulo) ? null : adat.eszkszulo;
                adat.eszktecsf = string.IsNullOrEmpty(adat.eszktecsf) ? null : adat.eszktecsf;
                adat.eszktecsfkolt = string.IsNullOrEmpty(adat.eszktecsfkolt) ? null : adat.eszktecsfkolt;
                adat.eszkvamtarifa = string.IsNullOrEmpty(adat.eszkvamtarifa) ? null : adat.eszkvamtarifa;

                adat.eszkidokerlkedv = adat.eszkidokerlkedv == null || adat.eszkidokerlkedv == DateTime.MinValue ? null : adat.eszkidokerlkedv;

                if (newormodi == 0)
                {
                    wkdcx.eszkoz.Add(adat);
                }

                if (newormodi == 1)
                {
                    var q = from c in wkdcx.eszkoz where c.eszkkod == adat.eszkkod select c;
                    foreach (var elem in q)
                    {
                        elem.eszkleltariszam = adat.eszkleltariszam;
                        elem.eszknev = adat.eszknev;
                        elem.eszkecsmod = adat.eszkecsmod;
                        elem.eszkecsszt = adat.eszkecsszt;
                        elem.eszkecsat = adat.eszkecsat;
                        elem.eszkmaradvany = adat.eszkmaradvany;
                        elem.eszkmaxbrutto = adat.eszkmaxbrutto;
                        elem.eszkszulo = adat.eszkszulo;
                        elem.eszkbeszerzes = adat.eszkbeszerzes;
                        elem.eszkuzembe = adat.eszkuzembe;
                        elem.eszkecskezd = adat.eszkecskezd;
                        elem.eszkidokerlkedv = adat.eszkidokerlkedv;
                        elem.eszkokmany = adat.eszkokmany;
                        elem.eszkvamtarifa = adat.eszkvamtarifa;
                        elem.eszkbeszmod = adat.eszkbeszmod;
                        elem.eszkbeszrelacio = adat.eszkbeszrelacio;
                        elem.eszkszallpartner = adat.eszkszallpartner;
                        elem.eszkbizszam = adat.eszkbizszam;
                        elem.eszkfizmod = adat.eszkfizmod;
                        elem.eszkgyariszam = adat.eszkgyariszam;
                        elem.eszknyitobrutto = adat.eszknyitobrutto;
                        elem.eszknyitoecsszt = adat.eszknyitoecsszt;
                        elem.eszknyitoecsat = adat.eszknyitoecsat;
                        elem.eszkfoksz = adat.eszkfoksz;
                        elem.eszkecs = adat.eszkecs;
                        elem.eszkecsfkolt = adat.eszkecsfkolt;
                        elem.eszktecsf = adat.eszktecsf;
                        elem.eszktecsfkolt = adat.eszktecsfkolt;
                        elem.eszkfejltartakek = adat.eszkfejltartakek;
                        elem.eszkmszam = adat.eszkmszam;
                        elem.eszkkh = adat.eszkkh;
                        elem.eszkkv = adat.eszkkv;
                        elem.eszkallapot = adat.eszkallapot;
                    }
                }

                if (newormodi == 2)
                {
                    bool l = false;
                    var q = from c in wkdcx.kontirsav where c.s90 == adat.eszkkod select c;
                    foreach (var elem in q)
                    {
                        l = true;
                    }
                    if (!l)
                    {
                        var r = from c in wkdcx.eszkoz where c.eszkkod == adat.eszkkod select c;
                        foreach (var elem in r)
                        {
                            wkdcx.eszkoz.Remove(elem);
                        }
                    }
                    else
                        rv = false;
                }

                // No SaveChanges runs here, so the caller must save and commit for the change to
                // reach the database.
                return rv;
            }
            catch
            {
                return false;
            }
        }




        /// <summary>
        /// Imports assets from an XML file into one transaction, adding new codes and updating
        /// existing ones. It returns true only if every row was staged and the save and commit
        /// succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EszkozImportfromexmlnet(string file)
        {
            kontirdataEntities dc = new kontirdataEntities(this.ConnString);
            DbContextTransaction tranz = null;
            try
            {
                bool rv = true;
                // The connection is opened by hand so that all lookups and the transaction share
                // it. The finally block closes it again.
                dc.Database.Connection.Open();
                tranz = dc.Database.BeginTransaction();
                // The extension check ignores case. Any other extension skips parsing, so an empty
                // transaction is committed and the method returns true.
                string ext = System.IO.Path.GetExtension(file).ToLower();
                if (ext == ".xml")
                {
                    var xml = XElement.Load(file);
                    // Takes the root's eszkoz children whose text is not blank. Where never
                    // returns null, so the following check always passes.
                    var xmlesc = xml.Elements("eszkoz").Where(x => string.IsNullOrWhiteSpace(x.Value) == false);
                    if (xmlesc != null)
                    {
                        // Each sor element is one asset. Its fld children give the property name
                        // in the name attribute and the value as their text.
                        var xmls = from c in xmlesc.Elements("sor") select c;
                        foreach (var xsor in xmls)
                        {
                            eszkoz nyt = new eszkoz();
                            var xmlf = from c in xsor.Elements("fld") select c;
                            foreach (var ifld in xmlf)
                            {
                                // A fld without a name attribute throws, which rolls back the
                                // whole import.
                                var fname = ifld.Attribute("name").Value;
                                var fvalue = ifld.Value;
                                if (fname != "partnerkod")
                                {
                                    strproc.SetProperty(nyt, fname, fvalue);
                                }
                                else
                                {
                                    // partnerkod carries a partner name, which is matched against
                                    // nev1 ignoring case. The first match's partnerid is stored as
                                    // text, and an empty value gives 0.
                                    var fi = string.IsNullOrEmpty(fvalue) ? 0 : dc.partner.Where(p => p.nev1.ToLower() == fvalue.ToLower()).Select(x => x.partnerid).FirstOrDefault(); ;
                                    strproc.SetProperty(nyt, fname, fi.ToString());
                                };

                            }

                            // Rows without an asset code are skipped without affecting the result.
                            if (string.IsNullOrWhiteSpace(nyt.eszkkod) == false)
                            {
                                // This looks up the code in the database. If there is no match,
                                // the row is added with mode 0; otherwise it updates with mode 1.
                                // For example, an existing code 'K12' leads to mode 1.
                                var ka1 = from c in dc.eszkoz where c.eszkkod == nyt.eszkkod select c.eszkkod;
                                var ka2 = ka1.FirstOrDefault();
                                // &= still evaluates the call on each row, so later rows are
                                // staged after a failure, but a single false prevents the commit.
                                rv &= this.EszkozMuv(nyt, (short)(string.IsNullOrEmpty(ka2) ? 0 : 1), dc);
                            }
                        }
                    }
                }
                // When rv is false, neither SaveChanges nor Commit runs, so none of the staged
                // rows are written.
                if (rv == true)
                {
                    dc.SaveChanges();
                    tranz.Commit();
                }

                return rv;
            }
            catch
            {
                // tranz is still null if the failure came before BeginTransaction, for example
                // when opening the connection fails.
                if (tranz != null)
                    tranz.Rollback();
                return false;
            }
            finally
            {
                // Runs on every path, including success, false and exception, so the explicitly
                // opened connection is not left open.
                if (dc.Database.Connection.State == System.Data.ConnectionState.Open)
                    dc.Database.Connection.Close();
            }
        }

    }
}
