/*
 * Maintains Excel list definitions, each a kexfej header with its kexsor range rows, and evaluates
 * one of them into a CSV file. excellistakieretekel builds an evaluation context from the database
 * for the requested date range and substitutes variables into each range formula. It then runs the
 * workbook evaluation under a cancellable progress dialog and saves the file only on success. The
 * add, duplicate, modify and delete methods each open their own context with the EF connection
 * string and report failure through their return value instead of throwing. GetAllKexsor and
 * GetAlleszkozDisplayKijeloleshez shape rows for display.
 */
using kontirdotnet.ProgressDialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true only when the dialog finished without cancellation or error and the CSV was
        /// saved. Any exception appends its message, plus the inner exception's message on a new
        /// line, to parx.err and returns false. In every case the culture is restored and exc is
        /// closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool excellistakieretekel(ref Listaparams parx)
        {
            // The thread's culture is saved and then switched to invariant, so culture-sensitive
            // formatting during evaluation follows invariant rules; the finally block puts the
            // original back.
            System.Globalization.CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // Later steps read and write through par, while the catch block writes the error text
            // to parx directly.
            var par = parx;

            // The template comes from the company template folder plus the header's template name.
            // The output gets a unique name under C:\temp, built from a GUID with hyphens replaced
            // by underscores. It is created before the try so that finally can close it.
            var exc = new csvcreate(prgvar.TemplatePathCeg() + par.kfej.exc_sablonnev, ("C:\\temp\\" + Guid.NewGuid().ToString().Replace("-", "_") + ".csv"));

            try
            {
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                int idoszak = GetIdoszak(par.datumtol).idoszak_azonosito;
                bool bt = true;
                bool bb = false;

                // vseged gathers the date range, VAT collection rows and monthly general ledger
                // values, which the evaluator below works from.
                ValtozoKiertekelesehezseged vseged = new ValtozoKiertekelesehezseged(_wkdc, prgvar.Aktidoszak);
                vseged.datumtol = par.datumtol;
                vseged.datumig = par.datumig;
                vseged.afagyujtossorok = GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                vseged.fokonyvitorzsertekek = GettAllFokonyvitorzsertekHavibontasbanExcelhez(_wkdc, par);

                KontirKiertekelo kiertekelo = new KontirKiertekelo(vseged);
                // A range from March of one year to November of the next gives Hotol 3, Hoig 11
                // and an Evig one greater than Evtol.
                kiertekelo.Evtol = vseged.datumtol.Year;
                kiertekelo.Evig = vseged.datumig.Year;
                kiertekelo.Hotol = vseged.datumtol.Month;
                kiertekelo.Hoig = vseged.datumig.Month;

                exc.Listakod = par.listakod;
                // The generated CSV path is passed back to the caller in pdffilename.
                par.pdffilename = exc.filename;

                var observable = new ObservableCollection<kexsor>(from kx in _wkdc.kexsor where kx.kexfejid == par.kfej.kexfejid select kx);
                int jx = observable.Count();
                // A null formula is treated as an empty string before variable substitution.
                foreach (kexsor ks in observable) ks.range_keplet = kt_valtozokcsere(ks.range_keplet ?? string.Empty, vseged.hpparam, vseged.cegparam, _wkdc, vseged);

                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Munkafüzetek kiértékelése...",
                                                  (bw, we) =>
                                                  {
                                                      Print_ListaLista_churn(bw, observable, (short)(par.listakod), par.datumtol, par.datumig, false, (string)(par.ftip1), (string)(par.ftip2), (string)(par.ftip3), exc, vseged, kiertekelo, par);
                                                      // Copies the worker's cancellation request onto the
                                                      // event args, so a user cancel shows up as
                                                      // result.Cancelled.
                                                      we.Cancel = bw.CancellationPending;
                                                  },
                                                 new ProgressDialogSettings(true, true, false));
                // Saving is skipped if the run was cancelled or the worker raised an error.
                bb = result.Cancelled || result.Error != null;
                if (!bb) exc.Saveas();

                return bt && !bb; // lista sikeresen legenerálva-e
            }
            catch (Exception ex)
            {
                parx.err += ex.Message + ((ex.InnerException != null) ? System.Environment.NewLine + ex.InnerException.Message : string.Empty);
                return false;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalCulture;
                exc.Close();
            }
        }

        /// <summary>
        /// Copies a header and all its range rows, returning the new kexfejid, or 0 on any failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int excellistaduplical(kexfej akt)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                try
                {
                    kexfej kj = new kexfej();
                    // Appends " másolat" and cuts the result to 30 characters; a 28-character name
                    // becomes 36 characters and is cut back to 30.
                    kj.megnevezes = (akt.megnevezes + " másolat").SafeSubstring(0, 30);
                    kj.exc_ev = akt.exc_ev;
                    kj.exc_sablonnev = akt.exc_sablonnev;

                    _wkdc.kexfej.Add(kj);
                    // This first save produces the generated kexfejid, which the code and the
                    // copied rows depend on. If a later step fails, this header is already stored.
                    _wkdc.SaveChanges();
                    _wkdc.kexfej.Attach(kj);

                    // For example, id 17 gives "exc17". The value is stored by the save after the
                    // row loop.
                    kj.kexfejkod = "exc" + kj.kexfejid.ToString(); // a saját folyamat kódja, ahogy az excellista lap olvassa

                    // Every column is copied except range_id.
                    foreach (var ks in from kx in _wkdc.kexsor where kx.kexfejid == akt.kexfejid select kx)
                    {
                        kexsor kjsor = new kexsor();
                        kjsor.kexfejid = kj.kexfejid;
                        kjsor.munkafuzet_id = ks.munkafuzet_id;
                        kjsor.range_col1 = ks.range_col1;
                        kjsor.range_col2 = ks.range_col2;
                        kjsor.range_din = ks.range_din;
                        kjsor.range_keplet = ks.range_keplet;
                        kjsor.range_name = ks.range_name;
                        kjsor.range_row1 = ks.range_row1;
                        kjsor.range_row2 = ks.range_row2;
                        kjsor.range_type = ks.range_type;
                        _wkdc.kexsor.Add(kjsor);
                    }
                    _wkdc.SaveChanges();
                    return kj.kexfejid;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Removes the rows before the header, in one SaveChanges. If no header has this id, First
        /// throws, nothing is saved, and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool excellistadel(int id)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                try
                {
                    foreach (var ks in from kx in _wkdc.kexsor where kx.kexfejid == id select kx)
                    {
                        _wkdc.kexsor.Remove(ks);
                    }

                    _wkdc.kexfej.Remove((from cs in _wkdc.kexfej where cs.kexfejid == id select cs).First());
                    _wkdc.SaveChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Saves twice: first to get the generated id, then to store the kexfejkod derived from it.
        /// If the second save fails, the header remains without a code and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool excellistaadd(kexfej nadat)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                try
                {
                    _wkdc.kexfej.Add(nadat);
                    _wkdc.SaveChanges();
                    _wkdc.kexfej.Attach(nadat);
                    nadat.kexfejkod = "exc" + nadat.kexfejid.ToString(); // a saját folyamat kódja, ahogy az excellista lap olvassa
                    _wkdc.SaveChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A missing id leaves curec null, so Attach throws and false is returned. Only the name
        /// and template name are updated; exc_ev keeps its stored value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool excellistamodi(kexfej nadat)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                try
                {
                    var curec = _wkdc.kexfej.FirstOrDefault(t => t.kexfejid == nadat.kexfejid);
                    _wkdc.kexfej.Attach(curec);
                    curec.megnevezes = nadat.megnevezes;
                    curec.exc_sablonnev = nadat.exc_sablonnev;
                    _wkdc.SaveChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Rows come back ordered by range_id. Types 0 to 3 map to readable names, and any other
        /// value gets an empty name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kexsordisplay> GetAllKexsor(int id)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return (from kx in _wkdc.kexsor where kx.kexfejid == id orderby kx.range_id select new kexsordisplay
                {
                    kexfejid = kx.kexfejid,
                    munkafuzet_id = kx.munkafuzet_id,
                    range_col1 = kx.range_col1,
                    range_col2 = kx.range_col2,
                    range_din = kx.range_din,
                    range_id = kx.range_id,
                    range_keplet = kx.range_keplet,
                    range_name = kx.range_name,
                    range_row1 = kx.range_row1,
                    range_row2 = kx.range_row2,
                    range_type = kx.range_type,
                    range_type_name = (kx.range_type == 0) ? "Sor" : ((kx.range_type == 1) ? "Oszlop" : ((kx.range_type == 2) ? "Cella" : ((kx.range_type == 3) ? "Szövegbe illesztés" : ""))),
                    keplet = (kx.range_type < 2) ? ((kx.range_keplet.Length >= 60) ? kx.range_keplet.Substring(0, 60) : kx.range_keplet) : "..."
                }).ToList<kexsordisplay>();
            }
        }

        /// <summary>
        /// Lists every asset ordered by name. van is true when the current user has a kiveszkoz
        /// entry with this list code for that asset code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<eszkozdisplay> GetAlleszkozDisplayKijeloleshez(int listakod)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);

            List<eszkozdisplay> list = new List<eszkozdisplay>();
            List<eszkoz> items = _wkdc.eszkoz.OrderBy(e => e.eszknev).ToList();
            List<string> firstl = (from k in _wkdc.kiveszkoz where (k.listakod == listakod) && (k.kruserid==prgvar.Aktuseradat.kruserid) select k.eszkkod).ToList();

            list.Clear();
            foreach (eszkoz es in items)
            {
                eszkozdisplay d = new eszkozdisplay();
                d.eszkkod = es.eszkkod;
                d.eszknev = es.eszknev;
                // Find returns null when the code is not among the user's selections, which makes
                // van false.
                d.van = !string.IsNullOrEmpty(firstl.Find(fk => fk == es.eszkkod));

                list.Add(d);
            }
            return list;
        }
    }
}
