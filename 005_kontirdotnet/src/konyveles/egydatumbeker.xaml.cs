/*
 * Asks for one date and accepts it only if it lies within the current accounting period and the
 * month's flag in the chosen period's hpparam allows it. On success DialogResult is true. Escape
 * or the cancel button set it to false. The caller may set iid before showing the window;
 * otherwise the active period is checked.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for egydatumbeker.xaml
    /// </summary>
    public partial class egydatumbeker : Window
    {
        /// <summary>
        /// Id of the period whose parameters are checked; 0 means the active period is taken when
        /// OK is pressed.
        /// </summary>
        public int iid=0;
        public egydatumbeker()
        {
            InitializeComponent();
            KeyDown += egydatumbeker_KeyDown;
            Loaded += egydatumbeker_Loaded;
        }
        private void egydatumbeker_Loaded(object sender, RoutedEventArgs e)
        {
            datum.SelectedDate = DateTime.Today;
            datum.Focus();

        }

        private void egydatumbeker_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels only while the cancel button is enabled.
            if (e.Key == Key.Escape && btSe.IsEnabled)
                btSe_Click(btSe, null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Owner.Focus();
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {
            if (datum.SelectedDate != null)
            {
                DateTime ddat = datum.SelectedDate ?? DateTime.Today;
                // A period with no end date accepts dates up to two months after today.
                if (ddat < prgvar.Aktidoszak.idoszak_kezdete ||
                    (prgvar.Aktidoszak.idoszak_vege ?? DateTime.Today.AddMonths(2)) < ddat)
                {
                    System.Windows.MessageBox.Show("Hibás dátum, nem azonos az aktuális könyvelési időszakkal!");
                    return;
                }

                if (iid == 0)
                {
                    iid = prgvar.Aktidoszak_id;
                }
                // The flag key is not zero-padded: March of year Y gives UZLETIPARTNERBOL_Y_3.
                idoszakwidthparams iparams = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == iid);
                // a hónap jelzőjét semmi nem írja: alapból engedett
                if (!strproc.FindBooleanParam(iparams.hpparam,"UZLETIPARTNERBOL_"+ddat.Year.ToString()+"_"+ddat.Month.ToString(),true))
                {
                    System.Windows.MessageBox.Show("Nem töltődhet ujból a partnertörzsben elérhető üzletiparter melloléklet/adatfile");
                    return;

                }

                // Setting DialogResult closes the window; with no date selected, OK does nothing
                // and shows no message.
                DialogResult = true;
            }
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
