/*
 * Collects what is needed to retire an asset: an asset type from the list loaded at start, an
 * asset code and a date. The date must fall within the current period and must not be before the
 * asset's eszkidokerlkedv when that asset can be read. On OK the chosen type's code and display
 * text are left in public fields for the caller, and DialogResult ends the dialog; Escape or
 * cancel set it to false.
 */
namespace kontirdotnet.konyveles
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Data.SqlTypes;

    public partial class kivezetes : Window
    {
        /// <summary>
        /// Starts at 0; this window does not change it afterwards.
        /// </summary>
        public int iid;
        /// <summary>
        /// Filled from the selected type only on a successful OK, so it holds a usable value only
        /// after DialogResult is true.
        /// </summary>
        public int akkeszkozkod;
        public string akkeszkoznev;

        private kontirdataprovider dbclient = new kontirdataprovider();
        
        public kivezetes()
        {
            InitializeComponent();
            this.KeyDown += kivezetes_KeyDown;
            this.Loaded += kivezetes_Loaded;
            iid = 0;
            akkeszkozkod = 0;
            akkeszkoznev = String.Empty;
        }

        private void kivezetes_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxakkeszkoztipus.ItemsSource = dbclient.GetAkkeszkoztipusok();
            comboBoxakkeszkoztipus.DisplayMemberPath = "koddispl";
            // The first type is preselected only when the list is not empty.
            if ((comboBoxakkeszkoztipus.ItemsSource as List<akkeszkozdisplay>).Count > 0) comboBoxakkeszkoztipus.SelectedIndex = 0;
            eszk.tukor = dbclient.GetAllEszkozminKivezetheto();
            // Defaults to the last day of the current month. For example, on day 17 of a 30-day
            // month, adding 1 − 17 days gives day 1, one month on gives the next month's day 1,
            // and one day back gives day 30.
            datum.SelectedDate = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddMonths(1).AddDays(-1); ;
            comboBoxakkeszkoztipus.Focus();
        }

        private void kivezetes_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape && btSe.IsEnabled) btSe_Click(btSe, null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Owner.Focus();
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {

            if (datum.SelectedDate != null)
            {
                DateTime date = datum.SelectedDate ?? DateTime.MinValue;
                // A period with no end date accepts dates up to two months after today.
                if (date < prgvar.Aktidoszak.idoszak_kezdete || (prgvar.Aktidoszak.idoszak_vege ?? DateTime.Today.AddMonths(2)) < date)
                {
                    MessageBox.Show("Időszakon kívüli dátum. Ellenőrizze!");
                }
                else if (string.IsNullOrWhiteSpace(eszk.Text))
                {
                    MessageBox.Show("Nem választott eszközt!");
                }
                else
                {
                    eszkoz eszka = new eszkoz();
                    eszka.eszkkod = eszk.Text;
                    // When the asset cannot be read, the date comparison is skipped and the
                    // retirement is still accepted.
                    if (dbclient.EgyEszkozAdatKiolvas(null, eszka))
                    {
                        if (date < eszka.eszkidokerlkedv)
                        {
                            MessageBox.Show("Nem kivezetés és törlés eltérő időszakban!");
                            return;
                        }
                    }
                    akkeszkozkod = (comboBoxakkeszkoztipus.SelectedItem as akkeszkozdisplay).akkeszkozkod;
                    akkeszkoznev = (comboBoxakkeszkoztipus.SelectedItem as akkeszkozdisplay).koddispl;
                    DialogResult = true;
                }

            }
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
