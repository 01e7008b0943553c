/*
 * Edits, for a period chosen in a combo box, a yes/no flag for each calendar month of that period,
 * stored in the period's XML parameter sheet under kerosiadovezerles plus year and month.
 * Selecting a period fetches its sheet, prunes flags for earlier months and builds one grid row
 * per month. Checkbox clicks change the sheet in memory, and the save button stores it. hpparam
 * holds the working sheet and hpparam_save the text as last loaded or saved, so a difference
 * between them marks unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using p = kontirdotnet.prgvar;
using System.Windows.Documents;
using System.Xml.Linq;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for altparvezerlo.xaml
    /// </summary>
    public partial class altparvezerlo : UserControl
    {
        private kontirdataprovider dbclient;
        string hpparam;
        string hpparam_save;
        /// <summary>
        /// The period whose sheet is in hpparam; saves are made under this period.
        /// </summary>
        int idoszak_azonosito;

        public altparvezerlo()
        {
            dbclient = new kontirdataprovider();
            hpparam = string.Empty;
            hpparam_save = string.Empty;
            idoszak_azonosito = 0;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting SelectedIndex or SelectedItem below raises SelectionChanged, which loads the
            // sheet. With no periods nothing is selected or loaded, and an Aktidoszak_id of 0 or
            // one not in the list falls back to the first period.
            comboBoxidoszak.ItemsSource = p.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (p.Aktidoszak_id == 0)
                    comboBoxidoszak.SelectedIndex = 0;
                else
                {
                    idoszakwidthparams idoszak = p.idoszakok.Find(x => x.idoszak_azonosito == p.Aktidoszak_id);
                    if (idoszak != null)
                        comboBoxidoszak.SelectedItem = idoszak;
                    else
                        comboBoxidoszak.SelectedIndex = 0;
                }
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pending edits are offered for saving before the switch, while idoszak_azonosito
            // still names the previous period, so they are saved under that period; Cancel drops
            // them.
            if (!string.IsNullOrEmpty(hpparam))
            {
                if (hpparam != hpparam_save)
                {
                    if (MessageBox.Show(Application.Current.MainWindow, "Mentésre vár a paraméterlap!\n Ki akarja menteni?", "Mentésre vár!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        if (!dbclient.SaveParam(idoszak_azonosito, hpparam))
                            MessageBox.Show("Nem sikerült a paraméterlap mentése!");
                        else
                            hpparam_save = hpparam;
                    }
                }
                
            }

            idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            hpparam = dbclient.GetIdoszakParam(idoszak_azonosito);
            hpparam_save = hpparam;

            DateTime idoszak_kezdet = Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete);
            DateTime idoszak_veg = Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege);
            // An open-ended period runs to today, or to its own start if that is later, so it
            // always gets at least one row.
            if ((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege == null)
            {
              if (DateTime.Today < idoszak_kezdet)
                    idoszak_veg = idoszak_kezdet;
              else
                idoszak_veg = DateTime.Today;
            }

            // Months are not zero-padded: month 3 of year Y gives kerosiadovezerlesY_3.
            string elementnev = "kerosiadovezerles" + idoszak_kezdet.Year.ToString() + "_" + idoszak_kezdet.Month.ToString();

            XElement xml = XElement.Parse(hpparam);
            XElement element = xml.Element(elementnev);

            // If the start month has no flag yet, flags for the months from January 2000 up to the
            // month before the start are removed, so entries from earlier periods are not carried
            // into this sheet.
            if (element == null)
            {
                DateTime kezdet = new DateTime(2000, 1, 1);
                for (DateTime dt = kezdet; dt < idoszak_kezdet; dt = dt.AddMonths(1))
                {
                    string elementnev2 = "kerosiadovezerles" + dt.Year.ToString() + "_" + dt.Month.ToString();
                    XElement secondelement = xml.Element(elementnev2);

                    if (secondelement != null)
                    {
                       
                        secondelement.Remove();
                    }
                }
            }

            // hpparam_save was taken before pruning, so the pruned sheet can count as unsaved.
            hpparam = xml.ToString();
            dgItems.ItemsSource = null;
            List<vezerlodisplay> displays = new List<vezerlodisplay>();
            DateTime mettol = new DateTime(idoszak_kezdet.Year, idoszak_kezdet.Month, 1);
            // Rows run monthly from the first day of the start month to the end date inclusive.
            // For example, start month 3 with the end in month 5 of the same year gives rows 3, 4
            // and 5, each unticked unless the sheet sets its flag.
            for (DateTime dt = mettol; dt <= idoszak_veg; dt = dt.AddMonths(1))
            {
                vezerlodisplay d = new vezerlodisplay();
                d.nev = dt.Year.ToString() + ". " + dt.Month.ToString() + ". hónap";
                d.vezerlokod = dt.Year.ToString() + "_" + dt.Month.ToString();
                d.van = strproc.FindBooleanParam(hpparam, "kerosiadovezerles" + d.vezerlokod, false);
                displays.Add(d);
            }
            dgItems.ItemsSource = displays;
        }

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            // Only a successful save updates the saved copy.
            if (!dbclient.SaveParam(idoszak_azonosito, hpparam))
                MessageBox.Show("Nem sikerült a paraméterlap mentése!");
            else
            {
                hpparam_save = hpparam;
                MessageBox.Show("Mentés rendben");
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the row's vezerlokod, which matches the row and names the flag.
            // hpparam_save is left untouched, so the edit counts as unsaved.
            string tag = (sender as CheckBox).Tag.ToString();
            foreach (vezerlodisplay item in (dgItems.ItemsSource as List<vezerlodisplay>))
            {
                if (item.vezerlokod == tag)
                {
                    item.van = Convert.ToBoolean((sender as CheckBox).IsChecked);
                    strproc.SetBooleanParam(ref hpparam, "kerosiadovezerles" + item.vezerlokod, item.van);
                }
            }
        }
    }
}
