/*
 * A window that lists the kexsor rows for kexfejid in dgItemsd, reading them through
 * dbclient.GetAllKexsor, and lets the user add, edit or delete them through kexsorPopup. Every
 * change goes through the shared context dbclient.wkdc and is saved at once. After a save,
 * excelsorid is set and DgitemsBind rebinds the grid, reselects the affected row and scrolls to
 * it. kexfejid must be assigned before the window loads, because loading binds the rows for that
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;

namespace kontirdotnet.listak
{
    public partial class kextetelekgrid : Window
    {
        public int kexfejid;
        /// <summary>
        /// The range_id of the row to reselect after rebinding. The value 0 means select the first
        /// row instead.
        /// </summary>
        int excelsorid;
        private kontirdataprovider dbclient;
        public kextetelekgrid()
        {
            kexfejid = 0;
            excelsorid = 0;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(kextetelekgrid_Loaded);
            this.dgItemsd.SelectionChanged += new SelectionChangedEventHandler(dgItemsd_SelectionChanged);
        }

        void dgItemsd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            kexsordisplay akts = this.dgItemsd.SelectedItem as kexsordisplay;
            if (akts == null) return;
            // A null range_type makes this comparison false, so the edit button is disabled for
            // such rows.
            this.btnmodid.IsEnabled = akts.range_type <= 1;
        }

        void kextetelekgrid_Loaded(object sender, RoutedEventArgs e)
        {
            DgitemsBind();
        }

        private void DgitemsBind()
        {
            this.dgItemsd.ItemsSource = dbclient.GetAllKexsor(this.kexfejid);
            if (this.excelsorid != 0)
            {
                var excel = (this.dgItemsd.ItemsSource as List<kexsordisplay>).Where(x => x.range_id == excelsorid).FirstOrDefault();
                // If the saved row is not in the reloaded list, nothing is selected.
                if (excel != null) this.dgItemsd.SelectedItem = excel;
            }
            else
            {
                if (this.dgItemsd.ItemsSource != null && (this.dgItemsd.ItemsSource as List<kexsordisplay>).Count() > 0) this.dgItemsd.SelectedIndex = 0;
            }
            // Rows are laid out first so that ScrollIntoView can reach the selected item. The call
            // needs at least one column to exist.
            this.dgItemsd.UpdateLayout();
            dgItemsd.ScrollIntoView(this.dgItemsd.SelectedItem, this.dgItemsd.Columns[0]);

        }

        private void btnnwed_Click(object sender, RoutedEventArgs e)
        {
            kexsorPopup d = new kexsorPopup();
            d.Owner = Application.Current.MainWindow;
            d.wkdc = this.dbclient.wkdc;
            d.txtTitle.Text = "Új excel munkafüzet beolvasás beállítása";
            d.ShowDialog();
            if (d.DialogResult.HasValue && d.DialogResult.Value)
            {
                //new
                kexsor newitem = new kexsor();
                // An empty numeric field becomes 0 before the narrowing cast to short.
                newitem.munkafuzet_id = (short)d.munkafuzet_id.Value.GetValueOrDefault();
                newitem.kexfejid = this.kexfejid;
                newitem.range_keplet = d.range_keplet.Text;
                newitem.range_name = d.range_name.Text;
                // An empty range_name means the range is given as a start column and row, with the
                // row defaulting to 1. A named range clears both of them.
                if (string.IsNullOrEmpty(newitem.range_name))
                {
                    newitem.range_col1 = d.range_col1.Text;
                    newitem.range_row1 = d.range_row1.Value ?? 1;
                }
                else
                {
                    newitem.range_col1 = null;
                    newitem.range_row1 = null;
                }
                // The combo's SelectedIndex is stored as the type, so it is -1 when nothing is
                // selected.
                newitem.range_type = (short)d.range_type.SelectedIndex;
                this.dbclient.wkdc.kexsor.Add(newitem);
                this.dbclient.wkdc.SaveChanges();
                // range_id is read after SaveChanges, so the reselection uses the id the saved row
                // ended up with.
                this.excelsorid = newitem.range_id;
                DgitemsBind();
            }
        }

        private void btnmodid_Click(object sender, RoutedEventArgs e)
        {
            kexsordisplay akts = this.dgItemsd.SelectedItem as kexsordisplay;
            if (akts == null) return;
            // This guard repeats the rule used to enable the button, but here a null type counts
            // as 0.
            if ((akts.range_type ?? 0) > 1) return;
            kexsorPopup d = new kexsorPopup();
            d.Owner = Application.Current.MainWindow;
            d.wkdc = this.dbclient.wkdc;
            d.txtTitle.Text = "Excel munkafüzet beolvasás beállítása";
            d.munkafuzet_id.Value = akts.munkafuzet_id;
            d.range_keplet.Text = akts.range_keplet;
            d.range_name.Text = akts.range_name;
            if (string.IsNullOrEmpty(akts.range_name))
            {
                d.range_col1.Text = akts.range_col1;
                d.range_row1.Value = akts.range_row1;
            }
            // A null type opens the popup with the first entry selected.
            d.range_type.SelectedIndex = (int)(akts.range_type ?? 0);
            d.ShowDialog();
            if (d.DialogResult.HasValue && d.DialogResult.Value)
            {
                // The whole kexsor table is loaded and then filtered in memory. Every row sharing
                // the selected range_id gets the same edits.
                var kexsorok = (from x in this.dbclient.wkdc.kexsor.ToList()
                                where x.range_id == akts.range_id
                                select x).ToList();
                foreach (var item in kexsorok)
                {
                    item.range_id = akts.range_id;
                    item.munkafuzet_id = (short)d.munkafuzet_id.Value.GetValueOrDefault();
                    item.range_keplet = d.range_keplet.Text;
                    item.range_name = d.range_name.Text;
                    if (string.IsNullOrEmpty(item.range_name))
                    {
                        item.range_col1 = d.range_col1.Text;
                        item.range_row1 = d.range_row1.Value ?? 1;
                    }
                    else
                    {
                        item.range_col1 = null;
                        item.range_row1 = null;
                    }
                    item.range_type = (short)d.range_type.SelectedIndex;
                }
                this.dbclient.wkdc.SaveChanges();
                this.excelsorid = akts.range_id;
                DgitemsBind();
            }
        }

        private void btntord_Click(object sender, RoutedEventArgs e)
        {
            kexsordisplay akts = this.dgItemsd.SelectedItem as kexsordisplay;
            if (akts == null) return;
            // Cancelling leaves the data and the selection untouched.
            if (System.Windows.MessageBox.Show("Biztos, hogy törli ki a kijelölt sort a listából?.", "Beolvasási sorok törlése...", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var kexsorok = (from x in this.dbclient.wkdc.kexsor.ToList()
                                where x.range_id == akts.range_id
                                select x).ToList();
                foreach (var item in kexsorok)
                {
                    this.dbclient.wkdc.kexsor.Remove(item);
                }
                this.dbclient.wkdc.SaveChanges();
                // Resetting this makes the rebind select the first row, because the deleted row no
                // longer exists.
                this.excelsorid = 0;
                DgitemsBind();
            }
        }
    }
}
