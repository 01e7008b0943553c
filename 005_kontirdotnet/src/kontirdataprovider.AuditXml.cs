/*
 * Finds audit XML files, reads their company ID data and imports partner lists from the files the
 * user selected, and separately reads a list of company entries from an INI file. GetAllAuditYml
 * returns its entries with kell set to false, so a caller has to set kell on the entries to import
 * before passing the list to AuditXmlsImport. AuditXmlsImport opens one connection and transaction
 * and loads each selected file. EgyAuditxmlfeldolgoz hands the file's PARTNEREK section to
 * PartnerAuditXmlFeldolgoz, which rewrites rows of parnerauditlista. After the loop, one SZLAMLA
 * update uses that list, and all of this is committed or rolled back together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;




namespace kontirdotnet { 
    public partial class kontirdataprovider{

        /// <summary>
        /// Returns one entry per XML file that has all seven top-level sections, using only ADATOK
        /// for the company name, tax number and period dates. A file that fails to load, lacks one
        /// of those ADATOK children or has an unparsable date throws, and the empty catch skips
        /// that file.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<auditsablon> GetAllAuditYml(string path)
        {

            var audits = new List<auditsablon>();
            // Searches the whole tree under path, so XML files in nested folders are listed too.
            string[] files = Directory.GetFiles(path, "*.xml", SearchOption.AllDirectories);

            // Increments only when a file is added, so srsz numbers accepted files consecutively
            // in scan order. It is assigned before the sort, so after sorting it no longer matches
            // list position.
            short i = 0;
            foreach (string file in files)
            {
                try
                {
                    var doc = XElement.Load(file);
                    var mezok = doc.Element("MEZOK");
                    var adatok = doc.Element("ADATOK");
                    var jzadatok = doc.Element("JOGOSULT_ADATOK");
                    var audadatok = doc.Element("AUD_ADATOK");
                    var patnerek = doc.Element("PARTNEREK");
                    var tippek = doc.Element("TIPPEK");
                    var hibak = doc.Element("HIBAK");

                    // All seven sections must be present even though only ADATOK is read; a file
                    // missing any of them is skipped silently.
                    if (adatok != null && mezok != null && jzadatok != null && audadatok != null && patnerek != null  && tippek != null && hibak!= null)
                    {
                        audits.Add(new auditsablon { 
                            srsz = i++ , 
                            cegnev = adatok.Element("NEV").Value  ,
                            adoszam = adatok.Element("ADOSZAM").Value, 
                            kezd = Convert.ToDateTime(adatok.Element("KEZDETE").Value), 
                            veg = Convert.ToDateTime(adatok.Element("VEGE").Value),
                            kell = false, filenev = file });
                    }
                    
                }
                catch
                {
                }

            }

            // Orders by company name, then by period start, so one company's audits appear
            // together in date order.
            audits = audits.OrderBy(x => x.cegnev).ThenBy(x => x.kezd).ToList();

            return audits;
        }


        /// <summary>
        /// Reads up to 2000 numbered sections from the INI file and builds one entry for each
        /// section that has a non-empty Name, then sorts the entries by company name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kontirfbcegek> GetAllKontirfbcegek(string filename)
        {
          
            string[] protokollok = new string[] {"file", "ftp", "ftps", "sftp"};
            var cegek= new List<kontirfbcegek>();
            Ini.IniFile ini = new Ini.IniFile(filename);
           
            for (int i = 1; i < 2001; i++)
            {
                // For i up to 99 the number goes through StringExtensions.strzero with width 2;
                // from 100 on the plain number is used, e.g. i = 150 gives "Section150".
                string szekcio = "Section" + (i <= 99 ? StringExtensions.strzero(i.ToString(), 2) : i.ToString());
                var xname = ini.IniReadValue(szekcio, "Name");
                if (!string.IsNullOrEmpty(xname))
                {
                    kontirfbcegek cg = new kontirfbcegek();
                    cg.cegnev = xname ;
                    cg.filenev = ini.IniReadValue(szekcio, "LocalFile");
                    cg.password = ini.IniReadValue(szekcio, "Password");
                    // An empty or missing Password value is replaced by "default"; username is
                    // always "anonymous".
                    if (string.IsNullOrEmpty(cg.password)) cg.password = "default";

                    cg.server = ini.IniReadValue(szekcio, "FTPSite");
                    cg.username = "anonymous";
                    cg.srsz = (short)i;
                    short pr;
                    // Protocol must parse as a short between 0 and 3. For example, 2 maps to
                    // "ftps", while 7 or a non-number leaves protokoll unset.
                    if (short.TryParse(ini.IniReadValue(szekcio, "Protocol"), out pr) && pr >= 0 && pr < protokollok.Length)
                        cg.protokoll = protokollok[pr];
                    cegek.Add(cg);
                }
            }
            // When both names are null, 0 is returned; otherwise string.Compare is used, which
            // orders null before any string.
            cegek.Sort(delegate (kontirfbcegek p, kontirfbcegek x) {
                if (p.cegnev == null && x.cegnev == null) return 0;
                return string.Compare(p.cegnev , x.cegnev);
            });
            return cegek;
        }

        /// <summary>
        /// Runs inside the caller's open transaction. It clears marked rows from parnerauditlista,
        /// then inserts each listed partner whose ID has no row in the partner table. Because the
        /// delete runs on every call, it repeats once for each imported file that has a PARTNEREK
        /// section.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PartnerAuditXmlFeldolgoz(kontirdataEntities _wkdc, XElement p)
        {
            // Removes only list rows whose audid matches a PARTAUI2 row with IR1 = 'M'.
            _wkdc.Database.ExecuteSqlCommand("delete parnerauditlista from parnerauditlista inner join PARTAUI2 AS PA ON PARNERAUDITLISTA.audid = PA.audid where pa.IR1 = 'M'");
            string c = "insert into parnerauditlista (partnerid, nev, datum, kruserid,log_user,   log_date) "
                 + " values (@partnerid,@nev,cast( getdate()  as smalldatetime),@kruserid,@kruserid,  cast( getdate()  as smalldatetime))";

            var parnerek = p.Elements("PARTNER").Select(e => e);
            foreach (XElement pt in parnerek)
            {
                // A missing ID element throws a NullReferenceException and a non-numeric ID throws
                // a FormatException; either one propagates to AuditXmlsImport and rolls back the
                // whole import.
                var athajto = new { id = Convert.ToInt32(pt.Element("ID").Value) };
                var nev = pt.Element("NEV").Value;

                // An insert happens only when this list comes back empty, so partners already in
                // the partner table are never added to parnerauditlista here.
                var vane = _wkdc.partner.Where(x => x.partnerid == athajto.id).Select(x => x.partnerid).ToList();
                if (vane.Count == 0)
                {
                    // The current user's kruserid fills both kruserid and log_user, and both dates
                    // come from the server's getdate() cast to smalldatetime.
                    _wkdc.Database.ExecuteSqlCommand(c, new SqlParameter("partnerid", athajto.id),
                        new SqlParameter("nev", nev), new SqlParameter("kruserid", prgvar.Aktuseradat.kruserid));
                }
            }
        }


        /// <summary>
        /// Loads one audit document. Only its PARTNEREK section is passed on, so a document without
        /// that section changes nothing in the database.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EgyAuditxmlfeldolgoz( kontirdataEntities _wkdc, XElement doc)
        {
            var adatok = doc.Element("ADATOK");
            var audadatok = doc.Element("AUD_ADATOK");
            var jzadatok = doc.Element("JOGOSULT_ADATOK");
            var mezok = doc.Element("MEZOK");
            var partnerek = doc.Element("PARTNEREK");

            if (partnerek != null)
            {
                PartnerAuditXmlFeldolgoz(_wkdc, partnerek);
            }
        }


        /// <summary>
        /// Imports every entry whose kell is true within a single transaction and returns true on
        /// commit. On any exception it rolls back, puts the message into err and returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AuditXmlsImport(List<auditsablon> xmls, ref string err)
        {
            err = string.Empty;

            var _wkdc = new kontirdataEntities(ConnString);

            DbContextTransaction tr = null;
            try
            {
                // The connection is opened explicitly so the transaction and every raw SQL command
                // below share it.
                _wkdc.Database.Connection.Open();
                tr = _wkdc.Database.BeginTransaction();

                foreach (auditsablon cc in xmls)
                {
                    if (cc.kell)
                    {
                        // Each selected file is reloaded from disk. A file that has disappeared or
                        // no longer parses throws, which rolls back all earlier files too.
                        var doc = XElement.Load(cc.filenev);
                        EgyAuditxmlfeldolgoz( _wkdc, doc);
                    }
                }

                _wkdc.SaveChanges();

                // Runs after all files are loaded: SZLAMLA rows whose fixszamlakiegalt is null or
                // 'N' and whose partner is not in parnerauditlista get fixpartit = 'N'.
                _wkdc.Database.ExecuteSqlCommand(@"update SZLAMLA set fixpartit = 'N' where isnull(fixszamlakiegalt,'N') = 'N'  and partnerid not in (select partnerid from parnerauditlista)");

                tr.Commit();
                return true;
            }
            catch (Exception e)
            {
                if (tr != null)
                    tr.Rollback();
                // The inner exception is concatenated as a whole, so its full text is appended;
                // when there is none, nothing is added after the line break.
                err = e.Message + Environment.NewLine + e.InnerException;
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
          
        }
    }
}
