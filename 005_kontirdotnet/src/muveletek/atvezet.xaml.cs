/*
 * Builds a VAT transfer listing for a chosen date range and, when posting is ticked, records the
 * booking. On load the control sets the range to the current month and fills the account fields
 * from the period parameters for the selected radio button. On the list button, Controlbol copies
 * the controls into a Listaparams, and the click handler checks that both dates fall inside the
 * open period and that both account fields are filled. It then passes the parameters to
 * AfaAtvezetLista and opens the resulting PDF.
 */
using KifejezesKiertekeloLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for atvezet.xaml
    /// </summary>
    public partial class atvezet : UserControl
    {
        /// <summary>
        /// Data access used by the load handler for indexing and by the list button for the listing
        /// itself.
        /// </summary>
        kontirdataprovider dbclient;
        public atvezet()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dbclient.indexel_idx_kontirsav_datum();
            datumtol.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Adding one month to the first day and subtracting a day gives the month's last day,
            // for example 28 or 29 in February.
            datumig.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
            // Calling the click handler directly fills the account fields for whichever radio
            // button starts checked.
            radioButton1_Click(radioButton1,null);
        }

        /// <summary>
        /// If neither radio button is checked, both text fields keep their previous contents.
        /// </summary>
        private void radioButton1_Click(object sender, RoutedEventArgs e)
        {
            if (radioButton1.IsChecked == true)
            {
                fszafa.Text = "454*";
                fsztech.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_afa_penzf_vevo", "");
            }

            if (radioButton2.IsChecked == true)
            {
                fszafa.Text = "474";
                fsztech.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_afa_penzf_szall", "");
            }
        }

        /// <summary>
        /// Only fills the fields shown, so any field not set here keeps its value from the new
        /// Listaparams.
        /// </summary>
        void Controlbol(ref Listaparams par)
        {
            par.listakod = 105;
            par.output = 0;
            if (rbFekvo.IsChecked == true) par.pdfoldaltip = 1;
            par.pdffont = betutipcombo.SelectedIndex;
            // The technical account goes into the "from" field and the VAT account into the "to"
            // field.
            par.fokonyviszamtol = fsztech.Text;  
            par.fokonyviszamig = fszafa.Text;    
            par.konyvelpost = cbpost.IsChecked.GetValueOrDefault();
            par.vevok = radioButton1.IsChecked.GetValueOrDefault();
            // An empty date picker becomes DateTime.MinValue, which the period check in
            // btnlista_Click then rejects.
            par.datumtol = datumtol.SelectedDate.HasValue ? datumtol.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
            par.datumig = datumig.SelectedDate.HasValue ? datumig.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
            // The combo index is shifted by one, so the first entry gives 1 and no selection (-1)
            // gives 0.
            par.fiok = (short)(cbfiok.SelectedIndex + 1);
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            Listaparams par = new Listaparams();
            Controlbol(ref par);
            // An open period with no end date is treated as ending two months after today.
            if (par.datumtol < prgvar.Aktidoszak.idoszak_kezdete || (prgvar.Aktidoszak.idoszak_vege??DateTime.Today.AddMonths(2)) < par.datumtol)
            {
                MessageBox.Show("A megadott datumtol érték nem esik a (nyitott) időszakon belülre!");
            }
            else
            if (par.datumig < prgvar.Aktidoszak.idoszak_kezdete || (prgvar.Aktidoszak.idoszak_vege??DateTime.Today.AddMonths(2)) < par.datumig)
            {
                MessageBox.Show("A megadott datumtol érték nem esik a (nyitott) időszakon belülre!");
            }
            else if (String.IsNullOrWhiteSpace(fsztech.Text))
            {
                MessageBox.Show("Technikai kód paraméter nincs megadva!");
            }
            else if (String.IsNullOrWhiteSpace(fszafa.Text))
            {
                MessageBox.Show("ÁFA kód paraméter nincs megadva!");
            }
            else
            {
                bool sikeres = false;
                // Shows the wait cursor only while the database call runs; disposing the override
                // at the end of the using block ends it.
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    sikeres = dbclient.AfaAtvezetLista(ref par);
                }
                if (!sikeres)
                {
                    // A failure is reported only when posting was requested; a plain listing that
                    // fails shows nothing.
                    if(par.konyvelpost) MessageBox.Show("Könyvelés rögzítése meghiúsult!"+par.err);
                }
                else
                {
                    prgvar.PdfView(par.pdffilename, false);
                    if(par.konyvelpost) MessageBox.Show("Könyvelés megtörtént!");
                }
            }
        }
    }
}
