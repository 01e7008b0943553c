/*
 * Records or removes the opening of an accounting period for the period picked in comboBoxidoszak.
 * On load the combo is filled from prgvar.idoszakok and the text boxes from nyadat. The open
 * button copies the form into nyadat, stops at the first failing check against dbclient, and
 * collects counterpart accounts from the previous period's INT rows. The user reviews them in the
 * nyitofokszamok dialog before Nyitas writes the opening. The delete button checks that an opening
 * exists, asks for confirmation and calls NyitasTorles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using kontirdotnet.usercontrols;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for szamvitelinyitas.xaml
    /// </summary>
    public partial class szamvitelinyitas : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Form state shared by both buttons; it lives as long as the control, so values entered
        /// before a click are still here if Loaded runs again.
        /// </summary>
        SzamNyitAdat nyadat = null;
        private kontirdataprovider dbclient = null;
        public szamvitelinyitas()
        {
            nyadat = new SzamNyitAdat();
            dbclient = new kontirdataprovider();
            InitializeComponent();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            // A period is preselected only when the list has items: the remembered Aktidoszak_id
            // if it is found, otherwise the first entry; id 0 also means the first entry.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    var aktidoszak = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (aktidoszak != null)
                    {
                        comboBoxidoszak.SelectedItem = aktidoszak;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
            }
            
            zmsz.Text = nyadat.zmsz;
            nymsz.Text = nyadat.nymsz;
            mesz.Text = nyadat.mesz;
            megn.Text = nyadat.megn;
        }

        private void btnzar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            idoszakwidthparams elozoidoszak = null;
            // The form is copied into nyadat before any check, so nyadat keeps these trimmed
            // values even if a check below rejects them.
            nyadat.idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            nyadat.zmsz = zmsz.Text.Trim();
            nyadat.nymsz = nymsz.Text.Trim();
            nyadat.mesz = mesz.Text.Trim();
            nyadat.megn = megn.Text.Trim();

            // A returned period whose idoszak_azonosito is 0 is taken to mean there is no usable
            // previous period.
            elozoidoszak = dbclient.Vanelozoidoszak(comboBoxidoszak.SelectedItem as idoszakwidthparams);
            if (elozoidoszak.idoszak_azonosito == 0)
            {
                System.Windows.MessageBox.Show("Nem létezik előző időszak rögzítve / időszakzárás rögzítve!");
                return;
            }

            // The checks run in this order and stop at the first failure: current period not
            // opened yet, previous period closed, then each of the three entered account numbers
            // found for the current period.
            if (dbclient.Vanmarnyitas(nyadat.idoszak_azonosito))
            {
                System.Windows.MessageBox.Show("Az időszakra már volt nyitás rögzítve!");
                return;
            }

            if (!dbclient.Vanmarzaras(elozoidoszak.idoszak_azonosito))
            {
                System.Windows.MessageBox.Show("Az előző időszakra nem volt zárás rögzítve!");
                return;
            }

            if (!dbclient.FokonyviszamExistesnemosszesito(null, nyadat.idoszak_azonosito, nyadat.zmsz))
            {
                System.Windows.MessageBox.Show(string.Format("A megadott {0} főkönyviszám nem létezik a mostani időszak szakfőkönyveiben!", nyadat.zmsz));
                return;
            }

            if (!dbclient.FokonyviszamExistesnemosszesito(null, nyadat.idoszak_azonosito, nyadat.nymsz))
            {
                System.Windows.MessageBox.Show(string.Format("A megadott {0} főkönyviszám nem létezik a mostani időszak szakfőkönyveiben!", nyadat.nymsz));
                return;
            }

            if (!dbclient.FokonyviszamExistesnemosszesito(null, nyadat.idoszak_azonosito, nyadat.mesz))
            {
                System.Windows.MessageBox.Show(string.Format("A megadott {0} főkönyviszám nem létezik a mostani időszak szakfőkönyveiben!", nyadat.mesz));
                return;
            }

            bool nyitottak = false;
            List<helyettesitofokonyviszam> fokonyvek = new List<helyettesitofokonyviszam>();
            List<szamlatukor> szamlak;
            using (kontirdataEntities kontextus = new kontirdataEntities(dbclient.ConnString))
            {
                // Takes the previous period's rows with hivjell "INT" in which zmsz stands in s25
                // or s27; the opposite column holds the counterpart account to carry over.
                var kontirsavok = kontextus.kontirsav.Where(dsp => dsp.idoszak_azonosito == elozoidoszak.idoszak_azonosito && dsp.hivjell == "INT" && (dsp.s25 == nyadat.zmsz || dsp.s27 == nyadat.zmsz));
                foreach(kontirsav item in kontirsavok)
                {
                    // Example: a row with s25 = zmsz and s27 = "X" yields an entry with eredeti
                    // "X". A row with zmsz in both columns passes both tests and adds two entries.
                    if (item.s25 == nyadat.zmsz)
                    {
                        var n = new helyettesitofokonyviszam();
                        n.eredeti = item.s27;
                        // uj starts equal to the original number; these same objects go to the
                        // dialog and then to Nyitas, so any change made to them in the dialog
                        // reaches Nyitas.
                        n.uj = n.eredeti;
                        // The name is looked up by account number in all of szamlatukor without a
                        // period filter; the first match wins, and eredetinev stays unset when
                        // none is found.
                        var cel = kontextus.szamlatukor.Where(dsp => dsp.f01 == n.eredeti).FirstOrDefault();
                        if (cel != null)
                        {
                            n.eredetinev = cel.f02;
                        }
                        fokonyvek.Add(n);
                    }
                    if (item.s27 == nyadat.zmsz)
                    {
                        var obj = new helyettesitofokonyviszam();
                        obj.eredeti = item.s25;
                        obj.uj = obj.eredeti;
                        var v = kontextus.szamlatukor.Where(dsp => dsp.f01 == obj.eredeti).FirstOrDefault();
                        if (v != null)
                        {
                            obj.eredetinev = v.f02;
                        }
                        fokonyvek.Add(obj);
                    }
                }

                int ujidoid = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                // The chart of accounts of the selected period is materialised with ToList because
                // the dialog uses it after the context is disposed.
                szamlak = kontextus.szamlatukor.Where(dsp => dsp.idoszak_azonosito == ujidoid).ToList();
            }

            // Distinct drops repeated entries according to helyettesitofokonyviszam's own
            // equality.
            fokonyvek= fokonyvek.Distinct().ToList();


            nyitofokszamok nyitofokszamablak = new nyitofokszamok();
            nyitofokszamablak.fszamok = fokonyvek;
            nyitofokszamablak.Owner = Application.Current.MainWindow;
            nyitofokszamablak.tukor = szamlak;
            nyitofokszamablak.ShowDialog();
            // Only an OK result from the dialog writes anything; closing or cancelling it ends the
            // handler with no message.
            if(nyitofokszamablak.DialogResult == true)
            {
                using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
                {
                    // The cbap and cbab check boxes are passed as flags, with an indeterminate
                    // state treated as false.
                    nyitottak = dbclient.Nyitas(nyadat, (comboBoxidoszak.SelectedItem as idoszakwidthparams), elozoidoszak, this.cbap.IsChecked.GetValueOrDefault(), this.cbab.IsChecked.GetValueOrDefault(), fokonyvek);
                }

                if (!nyitottak)
                {
                    System.Windows.MessageBox.Show("Hiba a nyitásrögzítés során!");
                    return;
                }

                System.Windows.MessageBox.Show("A nyitást sikeresen rögzítettük!");
            }
        }

        private void btnzardel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            idoszakwidthparams selidoszak = comboBoxidoszak.SelectedItem as idoszakwidthparams;
            // With nothing selected, the id left in nyadat from an earlier click is checked
            // instead.
            if (selidoszak != null) nyadat.idoszak_azonosito = selidoszak.idoszak_azonosito;
            if (!dbclient.Vanmarnyitas(nyadat.idoszak_azonosito))
            {
                System.Windows.MessageBox.Show("Az időszakra nem volt nyitás rögzítve!");
                return;
            }

            if (System.Windows.MessageBox.Show("Biztosan törli a könyvelés időszaknyitását?", "Kérdés", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
            {
                bool tr = false;
                using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
                {
                    // The selected item is passed as it is, so it is null when no period is
                    // selected.
                    tr = dbclient.NyitasTorles(comboBoxidoszak.SelectedItem as idoszakwidthparams);
                }
                if (!tr)
                {
                    System.Windows.MessageBox.Show("Hiba az időszaknyitás törlése során!");
                    return;
                }

                System.Windows.MessageBox.Show("Az időszaknyitást sikeresen törölte!");
            }
        }
    }
}
