/*
 * A date-picking dialog that preselects today and, on OK, stores the chosen date in kivdate for
 * the caller to read after ShowDialog returns true. Escape and the cancel button both close it
 * with a false result.
 */
namespace kontirdotnet.konyveles
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Data.SqlTypes;

    public partial class navdatumbeker : Window
    {
        public int iid;
        public DateTime kivdate;
         public navdatumbeker()
        {
            InitializeComponent();
            this.KeyDown += egydatumbeker_KeyDown;
            this.Loaded += egydatumbeker_Loaded;
            iid = 0;
            // The default means kivdate holds today unless OK stores another date.
            kivdate = DateTime.Today;
        }

        private void egydatumbeker_Loaded(object sender, RoutedEventArgs e)
        {
            datum.SelectedDate = DateTime.Today;
            datum.Focus();
        }

        private void egydatumbeker_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape && btSe.IsEnabled) btSe_Click(btSe, null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Owner.Focus();
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {

            // If no date is selected, OK does nothing and the window stays open.
            if (datum.SelectedDate != null)
            {
                // The fallback only satisfies the nullable type, since the check above already
                // guarantees a value.
                kivdate = datum.SelectedDate ?? DateTime.Today;
                DialogResult = true;
            }
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling leaves kivdate at its previous value.
            DialogResult = false;
        }
    }
}
