/*
 * Dialog for choosing the month to compute amortization for, defaulting to the last day of the
 * current month. OK closes with DialogResult true only after three checks pass in order: the date
 * lies in the active period, no amortization exists for that month (unless cbkis is ticked), and
 * no other user is computing one. Escape acts like the cancel button. The owner gets focus back
 * when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for amortizacio.xaml
    /// </summary>
    public partial class amortizacio : Window
    {
        /// <summary>
        /// Period identifier; 0 means none was set, and the OK handler then uses the active
        /// period's id.
        /// </summary>
        public int iid;
        private kontirdataprovider dbclient;
        public amortizacio()
        {
          this.iid = 0;
          this.dbclient = new kontirdataprovider();
          InitializeComponent();
          this.KeyDown += amortizacio_KeyDown;
          this.Loaded += amortizacio_Loaded;
        }

        private void amortizacio_Loaded(object sender, RoutedEventArgs e)
        {
            // First day of the month, plus one month, minus one day gives the month's last day: 14
            // March goes to 1 March, then 1 April, then 31 March.
            datum.SelectedDate = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddMonths(1).AddDays(-1);
            this.datum.Focus();

        }

        private void amortizacio_KeyDown(object sender, KeyEventArgs e)
        {
          // Escape cancels only while the cancel button is enabled; it is passed null event args.
          if (e.Key == Key.Escape && btSe.IsEnabled == true) btSe_Click(btSe, null);
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            Owner.Focus();
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {
            // A nullable DateTime without a value hashes to 0, so this returns when no date is
            // selected.
            if (datum.SelectedDate.GetHashCode() == 0) return;
            // An open-ended period (no end date) is treated as ending two months from today.
            if ((datum.SelectedDate ?? DateTime.Today) < prgvar.Aktidoszak.idoszak_kezdete || 
                (prgvar.Aktidoszak.idoszak_vege ?? DateTime.Today.AddMonths(2)) < (datum.SelectedDate ?? DateTime.Today))
            {
                MessageBox.Show("A dátum nem esik bele a kiválasztott időszakba!");
            }
            else
            {
                if (iid == 0)
                {
                    iid = 0 + prgvar.Aktidoszak_id;
                }
                idoszakwidthparams idp = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == iid);
                Boolean eskeszl = this.cbkis.IsChecked ?? false;
                // Ticking cbkis skips the check for an amortization already computed for this
                // month.
                if (eskeszl == false && dbclient.Amortizaciomarvan(datum.SelectedDate ?? DateTime.Today) == true)
                {
                    MessageBox.Show("Erre a hónapra már kiszámolt amortizációt, kérem azt először vegye ki a növekedések közül!");
                }
                else
                {
                    // This check still runs even when cbkis is ticked.
                    if (dbclient.Amortizaciomarvanrogzitoben() == true)
                    {
                        MessageBox.Show("Folyamatban van másik felhasználónál az amortziació kiszámolása. Kérem próbálkozzon újra később!");
                    }
                    else
                      this.DialogResult = true;
                }
            }
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

    }
}
