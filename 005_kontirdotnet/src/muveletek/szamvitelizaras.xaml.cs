/*
 * Lets the user close an accounting period chosen in comboBoxidoszak, or undo its closing, with
 * every check and write going through the same kontirdataprovider. Window_Loaded fills the period
 * list from prgvar.idoszakok and preselects prgvar.Aktidoszak_id. btnzar_Click copies the
 * selection and the four trimmed text boxes into zadat, validates them and then calls Zaras.
 * btnzardel_Click requires an existing closing and, after confirmation, calls ZarasTorles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using kontirdotnet.TavrogzitServiceReference;


namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for szamvitelizaras.xaml
    /// </summary>
    public partial class szamvitelizaras : UserControl
    {
        /// <summary>
        /// Holds the closing inputs for the whole life of the control. It is created once in the
        /// constructor, so a later Loaded event refills the text boxes with the values btnzar_Click
        /// last stored.
        /// </summary>
        SzamZarAdat zadat;
        kontirdataprovider dbclient;
        public szamvitelizaras()
        {
            zadat = new SzamZarAdat();
            dbclient = new kontirdataprovider();
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

            // Preselection runs only when there is at least one period. With an empty list nothing
            // is selected, and btnzar_Click then returns at once because SelectedItem is null.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                // A zero Aktidoszak_id selects the first entry. Otherwise the period with that id
                // is selected, and the first entry is used when the id is not in the list.
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    idoszakwidthparams selparam = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (selparam != null)
                    {
                        comboBoxidoszak.SelectedItem = selparam;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
            }

            zmasz.Text = zadat.zmasz;
            aesz.Text = zadat.aesz;
            mesz.Text = zadat.mesz;
            megn.Text = zadat.megn;
        }

        private void btnzar_Click(object sender, RoutedEventArgs e)
        {
            idoszakwidthparams selidoszak = comboBoxidoszak.SelectedItem as idoszakwidthparams;
            if (selidoszak == null) return;
            // Inputs are copied into zadat before any check, so zadat keeps them even when a check
            // below stops the closing.
            zadat.idoszak_azonosito = selidoszak.idoszak_azonosito;
            zadat.zmasz = zmasz.Text.Trim();
            zadat.aesz = aesz.Text.Trim();
            zadat.mesz = mesz.Text.Trim();
            zadat.megn = megn.Text.Trim();

            // The checks run in a fixed order and stop at the first failure: an existing closing,
            // then a missing idoszak_vege on the selected period, then each of zmasz, aesz and
            // mesz looked up with FokonyviszamExistesnemosszesito for this period. megn is not
            // checked.
            if (dbclient.Vanmarzaras(zadat.idoszak_azonosito))
            {
                MessageBox.Show("Az időszak már korábban le lett zárva!");
                return;
            }

            if ((comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege == null)
            {
                MessageBox.Show("Nem adott meg zárás dátumot!");
                return;
            }

            //ellenőrizzük, hogy a számlaszámok léteznek-e
            if (!dbclient.FokonyviszamExistesnemosszesito(null, zadat.idoszak_azonosito, zadat.zmasz))
            {
                string str = string.Format("{0} számla nem létezik a nemosszesito_fokonyv táblában!", zadat.zmasz);
                MessageBox.Show(str);
                return;
            }
            if (!dbclient.FokonyviszamExistesnemosszesito(null, zadat.idoszak_azonosito, zadat.aesz))
            {
                string str = string.Format("{0} számla nem létezik a nemosszesito_fokonyv táblában!", zadat.aesz);
                MessageBox.Show(str);
                return;
            }
            if (!dbclient.FokonyviszamExistesnemosszesito(null, zadat.idoszak_azonosito, zadat.mesz))
            {
                string str = string.Format("{0} számla nem létezik a nemosszesito_fokonyv táblában!", zadat.mesz);
                MessageBox.Show(str);
                return;
            }


            bool ret = false;
            // The using block disposes the wait-cursor override even if Zaras throws.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                ret = dbclient.Zaras(zadat, comboBoxidoszak.SelectedItem as idoszakwidthparams);
            }
            if (!ret)
            {
                MessageBox.Show("A számviteli időszak lezárása nem sikerült!");
                return;
            }
            MessageBox.Show("A számviteli időszak lezárása rögzítve lett!");
        }

        private void btnzardel_Click(object sender, RoutedEventArgs e)
        {
            idoszakwidthparams selidoszak = comboBoxidoszak.SelectedItem as idoszakwidthparams;
            // With no selection, the check below uses whatever period id zadat already holds from
            // an earlier click.
            if (selidoszak != null) zadat.idoszak_azonosito = selidoszak.idoszak_azonosito;

            if (!dbclient.Vanmarzaras(zadat.idoszak_azonosito))
            {
                MessageBox.Show("Az időszak nem volt lezárva!");
                return;
            }

            // Only OK continues; Cancel or closing the box leaves the closing in place.
            MessageBoxResult messageBoxResult = MessageBox.Show("Az időszak lezárásának törlésével visszaveszi az adatokat!", "Űrlap", MessageBoxButton.OKCancel);
            if (messageBoxResult != MessageBoxResult.OK) return;

            bool ret = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                ret = dbclient.ZarasTorles(comboBoxidoszak.SelectedItem as idoszakwidthparams);
            }
            if (!ret)
            {
                MessageBox.Show("A számviteli időszak lezárás törlése nem sikerült!");
                return;
            }
            MessageBox.Show("A számviteli időszak lezárásának törlése rögzítve lett!");
        }
    }
}
