/*
 * Lets the user pick an end date and list options, then asks kontirdataprovider for list 124 and
 * opens the resulting file through prgvar.ListaView. When the control loads, the date picker is
 * filled with the current period's end, and the provider call runs under a wait cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for eleltarlista.xaml
    /// </summary>
    public partial class eleltarlista : UserControl
    {
        private kontirdataprovider dbclient;
        public eleltarlista()
        {
            // The provider is created once, before InitializeComponent, and reused for each list
            // request.
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += eleltarlista_Loaded;
        }

        private void TukorTolt(Int16 _iid)
        {
            
        }

        private void eleltarlista_Loaded(object sender, RoutedEventArgs e)
        {
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            // A cleared date picker gives null, which becomes MinValue so that the check below
            // rejects it.
            DateTime volt_datum = datumig.SelectedDate ?? DateTime.MinValue;
            if (volt_datum == DateTime.MinValue)
            {
                MessageBox.Show("A lista kiírásához először add meg a dátumot!");
                return;
            }

            Listaparams listaparams = new Listaparams();
            listaparams.listakod = 124;
            // Combo box positions are sent as numbers, not item texts.
            listaparams.output = (short)cbListatip.SelectedIndex;
            listaparams.pdfoldaltip = (short)cbOldaltip.SelectedIndex;
            listaparams.pdffont = (short)betutipcombo.SelectedIndex;


            listaparams.datumig = volt_datum;
            listaparams.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
            listaparams.sorrend = (short)cbsorrend.SelectedIndex;
            // An undetermined checkbox state counts as checked.
            listaparams.csakazok = cbaktiv.IsChecked == null ? true : (bool)cbaktiv.IsChecked; ;

            bool olvas_ok = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Passed by ref because pdffilename is never set here and is read back after the
                // call.
                olvas_ok = dbclient.eleltarlista(ref listaparams);
            }

            if (olvas_ok)
            {
                prgvar.ListaView(listaparams.pdffilename, listaparams.output);
            }
            else
            {
                System.Windows.MessageBox.Show("Nem lehetett listát készíteni!");
            }
        }
    }
}
