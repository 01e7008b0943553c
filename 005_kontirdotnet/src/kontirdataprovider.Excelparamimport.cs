/*
 * Imports Excel list templates and variable definitions from a password-protected zip archive into
 * the database and the company template folder, all inside one database transaction.
 * Excelparamimport extracts the archive to a temp folder after checking every entry path with
 * UtvonalMappanBelul, then reads the XML parameter file. It replaces each template header (kexfej)
 * and its rows (kexsor) when the archived version is newer, copies each template file, and inserts
 * or updates apeh_apv variable rows. Any exception rolls the transaction back and yields false.
 * GetAllKexfej and GetMaxVersion read the headers back, and kt_valtozokcsere substitutes header
 * parameters, dates and apeh_apv variables into a text.
 */
using KifejezesKiertekeloLib;
using System;
using System.Collections.Generic;
using System.Data;

using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Excelparamimport(string zipfile)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);

            System.Data.Entity.DbContextTransaction dbTransaction = null;
            try
            {
                // Opening the connection explicitly keeps it open across both SaveChanges calls,
                // so the one transaction started here covers all of them until Commit.
                _wkdc.Database.Connection.Open();
                dbTransaction = _wkdc.Database.BeginTransaction();


                // The extraction folder is a fixed subfolder under the path taken from the
                // SAPUERTEMP environment variable, resolved by strproc.Teljesutvonal.
                string Temppath = strproc.Teljesutvonal(Environment.GetEnvironmentVariable("SAPUERTEMP")) + "\\SAPUERFOLDER";

                using (Ionic.Zip.ZipFile zip1 = Ionic.Zip.ZipFile.Read(zipfile))
                {
                    zip1.Password = "VALMERIX.PARAM";
                    // Every entry name is checked before anything is written. A name such as ..\x
                    // resolves outside Temppath and throws InvalidDataException, so the catch
                    // rolls back and returns false and nothing is extracted.
                    foreach (Ionic.Zip.ZipEntry ze in zip1.Entries)
                    {
                        if (!UtvonalMappanBelul(Temppath, Temppath + "\\" + ze.FileName))
                            throw new System.IO.InvalidDataException(ze.FileName);
                    }
                    if (!System.IO.Directory.Exists(Temppath))
                        System.IO.Directory.CreateDirectory(Temppath);
                    // Files left by an earlier import with the same names are overwritten without
                    // prompting.
                    zip1.ExtractAll(Temppath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }

                var doc = System.Xml.Linq.XElement.Load(Temppath + "\\VALMERIX.PARAM");
                if (doc != null)
                {
                    // The excsablon children of the root are read in two passes: those with an
                    // elemek attribute as templates here, and those with a valtonevek attribute as
                    // variable definitions further down.
                    var sablonok = doc.Elements("excsablon").Where(x => x.Attribute("elemek") != null);
                    foreach (var s in sablonok)
                    {
                        var ata = new
                        {
                            adat = new kexfej()
                        };
                        var ae = s.Elements("elemek");
                        foreach (var h in ae)
                        {
                            var root_elements = h.Elements();
                            foreach (var r in root_elements)
                            {
                                // Each child of elemek names a kexfej property in its cella
                                // attribute and holds the value as text; strproc.SetProperty
                                // assigns it by name. exc_verzio is then set again through
                                // Convert.ToDateTime so that the version comparison below works on
                                // a DateTime.
                                string cella = r.Attribute("cella").Value;
                                string cellaertek = r.Value;
                                strproc.SetProperty(ata.adat, cella, cellaertek);
                                if (cella == "exc_verzio")
                                    ata.adat.exc_verzio = Convert.ToDateTime(cellaertek);
                            }
                        }

                        // Import is skipped when any stored header with the same kexfejkod has an
                        // exc_verzio equal to or later than the archived one. For example, a
                        // stored version from day 10 and an archived one from day 12 imports,
                        // while two equal versions do not; a stored null version never blocks.
                        // idmodell ends as the key of the last matching header and selects the old
                        // rows to delete.
                        bool importkell = true;
                        var modeldata = (from i in _wkdc.kexfej where i.kexfejkod == ata.adat.kexfejkod select i);
                        int idmodell = 0;
                        foreach (kexfej kfex in modeldata)
                        {
                            if (kfex.exc_verzio >= ata.adat.exc_verzio)
                                importkell = false;
                            idmodell = kfex.kexfejid;
                        }
                       
                        // The template file name comes from the archive, so it must resolve inside
                        // both the company template folder and the temp folder before any file is
                        // touched. The template file is replaced even when importkell is false.
                        if (!UtvonalMappanBelul(prgvar.TemplatePathCeg(), prgvar.TemplatePathCeg() + ata.adat.exc_sablonnev)
                            || !UtvonalMappanBelul(Temppath, Temppath + ata.adat.exc_sablonnev))
                            throw new System.IO.InvalidDataException(ata.adat.exc_sablonnev);

                        if (System.IO.File.Exists(prgvar.TemplatePathCeg() + ata.adat.exc_sablonnev))
                            System.IO.File.Delete(prgvar.TemplatePathCeg() + ata.adat.exc_sablonnev);
                        System.IO.File.Copy(Temppath + ata.adat.exc_sablonnev, prgvar.TemplatePathCeg() + ata.adat.exc_sablonnev);

                        // Old headers and their rows are removed and the new header is added in
                        // the same context. SaveChanges runs here so that kexfejid holds the
                        // stored header's key when the rows below copy it.
                        if (importkell)
                        {
                            foreach (kexfej k in modeldata)
                            {
                                _wkdc.kexfej.Remove(k);
                            }

                            var olddata = (from i in _wkdc.kexsor where i.kexfejid == idmodell select i);
                            foreach (kexsor ks in olddata)
                            {
                                _wkdc.kexsor.Remove(ks);
                            }

                            _wkdc.kexfej.Add(ata.adat);
                            _wkdc.SaveChanges();

                            // Rows come from excsablon elements nested inside the current template
                            // element, and each elemek child becomes one kexsor filled by name
                            // like the header. kexfejid is set last, so every row points at the
                            // new header whatever the archive held.
                            var usort = s.Elements("excsablon").Where(x => x.Attribute("elemek") != null);
                            foreach (var us in usort)
                            {
                                var ue = us.Elements("elemek");
                                foreach (var h in ue)
                                {
                                    var losort = new kexsor();
                                    var root_elements = h.Elements();
                                    foreach (var r in root_elements)
                                    {
                                        string cella = r.Attribute("cella").Value;
                                        string cellaertek = r.Value;
                                        strproc.SetProperty(losort, cella, cellaertek);
                                    }
                                    losort.kexfejid = ata.adat.kexfejid;
                                    _wkdc.kexsor.Add(losort);
                                }
                            }
                        }
                    }

                    // Each valtonevek element yields one apeh_apv built the same way and matched
                    // by valt_nev: a new name is inserted, and an existing one has its fields
                    // overwritten.
                    var valtonv = doc.Elements("excsablon").Where(x => x.Attribute("valtonevek") != null);
                    if (valtonv != null)
                    {
                        var ae = valtonv.Elements("valtonevek");
                        foreach (var h in ae)
                        {
                            var temop = new
                            {
                                nyt = new apeh_apv()
                            };

                            
                            foreach (var r in h.Elements())
                            {
                                string cella = r.Attribute("cella").Value;
                                string cellaertek = r.Value;
                                cellaertek = cellaertek.MindStringCsere("&amp;", "&");
                                cellaertek = cellaertek.MindStringCsere("&amp;", "&");
                                strproc.SetProperty(temop.nyt, cella, cellaertek);
                            }


                            var susro = (from i in _wkdc.apeh_apv where i.valt_nev == temop.nyt.valt_nev select i);

                            if (susro.Count()==0)
                            {
                                _wkdc.apeh_apv.Add(temop.nyt);
                            }
                            else
                            {
                                var rr = (from i in _wkdc.apeh_apv where i.valt_nev == temop.nyt.valt_nev select i);
                                foreach (var ru in rr)
                                {
                                    ru.valt_formatum = temop.nyt.valt_formatum;
                                    ru.valt_hint = temop.nyt.valt_hint;
                                    ru.valt_hossz = temop.nyt.valt_hossz;
                                    ru.valt_label = temop.nyt.valt_label;
                                    // When the imported row has valt_mezobol 100, the stored
                                    // valt_mezo is kept. For such rows kt_valtozokcsere inserts
                                    // valt_mezo itself as the replacement text.
                                    if (temop.nyt.valt_mezobol != 100)
                                        ru.valt_mezo = temop.nyt.valt_mezo;
                                    ru.valt_mezobol= temop.nyt.valt_mezobol;
                                    ru.valt_sorrend = temop.nyt.valt_sorrend;
                                    ru.valt_tabla = temop.nyt.valt_tabla;
                                    ru.valt_tipus= temop.nyt.valt_tipus;
                                }
                            }
                        }
                    }
                }

                // The temp folder is emptied and removed before the final save. That save writes
                // the apeh_apv inserts and updates tracked since the header save, and the commit
                // makes all changes permanent together.
                strproc.ClearFolder(Temppath);
                if (System.IO.Directory.Exists(Temppath))
                    System.IO.Directory.Delete(Temppath);

                _wkdc.SaveChanges();
                dbTransaction.Commit();
                return true;
            }
            catch
            {
                // dbTransaction is still null when opening the connection or starting the
                // transaction fails, so there is nothing to roll back. Every failure reports as
                // false, and the exception itself is discarded.
                if (dbTransaction != null)
                    dbTransaction.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == System.Data.ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }
	
        /// <summary>
        /// Returns whether utvonal resolves inside alap. Both paths are made absolute (an empty one
        /// means the current directory), and alap gets exactly one trailing separator. With alap
        /// C:\t, the path C:\t2\a fails the prefix test C:\t\, and so does C:\t\..\x, which
        /// resolves to C:\x. The folder C:\t itself also fails. Case is ignored.
        /// </summary>
        private static bool UtvonalMappanBelul(string alap, string utvonal)
        {
            string alapTeljes = System.IO.Path.GetFullPath(string.IsNullOrEmpty(alap) ? "." : alap)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            string teljes = System.IO.Path.GetFullPath(string.IsNullOrEmpty(utvonal) ? "." : utvonal);
            return teljes.StartsWith(alapTeljes, StringComparison.OrdinalIgnoreCase);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public List<kexfej> GetAllKexfej()
        {
            // The list is built with ToList before the context is disposed, so the caller can use
            // the headers afterwards. This method reads through prgvar.EFConnectionString, while
            // the import uses ConnString.
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                var prod = from i in _wkdc.kexfej
                           orderby i.megnevezes
                           select i;
                return prod.ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetMaxVersion()
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // Only headers whose exc_ev equals the year of the current period's start are
                // considered. The result is DateTime.MinValue when none match, and headers without
                // a version are passed over because comparing null with > is false.
                DateTime maxver = DateTime.MinValue;
                var modeldata = (from i in _wkdc.kexfej where i.exc_ev == prgvar.Aktidoszak.idoszak_kezdete.Year select i);
                foreach (var item in modeldata)
                {
                    if (item.exc_verzio > maxver)
                        maxver = (DateTime)item.exc_verzio;
                }
                return maxver;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string kt_valtozokcsere(string fgv, string hpparam, string cegparam, kontirdataEntities _wkdc, ValtozoKiertekelesehezseged vseged)
        {
            // The fixed [hp...] placeholders are filled from hpparam through
            // strproc.FindStringParam, with missing keys becoming empty. [datelt] and [dateig]
            // become eight-digit yyyyMMdd values from vseged.
            string retvaltozo = fgv;
            retvaltozo = retvaltozo.Replace("[hpalkalmazas]", strproc.FindStringParam(hpparam, "hpalkalmazas", ""));
            retvaltozo = retvaltozo.Replace("[hpcegkod]", strproc.FindStringParam(hpparam, "hpcegkod", ""));
            retvaltozo = retvaltozo.Replace("[hpadoazonosito]", strproc.FindStringParam(hpparam, "hpadoazonosito", ""));
            retvaltozo = retvaltozo.Replace("[hpkozossegikod]", strproc.FindStringParam(hpparam, "hpkozossegikod", ""));
            retvaltozo = retvaltozo.Replace("[hprovidnev]", strproc.FindStringParam(hpparam, "hprovidnev", ""));
            retvaltozo = retvaltozo.Replace("[hpnev]", strproc.FindStringParam(hpparam, "hpnev", ""));
            retvaltozo = retvaltozo.Replace("[hpeuk]", strproc.FindStringParam(hpparam, "hpeuk", ""));
            retvaltozo = retvaltozo.Replace("[hpheader1]", strproc.FindStringParam(hpparam, "hpheader1", ""));
            retvaltozo = retvaltozo.Replace("[hpheader2]", strproc.FindStringParam(hpparam, "hpheader2", ""));
            retvaltozo = retvaltozo.Replace("[hpheader3]", strproc.FindStringParam(hpparam, "hpheader3", ""));
            retvaltozo = retvaltozo.Replace("[hpheader4]", strproc.FindStringParam(hpparam, "hpheader4", ""));
            retvaltozo = retvaltozo.Replace("[hpemail]", strproc.FindStringParam(hpparam, "hpemail", ""));
            retvaltozo = retvaltozo.Replace("[datelt]", vseged.datumtol.ToString("yyyyMMdd"));
            retvaltozo = retvaltozo.Replace("[dateig]", vseged.datumig.ToString("yyyyMMdd"));
    
            // One replacement is made per apeh_apv row, and the replaced text is "[" followed by
            // valt_nev. For mezobol 0 the value is taken from cegparam under valt_nev. For mezobol
            // 1 with valt_tabla ceg (in any case) it is taken from cegparam under the lowercased
            // valt_mezo. For mezobol 100 valt_mezo is inserted itself. Other mezobol 1 rows leave
            // the text unchanged.
            var modeldata = (from i in _wkdc.apeh_apv where i.valt_mezobol == 0 || i.valt_mezobol == 1 || i.valt_mezobol == 100 select i);
            foreach (var item in modeldata)
            {
                if (item.valt_mezobol == 0)
                {
                    retvaltozo = retvaltozo.Replace("[" + item.valt_nev, strproc.FindStringParam(cegparam, item.valt_nev, string.Empty));
                }
                if (item.valt_mezobol == 1 && !string.IsNullOrWhiteSpace(item.valt_mezo) && !string.IsNullOrWhiteSpace(item.valt_tabla))
                {
                    if (item.valt_tabla.ToLower() == "ceg")
                        retvaltozo = retvaltozo.Replace("[" + item.valt_nev, strproc.FindStringParam(cegparam, item.valt_mezo.ToLower(), string.Empty));
                }
                if (item.valt_mezobol == 100)
                {
                    retvaltozo = retvaltozo.Replace("[" + item.valt_nev, item.valt_mezo);
                }
            }
            return retvaltozo;
        }
    }
}
