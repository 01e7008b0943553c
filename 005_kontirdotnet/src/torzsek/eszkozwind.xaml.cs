/*
 * A WPF control that lists eszkoz records from kontirdataprovider in a DataGrid, lets the user
 * filter or jump to a record by typing, and opens dialogs to add, modify, delete, import from XML
 * or multiply records. Each successful change ends in fokonyvitorzs_Loaded, reached through
 * OnFizmodDialogClosed or dbclient_projektekMuvCompleted. That method reloads the full list into
 * save, rebinds the grid and reselects the record whose code is held in eszkkod. In filter mode
 * the grid is bound to filtered copies, while save keeps the full list. newoermodi carries the
 * mode code handed to the popup or to EszkozMuv.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System.Windows.Markup;
using Microsoft.Win32;

namespace kontirdotnet.torzsek
{
    public partial class eszkozwind : UserControl
    {

        /// <summary>
        /// Serves every read and write, and supplies ConnString for the bulk copy in
        /// MenuItem_Click.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// Code of the record to reselect on the next reload; empty means the first row is
        /// selected.
        /// </summary>
        private String eszkkod;
        /// <summary>
        /// Full unfiltered list from the last load; filtering builds new lists from it instead of
        /// changing it.
        /// </summary>
        private List<eszkoz> save;
        /// <summary>
        /// Mode code set by the buttons before each operation: 0 for new, 1 for modify, 2 for
        /// delete.
        /// </summary>
        private Int16 newoermodi;
        public eszkozwind()
        {
            dbclient = new kontirdataprovider();
            eszkkod = String.Empty;
            newoermodi = 0;
            InitializeComponent();
            // Loading waits for Loaded, and the same handler is reused later as the reload
            // routine.
            this.Loaded += new RoutedEventHandler(fokonyvitorzs_Loaded);
        }

        void fokonyvitorzs_Loaded(object sender, RoutedEventArgs e)
        {
            // Unbinding first makes the grid drop the old list before the fresh one from
            // GetAllEszkoz is bound.
            dgItems.ItemsSource = null;
            save = dbclient.GetAllEszkoz();
            dgItems.ItemsSource = save;
            if ((dgItems.ItemsSource as List<eszkoz>).Count > 0)
            {
                if (!String.IsNullOrEmpty(eszkkod))
                {
                    // If the remembered code is no longer in the list, the else branch falls back
                    // to the first row.
                    eszkoz rec = (dgItems.ItemsSource as List<eszkoz>).Find(dsp => dsp.eszkkod == eszkkod);
                    if (rec != null)
                    {
                        dgItems.SelectedItem = rec;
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
                // With no rows nothing can be modified or deleted; dgItems_SelectionChanged
                // enables the buttons again once a row is selected.
                btn_modi.IsEnabled = false;
                btn_del.IsEnabled = false;
            }
            tb_src.Focus();
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection also gives null here, so both buttons follow whether a record is
            // selected.
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            btn_modi.IsEnabled = (rec != null);
            btn_del.IsEnabled = (rec != null);
        }

        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler can fire before the first load has bound any list.
            if (dgItems.ItemsSource == null)
                return;
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            // Index 1 is word-filter mode: the uppercased search text is split on spaces, so "ab
            // cd" gives ["AB","CD"], and those words go to ContainsAnyAnd. A null eszknev is
            // treated as an empty string, so ToUpper does not throw.
            if (cb_order.SelectedIndex == 1)
            {
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                dgItems.ItemsSource = save.Where(x => (x.eszknev ?? "").ToUpper().ContainsAnyAnd(finds)).ToList();
            }
            else
            {
                dgItems.ItemsSource = save;
            }
            // The previous selection is kept if possible; a grid does not select an item missing
            // from its new list, so SelectedItem stays null and the first row is used instead.
            if (rec == null)
            {
                if ((dgItems.ItemsSource as List<eszkoz>).Count > 0)
                    rec = (dgItems.ItemsSource as List<eszkoz>).First();
            }
            dgItems.SelectedItem = rec;
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<eszkoz>).Count > 0)
                    rec = (dgItems.ItemsSource as List<eszkoz>).First();
            }

            if (rec != null)
            {
                dgItems.SelectedItem = rec;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }

            tb_src.Focus();
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null)
                return;
            // In filter mode every keystroke refilters through the order handler, which ignores
            // its event argument. Otherwise the text is used as a code prefix to jump to.
            if (cb_order.SelectedIndex == 1)
            {
                cb_order_SelectionChanged(cb_order, null);
            }
            else
            {
                string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                // Compares the first keres.Length characters, ignoring case, so "AB" finds "ABC01"
                // but not "XAB". An empty search string matches the first record.
                eszkoz temp = (dgItems.ItemsSource as List<eszkoz>).Find(dsp => String.Compare(dsp.eszkkod.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                if (temp != null)
                {
                    dgItems.SelectedItem = temp;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            if (rec == null)
                return;
            // PageUp and PageDown move five rows and are clamped to the list ends; Up and Down
            // move one row. For example, with 12 rows and index 9, PageDown gives 14, which is
            // clamped to 11. Other keys re-apply the current index.
            Int32 lapozsor = 5;

            Int32 rc = (dgItems.ItemsSource as List<eszkoz>).Count;
            if (rc > 0)
            {
                Int32 ind = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.PageUp:
                        ind -= lapozsor;
                        if (ind < 0) ind = 0;
                        break;
                    case Key.PageDown:
                        ind += lapozsor;
                        if (ind >= rc) ind = rc - 1;
                        break;
                    case Key.Down:
                        if (ind < rc - 1) ind++;
                        break;
                    case Key.Up:
                        if (ind > 0) ind--;
                        break;
                }
                dgItems.SelectedIndex = ind;
                // The grid index is used directly on the bound list, so grid rows must be in list
                // order.
                dgItems.SelectedItem = (dgItems.ItemsSource as List<eszkoz>)[ind];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
        }

        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            eszkozpopup popwindow = new eszkozpopup();
            popwindow.txtTitle.Text = "Új eszköz felvitele";
            newoermodi = 0;
            // On OK the reload reselects the code the popup returns in adat.
            popwindow.newormodi = newoermodi;
            popwindow.Owner = Application.Current.MainWindow;
            popwindow.ShowDialog();
            if (popwindow.DialogResult.HasValue && popwindow.DialogResult.Value)
                OnFizmodDialogClosed(popwindow.adat.eszkkod);
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            if (rec == null)
                return;
            eszkozpopup popwindow = new eszkozpopup();
            popwindow.txtTitle.Text = "Eszköz módosítás";
            newoermodi = 1;
            popwindow.newormodi = newoermodi;
            // Only the selected record's code is passed to the popup.
            popwindow.adat.eszkkod = rec.eszkkod;
            popwindow.Owner = Application.Current.MainWindow;
            popwindow.ShowDialog();
            if (popwindow.DialogResult.HasValue && popwindow.DialogResult.Value)
                OnFizmodDialogClosed(popwindow.adat.eszkkod);
        }

        /// <summary>
        /// Remembers kod so that the reload reselects that record.
        /// </summary>
        void OnFizmodDialogClosed(String kod)
        {
            this.eszkkod = kod;
            fokonyvitorzs_Loaded(null, null);
        }

        private void dbclient_projektekMuvCompleted(Boolean Result)
        {
            // After a successful operation eszkkod is cleared, so the reload selects the first
            // row.
            if (Result)
            {
                eszkkod = String.Empty;
                fokonyvitorzs_Loaded(null, null);
            }
            else
            {
                MessageBox.Show(popup.szovegek.error);
            }
        }

        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            if (rec == null)
                return;

            // The deletability check runs before the confirmation prompt, so a refused record
            // never reaches the prompt.
            if (!dbclient.EszkozTorolheto(rec))
            {
                MessageBox.Show(popup.szovegek.error);
                return; // könyvelt eszköz: nem törölhető
            }
            if (MessageBox.Show(popup.szovegek.torlesbiztos, popup.szovegek.kerdes, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                newoermodi = 2;
                // Deletion runs synchronously in mode 2, and its result goes straight to the
                // completion handler.
                dbclient_projektekMuvCompleted(dbclient.EszkozMuv(rec, newoermodi));
            }
        }

        private void btn_imp_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".xml"; // Required file extension
            dlg.Filter = "XML files (*.xml)|*.xml"; // Optional file extensions
            if (dgItems.SelectedItem != null)
            {
                // The current selection is remembered so the reload after import returns to it.
                eszkkod = (dgItems.SelectedItem as eszkoz).eszkkod;
            }
            else
            {
                eszkkod = String.Empty;
            }

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                XElement doc = XElement.Load(dlg.FileName);
                // Only files whose root element carries a ceg attribute are imported; that value
                // is shown in the confirmation text.
                if (doc.Attribute("ceg") != null)
                {
                    if (MessageBox.Show("Lekérek: " + doc.Attribute("ceg").Value + " cégen lévő törzsadatokat.\n Folytatjuk?", popup.szovegek.kerdes, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        // The wait cursor and the disabled control cover the synchronous import
                        // and are restored after either result.
                        Mouse.OverrideCursor = Cursors.Wait;
                        this.IsEnabled = false;
                        Boolean I1 = dbclient.EszkozImportfromexmlnet(dlg.FileName);
                        if (I1)
                        {
                            OnFizmodDialogClosed(eszkkod);
                        }
                        else
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Nem sikerült importálni ", popup.szovegek.figyelmeztetes, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        Mouse.OverrideCursor = null;
                        this.IsEnabled = true;
                    }
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, "Nem sikerült importálni ", popup.szovegek.figyelmeztetes, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            eszkoz rec = dgItems.SelectedItem as eszkoz;
            if (rec == null)
                return;
            eszktobbszoroz nwin1 = new eszktobbszoroz();
            nwin1.Owner = Application.Current.MainWindow;
            // The default mask is the record's code followed by the {999} placeholder, which the
            // loop replaces.
            nwin1.mask.Text = rec.eszkkod + "{999}";
            nwin1.ShowDialog();
            if (nwin1.DialogResult == true)
            {
                Int32 kezd = Convert.ToInt32(nwin1.kezd.Value);
                // veg is exclusive: a kezd of 5 and a db of 3 give indices 5, 6 and 7.
                Int32 veg = kezd + Convert.ToInt32(nwin1.db.Value);
                Int32 nulladarab = nwin1.nulladarab;
                String mask = nwin1.maskstr;
                // One context is passed to every EszkozMuv call, and SaveChanges is called once
                // after the loop.
                using (kontirdataEntities db = new kontirdataEntities(dbclient.ConnString))
                {
                    for (Int32 index = kezd; index < veg; index++)
                    {
                        eszkoz newrec = new eszkoz();
                        strproc.CloneObjectEnt(rec, newrec);
                        String strind = index.ToString();
                        // When nulladarab is positive, it is passed with the index string to
                        // strzero.
                        if (nulladarab > 0)
                            strind = strind.strzero(nulladarab);

                        // Each copy takes all values of the selected record and then gets its own
                        // code. For example, mask "A{999}" with index 7 and no padding gives "A7".
                        newrec.eszkkod = mask.Replace("{999}", strind);
                        dbclient.EszkozMuv(newrec, 0, db);
                    }
                    db.SaveChanges();
                }
                // After multiplying, the reload returns to the source record.
                OnFizmodDialogClosed(rec.eszkkod);
            }
        }

    }
}
