/*
 * Modal dialog that asks for a category name and accepts it only when the name is not blank.
 */
using System;
using System.Windows;
namespace kontirdotnet
{
    // dokumentum (fő- és al)kategória nevének felvitele, módosítása a dokpopup ablakból
    public partial class kategoriaPopup : Window
    {
        public kategoriaPopup()
        {
            this.InitializeComponent();
            // The text box is focused in Loaded, after the window is shown.
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            tb_nev.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // A name of only spaces counts as empty, so the window stays open.
            if (tb_nev.Text.Trim() == String.Empty)
            {
                MessageBox.Show(this, "Nem adtál meg kategória nevet!", "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                tb_nev.Focus();
                return;
            }
            this.DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and ShowDialog returns false.
            this.DialogResult = false;
        }
    }
}
