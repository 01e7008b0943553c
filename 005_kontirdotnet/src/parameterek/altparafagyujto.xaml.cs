/*
 * Edits a per-period parameter set held as an XML string, covering checkboxes, combo boxes and
 * seven yearly text-box values stored under the name plus the year. Choosing a period loads the
 * string and keeps a copy, so unsaved edits can be detected. ertekad fills the controls and the
 * year list, and the year combo loads the text boxes for that year. Each text box writes back to
 * the string when it loses focus, and saving first folds the remaining controls in through
 * ertekvesz and then stores the string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for altparafagyujto.xaml
    /// </summary>
    public partial class altparafagyujto : UserControl
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Working copy of the period's parameter XML. hpparam_save is the copy last loaded or
        /// saved, and any difference between the two counts as unsaved edits.
        /// </summary>
        private string hpparam;
        private string hpparam_save;
        /// <summary>
        /// Base names of the yearly values. Each must match a text box Name, and the stored element
        /// is the name, an underscore and the year.
        /// </summary>
        private string[] afa_eu;
        private List<apeh_agy> tukor;
        /// <summary>
        /// Period whose parameters are loaded. It is used to restore the combo when navigation is
        /// cancelled and as the key when saving.
        /// </summary>
        private int idoszak_azonosito;
        public altparafagyujto()
        {
            dbclient = new kontirdataprovider();
            hpparam = string.Empty;
            hpparam_save = string.Empty;
            afa_eu = new string[] { "kt_afa_eu_import", "kt_afa_eu_import_szolg", "kt_afa_eu_export", "kt_afa_eu_export_szolg","kt_afa_nemeu_import"
                                    ,"kt_forditotttermekbeszerzes_gyujto_kodok","kt_forditotttermekertekesites_gyujto_kodok"};
            idoszak_azonosito = 0;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // One collector list is shared by all seven text boxes.
            tukor = dbclient.GetAllAfagyujto();
            this.kt_afa_eu_import.tukor = tukor;
            this.kt_afa_eu_export_szolg.tukor = tukor;
            this.kt_afa_eu_export.tukor = tukor;
            this.kt_afa_eu_import_szolg.tukor = tukor;
            this.kt_afa_nemeu_import.tukor = tukor;
            this.kt_forditotttermekbeszerzes_gyujto_kodok.tukor = tukor;
            this.kt_forditotttermekertekesites_gyujto_kodok.tukor = tukor;
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                // An Aktidoszak_id of 0, or an id missing from the list, falls back to the first
                // period. Setting the selection triggers the load.
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    idoszakwidthparams talalat = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (talalat != null)
                    {
                        comboBoxidoszak.SelectedItem = talalat;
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
            // An empty hpparam means nothing has been loaded yet, so the first selection skips the
            // unsaved-changes check.
            if (!string.IsNullOrEmpty(hpparam))
            {
                if (hpparam != hpparam_save)
                {
                    if (MessageBox.Show(Application.Current.MainWindow, "A megváltoztatott adatok a mentés nélkül elvesznek! Elnavigál?", "Kérdés", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        // Detaching the handler keeps the restored selection from rerunning this
                        // method and asking the question again.
                        comboBoxidoszak.SelectionChanged -= comboBoxidoszak_SelectionChanged;
                        comboBoxidoszak.SelectedItem = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == this.idoszak_azonosito);
                        comboBoxidoszak.SelectionChanged += comboBoxidoszak_SelectionChanged;
                        return;
                    }
                }
            }
             
            // On a confirmed or clean change, the new period's parameters replace the working copy
            // and discard any unsaved edits.
            idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
             this.hpparam = dbclient.GetIdoszakParam(this.idoszak_azonosito);
             this.hpparam_save = this.hpparam;
            this.ertekad();
        }

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            
            this.ertekvesz();
            // On failure hpparam_save is not updated, so the edits still count as unsaved.
            if (!dbclient.SaveParam(this.idoszak_azonosito, this.hpparam))
                MessageBox.Show("Nem sikerült elmenteni!");
            else
            {
                hpparam_save = hpparam;
                MessageBox.Show("Sikerült elmenteni!");
            }
        }

        private void ertekad()
        {
            // A missing kt_afa_gyujto parameter defaults to checked.
            kt_afa_gyujto.IsChecked = Convert.ToBoolean(strproc.FindBooleanParam(this.hpparam, "kt_afa_gyujto", true));

            // idoszakvege holds the period's start date and is the first month of the year range.
            DateTime idoszakvege = Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete); ;
            DateTime akt;
            // With no end date, the range runs to today, or stays at the start date if the period
            // begins in the future.
            if ((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege != null)
            {
                akt = Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege);
            }
            else
            {
                if (DateTime.Today < Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete))
                    akt = Convert.ToDateTime((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete);
                else
                    akt = DateTime.Today;
            }

            List<int> items = new List<int>();
            // The loop steps one month at a time and records the year it reaches. For example, a
            // period from the eleventh month of year Y to the second month of Y+2 gives Y, Y+1 and
            // Y+2 after Distinct.
            for (DateTime i = idoszakvege; i <= akt; i = i.AddMonths(1))
                items.Add(i.Year);
            items = items.Distinct().ToList();
            adoevekcombo.ItemsSource = items;
            adoevekcombo.SelectedIndex = 0;
            // The call loads the text boxes for the first, earliest year.
            adoevekcombo_SelectionChanged(null, null);

        }

        private void ertekvesz()
        {
            strproc.SetBooleanParam(ref this.hpparam, "kt_afa_gyujto", kt_afa_gyujto.IsChecked.GetValueOrDefault());
            XElement readed = XElement.Parse(this.hpparam);
            //checkboxok
            IEnumerable<CheckBox> chChild = fogrid.Children.OfType<CheckBox>();
            foreach (CheckBox cld in chChild)
            {
                // Each checkbox on fogrid is stored under its own Name. Unchecked and
                // indeterminate both store false.
                strproc.SetBooleanParam(ref this.hpparam, cld.Name, cld.IsChecked == true);
            }
            //combok
            IEnumerable<ComboBox> chChildcmb = fogrid.Children.OfType<ComboBox>();
            foreach (ComboBox cld in chChildcmb)
            {
                // The period combo is skipped. Every other combo stores its selected index, which
                // is -1 when nothing is selected.
                if (cld != comboBoxidoszak )
                    strproc.SetIntegerParam(ref this.hpparam, cld.Name, cld.SelectedIndex);
            }
            //textboxok
            IEnumerable<TextBox.AfagyujtoTextBox> chChildtxt = fogrid.Children.OfType<TextBox.AfagyujtoTextBox>();
            foreach (TextBox.AfagyujtoTextBox cld in chChildtxt)
            {
                // Text boxes are also stored under their bare Name, without the year suffix that
                // the yearly values use.
                strproc.SetStringParam(ref this.hpparam, cld.Name, cld.Text);
            }
            
        }

        private void adoevekcombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (adoevekcombo.SelectedItem == null) return;
            int ev = (int)adoevekcombo.SelectedItem;
            if (ev == -1) return;
            XElement readed = XElement.Parse(this.hpparam);
            IEnumerable<TextBox.AfagyujtoTextBox> chChildtxt = fogrid.Children.OfType<TextBox.AfagyujtoTextBox>();
            foreach (TextBox.AfagyujtoTextBox cld in chChildtxt)
            {
                // Clearing first means a year with no stored element shows empty fields rather
                // than the previous year's values.
                cld.Text = string.Empty;
            }
            foreach (string param in this.afa_eu)
            {
                string parametername = param + "_" + ev.ToString();
                // Only direct children of the root element are searched.
                XElement sub = readed.Element(parametername);
                if (sub != null)
                {
                    foreach (TextBox.AfagyujtoTextBox cld in chChildtxt)
                    {
                        if (cld.Name == param)
                            cld.Text = sub.Value;
                    }
                }
            }
        }

        private void kt_afa_eu_import_LostFocus(object sender, RoutedEventArgs e)
        {
            int ev = (int)adoevekcombo.SelectedItem;
            // The key comes from the sender's Name, so any text box using this handler writes its
            // own value for the selected year. This change makes hpparam differ from the saved
            // copy.
            strproc.SetStringParam(ref this.hpparam, (sender as TextBox.AfagyujtoTextBox).Name + "_" + ev.ToString(), (sender as TextBox.AfagyujtoTextBox).Text);
        }
    }
}
