/*
 * Modal dialog for entering an idoszak name and date range, used for both new and edited records.
 * The caller sets uj and elsoidoszak before ShowDialog. The Loaded handler reads them to show the
 * template picker and, for a new record, to prefill the dates and name from the latest idoszak.
 * btOk_Click validates the input and sets DialogResult, after which the caller reads tb_nev,
 * Datumtol, Datumig and cb_kixnetek directly. kontirfbkix_Click can add a template converted from
 * an Excel file.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Xml.Linq;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for idoszakpopup.xaml
    /// </summary>
    public partial class idoszakpopup : Window
    {
        public bool uj;
        public bool elsoidoszak;
        /// <summary>
        /// Overwritten in the Loaded handler with the latest idoszak from the provider.
        /// </summary>
        public idoszak elozoidoszak;
        kontirdataprovider dbclient;

        public idoszakpopup()
        {
            prgvar.WriteLog("BEGIN");
            uj = false;
            elsoidoszak = false;
            elozoidoszak = null;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(idoszakpopup_Loaded);
        }

        void idoszakpopup_Loaded(object sender, RoutedEventArgs e)
        {
            kixnetlabel.Visibility = prgvar.BooleanToVisibility(uj);
            cb_kixnetek.Visibility = kixnetlabel.Visibility;
            kontirfbkix.Visibility = kixnetlabel.Visibility;
            elozoidoszak = dbclient.UtolsoIdoszak();

            if (uj)
            {
                // The casts below require GetAllSablon to return a List<sablon>.
                cb_kixnetek.ItemsSource = dbclient.GetAllSablon((Int16)0);
                if (!elsoidoszak)
                {   // ha próbakontir irassuk bele
                    // For any idoszak after the first, this entry goes to index 0 and so becomes
                    // the default selection.
                    var kutya = new sablon
                    {
                        displnev= "Idoszak nyitás",
                        filenev = @"DB:PROBAKONTIR"
                    };
                    ((List<sablon>)cb_kixnetek.ItemsSource).Insert(0, kutya);
                }
                cb_kixnetek.DisplayMemberPath = "displnev";
                if (((List<sablon>)cb_kixnetek.ItemsSource).Count > 0) cb_kixnetek.SelectedIndex = 0;

                // The new range starts the day after the previous end and runs to the last day of
                // that start's year. A previous end on the last day of year Y gives a start on the
                // first day of Y+1, an end on the last day of Y+1, and the name Y+1. A previous
                // end of 30 June gives 1 July to 31 December of the same year.
                var kszdt = Convert.ToDateTime(elozoidoszak.idoszak_vege).AddDays(1);   // kövi év 1
                var vgdt = new DateTime(kszdt.Year + 1, 1, 1).AddDays(-1);
                Datumtol.datum.SelectedDate = kszdt;
                Datumtol.SelectedDate = kszdt;
                Datumtol.datum.Text = kszdt.ToString(prgvar.dateformat);
                Datumig.datum.DisplayDate = vgdt;
                Datumig.SelectedDate = vgdt;
                Datumig.datum.Text = vgdt.ToString(prgvar.dateformat);
                // The start date is editable only for the first idoszak; later ones are fixed to
                // follow the previous end.
                Datumtol.IsEnabled = elsoidoszak;

                tb_nev.Text = kszdt.Year.ToString();
            }
            else
            {
                cb_kixnetek.Visibility = Visibility.Collapsed;
                kontirfbkix.Visibility = Visibility.Collapsed;
            }
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {

            if (string.IsNullOrEmpty(tb_nev.Text))
            {
                MessageBox.Show("idoszak_nev_megadasa");
                tb_nev.Focus();
                return;
            }
            if (Datumtol.SelectedDate == null)
            {
                MessageBox.Show("idoszak_datum_tol_megadasa");
                if (Datumtol.IsEnabled) Datumtol.Focus();
                return;
            }

            // If either date is null the lifted comparison is false, so a blank end passes this
            // check.
            if (Datumig.SelectedDate < Datumtol.SelectedDate)
            {
                MessageBox.Show("idoszak_datum_ig_megadasa");
                Datumig.Focus();
                return;
            }

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void kontirfbkix_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = "Excel Files (.xls)|*.xls";
            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                // Any exception from conversion, loading or the list update is swallowed without a
                // message.
                try
                {
                    var skutya = new sablon();
                    // KixConvert must leave its output beside the input under the same name plus
                    // ".xml", because that path is loaded next.
                    skutya.filenev = dlg.FileName + ".xml";
                    dbclient.KixConvert(dlg.FileName);
                    var x = XElement.Load(skutya.filenev);
                    // Without a kszerv attribute the new entry has no display name.
                    if (x.Attribute("kszerv") != null)
                    {
                        skutya.displnev = x.Attribute("kszerv").Value;
                    }
                    ((List<sablon>)cb_kixnetek.ItemsSource).Add(skutya);
                    cb_kixnetek.UpdateLayout();
                    cb_kixnetek.SelectedItem = skutya;
                }
                catch { }
            }
        }
    }
}
