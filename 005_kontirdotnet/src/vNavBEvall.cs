/*
 * Shows the record held in adat in editable controls. The caller fills or replaces adat before
 * showing the window, the Loaded handler copies its fields into the controls, and only btOk
 * returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for vNavBEvall.xaml
    /// </summary>
    public partial class vpop : Window
    {
        public apeh_ias adat;

        public vpop()
        {
            adat = new apeh_ias();
            InitializeComponent();
            Loaded += vpop_Loaded;
        }

        private void vpop_Loaded(object sender, RoutedEventArgs e)
        {
            hatarozat_szam.Text = adat.hatarozat_szam;
            hatarozat_datum.SelectedDate = adat.hatarozat_datum;
            // The tax amounts are converted to double for the numeric controls.
            fizetendo_ado.Value = Convert.ToDouble(adat.fizetendo_ado);
            bef_bizszam.Text = adat.bef_bizszam;
            megfiz_dat.SelectedDate = adat.megfiz_dat;
            fizetett_ado.Value = Convert.ToDouble(adat.fizetett_ado);
            hatarozat_szam.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Any sender other than btOk gives false.
            DialogResult = (sender == btOk);
        }
    }
}
