/*
 * Lets the user pick one record from a list fetched for the partner, number and id the caller set,
 * previews the selected record's rows in a second grid, and reports the outcome through public
 * fields. The caller must set partnerid, bszam, bizonylatid and pnev before the window loads,
 * because the Loaded handler reads them to build the heading and the query. After the dialog
 * closes, ret tells which path was taken: 0 picked, 1 the btnuj button, 2 cancelled or closed some
 * other way. When ret is 0, kivalasztott holds the picked record's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for vanilyenbizonylat.xaml
    /// </summary>
    public partial class vanilyenbizonylat : Window
    {
        private kontirdataprovider dbclient;
        public bizonylatdisplay kivalasztott;
        public int partnerid;
        public int bizonylatid;
        public string bszam;
        public string pnev;
        /// <summary>
        /// Starts at 2, so closing the window without using any button leaves the result as cancel.
        /// </summary>
        public short ret;

        public vanilyenbizonylat()
        {
            dbclient = new kontirdataprovider();
            kivalasztott = new bizonylatdisplay();
            partnerid = 0;
            bizonylatid = 0;
            bszam = string.Empty;
            pnev = string.Empty;
            ret = 2;          
            InitializeComponent();

            Loaded += vanilyenbizonylat_Loaded;
            dgItemsbiz.SelectionChanged += dgItemsbiz_SelectionChanged;
        }

        private void dgItemsbiz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bizonylatdisplay bizonylat = dgItemsbiz.SelectedItem as bizonylatdisplay;

            if (bizonylat != null)
            {
                // The database is queried again on every selection change, and the first detail
                // row is preselected when any rows come back.
                dgItemssave.ItemsSource = dbclient.GetAllKontirsavpluszkontirsavrbizonylathoz(bizonylat.bizonylatid);
                if ((dgItemssave.ItemsSource as List<kontirsavdisplay>).Count() > 0)
                    dgItemssave.SelectedIndex = 0;
            }
        }

        private void vanilyenbizonylat_Loaded(object sender, RoutedEventArgs e)
        {
            // The partner prefix and name appear only when pnev is non-empty, but the number label
            // is appended in either case.
            pnevtxt.Text = (pnev == null || pnev==string.Empty) ? string.Empty : strproc.NagyNagy(strproc.BENTPARTNER)+ pnev;
            pnevtxt.Text = pnevtxt.Text + "     " + strproc.NagyNagy(strproc.BIZONYLATSZAMA) + bszam;
            dgItemsbiz.ItemsSource = dbclient.GetAllBizonylatKivalasztashoz(partnerid, bszam, bizonylatid);
            if ((dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count() > 0)
            {
                // Setting the index raises SelectionChanged, which fills the detail grid before
                // the user does anything.
                dgItemsbiz.SelectedIndex = 0;
                btnuj.Focus();
            }
        }

        private void btnkivalsz_Click(object sender, RoutedEventArgs e)
        {
            bizonylatdisplay ujkontir = dgItemsbiz.SelectedItem as bizonylatdisplay;
            // A missing selection or a row whose id is 0 is ignored, and the window stays open.
            if (ujkontir != null && ujkontir.bizonylatid!=0)
            {
                kivalasztott.bizonylat_brutto = ujkontir.bizonylat_brutto;
                kivalasztott.bizonylat_datuma = ujkontir.bizonylat_datuma;
                kivalasztott.bizonylat_egyedi_azonosito = ujkontir.bizonylat_egyedi_azonosito;
                kivalasztott.bizonylat_netto = ujkontir.bizonylat_netto;
                kivalasztott.bizonylat_szama = ujkontir.bizonylat_szama;
                kivalasztott.bizonylatid = ujkontir.bizonylatid;
                kivalasztott.biztip = ujkontir.biztip;
                kivalasztott.brutto = ujkontir.brutto;
                kivalasztott.deviza_brutto = ujkontir.deviza_brutto;
                kivalasztott.deviza_netto = ujkontir.deviza_netto;
                kivalasztott.devrovnev = ujkontir.devrovnev;
                kivalasztott.esedekesseg_kelte = ujkontir.esedekesseg_kelte;
                kivalasztott.kruserid = ujkontir.kruserid;
                kivalasztott.netto = ujkontir.netto;
                kivalasztott.partnerid = ujkontir.partnerid;
                kivalasztott.pnev = ujkontir.pnev;
                kivalasztott.rogzdat = ujkontir.rogzdat;
                kivalasztott.sorszam = ujkontir.sorszam;
                kivalasztott.vege_e = ujkontir.vege_e;
                kivalasztott.vege_k = ujkontir.vege_k;
                kivalasztott.vege_p = ujkontir.vege_p;
                ret = 0;

                DialogResult = true;
            }
        }

        private void btnuj_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true for both buttons, so callers must read ret to tell them apart;
            // any other sender keeps the current ret.
            if(sender==btnuj) ret = 1;
            if (sender == btncancel) ret = 2;
            DialogResult = true;
        }
        
    }
}
