/*
 * A WPF dialog for editing a formula in the range_keplet text box. When the window loads, it fills
 * three grids: variables from wkdc plus internal variables, a fixed list of function names, and
 * the apeh_agy records. The Select button inserts the picked item into the text box at the caret.
 * OK runs a syntax check through KontirKiertekelo, but only when the text starts with "=". The
 * caller must assign wkdc before the window loads, because the constructor leaves it null and
 * OnLoaded queries it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class obrkepletpopup : Window
    {
    /// <summary>
    /// Database context supplied by the caller; OnLoaded and the OK syntax check both read through
    /// it.
    /// </summary>
    public kontirdataEntities wkdc;
		string error;
        public int felbonttipid;
        public obrkepletpopup()
        {
            wkdc = null;
            error = String.Empty;
            felbonttipid = 0;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Builds a fresh list on each call. valt_nev is the text inserted into the formula, and
        /// valt_label is the text shown in the grid.
        /// </summary>
        public List<Fuggvenyek> GetAllFuggvenyek()
        {
            List<Fuggvenyek> list = new List<Fuggvenyek>();
            list.Add(new Fuggvenyek() { valt_nev = "SZOVEG", valt_label = "SZOVEG (jel, vagy szöveg)" });
            list.Add(new Fuggvenyek() { valt_nev = "SZAMKEREK", valt_label = "SZÁMKEREK (szám, egész szám)" });
            list.Add(new Fuggvenyek() { valt_nev = "SORSZAM", valt_label = "SORSZÁM (egész szám)" });
            list.Add(new Fuggvenyek() { valt_nev = "DATUMADAT", valt_label = "DÁTUMADAT (dátum, számorki)" });
            list.Add(new Fuggvenyek() { valt_nev = "DATUMTOL", valt_label = "DÁTUMTÓL (dátum, szám verzió)" });
            list.Add(new Fuggvenyek() { valt_nev = "ABSZ", valt_label = "ABSZ (szám, abszolút érték)" });
            list.Add(new Fuggvenyek() { valt_nev = "KEREK", valt_label = "KEREK (szöveg, formázó vesszőkkel)" });
            list.Add(new Fuggvenyek() { valt_nev = "HA", valt_label = "HA (ha, <feltétel>)" });
            list.Add(new Fuggvenyek() { valt_nev = "HAHIBA", valt_label = "HAHIBA (hibakezelő)" });
            list.Add(new Fuggvenyek() { valt_nev = "SUM2TOL", valt_label = "SUM2TÓL (SUM mod, tól-ig)" });
            list.Add(new Fuggvenyek() { valt_nev = "SZUM2TOL", valt_label = "SZUM2TÓL (SZUM mod, tól-ig)" });
            list.Add(new Fuggvenyek() { valt_nev = "VALUE", valt_label = "VALUE" });
            list.Add(new Fuggvenyek() { valt_nev = "TEXT", valt_label = "TEXT" });
            return list;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only records whose valt_mezobol is 0, 1 or 100 are offered as variables.
            List<apeh_apv> valtozok = wkdc.apeh_apv.Where(x => 
                x.valt_mezobol == 0 
                || x.valt_mezobol == 1
                || x.valt_mezobol == 100
                ).OrderBy(x=>x.valt_nev).ToList();
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_01", valt_label = "Belső változó 01" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_02", valt_label = "Belső változó 02" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_03", valt_label = "Belső változó 03" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_04", valt_label = "Belső változó 04" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_05", valt_label = "Belső változó 05" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_06", valt_label = "Belső változó 06" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_07", valt_label = "Belső változó 07" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_08", valt_label = "Belső változó 08" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_09", valt_label = "Belső változó 09" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_10", valt_label = "Belső változó 10" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_11", valt_label = "Belső változó 11" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_12", valt_label = "Belső változó 12" });
            valtozok.Add(new apeh_apv() { valt_nev = "BELSO_VALTOZO_13", valt_label = "Belső változó 13" });
            // Sorts again after appending the thirteen internal variables, so they appear among
            // the database variables in name order instead of at the end.
            valtozok = valtozok.OrderBy(x => x.valt_nev).ToList();
            dgItemsv.ItemsSource = valtozok;
            // Selects the first row only when the list has rows. The function list below always
            // holds thirteen entries, so it is selected without a check.
            if (valtozok.Count > 0) dgItemsv.SelectedIndex = 0;

            dgItemsf.ItemsSource = GetAllFuggvenyek();
            dgItemsf.SelectedIndex = 0;

            // Collectors are listed by gyujto_kod, which is also the text that Select inserts for
            // this tab.
            List<apeh_agy> gyujtok = wkdc.apeh_agy.OrderBy(x=>x.gyujto_kod).ToList();
            dgItemsa.ItemsSource = gyujtok;
            if (gyujtok.Count > 0) dgItemsa.SelectedIndex = 0;

            range_keplet.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;

            bool nincshiba = true;
            this.error = String.Empty;

            // Validation runs only for the btOk button. Any other sender skips straight to
            // accepting the dialog.
            if (button == this.btOk)
            {
                string kifejezes = this.range_keplet.Text;
                // Text without a leading "=" is accepted without any check. An empty box is also
                // accepted, because the Length test fails before Substring is called.
                if (kifejezes.Length > 0 && kifejezes.Substring(0, 1) == "=")
                {
                    // Strips the "=" before checking, so "=ABSZ(x)" is checked as "ABSZ(x)".
                    kifejezes = kifejezes.Substring(1);

                    ValtozoKiertekelesehezseged vke = new ValtozoKiertekelesehezseged(this.wkdc, new idoszakwidthparams());
                    KontirKiertekelo kk = new KontirKiertekelo(vke);
                    // On failure, the message shows the expression and KifErr, and DialogResult
                    // stays unset, so the window remains open for editing.
                    if (!kk.Szintaktikaiellenorzes(kifejezes))
                    {
                        MessageBox.Show(kifejezes + " hiba" + kk.KifErr);
                        nincshiba = false;
                    }
                }
            }

            if (nincshiba)
            {
                // Setting DialogResult to true closes a dialog opened with ShowDialog and returns
                // true to the caller.
                this.DialogResult = true;
            }
            

        }
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            // Tab 0 is variables, tab 1 is functions and tab 2 is collectors; each tab reads from
            // its own grid.
            if (tabControl1.SelectedIndex == 0)
            {
                apeh_apv apeh_apv = dgItemsv.SelectedItem as apeh_apv;
                // Returning early when nothing is selected also skips the Focus call at the end.
                if (apeh_apv == null) return;

                // Assigning SelectedText replaces any highlighted text, or inserts at the caret if
                // nothing is highlighted. A variable goes in as "[" followed by its name, for
                // example "[BELSO_VALTOZO_01".
                range_keplet.SelectedText = "[" + apeh_apv.valt_nev;
            }

            if (tabControl1.SelectedIndex == 1)
            {
                Fuggvenyek fuggveny = dgItemsf.SelectedItem as Fuggvenyek;
                if (fuggveny == null) return;

                range_keplet.SelectedText = fuggveny.valt_nev;
            }
            if (tabControl1.SelectedIndex == 2)
            {
                apeh_agy apeh_agy = dgItemsa.SelectedItem as apeh_agy;
                if (apeh_agy == null) return;

                range_keplet.SelectedText = apeh_agy.gyujto_kod;
            }

            range_keplet.Focus();
        }


    }
}
