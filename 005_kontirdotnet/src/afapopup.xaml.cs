/*
 * Validates a WPF dialog before accepting it. On load, focus goes to tb_nev. The OK handler then
 * checks that tb_nev, tb_tetnev and the date text inside dp_devdat are not blank after trimming.
 * Every blank field adds one line to a shared message, which is shown in a single error box, and
 * focus then moves to the first blank field in that order. If nothing is blank, DialogResult
 * becomes true; Cancel sets it to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace kontirdotnet
{
    public partial class afapopup : Window
    {
        private UIElement uifocused;
        private UIElement lastTextBox;
        private string error;
        public int afatipusid;
        public int afatipid;
        public afapopup()
        {
            error = String.Empty;
            afatipusid = 0;
            afatipid = 0;
            this.InitializeComponent();
            // Focus is given in the Loaded handler, after the window is shown, so that tb_nev can
            // take it.
            this.Loaded += new RoutedEventHandler(OnLoaded);            
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            uifocused = tb_nev;
            tb_nev.Focus();
            lastTextBox = dp_devdat;
        }        

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            UIElement focusedItem = null;
            bool ok = true;
            // The message is cleared on each click, so lines from an earlier failed attempt do not
            // pile up.
            error = String.Empty;
            if (button == btOk)
            {
                if (tb_nev.Text.Trim() == String.Empty)
                {
                    error += "Nem adtál meg szerkezetet!" + System.Environment.NewLine;
                    // Because of the ok test, only the first blank field gets focus. For example,
                    // with tb_nev filled and the other two empty, focus goes to tb_tetnev, and
                    // both messages are still shown.
                    if (ok)
                    {
                        focusedItem = tb_nev;
                    }

                    ok = false;
                }                
                if (tb_tetnev.Text.Trim() == String.Empty)
                {
                    error += "Nem adtál meg tétel nevet!" + System.Environment.NewLine;
                    if (ok)
                    {
                        focusedItem = tb_tetnev;
                    }

                    ok = false;
                }
                if (dp_devdat.datum.Text.Trim() == String.Empty)
                {
                    error += "Nem adtál meg dátumot!" + System.Environment.NewLine;
                    if (ok)
                    {
                        focusedItem = dp_devdat;
                    }

                    ok = false;
                }
            }
            // If the sender is not btOk, no check runs and ok stays true, so the null focusedItem
            // is never used.
            if (ok == false)
            {
                MessageBox.Show(this, error, "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                focusedItem.Focus();
            }
            if (ok)
            {
                this.DialogResult = true;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
