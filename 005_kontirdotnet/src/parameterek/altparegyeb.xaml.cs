/*
 * A user control for editing one parameter string per period. Choosing a period loads that
 * period's string from the data provider and writes its values into the grid's check boxes, combo
 * boxes and account-number text boxes, using each control's Name as the key. Saving reads the
 * controls back into the string. hpparam is the working copy and hpparam_save is the last loaded
 * or saved copy. Comparing the two when the period changes detects unsaved edits. ertekvesz must
 * run before each comparison or save so that hpparam matches the controls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interakciós logika a(z) altparegyeb.xaml ablakhoz
    /// </summary>
    public partial class altparegyeb : UserControl
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// An empty value means no period has been loaded yet, so the first selection change skips
        /// the unsaved-change check.
        /// </summary>
        string hpparam;
        string hpparam_save;
        int idoszak_azonosito;
        List<szamlatukor> tukor;

        public altparegyeb()
        {
            dbclient = new kontirdataprovider();
            hpparam = string.Empty;
            hpparam_save = string.Empty;
            idoszak_azonosito = 0;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            // Setting the selection here raises comboBoxidoszak_SelectionChanged, which loads the
            // parameters. With an empty period list nothing is selected or loaded.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    // If the active period id is not in the list, the first period is selected
                    // instead.
                    idoszakwidthparams aktidoszak = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (aktidoszak != null)
                    {
                        comboBoxidoszak.SelectedItem = aktidoszak;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(hpparam))
            {
                ertekvesz();
                // If the user cancels, the edits are lost, because hpparam is overwritten with the
                // new period's string below.
                if (hpparam != hpparam_save)
                {
                    if (MessageBox.Show(Application.Current.MainWindow,"Paraméterek megváltoztak,\r\n a változásokat menti?","Figyelmeztetés",MessageBoxButton.OKCancel ) == MessageBoxResult.OK)
                    {
                        if (!dbclient.SaveParam(idoszak_azonosito, hpparam)) MessageBox.Show("Hiba az adatok mentésekor!");
                        else hpparam_save = hpparam;
                    }
                }
            }
            idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            hpparam = dbclient.GetIdoszakParam(idoszak_azonosito);
            // Both copies start equal, so a freshly loaded period counts as unchanged.
            hpparam_save = hpparam;
            // The same account list is shared by all three account text boxes.
            tukor = dbclient.GetAllSzamlatukor(idoszak_azonosito, true);
            kt_elsz_ossz_fksz.tukor = tukor;
            kt_arf_nyer_fksz.tukor = tukor;
            kt_arf_vesz_fksz.tukor = tukor;
            // The bank list must be assigned before ertekad, which looks up the stored bank id in
            // this ItemsSource.
            kt_fifo_bank.ItemsSource = dbclient.GetAllBanktip();
            kt_fifo_bank.DisplayMemberPath = "displ";
            ertekad();
            bool w500kell = dbclient.Van500asprogramkod(idoszak_azonosito);
            kt_fifo.IsEnabled = w500kell;
            kt_fifo_bank.IsEnabled = w500kell;
        }

        private void ertekad()
        {
            XElement Element = XElement.Parse(hpparam);

            IEnumerable<CheckBox> Checkbs = fogrid.Children.OfType<CheckBox>();
            foreach (CheckBox akt in Checkbs)
            {
                // The control's Name is the parameter key. A missing key gives false.
                akt.IsChecked = strproc.FindBooleanParam(hpparam, akt.Name, false);
            }

            IEnumerable<ComboBox> combos = fogrid.Children.OfType<ComboBox>();
            foreach (ComboBox akt in combos)
            {
                if (akt != comboBoxidoszak)
                {
                    akt.SelectedIndex = strproc.FindIntegerParam(hpparam, akt.Name, 0);
                    // If the stored index does not select an item, the first item is selected
                    // instead.
                    if (akt.SelectedIndex == -1) akt.SelectedIndex = 0;
                }
                // kt_fifo_bank also goes through the index step above. Its stored value is then
                // read as a bank id and the matching item is selected. If no item matches, the box
                // is left empty.
                if (akt == kt_fifo_bank)
                {
                    int bankid = strproc.FindIntegerParam(hpparam, akt.Name, 0);
                    banktipdispl bdp = (kt_fifo_bank.ItemsSource as List<banktipdispl>).Find(x => x.dt.bankid == bankid);
                    if (bdp != null) akt.SelectedItem = bdp;
                    else akt.SelectedItem = null;
                }
            }

            IEnumerable<TextBox.SzamlaszamTextBox> texts = fogrid.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox akt in texts)
            {
                akt.Text = strproc.FindStringParam(hpparam, akt.Name, string.Empty);
            }
        }

        private void ertekvesz()
        {
            XElement Element = XElement.Parse(hpparam);

            IEnumerable<CheckBox> Checkbs = fogrid.Children.OfType<CheckBox>();
            foreach (CheckBox akt in Checkbs)
            {
                strproc.SetBooleanParam(ref hpparam, akt.Name, akt.IsChecked == true);
            }

            IEnumerable<ComboBox> combos = fogrid.Children.OfType<ComboBox>();
            foreach (ComboBox akt in combos)
            {
                // For kt_fifo_bank the index written here is overwritten under the same name just
                // below, so the stored value is the bank id.
                if (akt != comboBoxidoszak) strproc.SetIntegerParam(ref hpparam, akt.Name, akt.SelectedIndex);
                if (akt == kt_fifo_bank)
                {
                    // When no bank is selected, the bankid of a newly constructed banktipdispl is
                    // stored.
                    strproc.SetIntegerParam(ref hpparam, akt.Name, ((akt.SelectedItem == null?new banktipdispl():akt.SelectedItem) as banktipdispl).dt.bankid);
                }
            }

            IEnumerable<TextBox.SzamlaszamTextBox> texts = fogrid.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox akt in texts)
            {
                strproc.SetStringParam(ref hpparam, akt.Name, akt.Text);
            }
        }

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            ertekvesz();
            // On failure hpparam_save keeps its old value, so the edits still count as unsaved at
            // the next period change.
            if (!dbclient.SaveParam(idoszak_azonosito, hpparam)) MessageBox.Show("Hiba az adatok mentésekor!");
            else
            {
                hpparam_save = hpparam;
                MessageBox.Show("Paraméterek elmentve.");
            }
        }
    }
}
