/*
 * Modal dialog that shows two names given by the caller and accepts a date and numeric values. It
 * closes with true only when ntb_devertk holds a positive value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace kontirdotnet
{
    public partial class ArftipPopup : Window
    {
        private string error;
        /// <summary>
        /// Set Devnev and Banknev before the window loads. OnLoaded copies them into the text boxes
        /// once, so later changes do not show.
        /// </summary>
        public string Devnev;
        public string Banknev;
        public ArftipPopup()
        {
            error = String.Empty;
            Devnev = String.Empty;
            Banknev = String.Empty;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            text_devnev.Text = Devnev;
            text_banknev.Text = Banknev;
            // Focus goes to the date picker when the caller left it enabled, otherwise to
            // ntb_devertv.
            if (dp_devdat.IsEnabled)
                dp_devdat.Focus();
            else
                ntb_devertv.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            UIElement focusedItem = null;
            bool ok = true;
            error = String.Empty;
            // This is the only check: zero and negative values fail, so 0 is rejected while 0.01
            // passes.
            if (ntb_devertk.Value <= 0)
            {
                error += "Nem adtál meg középárfolyamot!" + System.Environment.NewLine;
                focusedItem = ntb_devertk;
                ok = false;
            }
            if (ok == false)
            {
                MessageBox.Show(this, error, "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                focusedItem.Focus();
            }
            if (ok)
            {
                // Setting DialogResult closes the window and makes ShowDialog return true. It
                // works only when the window was shown with ShowDialog.
                this.DialogResult = true;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
