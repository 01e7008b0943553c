/*
 * Builds the list run by nynev over a chosen date range and data types, then shows the resulting
 * PDF. On load it proposes the previous calendar month. The Select button checks both dates
 * against the period returned by GetIdoszak and checks that at least one data type is ticked. It
 * then fills the shared Listaparams and calls NAVEllista synchronously, and the result goes to
 * dbclient_ListaCompleted. The controls are disabled from the call until that handler re-enables
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navelllista.xaml
    /// </summary>
    public partial class navelllista : Window
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// Reused across clicks. NAVEllista writes pdffilename and err back into it, and the
        /// completion handler reads them.
        /// </summary>
        Listaparams par;
        public string nynev;
        public navelllista()
        {
            nynev = string.Empty;
            dbclient = new kontirdataprovider();
            par = new Listaparams();
            InitializeComponent();
            Loaded += new RoutedEventHandler(navelllista_Loaded);
        }

        void navelllista_Loaded(object sender, RoutedEventArgs e)
        {
            // Example: on 15 March the range is 1 February to 28 or 29 February, the last day of
            // the previous month.
            datumtol.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            datumig.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);

            nyomtnev.Text = nynev;

            // nynev must be set before showing and be at least two characters long, or Substring
            // throws. For this name only purchase data can be listed.
            if (nynev.Substring(2).ToUpper() == "EGYORA")
            {
                cbert.IsChecked = false;
                cbert.IsEnabled = false;
                cbbesz.IsChecked = true;
                cbbesz.IsEnabled = false;
            }

        }



        private void Window_Closed(object sender, EventArgs e)
        {
            Owner.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btSelect)
            {
                DateTime kezdet=datumtol.SelectedDate??DateTime.MinValue;
                idoszakwidthparams idoszakjellemzo = dbclient.GetIdoszak(kezdet);
                if (kezdet == DateTime.MinValue)
                {
                    MessageBox.Show("Adja meg a kezdőnapot");
                    return;
                }
                // Both ends are inclusive. A start date outside the period stops the run before
                // the end date is checked.
                if (idoszakjellemzo.idoszak_kezdete <= kezdet && kezdet <= idoszakjellemzo.idoszak_vege)
                { }
                else
                {
                    MessageBox.Show("A kezdőnap a beállított időszakon kívül esik");
                    return;
                }
                DateTime veg=datumig.SelectedDate??DateTime.MinValue;
                
                if (veg == DateTime.MinValue)
                {
                    MessageBox.Show("Adja meg a vég nap");
                    return;
                }
                if (idoszakjellemzo.idoszak_kezdete <= veg && veg <= idoszakjellemzo.idoszak_vege)
                { }
                else
                {
                    MessageBox.Show("A vég nap a beállított időszakon kívül esik");
                    return;
                }
                if (cbbesz.IsChecked == false && cbert.IsChecked == false)
                {
                    MessageBox.Show("Legalább egyet választani kell az adattípusok közül");
                    return;
                }



                // Disabled so the window can't start a second run while NAVEllista is working.
                strproc.Controlsenable(false, LayoutRoot);
                par.listakod = 106;
                par.output = 0;

                // Page type is only set for landscape; otherwise whatever value par already holds
                // is kept.
                if (rbFekvo.IsChecked == true) par.pdfoldaltip = 1;
                par.pdffont = betutipcombo.SelectedIndex;
                // The dates were checked above, so the Today fallback does not apply here.
                par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
                par.datumig = datumig.SelectedDate ?? DateTime.Today;
                par.beszerzes = cbbesz.IsChecked == true;
                par.ertekesites = cbert.IsChecked == true;
                par.nyomtip_azon = nynev;
                // par goes by ref, and the bool result is passed straight to the completion
                // handler.
                dbclient_ListaCompleted(dbclient.NAVEllista(ref par));
            }
        }
        void dbclient_ListaCompleted(bool Result)
        {
            // Resets any wait cursor and re-enables the form whether the run succeeded or failed.
            Mouse.OverrideCursor = null;
            strproc.Controlsenable(true, LayoutRoot);
            if (Result)
            {
                prgvar.PdfView(par.pdffilename,false);
            }
            else
            {

                // par.err carries the error text set during the failed run.
                MessageBox.Show("Hiba a feldolgozás során"+Environment.NewLine+par.err);
            }
        }



        private void btModi_Click(object sender, RoutedEventArgs e)
        {
            // Opens the parameter settings for the same nynev as a modal window owned by the main
            // window.
            navelllistaparams nev = new navelllistaparams();
            nev.Owner=App.Current.MainWindow;
            nev.nynev = nynev;
            nev.ShowDialog();
        }
    }
}
