/*
 * Edits one settings string per period. When a period is chosen, the string is fetched from
 * kontirdataprovider, that period's account chart is handed to each account field, and ertekad
 * copies keyed values from the string into the fields. ertekvesz does the reverse, writing every
 * field back under its key; the save button, or a confirmed period switch, then passes the string
 * to SaveParam. hpparam is the working copy and hpparam_save the last loaded or saved copy, so
 * comparing them after ertekvesz shows unsaved edits. A popup grid assigns currency choices that
 * its OK button writes into hpparam under keys built from each row's f01.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data.Entity;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for altparfokonyviszamok.xaml
    /// </summary>
    public partial class altparfokonyviszamok : UserControl
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Working copy of the current period's keyed settings string, read and written only
        /// through strproc by key name.
        /// </summary>
        private string hpparam;
        /// <summary>
        /// Baseline taken on load and on successful save; it differs from hpparam only once edits
        /// or popup choices have been written into hpparam.
        /// </summary>
        private string hpparam_save;
        private List<szamlatukor> tukor;
        /// <summary>
        /// Shared as ItemsSource by both VAT combos and searched by afatipid in ertekad.
        /// </summary>
        private List<afatip> afak;
        /// <summary>
        /// Period whose string is in hpparam; saves go to this id, so it must still be the old
        /// period while a pending save runs.
        /// </summary>
        private int idoszak_azonosito;
        public altparfokonyviszamok()
        {
            this.dbclient = new kontirdataprovider();
            // Starting empty makes the first period selection skip the unsaved-changes prompt.
            this.hpparam = string.Empty;
            this.hpparam_save = string.Empty;
            this.idoszak_azonosito = 0;
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Must be filled before a period is selected, because selecting raises
            // SelectionChanged, whose ertekad calls afak.Find.
            this.afak = dbclient.GetAllAfakulcs();
            kt_euak.ItemsSource = afak;
            kt_euak.DisplayMemberPath = "afabiznev";
            kt_faak.ItemsSource = afak;
            kt_faak.DisplayMemberPath = "afabiznev";

            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            // With no periods nothing is selected, so no parameters are loaded.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                // An active id of 0 selects the first period; otherwise the matching period is
                // selected, falling back to the first when none matches. Either assignment raises
                // SelectionChanged, which loads the period.
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    var ido = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (ido != null)
                    {
                        comboBoxidoszak.SelectedItem = ido;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Runs on every period switch, including the first selection made in Window_Loaded.
        /// </summary>
        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.hpparam))
            {
                // Pulls the current field values into hpparam so the comparison below reflects
                // what the user typed.
                this.ertekvesz();
                if (this.hpparam != this.hpparam_save)
                {
                    // On OK the edits are saved under the old idoszak_azonosito before it is
                    // replaced below; on Cancel or a failed save they are lost when hpparam is
                    // reloaded.
                    if (MessageBox.Show(Application.Current.MainWindow, "Adatvesztés lehetséges!\r\nSzeretné a bevitt adatokat mentette önkény????", "!!! FIGYELEM !!!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        if (!this.dbclient.SaveParam(this.idoszak_azonosito, this.hpparam))
                            MessageBox.Show("Hiba a mentés során!!!");
                        else
                            this.hpparam_save = this.hpparam;
                    }
                }
            }
            this.idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            this.hpparam = this.dbclient.GetIdoszakParam(this.idoszak_azonosito);
            // The freshly loaded string becomes the baseline for the next unsaved-changes check.
            this.hpparam_save = this.hpparam;

            // The new period's account chart is given to every account field before ertekad sets
            // their texts.
            this.tukor = this.dbclient.GetAllSzamlatukor(this.idoszak_azonosito, true);
            this.kt_penz_fkszamok.tukor = this.tukor;
            this.kt_deviza_fkszamok.tukor = this.tukor;
            this.kt_bank_fkszamok.tukor = this.tukor;
            this.kt_deviza_bank_fkszamok.tukor = this.tukor;
            this.kt_belf_vevo_fkszamok.tukor = this.tukor;
            this.kt_belf_szall_fkszamok.tukor = this.tukor;
            this.kt_eu_vevo_fkszamok.tukor = this.tukor;
            this.kt_eu_szall_fkszamok.tukor = this.tukor;
            this.kt_kulf_vevo_fkszamok.tukor = this.tukor;
            this.kt_kulf_szall_fkszamok.tukor = this.tukor;
            this.kt_bev_afa_fkszamok.tukor = this.tukor;
            this.kt_kiad_afa_fkszamok.tukor = this.tukor;
            this.kt_eufa.tukor = this.tukor;
            this.kt_eula.tukor = this.tukor;
            this.kt_eutf.tukor = this.tukor;
            this.kt_fa_szall_fkszamok.tukor = this.tukor;
            this.kt_fafa.tukor = this.tukor;
            this.kt_fala.tukor = this.tukor;
            this.kt_fatf.tukor = this.tukor;
            this.kt_afa_penzf_szall.tukor = this.tukor;
            this.kt_afa_penzf_vevo.tukor = this.tukor;




            this.ertekad();
        }

        /// <summary>
        /// Fills each field from hpparam by its own key name, using an empty string when the key
        /// has no value.
        /// </summary>
        private void ertekad()
        {
            this.kt_penz_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_penz_fkszamok", "");
            this.kt_deviza_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_deviza_fkszamok", "");

            this.kt_bank_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_bank_fkszamok", "");
            this.kt_deviza_bank_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_deviza_bank_fkszamok", "");

            this.kt_belf_vevo_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_belf_vevo_fkszamok", "");
            this.kt_belf_szall_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_belf_szall_fkszamok", "");

            this.kt_eu_vevo_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_eu_vevo_fkszamok", "");
            this.kt_eu_szall_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_eu_szall_fkszamok", "");

            this.kt_kulf_vevo_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_kulf_vevo_fkszamok", "");
            this.kt_kulf_szall_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_kulf_szall_fkszamok", "");

            this.kt_bev_afa_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_bev_afa_fkszamok", "");
            this.kt_kiad_afa_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_kiad_afa_fkszamok", "");

            this.kt_eufa.Text = strproc.FindStringParam(this.hpparam, "kt_eufa", "");
            this.kt_eula.Text = strproc.FindStringParam(this.hpparam, "kt_eula", "");
            this.kt_eutf.Text = strproc.FindStringParam(this.hpparam, "kt_eutf", "");
            // The VAT combos store an afatipid integer, defaulting to 0. For example, a stored 5
            // selects the afatip whose afatipid is 5; if no entry matches, Find returns null and
            // the combo is left with no selection.
            kt_euak.SelectedItem = afak.Find(dsp=>dsp.afatipid == strproc.FindIntegerParam(this.hpparam, "kt_euak", 0));
            
            this.kt_fa_szall_fkszamok.Text = strproc.FindStringParam(this.hpparam, "kt_fa_szall_fkszamok", "");
            this.kt_fafa.Text = strproc.FindStringParam(this.hpparam, "kt_fafa", "");
            this.kt_fala.Text = strproc.FindStringParam(this.hpparam, "kt_fala", "");
            this.kt_fatf.Text = strproc.FindStringParam(this.hpparam, "kt_fatf", "");
            kt_faak.SelectedItem = afak.Find(dsp => dsp.afatipid == strproc.FindIntegerParam(this.hpparam, "kt_faak", 0));

            this.kt_afa_penzf_szall.Text = strproc.FindStringParam(this.hpparam, "kt_afa_penzf_szall", "");
            this.kt_afa_penzf_vevo.Text = strproc.FindStringParam(this.hpparam, "kt_afa_penzf_vevo", "");
        }

        /// <summary>
        /// Inverse of ertekad: every field is written back under the same key, including empty
        /// texts.
        /// </summary>
        private void ertekvesz()
        {
            strproc.SetStringParam(ref this.hpparam, "kt_penz_fkszamok", this.kt_penz_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_deviza_fkszamok", this.kt_deviza_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_bank_fkszamok", this.kt_bank_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_deviza_bank_fkszamok", this.kt_deviza_bank_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_belf_vevo_fkszamok", this.kt_belf_vevo_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_belf_szall_fkszamok", this.kt_belf_szall_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_eu_vevo_fkszamok", this.kt_eu_vevo_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_eu_szall_fkszamok", this.kt_eu_szall_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_kulf_vevo_fkszamok", this.kt_kulf_vevo_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_kulf_szall_fkszamok", this.kt_kulf_szall_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_bev_afa_fkszamok", this.kt_bev_afa_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_kiad_afa_fkszamok", this.kt_kiad_afa_fkszamok.Text);

            strproc.SetStringParam(ref this.hpparam, "kt_eufa", this.kt_eufa.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_eula", this.kt_eula.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_eutf", this.kt_eutf.Text);
            // No selection, or a non-afatip item, is stored as 0, which ertekad turns back into no
            // selection unless some afatip has id 0.
            strproc.SetIntegerParam(ref this.hpparam, "kt_euak", (this.kt_euak.SelectedItem is afatip)? (this.kt_euak.SelectedItem as afatip).afatipid:0);

            strproc.SetStringParam(ref this.hpparam, "kt_fa_szall_fkszamok", this.kt_fa_szall_fkszamok.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_fafa", this.kt_fafa.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_fala", this.kt_fala.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_fatf", this.kt_fatf.Text);
            strproc.SetIntegerParam(ref this.hpparam, "kt_faak", (this.kt_faak.SelectedItem is afatip) ? (this.kt_faak.SelectedItem as afatip).afatipid : 0);

            strproc.SetStringParam(ref this.hpparam, "kt_afa_penzf_szall", this.kt_afa_penzf_szall.Text);
            strproc.SetStringParam(ref this.hpparam, "kt_afa_penzf_vevo", this.kt_afa_penzf_vevo.Text);
        }

        /// <summary>
        /// Handles both currency buttons. The sender decides whose field text is passed to the
        /// provider as the selection, and any other sender passes an empty string.
        /// </summary>
        private void btn_devizapenztar_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor covers the provider query and the popup opening.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                string selected = string.Empty;
                if (sender == btn_devizapenztar)
                    selected = kt_deviza_fkszamok.Text;
                if (sender == btn_devizabank)
                    selected = kt_deviza_bank_fkszamok.Text;
                this.devizadatagrid.ItemsSource = this.dbclient.GetAlldevizaszamlaszamdisplay(this.idoszak_azonosito, selected, this.hpparam);
                // The popup is anchored to whichever button was clicked.
                this.popupDeviza.PlacementTarget = sender as Button;
                this.popupDeviza.IsOpen = true;
            }
        }

        /// <summary>
        /// Always closes the popup, but only btnPopupK commits the grid rows; any other sender
        /// discards them.
        /// </summary>
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            this.popupDeviza.IsOpen = false;
            if (sender == btnPopupK)
            {
                foreach (devizaszamlaszamdisplay d in this.devizadatagrid.ItemsSource as List<devizaszamlaszamdisplay>)
                {
                    // Each row's choice goes under "dev_raszam_" plus its f01; f01 "381" gives the
                    // key "dev_raszam_381". Only hpparam changes, so hpparam_save now differs and
                    // a later period switch will prompt.
                    strproc.SetStringParam(ref this.hpparam, "dev_raszam_" + d.f01, d.selecteddeviza);
                }
            }
        }

        /// <summary>
        /// ertekvesz runs first so the saved string includes the current field values.
        /// </summary>
        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            this.ertekvesz();
            if (!this.dbclient.SaveParam(this.idoszak_azonosito, this.hpparam))
                MessageBox.Show("Hiba a mentés során!!!");
            else
            {
                // The baseline moves only on success, so after a failed save the next period
                // switch still treats the edits as unsaved.
                this.hpparam_save = this.hpparam;
                MessageBox.Show("Sikeres mentés!");
            }
        }

        /// <summary>
        /// Selection handler for the combos inside the popup grid; each combo's Tag carries the f01
        /// of its row.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string f01 = (sender as ComboBox).Tag.ToString();
            // A cleared selection leaves the row's current choice unchanged.
            if ((sender as ComboBox).SelectedItem != null)
            {
                // Copies the chosen devrovnev into every row whose f01 matches. It stays in the
                // rows until btnPopupK writes it to hpparam.
                foreach (devizaszamlaszamdisplay d in this.devizadatagrid.ItemsSource as List<devizaszamlaszamdisplay>)
                {
                    if (d.f01 == f01)
                        d.selecteddeviza = ((sender as ComboBox).SelectedItem as devizatipdispl).devrovnev;
                }
            }


        }
    }
}
