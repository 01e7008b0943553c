/*
 * Collects dates, output options and a user selection for report code 120, and generates that
 * report. On load, dgItems is filled from Stathozkruseradatok; each row's checkbox has its
 * kruserid in Tag, and CheckBox_Click writes the box state into the row's van flag. btnlista_Click
 * only checks that both dates are set, then builds a fresh Listaparams, calls dbclient.statlista,
 * and either opens the result with prgvar.ListaView or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for statlista.xaml
    /// </summary>
    public partial class statlista : UserControl
    {
        private kontirdataprovider dbclient;
        public statlista()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();

            this.Loaded += statlista_Loaded;
        }
        void statlista_Loaded(object sender, RoutedEventArgs e)
        {
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;

            dgItems.ItemsSource = dbclient.Stathozkruseradatok();
        }
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 120;
            par.output = Convert.ToInt16(cbListatip.SelectedIndex);
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = dbclient.GetIdoszak(par.datumtol).idoszak_azonosito;
            par.teteltipus = Convert.ToInt16(cbteteltip.SelectedIndex);
            // Here an undetermined checkbox counts as unchecked.
            par.reszletes = cbreszletes.IsChecked ?? false;
            // Passes the grid's own list, so van flags set by CheckBox_Click go with it; this is
            // null if ItemsSource is not a List<kruserkijelol>.
            par.userek = dgItems.ItemsSource as List<kruserkijelol>;
        }
        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            // Only checks that both dates are set; neither date is checked against a period.
            if ((datumtol.SelectedDate ?? DateTime.MinValue) == DateTime.MinValue)
            {
                MessageBox.Show("Dátum nem megfelelő!");
                return;
            }
            if ((datumig.SelectedDate ?? DateTime.MinValue) == DateTime.MinValue)
            {
                MessageBox.Show("Dátum nem megfelelő!");
                return;
            }
            Listaparams par = new Listaparams();
            Controlbol(ref par);
            bool mentee = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                mentee = dbclient.statlista(ref par);
            }
            if (mentee)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("A listaadatok generálása nem volt sikeres!");
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Rows are matched by the string form of kruserid against Tag, and every matching row
            // is updated; an undetermined box converts to false.
            var id = (sender as CheckBox).Tag.ToString();
            foreach (var row in dgItems.ItemsSource as List<kruserkijelol>)
            {
                if (row.kruserid.ToString().Equals(id)) row.van = Convert.ToBoolean((sender as CheckBox).IsChecked);
            }
        }
    }
}
