/*
 * Collects the VAT details for an entry in a modal dialog. The caller fills the public fields
 * (date, gross amount, VAT type and account texts) before showing the window. The Loaded handler
 * then fills the lookup lists from kontirdataprovider, pre-fills the fields and works out the VAT
 * amount. OK closes the dialog only after all three account numbers pass the existence check.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using kontirdotnet.usercontrols;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for euandfa.xaml
    /// </summary>
    public partial class euandfa : Window
    {
        private kontirdataprovider dbclient = new kontirdataprovider();
        private List<szamlatukor> tukorAFA;
        private List<afatip> afak;
        private kontirsavdisplay kadat = new kontirsavdisplay();
        /// <summary>
        /// Sets which VAT types GetAllAfatip returns.
        /// </summary>
        public DateTime afadat = DateTime.Today;
        public double bruttoosszeg = 0;
        /// <summary>
        /// A value of 0 means no VAT type was chosen in advance, so no amount is worked out on
        /// load.
        /// </summary>
        public int afatipid = 0;
        public string agytext ="Mg";
        public string bevafatext = String.Empty;
        public string kiadafatext = String.Empty;
        public string techfsztext = String.Empty;

        public euandfa()
        {
            InitializeComponent();
            Loaded += euandfa_Loaded;
        }

        private void euandfa_Loaded(object sender, RoutedEventArgs e)
        {
            afak = dbclient.GetAllAfatip(afadat);
            afakulcs.tukor = afak;
            afakulcs.LostFocus += Afakulcs_LostFocus;

            tukorAFA = dbclient.AFAszamlaszamok(prgvar.Aktidoszak_id, true);
            bevafa.tukor = tukorAFA;
            kiadafa.tukor = tukorAFA;
            techfsz.tukor = dbclient.GetAllSzamlatukor(prgvar.Aktidoszak_id, false);
            // The format groups digits in threes with spaces, so 1234567 shows as "1 234 567".
            brutto.Text = String.Format("Bruttó összeg: {0:### ### ### ### ### ##0}", bruttoosszeg);
            agy.tukor = dbclient.GetAllAfagyujto();
            agy.Text = agytext;
            bevafa.Text = bevafatext;
            kiadafa.Text = kiadafatext;
            techfsz.Text = techfsztext;
            if (afatipid!=0)
            {
                afakulcs.LastAfatipid = afatipid;
                // Find returns null when the id is not among the types for afadat. In that case
                // the amount is left unset.
                afatip tafa = afak.Find(dsp => dsp.afatipid == afatipid);
                if (tafa != null)
                {
                    // Computes gross × rate / 100 before passing the result to strproc.mker. For
                    // example, 12700 at a rate of 27 gives 3429.
                    osszeg.Value = strproc.mker(bruttoosszeg * Convert.ToDouble(tafa.afa) / 100,0);
                }
            }
            osszeg._textbox.Focus();
        }

        private void Afakulcs_LostFocus(object sender, RoutedEventArgs e)
        {
            // Works out the amount again each time the rate field loses focus, but only once a VAT
            // type has been picked.
            if (afakulcs.LastAfatipid!=0)
            {
                osszeg.Value = strproc.mker(bruttoosszeg * Convert.ToDouble(afakulcs.LastAfa) / 100,0);
            }
        }
        /// <summary>
        /// Handles both buttons and tells them apart by sender.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender==btOk)
            {
                // The checks run in field order, and the first failure stops the rest.
                // DialogResult stays unset, so the window remains open with focus on the field
                // that failed.
                if (!dbclient.FokonyviszamExistesnemosszesito(null,prgvar.Aktidoszak_id,bevafa.Text))
                {
                    MessageBox.Show("Nem létező főkyönyvi szám, ÁFA bevallás cél számlaszám");
                    bevafa.Focus();
                    return;
                }
                if (!dbclient.FokonyviszamExistesnemosszesito(null, prgvar.Aktidoszak_id, kiadafa.Text))
                {
                    MessageBox.Show("Nem létező főkyönyvi szám, ÁFA bevallás cél számlaszám");
                    kiadafa.Focus();
                    return;
                }
                if (!dbclient.FokonyviszamExistesnemosszesito(null, prgvar.Aktidoszak_id, techfsz.Text))
                {
                    MessageBox.Show("Nem létező főkyönyvi szám, Technikai főkönyvi szám");
                    techfsz.Focus();
                    return;
                }
                DialogResult = true;
            }
            if (sender == btCancel)
            {
                DialogResult = false;
            }
        }
    }
}
