/*
 * Edits one apeh_ael row in a modal dialog and saves it through kontirdataprovider. The caller
 * fills the public adat and inserthezid before showing the window. On load, the list from
 * GetAllAfagyujto is shared with the two lookup controls and the form is filled from adat. On OK
 * the form is copied back into adat and Apeh_ael_ujmodi saves it. The row-kind combo turns most
 * inputs on or off.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navellistaparamsmodi.xaml
    /// </summary>
    public partial class navellistaparammodi : Window
    {
        kontirdataprovider dbclient;
        public apeh_ael adat;
        public int inserthezid;
        /// <summary>
        /// Loaded once and handed to both gyujtokodok and nemkellafa, so both controls read the
        /// same list instance.
        /// </summary>
        List<apeh_agy> tukor;

        public navellistaparammodi()
        {
            dbclient = new kontirdataprovider();
            adat = new apeh_ael();
            inserthezid = 0;
            InitializeComponent();
            Loaded += new RoutedEventHandler(navellistaparammodi_Loaded);
            // Wired before Loaded runs, so setting SelectedIndex in the load handler also sets
            // which inputs are enabled.
            combosorfajta.SelectionChanged += combosorfajta_SelectionChanged;
        }

        void navellistaparammodi_Loaded(object sender, RoutedEventArgs e)
        {
            tukor = dbclient.GetAllAfagyujto();
            gyujtokodok.tukor = tukor;
            nemkellafa.tukor = tukor;

            tb_megnevezes.Text = adat.megnevezes;
            // A null sorfajta opens the form on the first combo entry.
            combosorfajta.SelectedIndex = adat.sorfajta ?? 0;
            gyujtokodok.Text = adat.gyujtokodok;
            nemkellafa.Text = adat.nemkellafa;
            afakulcsok.Text = adat.afakulcsok;
            // If ertekesit is neither 0 nor 1, both radio buttons start unchecked; saving then
            // stores 1, because only radioButton2 maps to 0.
            radioButton1.IsChecked = adat.ertekesit == 1 ? true : false;
            radioButton2.IsChecked = adat.ertekesit == 0 ? true : false;
            tb_megnevezes.Focus();
        }

        void btOk_Click(object sender, RoutedEventArgs e)
        {
            // The Cancel button shares this handler and closes without touching adat.
            if (sender == btCancel)
            {
                this.DialogResult = false;
                return;
            }

            adat.afakulcsok = afakulcsok.Text;
            adat.ertekesit = (short)((radioButton2.IsChecked == true)?0:1);
            adat.gyujtokodok = gyujtokodok.Text;
            adat.megnevezes = tb_megnevezes.Text;
            adat.nemkellafa = nemkellafa.Text;
            // The combo position itself is stored as sorfajta, so the order of combo items must
            // match the stored codes.
            adat.sorfajta = Convert.ToInt16(combosorfajta.SelectedIndex);
            // On failure the dialog stays open with its edits, so the user can retry.
            if (dbclient.Apeh_ael_ujmodi(adat,inserthezid))
            {
                inserthezid = adat.azon;
                this.DialogResult = true;
                
                return;
            }
            MessageBox.Show("Nem sikerült a Mentés");


        }
        void combosorfajta_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each of the five inputs applies the same test. For indices 2, 3 and 5,
            // strproc.Eleme_e's negated result decides whether the input is enabled.
            gyujtokodok.IsEnabled = !strproc.Eleme_e(combosorfajta.SelectedIndex, 2, 3, 5);
            nemkellafa.IsEnabled = !strproc.Eleme_e(combosorfajta.SelectedIndex, 2, 3, 5);
            afakulcsok.IsEnabled = !strproc.Eleme_e(combosorfajta.SelectedIndex, 2, 3, 5);
            radioButton1.IsEnabled = !strproc.Eleme_e(combosorfajta.SelectedIndex, 2, 3, 5);
            radioButton2.IsEnabled = !strproc.Eleme_e(combosorfajta.SelectedIndex, 2, 3, 5);

        }

    }
}
