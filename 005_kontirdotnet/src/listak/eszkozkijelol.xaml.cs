/*
 * A WPF dialog for marking which asset rows belong to the list selected by listakod. It loads all
 * rows once into save, shows them in dgItems, and lets the user tick rows one at a time or in
 * bulk, filter or sort them, and move through them with the keyboard. Filtered or sorted views are
 * new lists holding the same row objects, so a tick made in any view changes the row in save. OK
 * passes the whole save list to eszkozKijeloltSave, and the dialog closes with a true result only
 * if that call succeeds.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    public partial class eszkozkijelol : Window
    {
        /// <summary>
        /// Master list that every view is built from. Rows hidden by a filter are still saved with
        /// their current van value.
        /// </summary>
        private List<eszkozdisplay> save;

        private kontirdataprovider dbclient;
        /// <summary>
        /// The caller must set this before the window loads, because the Loaded handler reads it.
        /// </summary>
        public int listakod;
        public eszkozkijelol()
        {
            dbclient = new kontirdataprovider();
            this.listakod = 0;
            InitializeComponent();
            this.Loaded += eszkozkijelol_Loaded;
        }

        private void eszkozkijelol_Loaded(object sender, RoutedEventArgs e)
        {
            // Convert.ToInt16 throws OverflowException for list codes outside the short range.
            save = dbclient.GetAlleszkozDisplayKijeloleshez(Convert.ToInt16(this.listakod));
            
            this.dgItems.ItemsSource = save;
            this.dgItems.UpdateLayout();
            // Selecting the first row gives the keyboard handler a starting index instead of -1.
            if (save.Count() > 0) this.dgItems.SelectedIndex = 0;
        }

        private void cb_mind_Click(object sender, RoutedEventArgs e)
        {
            this.dgItems.ItemsSource = null;
            // When checked, the grid shows only ticked rows. When unchecked, it shows the full
            // save list again, which drops any search filter or sort order.
            if (this.cb_mind.IsChecked == true)
                this.dgItems.ItemsSource = save.Where(x => x.van).ToList();
            else
                this.dgItems.ItemsSource = save;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both buttons and branches on the sender.
            if (sender == btCancel)
            {
                this.DialogResult = false;
            }

            if (sender == btOk)
            {
                bool ret = false;
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    ret = dbclient.eszkozKijeloltSave(save, this.listakod);
                }
                if (ret)
                {
                    this.DialogResult = true;
                }
                else
                {
                    // On failure the dialog stays open, so the user can try again.
                    _ = MessageBox.Show("Hiba a mentés között");
                }
            }
        }

        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The grid can be null if a selection change fires while the XAML is still loading.
            if (this.dgItems != null)
            {
                if (this.dgItems.ItemsSource == null)
                    return;
                eszkozdisplay dsp = this.dgItems.SelectedItem as eszkozdisplay;
                if (this.cb_order.SelectedIndex == 0)
                {

                    // The search text is upper-cased and split on single spaces, so "ab cd"
                    // becomes ["AB","CD"]. Repeated spaces produce empty terms.
                    string[] finds = this.tb_src.Text.ToUpper().Split(' ');

                    this.dgItems.ItemsSource = save.Where(x => (x.eszknev ?? "").ToUpper().ContainsAnyAnd(finds)).ToList().OrderBy(x => x.eszknev).ToList();
                }
                else
                {
                    // Code order sorts without filtering. The search text is handled by jumping to
                    // a matching row in tb_src_TextChanged instead.
                    this.dgItems.ItemsSource = save.OrderBy(x => x.eszkkod).ToList();
                }
                // The previous selection is restored if it is still in the new list. If the filter
                // removed it, SelectedItem stays null and the first row is used instead.
                if (dsp == null)
                {
                    if ((this.dgItems.ItemsSource as List<eszkozdisplay>).Count > 0)
                        dsp = (this.dgItems.ItemsSource as List<eszkozdisplay>).First();
                }
                this.dgItems.SelectedItem = dsp;
                if (this.dgItems.SelectedItem == null)
                {
                    if ((this.dgItems.ItemsSource as List<eszkozdisplay>).Count > 0)
                        dsp = (this.dgItems.ItemsSource as List<eszkozdisplay>).First();
                }
                if (dsp != null)
                {
                    this.dgItems.SelectedItem = dsp;
                    this.dgItems.UpdateLayout();
                    // This assumes the grid has at least one column.
                    this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, dgItems.Columns[0]);
                }
                this.tb_src.Focus();
            }
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            eszkozdisplay dsp;
            short intOrder = Convert.ToInt16(this.cb_order.SelectedIndex);
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
            // In name mode, each keystroke rebuilds the filtered list by calling the order handler
            // with null event arguments.
            if (intOrder == 0)
            {
                this.cb_order_SelectionChanged(this.cb_order, null);
            }
            if (intOrder == 1)
            {
                dsp = (this.dgItems.ItemsSource as List<eszkozdisplay>).Find(
                    delegate (eszkozdisplay x)
                    {
                        // This is a case-insensitive prefix match on the code, so typing "AB"
                        // finds "ab12". Empty text matches the first row.
                        return String.Compare(x.eszkkod, 0, keres, 0, keres.Length, true) == 0;
                    });
                if (dsp != null)
                {
                    //not null -> ez a kereset érték visszatért
                    this.dgItems.SelectedItem = dsp;
                    this.dgItems.UpdateLayout();
                    this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            // PageUp and PageDown move five rows and clamp at the ends. For example, index 2 with
            // PageUp gives 0, and index 7 of 10 rows with PageDown gives 9. Other keys keep the
            // current index. If nothing is selected, only Down changes the selection, moving it to
            // row 0.
            const int pagesize = 5;
            int newIndex;
            int Index;
            int maxrecord;
            newIndex = -1;
            maxrecord = (this.dgItems.ItemsSource as List<eszkozdisplay>).Count;
            if (maxrecord > 0)
            {
                newIndex = Index = this.dgItems.SelectedIndex;

                switch (e.Key)
                {
                    case Key.PageUp:
                        newIndex -= pagesize;
                        if (newIndex < 0) newIndex = 0;
                        break;
                    case Key.PageDown:
                        newIndex += pagesize;
                        if (newIndex >= maxrecord) newIndex = maxrecord - 1;
                        break;
                    case Key.Down:
                        if (newIndex < maxrecord - 1) newIndex++;
                        break;
                    case Key.Up:
                        if (newIndex > 0) newIndex--;
                        break;
                    case Key.Enter:
                        break;
                    default:
                        break;
                }
                if (newIndex >= 0)
                {
                    this.dgItems.SelectedIndex = newIndex;
                    this.dgItems.SelectedItem = (this.dgItems.ItemsSource as List<eszkozdisplay>)[newIndex];
                    this.dgItems.UpdateLayout();
                    this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the row code, and the lookup uses save, so it also works in a filtered
            // view. If codes repeat, only the first match is changed.
            string pid = (sender as CheckBox).Tag.ToString();
            var s = this.save.Find(delegate (eszkozdisplay x) { return x.eszkkod == pid; });
            if (s != null)
            {
                s.van = (sender as CheckBox).IsChecked == true;
            }
        }

        /// <summary>
        /// Shared by the set-all, clear-all and invert buttons, which act only on the rows
        /// currently shown.
        /// </summary>
        private void btp_Click(object sender, RoutedEventArgs e)
        {
            var dsp = this.dgItems.SelectedItem as eszkozdisplay;

            var ox = this.dgItems.ItemsSource as List<eszkozdisplay>;
            // Detaching and then reattaching the source makes the grid rebuild its rows, so the
            // changed ticks become visible.
            this.dgItems.ItemsSource = null;
            foreach (var item in ox)
            {
                if (sender == btp)
                    item.van = true;
                if (sender == btm)
                    item.van = false;
                if (sender == btcs)
                    item.van = !item.van;
            }
            this.dgItems.ItemsSource = ox;
            if (dsp != null)
            {
                this.dgItems.SelectedItem = dsp;
            }
        }
    }
}
