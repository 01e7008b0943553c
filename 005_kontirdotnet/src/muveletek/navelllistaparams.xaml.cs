/*
 * A WPF window that lists the apeh_ael_display rows for the nynev value, lets the user add, edit
 * or delete them through a navellistaparammodi dialog, and calls Apeh_ael_atsorszamoz for the same
 * nynev when it closes. The Loaded handler fills the grid and selects a row. Each successful
 * change sets id and calls that handler again, so the grid is rebuilt and the affected row is
 * reselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    public partial class navelllistaparams : Window
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// Public and read on Loaded and Closed, so a caller must set it before the window loads.
        /// </summary>
        public string nynev;
        /// <summary>
        /// azon of the row to select on load; 0 means select the first row.
        /// </summary>
        public int id;

        public navelllistaparams()
        {
            dbclient = new kontirdataprovider();
            nynev = String.Empty;
            id = 0;

            this.InitializeComponent();

            this.Loaded +=new RoutedEventHandler(navelllistaparams_Loaded);
            this.Closed += new EventHandler(navelllistaparams_Closed);
        }

        private void navelllistaparams_Closed(object sender, EventArgs e)
        {
            // Runs with whatever nynev holds at close, even if nothing was changed.
            dbclient.Apeh_ael_atsorszamoz(nynev);
        }

        private void navelllistaparams_Loaded(object sender, RoutedEventArgs e)
        {
            // Also reused as the refresh routine: the buttons call this handler with null
            // arguments, which it ignores.
            this.dgItems.ItemsSource = dbclient.GetAllApeh_ael(nynev);
            if (((this.dgItems.ItemsSource as List<apeh_ael_display>).Count()) > 0)
            {
                // If id matches no row, for example because that row was deleted, selection falls
                // back to the first row.
                if (this.id != 0)
                {
                    apeh_ael_display result = (this.dgItems.ItemsSource as List<apeh_ael_display>).Find(dsp => dsp.azon == id);
                    if (result != null)
                    {
                        this.dgItems.SelectedItem = result;
                        // Updates the layout before ScrollIntoView so the grid has its rows laid
                        // out for the new items.
                        this.dgItems.UpdateLayout();
                        this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, this.dgItems.Columns[0]);
                    }
                    else
                    {
                        this.dgItems.SelectedIndex = 0;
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
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Gives focus back to the owner window once this one closes.
            this.Owner.Focus();
        }

        private void btuj_Click(object sender, RoutedEventArgs e)
        {
            navellistaparammodi dlg = new navellistaparammodi();
            // With a row selected, its azon is passed to the dialog as inserthezid, and after OK
            // the dialog's inserthezid becomes the row to reselect.
            apeh_ael_display akt = this.dgItems.SelectedItem as apeh_ael_display;
            if(akt!=null)
                dlg.inserthezid = akt.azon;

            dlg.txtTitle.Text = "Új elem létrehozása";
            dlg.Owner = Application.Current.MainWindow;
            // azon 0 marks the dialog data as a new item.
            dlg.adat.azon = 0;
            dlg.adat.nyomtip_azon = nynev;

            dlg.ShowDialog();
            if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
            {
                this.id = dlg.inserthezid;
                navelllistaparams_Loaded(null, null);
            }
        }

        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            apeh_ael_display akt = this.dgItems.SelectedItem as apeh_ael_display;
            if (akt == null)
                return;

            navellistaparammodi dlg = new navellistaparammodi();
            dlg.txtTitle.Text = "Elem módosítása";
            dlg.Owner = Application.Current.MainWindow;
            // Fills the dialog with the selected row's fields, so any field left out here starts
            // empty in the dialog.
            dlg.adat.afakulcsok = akt.afakulcsok;
            dlg.adat.azon = akt.azon;
            dlg.adat.ertekesit = akt.ertekesit;
            dlg.adat.gyujtokodok = akt.gyujtokodok;
            dlg.adat.megnevezes = akt.megnevezes;
            dlg.adat.nemkellafa = akt.nemkellafa;
            dlg.adat.nyomtip_azon = akt.nyomtip_azon;
            dlg.adat.sorfajta = akt.sorfajta;
            dlg.adat.sorrend = akt.sorrend;
            dlg.ShowDialog();
            if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
            {
                this.id = dlg.inserthezid;
                navelllistaparams_Loaded(null, null);
            }
        }

        private void btdel_Click(object sender, RoutedEventArgs e)
        {
            apeh_ael_display akt = this.dgItems.SelectedItem as apeh_ael_display;
            if (akt == null)
                return;

            if (MessageBox.Show("Biztosan törli az elemet?", "Törlés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if (this.dbclient.Apeh_ael_del(akt.azon))
                {
                    // The deleted row no longer exists, so resetting id makes the reload select
                    // the first row.
                    this.id = 0;
                    navelllistaparams_Loaded(null, null);
                }
                else
                {
                    MessageBox.Show("A művelet sikertelen!");
                }
            }
        }
    }
}
