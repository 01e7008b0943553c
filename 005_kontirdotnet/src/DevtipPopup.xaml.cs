/*
 * Modal dialog that requires tb_devrovnev and tb_devnev to be non-blank before it closes with
 * true. It shows every missing value in one message box and then focuses the first failing field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace kontirdotnet
{
    public partial class DevtipPopup : Window
    {
        private string error;
        public DevtipPopup()
        {
            error = String.Empty;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // When the caller has disabled tb_devrovnev, focus starts on tb_devnev instead.
            if (tb_devrovnev.IsEnabled)
                tb_devrovnev.Focus();
            else
                tb_devnev.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            UIElement focusedItem = null;
            bool ok = true;
            error = String.Empty;
            // Trim makes input of only spaces count as empty, so "  " is rejected.
            if (tb_devrovnev.Text.Trim() == String.Empty)
            {
                error += "Deviza neve" + System.Environment.NewLine;
                focusedItem = tb_devrovnev;
                ok = false;
            }
            if (tb_devnev.Text.Trim() == String.Empty)
            {
                error += ":Nem adtál meg devizakódot!:Nem adtál meg devizanevet!" + System.Environment.NewLine;
                // This keeps focus on the first failure: with both boxes blank, ok is already
                // false, and focusedItem stays tb_devrovnev.
                if (ok)
                {
                    focusedItem = tb_devnev;
                }
                ok = false;
            }
            if (ok == false)
            {
                MessageBox.Show(this, error, "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                // focusedItem is set whenever ok is false, because one of the two checks assigned
                // it.
                focusedItem.Focus();
            }
            if (ok)
            {
                // Setting DialogResult ends ShowDialog with true and closes the window; Cancel
                // does the same with false.
                this.DialogResult = true;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
