/*
 * Shows the records of one period in a grid, lets the user filter or search them, moves the
 * selection with the keyboard, and adds, edits or deletes records through a popup dialog. When the
 * control loads, it picks a period in comboBoxidoszak, and that selection change loads the grid
 * from dbclient. The full list for the period is kept in save, and the grid shows either save
 * itself or a filtered copy of it. After a dialog closes or a record is deleted, the period
 * handler is called again; the key kept in adat decides which row is selected after the reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace kontirdotnet.torzsek
{
    public partial class atvezeteswind : UserControl
    {
        /// <summary>
        /// Used to load the records of a period and to run the delete operation.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// The full, unfiltered list for the current period; filtering always starts from this
        /// list, not from what the grid shows.
        /// </summary>
        List<atvezetes> save;
        /// <summary>
        /// Holds the at01/at02/at03 key of the last saved record so it can be selected again after
        /// a reload; an empty at01 means the first row is selected instead.
        /// </summary>
        atvezetes adat;
        short idoszak_azonosito;
        Listaparams par;

        public atvezeteswind()
        {
            dbclient = new kontirdataprovider();
            adat = new atvezetes();
            idoszak_azonosito = 0;
            par = new Listaparams();

            InitializeComponent();
            // Setting the period selection in the Loaded handler raises
            // comboBoxidoszak_SelectionChanged, which fills the grid.
            this.Loaded += fokonyvitorzs_Loaded;
        }

        private void fokonyvitorzs_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

            // Nothing is selected when there are no periods; if Aktidoszak_id is 0 or is not found
            // in the list, the first period is used.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0) { comboBoxidoszak.SelectedIndex = 0; }
                else
                {
                    idoszakwidthparams _ido = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (_ido != null)
                    { comboBoxidoszak.SelectedItem = _ido; }
                    else { comboBoxidoszak.SelectedIndex = 0; }
                }
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dgItems.ItemsSource = null;
            // This handler is also called directly with null event args after a save or delete, so
            // it reads the period from the combo box rather than from e.
            idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;

            save = dbclient.GetAllAtvezetes(idoszak_azonosito);
            dgItems.ItemsSource = save;
            if ((dgItems.ItemsSource as List<atvezetes>).Count > 0)
            {
                // The match is a case-insensitive prefix match limited to the stored value's
                // length, so a stored at01 of "AB" matches a row with "ABC" but not one with "A";
                // all three key fields must match.
                if (!string.IsNullOrEmpty(adat.at01))
                {
                    atvezetes _o = (dgItems.ItemsSource as List<atvezetes>).Find(dsp => (string.Compare(dsp.at01.ToUpper(), 0, adat.at01, 0, adat.at01.Length, true) == 0 && string.Compare(dsp.at02.ToUpper(), 0, adat.at02, 0, adat.at02.Length, true) == 0 && string.Compare(dsp.at03.ToUpper(), 0, adat.at03, 0, adat.at03.Length, true) == 0));
                    if (_o != null)
                    {
                        dgItems.SelectedItem = _o;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
                else
                {
                    dgItems.SelectedIndex = 0;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
            else
            {
                // With an empty list there is no row to edit or delete, so both buttons are
                // disabled here.
                btn_modi.IsEnabled = false; btn_del.IsEnabled = false;
            }

            tb_src.Focus();
        }

        private void dgItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            atvezetes _ot = dgItems.SelectedItem as atvezetes;

            btn_modi.IsEnabled = (_ot != null);
            btn_del.IsEnabled = (_ot != null);
        }

        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;

            atvezetes _ot = dgItems.SelectedItem as atvezetes;

            if (cb_order.SelectedIndex == 1)
            {
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                // A null megn is treated as an empty string, and the search text is split on
                // single spaces into words that are passed to ContainsAnyAnd.
                dgItems.ItemsSource = save.Where(x => ((x.megn ?? "").ToUpper()).ContainsAnyAnd(finds)).ToList();
            }
            else {
                dgItems.ItemsSource = save;
            }
            // The previous selection is kept if it exists; otherwise the first row of the new
            // source is used.
            if (_ot == null)
            {
                if ((dgItems.ItemsSource as List<atvezetes>).Count > 0) _ot = (dgItems.ItemsSource as List<atvezetes>).First();
            }

            dgItems.SelectedItem = _ot;
            // Assigning an item that the filtered list does not contain leaves SelectedItem null,
            // so the first row is used as a fallback.
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<atvezetes>).Count > 0) _ot = (dgItems.ItemsSource as List<atvezetes>).First();
            }

            if (_ot != null)
            {
                dgItems.SelectedItem = _ot;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }

            tb_src.Focus();
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;

            if (cb_order.SelectedIndex == 1)
            {
                // In filter mode every keystroke filters the list again; in the other mode the
                // text only moves the selection.
                cb_order_SelectionChanged(cb_order, null);
            }
            else
            {
                string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                // Finds the first row whose at01 starts with the typed text, ignoring case; an
                // empty text matches the first row.
                atvezetes _ot = (dgItems.ItemsSource as List<atvezetes>).Find(dsp => (string.Compare(dsp.at01.ToUpper(), 0, keres, 0, keres.Length, true) == 0));
                if (_ot != null)
                {
                    dgItems.SelectedItem = _ot;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void tb_name_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            atvezetes _otb = dgItems.SelectedItem as atvezetes; if (_otb == null) return;

            // PageUp and PageDown move by Delta rows and are clamped to the list ends; for
            // example, 12 rows at index 9 with PageDown gives 14, which is clamped to 11.
            const int Delta = 5;

            int Oldal = (dgItems.ItemsSource as List<atvezetes>).Count; if (Oldal <= 0) return;
            int i = dgItems.SelectedIndex;

            switch (e.Key)
            {
                case Key.PageUp: { i -= Delta; if (i < 0) i = 0; } break;
                case Key.PageDown: { i += Delta; if (i >= Oldal) i = Oldal - 1; } break;
                case Key.Down: if (i < (Oldal - 1)) i++; break;
                case Key.Up: if (i > 0) i--; break;
            }

            dgItems.SelectedIndex = i;
            // The item is taken from the current source by the clamped index, so the selected row
            // and the scrolled-to row are the same.
            dgItems.SelectedItem = (dgItems.ItemsSource as List<atvezetes>)[i];
            dgItems.UpdateLayout();
            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
        }

        private void btn_uj_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            atvezetespopup _at01 = new atvezetespopup();
            _at01.txtTitle.Text = "Új átvezetés";
            // The new record is created for the period chosen in the combo box.
            _at01.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            _at01.newormodi = 0;
            _at01.Owner = App.Current.MainWindow;
            _at01.ShowDialog();
            // The grid is reloaded only when the dialog was confirmed; a cancelled or closed
            // dialog leaves it as it was.
            if (_at01.DialogResult.HasValue && _at01.DialogResult.Value) { OnDialogClosed(_at01.adat); }
        }

        private void btn_modi_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            atvezetes _at01 = dgItems.SelectedItem as atvezetes; if (_at01 == null) return;

            atvezetespopup _atp = new atvezetespopup();
            _atp.txtTitle.Text = "Módosítás";
            _atp.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;

            // Only the three key fields are copied into the popup.
            _atp.adat.at01 = _at01.at01;
            _atp.adat.at02 = _at01.at02;
            _atp.adat.at03 = _at01.at03;
            _atp.newormodi = 1;
            _atp.Owner = App.Current.MainWindow;
            _atp.ShowDialog();
            if (_atp.DialogResult.HasValue && _atp.DialogResult.Value) { OnDialogClosed(_atp.adat); }
        }

        private void btn_del_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            atvezetes _at01 = dgItems.SelectedItem as atvezetes; if (_at01 == null) return;

            if (MessageBox.Show("Ön biztos, hogy törölni akarja a kijelölt átvezetést?", "Rendszerkérdés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // On success, at01 is cleared so that the reload selects the first row instead of
                // searching for the deleted key.
                if (dbclient.AtvezetesbMuv(_at01, 2)) { adat.at01 = "";  comboBoxidoszak_SelectionChanged(comboBoxidoszak, null); }
            }
        }

        /// <summary>
        /// Stores the key of the saved record and then reloads the period, so that
        /// comboBoxidoszak_SelectionChanged selects and scrolls to that record.
        /// </summary>
        private void OnDialogClosed(atvezetes _at01)
        { adat.at01 = _at01.at01; adat.at02 = _at01.at02; adat.at03 = _at01.at03; comboBoxidoszak_SelectionChanged(comboBoxidoszak, null); }
    }
}
