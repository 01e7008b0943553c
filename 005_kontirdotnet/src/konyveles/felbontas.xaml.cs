/*
 * Splits the amount maxertek of the record identified by kulcs, kulcstype and tools into rows,
 * each tagged with codes from the mszam, kh and kv lookups (types 0, 1 and 2); each lookup is
 * active only when mkell, khkell or kvkell is set. The caller fills the public fields before
 * showing the window, and felbontas_Loaded then loads the lookup lists and existing rows from
 * kontirdataprovider. New, modify and delete switch to an edit mode where MasodikGrid is enabled.
 * Saving checks the running totals against maxertek, writes through felbontasUjModi with newormod
 * as the operation code, reloads the grid and reports the chosen names through
 * FelbontasElozoadatsave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for felbontas.xaml
    /// </summary>
    public partial class felbontas : Window
    {
        /// <summary>
        /// Passed unchanged to every kontirdataprovider call that reads or writes rows.
        /// </summary>
        public bool tools;
        kontirdataprovider dbclient;
        /// <summary>
        /// Together with kulcstype, identifies the record whose amount is being split; it is stored
        /// on each saved row.
        /// </summary>
        public int kulcs;
        public int kulcstype;
        /// <summary>
        /// The total to split; the percent field is applied to it, and each checked dimension's
        /// running total is compared with it by absolute value.
        /// </summary>
        public double maxertek;
        /// <summary>
        /// "HUF" selects f_ertek as the edited amount; any other code uses f_ertekvaluta and shows
        /// the currency column instead.
        /// </summary>
        public string devrovnev;
        /// <summary>
        /// When set for a non-HUF currency, saving also fills f_ertek from the currency amount
        /// times arfolyam.
        /// </summary>
        public bool kellszamolni;
        public double arfolyam;
        public UInt16 devkerekit;
        public bool khkell;
        public bool kvkell;
        public bool mkell;
        List<felbonttipkhp> munkaszamok, koltseghelyek, koltsegviselok;

        /// <summary>
        /// When true, the window opens straight into a new row and, after each save, keeps offering
        /// new rows until the checked dimensions are fully split.
        /// </summary>
        public bool rogzit;

        public delegate void Elozoadatsave(string m, string kh, string kv);
        /// <summary>
        /// Invoked after a successful save with the current elozodat.fbontnev of mszam, kh and kv,
        /// in that order.
        /// </summary>
        public Elozoadatsave FelbontasElozoadatsave;
        /// <summary>
        /// Copied into the lookups' elozodat.fbontnev at load time, after the optional automatic
        /// new row.
        /// </summary>
        public string _m;
        public string _kh;
        public string _kv;

        public felbontas()
        {
            tools = false;
            dbclient = new kontirdataprovider();
            kulcs = 0;
            kulcstype = 0;
            maxertek = 0;
            devrovnev = "HUF";
            kellszamolni = false;
            arfolyam = 0;
            devkerekit = 0;
            khkell = false;
            kvkell = false;
            mkell = false;

            rogzit = false;
            _m = string.Empty;
            _kh = string.Empty;
            _kv = string.Empty;

            InitializeComponent();
            // Handlers are attached after InitializeComponent because the named controls exist
            // only from then on.
            KeyDown += felbontas_KeyDown;
            Loaded += felbontas_Loaded;
            dgItems.SelectionChanged += dgItems_SelectionChanged;
            szaz.LostFocus += szaz_LostFocus;
        }

        private void szaz_LostFocus(object sender, RoutedEventArgs e)
        {
            // Derives the amount from the percent, for example maxertek 20000 and szaz 25 give
            // brutto 5000; typing an amount does not update the percent.
            brutto.Value = (maxertek * szaz.Value) / 100;
        }

        void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var s = dgItems.SelectedItem as felbontasdisplay;
            // With no selection the editors are cleared by showing an empty record.
            if (s == null) Controlba(new felbontasdisplay());
            else Controlba(s);
        }

        void felbontas_Loaded(object sender, RoutedEventArgs e)
        {
            // The three lookup controls share this window's provider instance.
            mszam.dbclient = dbclient;
            kh.dbclient = dbclient;
            kv.dbclient = dbclient;
            txtTitle.Text = "Kontírozott összeg: " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev;

            DataGridm.Visibility = prgvar.BooleanToVisibility(mkell);
            DataGridkv.Visibility = prgvar.BooleanToVisibility(kvkell);
            DataGridkh.Visibility = prgvar.BooleanToVisibility(khkell);
            DataGridf_ertek.Visibility = prgvar.BooleanToVisibility(devrovnev == "HUF");
            DataGridf_ertekvaluta.Visibility = prgvar.BooleanToVisibility(devrovnev != "HUF");

            // Each lookup gets its list as tukor and its type code; the right to add new entries
            // is the same menu permission for all three.
            munkaszamok = dbclient.GetAllFelbonttip(0, null);
            mszam.tukor = munkaszamok;
            mszam.tipus = 0;
            mszam.NewMunkaszamEnable = ujogok.JogaVan((Int16)MenuPontKodok.EGYED_KONYVELESTETEL_BIZONYLATFELVITEL_ALADATOK_FELBONT);

            koltseghelyek = dbclient.GetAllFelbonttip(1, null);
            kh.tukor = koltseghelyek;
            kh.tipus = 1;
            kh.NewMunkaszamEnable = ujogok.JogaVan((Int16)MenuPontKodok.EGYED_KONYVELESTETEL_BIZONYLATFELVITEL_ALADATOK_FELBONT);

            koltsegviselok = dbclient.GetAllFelbonttip(2, null);
            kv.tukor = koltsegviselok;
            kv.tipus = 2;
            kv.NewMunkaszamEnable = ujogok.JogaVan((Int16)MenuPontKodok.EGYED_KONYVELESTETEL_BIZONYLATFELVITEL_ALADATOK_FELBONT);

            // The edit area stays disabled until new or modify is pressed.
            strproc.Controlsenable(false, MasodikGrid);
            dgItemsItemsSourcebeallit(true);

            // In rogzit mode the window skips browsing and starts a new row at once.
            if (rogzit) btn_uj_Click(btn_uj, null);
            else btn_uj.Focus();

            mszam.elozodat.fbontnev = _m;
            kh.elozodat.fbontnev = _kh;
            kv.elozodat.fbontnev = _kv;
        }

        /// <summary>
        /// With kell true the rows are reloaded from the provider; with false the current list is
        /// only reselected.
        /// </summary>
        private void dgItemsItemsSourcebeallit(bool kell = true)
        {
            if (kell) dgItems.ItemsSource = dbclient.GetAllFelbontas(kulcs, tools, kulcstype);

            // Reselects the row whose id is f_id, falling back to the first row when f_id is 0 or
            // no longer present; an empty list disables modify and delete and clears the editors.
            if ((dgItems.ItemsSource as List<felbontasdisplay>).Count() > 0)
            {
                if (f_id != 0)
                {
                    var f = (dgItems.ItemsSource as List<felbontasdisplay>).Find(dsp => dsp.f_id == f_id);
                    if (f != null)
                    {
                        dgItems.SelectedItem = f;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                    else
                    {
                        dgItems.SelectedIndex = 0;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
                else
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
            else
            {
                btn_modi.IsEnabled = false;
                btn_del.IsEnabled = false;
                Controlba(new felbontasdisplay());
            }
        }

        void felbontas_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape ends the dialog while btCancel is enabled; otherwise it abandons the current
            // edit.
            if (e.Key == Key.Escape && btCancel.IsEnabled) btOk_Click(btCancel, null);
            if (e.Key == Key.Escape && !btCancel.IsEnabled) btSe_Click(btSe, null);
        }

        void Window_Closed(object sender, EventArgs e)
        {
            // Hands focus back to the owning window.
            Owner.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends the dialog with a false result.
            DialogResult = false;
        }

        void controlsenable(bool ena)
        {
            // A lookup is editable only when its dimension is required and edit mode is on.
            mszam.IsEnabled = mkell && ena;
            kh.IsEnabled = khkell && ena;
            kv.IsEnabled = kvkell && ena;

            // Modify and delete are usable only outside edit mode and when the grid has rows.
            btn_modi.IsEnabled = (dgItems.ItemsSource as List<felbontasdisplay>).Count() > 0 && !ena;
            btn_del.IsEnabled = (dgItems.ItemsSource as List<felbontasdisplay>).Count() > 0 && !ena;
        }

        void Controlba(felbontasdisplay adat)
        {
            // Null codes become 0, which the save handler treats as no selection.
            mszam.LastMunkaszam = adat.m01.GetValueOrDefault();
            kh.LastMunkaszam = adat.kh_kod.GetValueOrDefault();
            kv.LastMunkaszam = adat.kv_kod.GetValueOrDefault();
            szaz.Value = Convert.ToDouble(adat.f_szazalek);
            // The amount editor shows whichever value field matches the currency.
            brutto.Value = (devrovnev == "HUF" ? Convert.ToDouble(adat.f_ertek) : Convert.ToDouble(adat.f_ertekvaluta));
        }
        Int32 f_id = 0;
        /// <summary>
        /// Operation code passed to felbontasUjModi: 0 for a new row, 1 for a modification, 2 for a
        /// deletion.
        /// </summary>
        short newormod;
        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            Int16 contr = 100;
            // f_id 0 marks the row as new for the save and for reselection afterwards.
            f_id = 0;

            strproc.Controlsenable(false, LayoutRoot);
            strproc.Controlsenable(true, MasodikGrid);
            controlsenable(true);
            felbontasdisplay elozoadat = new felbontasdisplay();
            // A new row starts at 100 percent of maxertek with the full amount in the currency's
            // field.
            elozoadat.f_szazalek = (decimal)contr;
            if (devrovnev == "HUF")
                elozoadat.f_ertek = Convert.ToDecimal(maxertek);
            else
                elozoadat.f_ertekvaluta = Convert.ToDecimal(maxertek);
            Controlba(elozoadat);
            newormod = 0;
            strproc.FocusKeres(MasodikGrid);
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            felbontasdisplay Adat = dgItems.SelectedItem as felbontasdisplay;
            if (Adat == null) return;

            // Keeping the edited row's id makes the save update that row and reselect it
            // afterwards.
            f_id = Adat.f_id;
            strproc.Controlsenable(false, LayoutRoot);
            strproc.Controlsenable(true, MasodikGrid);
            controlsenable(true);
            Controlba(Adat);
            newormod = 1;
            strproc.FocusKeres(MasodikGrid);
        }


        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            felbontasdisplay Adat = dgItems.SelectedItem as felbontasdisplay;
            if (Adat == null) return;

            if (MessageBox.Show("Biztosan törli a felbontássort?", "Kérdés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                newormod = 2;
                // On success f_id is reset so the reload selects the first row.
                if (dbclient.felbontasUjModi(null, Adat, newormod, tools, 0))
                {
                    f_id = 0;
                    dgItemsItemsSourcebeallit(true);
                }
                else
                {
                    MessageBox.Show("Nem sikerült rögzíteni! Nézze meg a háttérben lévő naplófájlt!");
                }
            }
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {
            bool meg = false;
            // At least one required dimension must have a nonzero code, and the amount must be
            // nonzero.
            meg = mkell ? mszam.LastMunkaszam != 0 : false;
            meg |= khkell ? kh.LastMunkaszam != 0 : false;
            meg |= kvkell ? kv.LastMunkaszam != 0 : false;

            if (!meg || brutto.Value == 0)
            {
                MessageBox.Show("Az bevitt összeg csak a maximum értékkel együtt!");
                return;
            }

            if (mkell && mszam.LastMunkaszam != 0)
            {
                // The limit uses absolute values, so negative amounts work too: with maxertek
                // -20000, an existing -15000 and a new -6000, 21000 exceeds 20000 and the save is
                // refused.
                double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 0, f_id, devrovnev, tools, kulcstype);
                if (Math.Abs(eddigosszeg + brutto.Value) > Math.Abs(maxertek))
                {
                    MessageBox.Show("Az bevitt összeg meghaladhatja a maximum " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " értéket!");
                    return;
                }
            }

            if (khkell && kh.LastMunkaszam != 0)
            {
                // Same limit check for the kh dimension (type 1), only when a code is chosen.
                double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 1, f_id, devrovnev, tools, kulcstype);
                if (Math.Abs(eddigosszeg + brutto.Value) > Math.Abs(maxertek))
                {
                    MessageBox.Show("Az bevitt összeg meghaladhatja a maximum " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " értéket!");
                    return;
                }
            }
            if (kvkell && kv.LastMunkaszam != 0)
            {
                // Same limit check for the kv dimension (type 2), only when a code is chosen.
                double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 2, f_id, devrovnev, tools, kulcstype);
                if (Math.Abs(eddigosszeg + brutto.Value) > Math.Abs(maxertek))
                {
                    MessageBox.Show("Az bevitt összeg meghaladhatja a maximum " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " értéket!");
                    return;
                }
            }

            {//adatbazisba update, majd ujra lista beolvasasa
                felbontasdisplay adat = new felbontasdisplay();

                // f_id 0 with newormod 0 creates a row; a nonzero f_id with newormod 1 updates it.
                adat.f_id = f_id;
                if (devrovnev == "HUF")
                {
                    adat.f_ertek = Convert.ToDecimal(brutto.Value);
                }
                else
                {
                    adat.f_ertekvaluta = Convert.ToDecimal(brutto.Value);
                    // For example 100 in currency at arfolyam 390 passes 39000 to strproc.mker
                    // with 0 as its second argument.
                    if (kellszamolni)
                        adat.f_ertek = Convert.ToDecimal(strproc.mker(brutto.Value * arfolyam, 0));
                }
                adat.f_szazalek = Convert.ToDecimal(szaz.Value);
                // Dimensions that are not required are saved with code 0.
                adat.m01 = (mkell ? mszam.LastMunkaszam : 0);
                adat.kv_kod = (kvkell ? kv.LastMunkaszam : 0);
                adat.kh_kod = (khkell ? kh.LastMunkaszam : 0);
                adat.kulcs = kulcs;

                if (dbclient.felbontasUjModi(null, adat, newormod, tools, kulcstype))
                {
                    // Reading the id back lets the reload select the saved row, including a new
                    // one if felbontasUjModi filled in its id.
                    f_id = adat.f_id;
                    dgItemsItemsSourcebeallit(true);
                    FelbontasElozoadatsave.Invoke(mszam.elozodat.fbontnev, kh.elozodat.fbontnev, kv.elozodat.fbontnev);
                }
                else
                {
                    MessageBox.Show("Nem sikerült rögzíteni! Nézze meg a háttérben lévő naplófájlt!");
                }

                // This step runs after the save attempt whether or not it succeeded.
                if (rogzit)
                {
                    bool m = true;
                    bool k = true;
                    bool v = true;

                    if (mkell)
                    {
                        // Passing 0 as the row id asks for the dimension's total; each flag stays
                        // true once its absolute total reaches maxertek.
                        double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 0, 0, devrovnev, tools, kulcstype);
                        if (Math.Abs(eddigosszeg) < Math.Abs(maxertek))
                        {
                            m = false;
                        }
                        // The title shows maxertek minus the total; each checked dimension
                        // overwrites it, so the last one checked is displayed.
                        txtTitle.Text = "Kontírozott összeg: " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " Felbontott: " + string.Format("{0:### ### ### ##0.##}", (maxertek - eddigosszeg)) + " " + devrovnev + ")";
                    }

                    // Unlike the mszam check, kh and kv count only when a code is chosen;
                    // otherwise their flags stay true.
                    if (khkell && kh.LastMunkaszam != 0)
                    {
                        double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 1, 0, devrovnev, tools, kulcstype);
                        if (Math.Abs(eddigosszeg) < Math.Abs(maxertek))
                        {
                            k = false;
                        }
                        txtTitle.Text = "Kontírozott összeg: " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " Felbontott: " + string.Format("{0:### ### ### ##0.##}", (maxertek - eddigosszeg)) + " " + devrovnev + ")";
                    }
                    if (kvkell && kv.LastMunkaszam != 0)
                    {
                        double eddigosszeg = dbclient.EddigFelbontott(null, kulcs, 2, 0, devrovnev, tools, kulcstype);
                        if (Math.Abs(eddigosszeg) < Math.Abs(maxertek))
                        {
                            v = false;
                        }
                        txtTitle.Text = "Kontírozott összeg: " + string.Format("{0:### ### ### ##0.##}", maxertek) + " " + devrovnev + " Felbontott: " + string.Format("{0:### ### ### ##0.##}", (maxertek - eddigosszeg)) + " " + devrovnev + ")";
                    }
                    // When every checked dimension is fully split the dialog ends; otherwise
                    // another new row is started.
                    if (m & k & v)
                    {
                        btOk_Click(btCancel, null);
                    }
                    else
                    {
                        btn_uj_Click(btn_uj, null);
                    }
                }
                else btSe_Click(btSe, null);

            }
        }

        /// <summary>
        /// Leaves edit mode without saving and reselects the row with id f_id in the unchanged
        /// list.
        /// </summary>
        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            strproc.Controlsenable(true, LayoutRoot);
            strproc.Controlsenable(false, MasodikGrid);
            controlsenable(false);
            dgItemsItemsSourcebeallit(false);
            dgItems.Focus();
        }
    }
}
