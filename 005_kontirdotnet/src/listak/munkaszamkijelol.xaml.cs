/*
 * A WPF dialog loads a list of items for the caller's listakod and Tipus into a grid. The user can
 * tick items one by one or all at once, search them and filter them, and OK saves the ticked
 * state. The full list stays in save. Filtering only swaps the grid's ItemsSource to a subset
 * holding the same objects, so ticks made under any filter are saved. The caller must set listakod
 * and Tipus before the window loads, because the load handler reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    public partial class munkaszamkijelol : Window
    {
        /// <summary>
        /// The full, unfiltered list, loaded once. Filtered views hold references to these same
        /// objects, and this whole list is what gets saved.
        /// </summary>
        List<munkaszamDisplay> save;
        kontirdataprovider dbclient;
        /// <summary>
        /// Public so the caller can set it after construction and before the window is shown. It is
        /// passed to both the load and the save, together with Tipus.
        /// </summary>
        public int listakod;
        public short Tipus;
        public munkaszamkijelol()
        {
            dbclient = new kontirdataprovider();
            listakod = 0;
            Tipus = 0;
            InitializeComponent();
            Loaded += munkaszamkijelol_Loaded;
        }

        void munkaszamkijelol_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading here rather than in the constructor means the values the caller set after
            // construction are used.
            save = dbclient.GetAllFelbonttipmindkijeloleshez(listakod, Tipus);
            dgItems.ItemsSource = save;
            dgItems.UpdateLayout();
            if (save.Count() > 0)
                dgItems.SelectedIndex = 0;
            tb_src.Focus();
        }

        /// <summary>
        /// Both buttons share this handler, and the sender decides what happens. Cancel closes with
        /// false. OK saves the whole save list under a wait cursor and closes with true only when
        /// the save reports success; otherwise it shows a message and the dialog stays open.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btCancel)
            {
                DialogResult = false; return;
            }
            if (sender == btOk)
            {
                bool ok = false;
                using (new StackedCursorOverride(Cursors.Wait))
                {
                   ok = dbclient.MunkaszamKijeloltSave(save, listakod, Tipus);
                }
                if (ok == true)
                {
                    DialogResult = true;
                }
                else
                {
                    MessageBox.Show("nem tortent mentés");
                }
            }
        }

        /// <summary>
        /// Index 1 of cb_order is filter mode: the grid shows only the items whose upper-cased
        /// fbontleiras passes ContainsAnyAnd for the space-separated words of the search text. Any
        /// other index restores the full list. The previous selection is kept when it is still
        /// listed; otherwise the first row is selected.
        /// </summary>
        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems != null)
            {
                // This guard covers calls made before the load handler has filled the grid.
                if (dgItems.ItemsSource == null) return;
                munkaszamDisplay selected = dgItems.SelectedItem as munkaszamDisplay;
                if (cb_order.SelectedIndex == 1)
                {
                    var finds = tb_src.Text.ToUpper().Split(' ');
                    dgItems.ItemsSource = save.Where((x) => { return (x.fbontleiras ?? "").ToUpper().ContainsAnyAnd(finds); }).ToList();
                }
                else
                {
                    dgItems.ItemsSource = save;
                }
                if (selected == null)
                {
                    if ((dgItems.ItemsSource as List<munkaszamDisplay>).Count > 0)
                        selected = (dgItems.ItemsSource as List<munkaszamDisplay>).First();
                }
             
                dgItems.SelectedItem = selected;

                // Setting a selection that is missing from the new list leaves SelectedItem null,
                // so the first row is chosen instead.
                if (dgItems.SelectedItem == null)
                {
                    if ((dgItems.ItemsSource as List<munkaszamDisplay>).Count > 0)
                        selected = (dgItems.ItemsSource as List<munkaszamDisplay>).First();
                }
                if (selected != null)
                {
                    dgItems.SelectedItem = selected;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                tb_src.Focus();
            }
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        { 
            if (dgItems.ItemsSource == null) return;
            // In filter mode, typing refilters the grid. Otherwise it only jumps to the first row
            // whose fbontnev starts with the typed text. For example, "ab" selects the first name
            // that starts with "AB".
            if (cb_order.SelectedIndex == 1)
            {
                cb_order_SelectionChanged(cb_order, null);
                return;
            }
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();

        
            munkaszamDisplay dsp = (dgItems.ItemsSource as List<munkaszamDisplay>).Find((x) =>
            {
                // Only keres.Length characters are compared from the start, which makes this a
                // case-insensitive prefix test. Empty text matches the first row.
                return String.Compare(x.fbontnev.ToUpper(), 0, keres, 0, keres.Length, true) == 0;
            });
            if (dsp != null)
            {
                dgItems.SelectedItem = dsp;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
        }

        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            munkaszamDisplay dsp = dgItems.SelectedItem as munkaszamDisplay;
            if (dsp == null)
                return;

            // PageUp and PageDown move five rows, clamped to the first and last row. Up and Down
            // move one row and stop at the ends. For example, index 3 with PageUp gives 0, and
            // with 10 rows, index 7 with PageDown gives 9.
            int interval = 5;

            var ks = (dgItems.ItemsSource as List<munkaszamDisplay>);
            int count = ks.Count;
          
            if (count > 0)
            {
                int i = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.PageUp:
                        i -= interval;
                        if (i < 0) i = 0;
                        break;
                    case Key.PageDown:
                        i += interval;
                        if (i >= count) i = count - 1;
                        break;
                    case Key.Down:
                        if (i < (count - 1))
                            i++;
                        break;
                    case Key.Up:
                        if (i > 0)
                            i--;
                        break;
                }
                if (i >= 0)
                {
                    dgItems.SelectedIndex = i;
                    dgItems.SelectedItem = ks[i];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

    

        /// <summary>
        /// The Tag carries felbonttipid. The lookup uses save rather than the shown list, and it
        /// sets the flag on the shared object whichever view is displayed.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            int pid = Convert.ToInt32((sender as CheckBox).Tag);
            munkaszamDisplay dsp = save.Find((x) => { return x.felbonttipid == pid; });
            if (dsp != null)
            {
                dsp.van = ((sender as CheckBox).IsChecked == true);
            }
        }

        /// <summary>
        /// btp ticks every row in the current view, btm clears them and btcs inverts them. In
        /// filter mode, only the filtered rows change. ItemsSource is cleared and reassigned so
        /// that the grid rebuilds its rows with the new van values.
        /// </summary>
        private void btp_Click(object sender, RoutedEventArgs e)
        {
            munkaszamDisplay selected = dgItems.SelectedItem as munkaszamDisplay;

            var ks = dgItems.ItemsSource as List<munkaszamDisplay>;

            dgItems.ItemsSource = null;

            foreach (var item in ks)
            {
                if (sender == btp) item.van = true;
                if (sender == btm) item.van = false;
                if (sender == btcs) item.van = (item.van == false);
            }
            dgItems.ItemsSource = ks;
            if (selected != null)
            {
                dgItems.SelectedItem = selected;
            }
        }
    }
}
