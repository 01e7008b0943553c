/*
 * Lists the apeh_nyo records the data provider returns for the nynev filter, and lets the user
 * change the formula and zero flag of the selected record. Callers may set nynev and kod before
 * the window loads, and kod chooses the first selected row. An edit goes through a
 * navparametermodi dialog and is saved through the same provider. The list is then reloaded with
 * the edited row kept selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navparameterek.xaml
    /// </summary>
    public partial class navparameterek : Window
    {
        kontirdataprovider dbclient;
        public string nynev;
        public string kod;
        public navparameterek()
        {
            dbclient = new kontirdataprovider();
            nynev = string.Empty;
            kod = string.Empty;
            InitializeComponent();
            Loaded += navparameterek_Loaded;
        }

        private void navparameterek_Loaded(object sender, RoutedEventArgs e)
        {
            // The provider must return a List<apeh_nyo>, because the casts below depend on it; an
            // empty list leaves nothing selected.
            dgItems.ItemsSource = dbclient.GetAllApeh_nyo(nynev);
            if ((dgItems.ItemsSource as List<apeh_nyo>).Count() > 0)
            {
                if(!string.IsNullOrEmpty(kod))
                {
                    // The first row whose kod equals the requested one is selected; when none
                    // matches, or kod is empty, the first row is selected instead.
                    var ny = (dgItems.ItemsSource as List<apeh_nyo>).Find(dsp => dsp.kod== kod);
                    if (ny != null)
                    {
                        dgItems.SelectedItem = ny;
                        // Layout is refreshed so the newly bound rows exist before scrolling to
                        // the selection.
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
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Owner.Focus();
        }

        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            var tlista = dgItems.SelectedItem as apeh_nyo;
            if (tlista == null)
                return;
            var nv = new navparametermodi();
            nv.Owner = Application.Current.MainWindow;
            // A stored value of 1 opens the dialog checked; any other short opens it unchecked.
            nv.kellnullas = tlista.kellnullas==1;
            nv.keplet = tlista.keplet;
            nv.ShowDialog();
            if (nv.DialogResult == true)
            {
                tlista.keplet = nv.keplet;
                // The dialog never copies its checkbox back into kellnullas, so the box is read
                // directly and turned back into 1 or 0.
                tlista.kellnullas =(short)(nv.cbpost0.IsChecked == true ?1:0);               
                if (dbclient.Apeh_nyo_modi( tlista))
                {
                    // Storing the code before re-running the load handler makes the reload
                    // reselect and scroll to the edited row.
                    kod = tlista.kod;
                    navparameterek_Loaded(null, null);
                }
                else
                {
                    MessageBox.Show("Sikertelen mentés");
                }
            }
        }
    }
}
