/*
 * A one-field WPF dialog: OK succeeds only when tb_nev has non-whitespace text; otherwise an error
 * box appears and focus returns to tb_nev.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace kontirdotnet
{
    public partial class afatippopup : Window
    { 
        private UIElement uifocused;
        private UIElement lastTextBox;
        private string error;
        public string Devnev;
        public string Devrovnev;
        public string Banknev;
        public int Bankid;
        /// <summary>
        /// The public strings start empty and Bankid starts at zero, so they have values rather
        /// than null before anyone assigns them.
        /// </summary>
        public afatippopup()
        {
            error = String.Empty;
            Devnev = String.Empty;
            Devrovnev = String.Empty;
            Banknev = String.Empty;
            Bankid = 0;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            uifocused = tb_nev;
            tb_nev.Focus();
            lastTextBox = tb_nev;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            UIElement focusedItem = null;
            bool ok = true;
            error = String.Empty;
            if (button == btOk)
            {
                if (tb_nev.Text.Trim() == String.Empty)
                {
                    error += "Nem adtál meg Áfatipus értéket!" + System.Environment.NewLine;
                    // Since this is the only check, ok is always true here, and focus always lands
                    // on tb_nev.
                    if (ok)
                    {
                        focusedItem = tb_nev;
                    }

                    ok = false;
                }
            }
            if (ok == false)
            {
                MessageBox.Show(this, error, "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                focusedItem.Focus();
            }
            // Setting DialogResult ends a window opened with ShowDialog, and ShowDialog returns
            // this value.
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
