/*
 * A WPF panel that lists ledger accounts for a chosen period and breaks the selected account down
 * by month. Choosing a period in comboBoxidoszak loads two lists: the monthly values of every
 * account (fkt) and the account list shown in dgItems. Selecting an account filters fkt into
 * fktreszlet, with an opening row, one row per month and a closing row, and shows it in
 * dgItemsertekek. Checkboxes and the btp, btm and btcs buttons switch rows in or out through their
 * van flag. After each change sumi recomputes the totals of the included rows and of all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.Timers;
using System.ServiceModel;
using System.Windows.Forms.Integration;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for fokonyvitorzsreszleteslekerdezese.xaml
    /// </summary>
    public partial class fokonyvitorzsreszleteslekerdezese : UserControl
    {
        /// <summary>
        /// fkt holds the monthly values of every account for the current period, and fktreszlet
        /// holds the rows built from it for the selected account only.
        /// </summary>
        kontirdataprovider dbclient;
        List<fokonyvitorzsdisplay> save;
        List<fokonyvitorzsertek> fkt;
        List<fokonyvitorzsertek> fktreszlet;

        /// <summary>
        /// Period start and end; with both at MinValue before a period is chosen, the month loop in
        /// dgItems_SelectionChanged adds no monthly rows.
        /// </summary>
        DateTime kezd, veg;

        String f01;
        short idoszak_azonosito;
        public fokonyvitorzsreszleteslekerdezese()
        {
            dbclient = new kontirdataprovider();
            fktreszlet = new List<fokonyvitorzsertek>();
            kezd = DateTime.MinValue;
            veg = DateTime.MinValue;
            f01 = string.Empty;
            idoszak_azonosito = 0;
            InitializeComponent();
            this.Loaded += fokonyvitorzsreszleteslekerdezese_Loaded;
            this.dgItems.SelectionChanged += dgItems_SelectionChanged;
            // The total fields are display-only and are written only by sumi.
            this.s1t.IsReadOnly = true;
            this.s1k.IsReadOnly = true;
            this.s1te.IsReadOnly = true;
            this.s1ke.IsReadOnly = true;
            this.s2t.IsReadOnly = true;
            this.s2k.IsReadOnly = true;
            this.s2te.IsReadOnly = true;
            this.s2ke.IsReadOnly = true;
        }

        /// <summary>
        /// Appends to fktreszlet the row for one year and month, or a zero row marked included when
        /// the filtered list has no such record.
        /// </summary>
        void fktreszletadd(int ev,int honap, List<fokonyvitorzsertek> fktreszletseged)
        {

            fokonyvitorzsertek fbel = fktreszletseged.Find(delegate (fokonyvitorzsertek dsp)
            { return ((dsp.ev == ev) && (dsp.honap == honap)); });
            if (fbel == null)
            {
                fokonyvitorzsertek fok = new fokonyvitorzsertek();
                fok.van = true;
                fok.ev = ev;
                fok.honap = honap;
                fok.tart = 0;
                fok.kov = 0;

                fktreszlet.Add(fok);
            }
            else
            {
                // The found record goes through strproc.CloneObject, and the result is what gets
                // marked included and added to fktreszlet.
                fokonyvitorzsertek fcl = strproc.CloneObject(fbel) as fokonyvitorzsertek;
                fcl.van = true;
                fktreszlet.Add(fcl);
            }


        }
        private void dgItems_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            szamlatukor akt = dgItems.SelectedItem as szamlatukor;
            if (akt == null)
                return;
            fktreszlet.Clear();

            List<fokonyvitorzsertek> fktreszletseged;
            // With f00 "N", every fksz starting with f01 counts, ignoring case, so "31" takes in
            // both "311" and "3125"; their values are summed per year and month to give one row
            // per month.
            if (akt.f00 == "N")
            {
                fktreszletseged = fkt.Where(c => string.Compare(c.fksz, 0, akt.f01, 0, akt.f01.Length, true) == 0).ToList();
                fktreszletseged = (from c in fktreszletseged
                                   group c by new { c.ev, c.honap } into g
                                   select new fokonyvitorzsertek
                                   {
                                       ev = g.Key.ev,
                                       honap = g.Key.honap,
                                       tart = g.Sum(x => x.tart),
                                       kov = g.Sum(x => x.kov)
                                   }).ToList();

            }
            else
                fktreszletseged = fkt.Where(c => c.fksz == akt.f01).ToList();


            // Month 0 is the opening row and month 13 the closing row. For kezd 2023-01-01 and veg
            // 2023-12-31 this gives 14 rows: (2023,0), months 1 to 12, then (2023,13). Because veg
            // is exclusive, a veg of 2023-12-01 would leave December out.
            fktreszletadd(kezd.Year, 0, fktreszletseged);//fordulo ertek
            for (var day = kezd; day < veg; day = day.AddMonths(1))
            {
                fktreszletadd(day.Year, day.Month, fktreszletseged);
            }

            fktreszletadd(veg.Year, 13,fktreszletseged);//fordulo ertek

            // Handing the grid the same List instance again would not refresh it, since List
            // raises no change notifications; clearing ItemsSource first forces a full rebind.
            dgItemsertekek.ItemsSource = null; //ez javitja ki a bugot
            dgItemsertekek.ItemsSource = fktreszlet;
            dgItemsertekek.UpdateLayout();
            sumi();
        }
        private void fokonyvitorzsreszleteslekerdezese_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

            // The stored period id is chosen if it is found in the list; otherwise the first
            // period is chosen.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0)
                    comboBoxidoszak.SelectedIndex = 0;
                else
                {
                    idoszakwidthparams i = prgvar.idoszakok.Find(delegate (idoszakwidthparams dsp) { return (dsp.idoszak_azonosito == prgvar.Aktidoszak_id); });
                    if (i != null)
                        comboBoxidoszak.SelectedItem = i;
                    else
                        comboBoxidoszak.SelectedIndex = 0;
                }
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            using (new StackedCursorOverride(Cursors.Wait))
            {

                f01 = tb_src.Text;
                // Clearing the grid first drops the old selection, and dgItems_SelectionChanged
                // ignores a null selection.
                dgItems.ItemsSource = null;

                idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                kezd = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete;
                // A period with no end date ends at the last booking date the server returns for
                // it.
                if ((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege == null)
                    veg = dbclient.UtolsoKonyvelesidatum(idoszak_azonosito);
                else
                    veg = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege ?? DateTime.Today;

                // fkt must be loaded before rows are selected below, because each selection
                // rebuilds the detail rows from fkt.
                fkt = dbclient.GettAllFokonyvitorzsertekHavibontasban(null, idoszak_azonosito);

                save = dbclient.GetAllSzamlatukorDisplay(idoszak_azonosito);
                dgItems.ItemsSource = save;
                if ((dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count > 0)
                {

                    // Text typed before the reload is kept, so the same account is selected again
                    // by prefix; otherwise the first row is selected.
                    if (!string.IsNullOrEmpty(f01))
                    {
                        fokonyvitorzsdisplay dsp = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Find(this.f01Kereses);
                        if (dsp != null)
                        {
                            this.dgItems.SelectedItem = dsp;
                            this.dgItems.UpdateLayout();
                            this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, this.dgItems.Columns[0]);
                        }
                    }
                    else
                    {
                        this.dgItems.SelectedIndex = 0;
                        this.dgItems.UpdateLayout();
                        this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, this.dgItems.Columns[0]);
                    }
                }

                tb_src.Focus();
            }

        }

        private bool f01Kereses(fokonyvitorzsdisplay dsp)
        {
            // Prefix test ignoring case; it is only called when f01 is not empty.
            return string.Compare(dsp.f01.ToUpper(), 0, f01, 0, f01.Length, true) == 0;
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null)
                return;

            // An empty search text compares zero characters and so matches the first account. When
            // nothing matches, the selection stays where it was.
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();

            fokonyvitorzsdisplay talalt = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Find(delegate (fokonyvitorzsdisplay dsp)
            { return (string.Compare(dsp.f01.ToUpper(), 0, keres, 0, keres.Length, true) == 0); });
            if (talalt != null)
            {
                this.dgItems.SelectedItem = talalt;
                this.dgItems.UpdateLayout();
                this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, this.dgItems.Columns[0]);
            }

        }

        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {

            fokonyvitorzsdisplay fsz = dgItems.SelectedItem as fokonyvitorzsdisplay;
            if (fsz == null)
                return;
            // PageUp and PageDown jump 5 rows and are clamped to the list. From index 3, PageUp
            // gives -2, which becomes 0; with 10 rows, PageDown from 7 gives 12, which becomes 9.
            // Any other key reselects the current row.
            int fejlec = 5;

            int ok = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count;
            if (ok > 0)
            {
                int honnan = dgItems.SelectedIndex;

                switch (e.Key)
                {
                    case Key.PageUp:
                        honnan = honnan - fejlec;
                        if (honnan < 0)
                            honnan = 0;
                        break;
                    case Key.PageDown:
                        honnan = honnan + fejlec;
                        if (honnan >= ok)
                            honnan = ok - 1;
                        break;
                    case Key.Down:
                        if (honnan < ok - 1)
                            honnan = honnan + 1;
                        break;
                    case Key.Up:
                        if (honnan > 0)
                            honnan = honnan - 1;
                        break;
                }

                dgItems.SelectedIndex = honnan;
                dgItems.SelectedItem = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>)[honnan];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }


        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox Tag carries the evhonap value of its row. IsChecked as null converts to
            // false, so an indeterminate box counts as unchecked.
            int i = Convert.ToInt32((sender as CheckBox).Tag);

            foreach (fokonyvitorzsertek c in fktreszlet)
            {
                if (c.evhonap == i)
                    c.van = Convert.ToBoolean((sender as CheckBox).IsChecked);

            }

            sumi();
        }
        /// <summary>
        /// s1t and s1k sum tart and kov over the included rows only, while s2t and s2k sum them
        /// over all rows. Each pair's difference goes to one side only. For example s1t 500 and s1k
        /// 300 give s1te 200 and s1ke 0.
        /// </summary>
        private void sumi()
        {
            s1t.Value = 0; s1k.Value = 0; s2t.Value = 0; s2k.Value = 0;
            foreach (fokonyvitorzsertek c in fktreszlet)
            {
                s1t.Value += Convert.ToDouble(c.van ? c.tart : 0);
                s1k.Value += Convert.ToDouble(c.van ? c.kov : 0);
                s2t.Value += Convert.ToDouble(c.tart);
                s2k.Value += Convert.ToDouble(c.kov);
            }
            s1te.Value = s1t.Value > s1k.Value ? s1t.Value - s1k.Value : 0;
            s1ke.Value = s1k.Value > s1t.Value ? s1k.Value - s1t.Value : 0;
            s2te.Value = s2t.Value > s2k.Value ? s2t.Value - s2k.Value : 0;
            s2ke.Value = s2k.Value > s2t.Value ? s2k.Value - s2t.Value : 0;
        }

        /// <summary>
        /// Shared handler: btp includes every row, btm excludes every row, and btcs inverts each
        /// row. The grid is then rebound so it shows the changed flags before the totals are
        /// recomputed.
        /// </summary>
        private void btp_Click(object sender, RoutedEventArgs e)
        {
            foreach (fokonyvitorzsertek c in fktreszlet)
            {
                if (sender == btp)
                    c.van = true;
                if (sender == btm)
                    c.van = false;
                if (sender == btcs)
                    c.van = (!c.van);

            }
            dgItemsertekek.ItemsSource = null;
            dgItemsertekek.ItemsSource = fktreszlet;
            dgItemsertekek.UpdateLayout();
            sumi();
        }
    }
}
