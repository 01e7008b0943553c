/*
 * A dialog that edits a list of UserJog rows page by page, where each row's pager value picks the
 * page shown in the grid. The caller assigns luj before the window loads, and page 0 is shown
 * first. The combo box, check boxes and date pickers carry numbers in their Tag, which the
 * handlers use to filter the grid or find the rows to change. Edits are written straight into the
 * list's objects as they happen, so choosing cancel only sets DialogResult to false and does not
 * undo them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Dynamic;

namespace kontirdotnet.parameterek
{
    public partial class UserJogPopup : Window
    {
        /// <summary>
        /// Must be set before Loaded; OnLoaded filters it without a null check.
        /// </summary>
        public List<UserJog> luj;
        private String error;

        public string Devnev = string.Empty;
        public string Devrovnev = string.Empty;
        public string Banknev = string.Empty;
        public Int32 Bankid = 0;

        public UserJogPopup()
        {
            error = String.Empty;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Where returns a lazy query, so the grid enumerates the live list each time it reads
            // it.
            this.dgGroupJogItems.ItemsSource = this.luj.Where(w => w.pager == 0);
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // OK does no validation and always closes with DialogResult true.
            Button dlg = (Button)sender;
            Boolean dialogResult = true;
            error = string.Empty;
            if (dialogResult)
            {
                this.DialogResult = true;
            }
        }

        private void jogkortip_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The combo box selection can change while luj is still null, so no filtering happens
            // then.
            if (this.luj != null)
            {
                // The chosen item's Tag holds the pager number; a Tag of "2" shows rows with pager
                // 2, and a null Tag converts to 0.
                short pager = Convert.ToInt16(((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Tag);
                this.dgGroupJogItems.UpdateLayout();
                this.dgGroupJogItems.ItemsSource = this.luj.Where(w => w.pager == pager);
                this.dgGroupJogItems.UpdateLayout();
            }
        }

        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void DatePicker_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The picker's Tag holds a jogkod, and every row with that code is updated, not just
            // the first.
            Int32 jogkod = Convert.ToInt32((sender as System.Windows.Controls.DatePicker).Tag);
            foreach (UserJog w in this.luj)
            {
                // Clearing the picker gives a null SelectedDate, which Convert.ToDateTime turns
                // into DateTime.MinValue.
                if (w.jogkod == jogkod)
                    w.ervkezd = Convert.ToDateTime((sender as System.Windows.Controls.DatePicker).SelectedDate);
            }

        }

        private void DatePicker_SelectedDateChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Int32 jogkod = Convert.ToInt32((sender as System.Windows.Controls.DatePicker).Tag);
            foreach (UserJog w in this.luj)
            {
                if (w.jogkod == jogkod)
                    w.ervveg= Convert.ToDateTime((sender as System.Windows.Controls.DatePicker).SelectedDate);
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate check box (IsChecked null) converts to false.
            Int32 jogkod = Convert.ToInt32((sender as System.Windows.Controls.CheckBox).Tag);
            foreach (UserJog w in this.luj)
            {
                if (w.jogkod == jogkod)
                    w.van = Convert.ToBoolean((sender as System.Windows.Controls.CheckBox).IsChecked);
            }
        }
    }
}
