/*
 * A WPF control that fetches rows for a comma-joined list of account numbers from the current
 * period's parameters and totals them by partner, name and currency. It can show one partner's
 * rows in a popup, or render them through a chosen template to a PDF and open it. The list button
 * fills the shared `sorok` and `fszamok` fields, which the popup and the generate button reuse, so
 * the list button is expected to run first. Template options are gathered into the shared `tpar`
 * before TemplateFeldolgoz is called.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    public partial class fizfelsz : UserControl
    {
        kontirdataprovider dbclient;
        List<FelszolitoTetelSeged> sorok;
        string fszamok;
        TemplateParam tpar;
        public fizfelsz()
        {
            dbclient = new kontirdataprovider();
            sorok = new List<FelszolitoTetelSeged>();
            fszamok = string.Empty;
            tpar = new TemplateParam();
            InitializeComponent();
            Loaded += fizfelsz_Loaded;
        }
        void fizfelsz_Loaded(object sender, RoutedEventArgs e)
        {
            // Templates are loaded with code "118", the same value later set as `tpar.listakod`.
            sablonnev.ItemsSource = dbclient.GetAllSablon("118");
            sablonnev.DisplayMemberPath = "displnev";
            // Preselects the first template when any exist, so the generate button has a template
            // without user action.
            if ((sablonnev.ItemsSource as List<sablon>).Count() > 0) sablonnev.SelectedIndex = 0;
        }
        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // A missing parameter yields an empty string, so values "311", "" and "312" become
                // "311,,312".
                fszamok = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, h.kt_belf_vevo_fkszamok, "") + "," +
                    strproc.FindStringParam(prgvar.Aktidoszak.hpparam, h.kt_eu_vevo_fkszamok, "") + "," +
                    strproc.FindStringParam(prgvar.Aktidoszak.hpparam, h.kt_kulf_vevo_fkszamok, "");
                // The day inputs are converted to integers before the fetch, and the result
                // replaces the cached rows.
                sorok = dbclient.Getallfizfelsz(fszamok, Convert.ToInt32(napok.Value), Convert.ToInt32(napontul.Value));
                List<kinekkelfelszolito> r = (from c in sorok
                                              group c by new { 
                                                  c.partnerid, 
                                                  c.nev, 
                                                  c.devrovnev 
                                                  } into g
                                              where g.Key.devrovnev != "HUF" || (g.Key.devrovnev == "HUF" && g.Sum(x => x.osszeg) > Convert.ToDecimal(menny.Value))
                                              select new kinekkelfelszolito
                                              {
                                                  partnerid = g.Key.partnerid,
                                                  nev = g.Key.nev,
                                                  devrovnev = g.Key.devrovnev,
                                                  osszeg = g.Sum(x => x.osszeg)
                                              }).ToList();
                dgItemsb.ItemsSource = r;
                if ((dgItemsb.ItemsSource as List<kinekkelfelszolito>).Count() > 0)
                {
                    // Selecting the first group gives the popup and generate buttons a partner to
                    // work on.
                    dgItemsb.SelectedIndex = 0;
                }
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var akt = dgItemsb.SelectedItem as kinekkelfelszolito;
            if (akt != null)
            {
                labelpnev.Text = akt.nev;
                // The filter is by partner only, so rows in every currency for that partner are
                // shown, not just the selected group's.
                dataGridPpopup.ItemsSource = sorok.Where(x => x.partnerid == akt.partnerid);
                popup1.IsOpen = true;
            }
        }
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var akt = dgItemsb.SelectedItem as kinekkelfelszolito;
            var minta = sablonnev.SelectedItem as sablon;
            // Rows are refetched with the stored `fszamok` and the current day inputs before any
            // check or confirmation.
            sorok = dbclient.Getallfizfelsz(fszamok, Convert.ToInt32(napok.Value), Convert.ToInt32(napontul.Value));
            if (akt != null && minta != null)
            {
                if (MessageBox.Show("Biztos létrehozod a kiválaszott ügyfeleknek a felszólítást ?", "Üzenet",
                    MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    tpar.listakod = 118;
                    tpar.output = Convert.ToInt16(cbListatip.SelectedIndex);
                    tpar.pdfoldaltip = cbOldaltip.SelectedIndex;
                    tpar.pdffont = betutipcombo.SelectedIndex;
                    tpar.templatefilename = minta.filenev;
                    // Fills `tpar.ados` by reference with the selected partner's data.
                    dbclient.Egypartnerkiolvas(dbclient.wkdc, akt.partnerid, ref tpar.ados);
                    tpar.gid = Guid.NewGuid();
                    // A fresh GUID gives each run its own PDF file in DokDirCeg.
                    tpar.pdffilename = prgvar.DokDirCeg + tpar.gid.ToString() + ".pdf";
                    //tetelek kiolvasasa                    
                    tpar.adatok = sorok.Where(x => x.partnerid == akt.partnerid).ToList();
                    tpar.tip = 0;
                    if (tpar.adatok.Count() > 0)
                    {
                        // The wait cursor set here is cleared in dbclient_listaCompleted once the
                        // template call returns.
                        Mouse.OverrideCursor = Cursors.Wait;
                        dbclient_listaCompleted(dbclient.TemplateFeldolgoz(ref tpar));
                    }
                    else
                    {
                        MessageBox.Show("Nem lehetett listát készíteni!\r\nNincs kiválasztva ügyfelek vagy nincs listázásra érdemes tétel!");
                    }
                }
            }
        }
        /// <summary>
        /// Restores the normal cursor, then opens the generated PDF on success or reports failure.
        /// </summary>
        private void dbclient_listaCompleted(bool Result)
        {
            Mouse.OverrideCursor = null;
            if (Result)
            {
                prgvar.PdfView(tpar.pdffilename, false);
            }
            else
            {
                MessageBox.Show("Nem lehetett listát készíteni!");
            }
        }

    }
}
