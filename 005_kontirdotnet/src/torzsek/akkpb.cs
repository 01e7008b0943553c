/*
 * A WPF user control lists akkpb records for a chosen period and a type code (Tipus), with search,
 * keyboard navigation, add, modify and delete through modal popups, and report output. On Loaded
 * it fills the period combo box, shows or hides grid columns for the type pair, and fetches the
 * collector list that the popups receive. Reloading goes through comboBoxidoszak_SelectionChanged,
 * which refills `save` from the data provider and reselects the row whose id is held in `akkpbid`.
 * Dialogs and delete reuse that path: they set `akkpbid` and then call the handler directly with
 * null event args. The search box either jumps to an id prefix or, in filter mode, rebinds the
 * grid to a subset of `save`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.torzsek
{
    public partial class akk : UserControl
    {
        /// <summary>
        /// Used for every read, write and listing call in this control.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// The full list for the current period. Filter mode binds the grid to a subset of it, and
        /// any other mode binds the grid back to it.
        /// </summary>
        private List<akkpb> save;
        /// <summary>
        /// Id to reselect after the next reload. OnDialogClosed sets it and delete clears it. When
        /// it is empty, the reload selects the first row instead.
        /// </summary>
        private string akkpbid;
        private Int16 idoszak_azonosito;
        /// <summary>
        /// Mirror of Tipus kept by TipusChanged. The load and reload code read this field, while
        /// the button handlers read Tipus.
        /// </summary>
        private Int16 akktipus;
        /// <summary>
        /// Reused across listing runs. Controlbol fills it, and pdffilename is read back from it
        /// after Akkpblista.
        /// </summary>
        private Listaparams par;

        /// <summary>
        /// Stays null until Loaded fetches it. The popups for types 0 to 3 receive it as
        /// gyujto_kod.tukor.
        /// </summary>
        private List<apeh_agy> afagyujtok;

        /// <summary>
        /// The default is built with Convert.ToInt16 because WPF rejects registration when the
        /// default's type differs from the property type; a boxed int would throw.
        /// </summary>
        public static readonly DependencyProperty TipusProperty = DependencyProperty.Register("Tipus",
             typeof(Int16), typeof(akk),
             new PropertyMetadata(Convert.ToInt16(0), new PropertyChangedCallback(TipusChanged)));

        /// <summary>
        /// Runs only when the value actually changes. If Tipus stays at its default of 0, akktipus
        /// keeps the 0 set in the constructor, so the two still agree.
        /// </summary>
        private static void TipusChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as akk).akktipus = (Int16)e.NewValue;
        }

        public Int16 Tipus
        {
            get { return (Int16)GetValue(TipusProperty); }
            set { SetValue(TipusProperty, value); }
        }

        /// <summary>
        /// The Loaded handler holds the setup that needs the combo box, the grid and the current
        /// Tipus value.
        /// </summary>
        public akk()
        {
            dbclient = new kontirdataprovider();
            akkpbid = string.Empty;
            idoszak_azonosito = 0;
            akktipus = 0;

            par = new Listaparams();

            afagyujtok = null;

            InitializeComponent();
            this.Loaded += fokonyvitorzs_Loaded;
        }

        private void fokonyvitorzs_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            // When the global period list is empty, nothing is selected here and the grid is left
            // without a source.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                // An Aktidoszak_id of 0, or an id that is not in the list, falls back to the first
                // period.
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    var d = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (d != null)
                    {
                        comboBoxidoszak.SelectedItem = d;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
            }
            // Each pair of type codes gets its own column set. For example, types 4 and 5 hide
            // both jelleg columns and the afa and collector columns, and show ell2 and fksz.
            // Values outside 0 to 5 keep the visibility set in markup.
            switch(akktipus)
            {
                case 0:
                case 1:
                    dbgjelleg.Visibility = Visibility.Visible;
                    dbgjelleg2.Visibility = Visibility.Collapsed;
                    dbgakkpbell.Visibility = Visibility.Visible;
                    dbgakkpbell2.Visibility = Visibility.Collapsed;
                    dbgakkpbafa.Visibility = Visibility.Visible;
                    dbgakkfksz.Visibility = Visibility.Collapsed;
                    dbgakkpbmegj.Visibility = Visibility.Visible;
                    dbgakkpbmegnevezes.Visibility = Visibility.Visible;
                    dbgafagyujt.Visibility = Visibility.Visible;
                    break;
                case 2:
                case 3:
                    dbgjelleg.Visibility = Visibility.Collapsed;
                    dbgjelleg2.Visibility = Visibility.Visible;
                    dbgakkpbell.Visibility = Visibility.Collapsed;
                    dbgakkpbell2.Visibility = Visibility.Visible;
                    dbgakkpbafa.Visibility = Visibility.Visible;
                    dbgakkfksz.Visibility = Visibility.Visible;
                    dbgakkpbmegj.Visibility = Visibility.Visible;
                    dbgakkpbmegnevezes.Visibility = Visibility.Collapsed;
                    dbgafagyujt.Visibility = Visibility.Visible;
                    break;
                case 4:
                case 5:
                    dbgjelleg.Visibility = Visibility.Collapsed;
                    dbgjelleg2.Visibility = Visibility.Collapsed;
                    dbgakkpbell.Visibility = Visibility.Collapsed;
                    dbgakkpbell2.Visibility = Visibility.Visible;
                    dbgakkpbafa.Visibility = Visibility.Collapsed;
                    dbgakkfksz.Visibility = Visibility.Visible;
                    dbgakkpbmegj.Visibility = Visibility.Visible;
                    dbgakkpbmegnevezes.Visibility = Visibility.Visible;
                    dbgafagyujt.Visibility = Visibility.Collapsed;
                    break;
            }

            // Fetched only once, on Loaded. The popups read it when a button is clicked, not at
            // load time.
            afagyujtok = dbclient.GetAllAfagyujto();
        }

        #region Events

        /// <summary>
        /// Clearing ItemsSource first makes the grid drop the old list before the new one is bound.
        /// The event args are never read, which is why other methods call this with null.
        /// </summary>
        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dgItems.ItemsSource = null;

            idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            save = dbclient.GetAllAkk(idoszak_azonosito, akktipus, -1);
            dgItems.ItemsSource = save;

            if ((dgItems.ItemsSource as List<akkpb>).Count > 0)
            {
                // A non-empty akkpbid means the reload follows a dialog, so the handler tries to
                // land on that record. Otherwise it selects the first row.
                if (!string.IsNullOrEmpty(akkpbid))
                {
                    // The comparison covers only akkpbid.Length characters and ignores case, so it
                    // is a prefix match. With akkpbid "38", the first row in list order whose id
                    // starts with "38", such as "381", is selected. A shorter id like "3" does not
                    // match. If no row matches, nothing is selected.
                    var d = (dgItems.ItemsSource as List<akkpb>).Find(dsp =>
                        String.Compare(dsp.akkpbid.ToUpper(), 0, akkpbid, 0, akkpbid.Length, true) == 0);
                    if (d != null)
                    {
                        dgItems.SelectedItem = d;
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
                // With an empty list there is no row to act on, so modify and delete are disabled
                // explicitly.
                btn_modi.IsEnabled = false;
                btn_del.IsEnabled = false;
            }
            // Returns focus to the search box so the user can type straight away.
            tb_src.Focus();
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Modify and delete are enabled only while a row is selected.
            var d = (dgItems.SelectedItem as akkpb);
            btn_modi.IsEnabled = (d != null);
            btn_del.IsEnabled = (d != null);
        }

        /// <summary>
        /// Index 1 of cb_order is filter mode. The search text is uppercased, split on single
        /// spaces, and checked with ContainsAnyAnd against each row's uppercased note, with a null
        /// note treated as empty. Any other index restores the full list.
        /// </summary>
        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;

            // The current row is captured before rebinding, so the selection can survive the
            // filter change.
            akkpb selectedItem = (dgItems.SelectedItem as akkpb);
            if (cb_order.SelectedIndex == 1)
            {
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                dgItems.ItemsSource = save.Where(x => (x.akkpbmegj ?? "").ToUpper().ContainsAnyAnd(finds)).ToList();
            }
            else
            {
                dgItems.ItemsSource = save;
            }

            if (selectedItem == null)
            {
                if ((dgItems.ItemsSource as List<akkpb>).Count > 0)
                    selectedItem = (dgItems.ItemsSource as List<akkpb>).First();
            }

            // If the kept row is not in the new source, the grid leaves SelectedItem null. The
            // next check then falls back to the first row of the filtered list.
            dgItems.SelectedItem = selectedItem;
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<akkpb>).Count > 0)
                    selectedItem = (dgItems.ItemsSource as List<akkpb>).First();
            }

            if (selectedItem != null)
            {
                dgItems.SelectedItem = selectedItem;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
            tb_src.Focus();
        }

        /// <summary>
        /// Outside filter mode, typing jumps to the first row in the current list whose id starts
        /// with the text. Empty text compares zero characters, which counts as a match, so the
        /// first row is selected.
        /// </summary>
        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;
            if (cb_order.SelectedIndex == 1)
            {
                // Filter mode re-runs the whole filter on every keystroke, passing null args that
                // the handler never reads.
                cb_order_SelectionChanged(cb_order, null);
            }
            else
            {
                var keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                akkpb d = (dgItems.ItemsSource as List<akkpb>).Find(dsp =>
                    String.Compare(dsp.akkpbid.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                if (d != null)
                {
                    dgItems.SelectedItem = d;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        /// <summary>
        /// PageUp and PageDown move 5 rows and are clamped to the ends. Up and Down move one row
        /// and stop at the ends. For example, with 12 rows and index 9, PageDown gives 14, which is
        /// clamped to 11. Any other key leaves the index unchanged but still reselects and scrolls.
        /// </summary>
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            var selectedItem = (dgItems.SelectedItem as akkpb);
            if (selectedItem == null) return;

            var apstep = 5;
            var icount = (dgItems.ItemsSource as List<akkpb>).Count;
            if (icount > 0)
            {
                int i = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.PageUp:
                        i -= apstep;
                        if (i < 0) i = 0;
                        break;
                    case Key.PageDown:
                        i += apstep;
                        if (i >= icount) i = icount - 1;
                        break;
                    case Key.Down:
                        if (i < icount - 1) i++;
                        break;
                    case Key.Up:
                        if (i > 0) i--;
                        break;
                }
                dgItems.SelectedIndex = i;
                dgItems.SelectedItem = (dgItems.ItemsSource as List<akkpb>)[i];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
        }

        /// <summary>
        /// Each check against a type pair opens a different popup: akkpbpopup for 0 and 1,
        /// akkvszpopup for 2 and 3, and akkvegypopup for 4 and 5, which gets no collector list.
        /// newormodi 0 with an empty id opens it for a new record. If the dialog returns true, the
        /// popup's akkpbid goes to OnDialogClosed so the reload selects the record. Types outside 0
        /// to 5 open nothing.
        /// </summary>
        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            if (strproc.Eleme_e(this.Tipus, new int[] { 0, 1 }))
            {
                akkpbpopup _popup = new akkpbpopup();
                _popup.txtTitle.Text = "dlg_Ujcim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = string.Empty;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 0;
                _popup.Owner = Application.Current.MainWindow;

                _popup.gyujto_kod.tukor = afagyujtok;
                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
            if (strproc.Eleme_e(this.Tipus, new int[] { 2, 3 }))
            {
                akkvszpopup _popup = new akkvszpopup();
                _popup.txtTitle.Text = "dlg_Ujcim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = string.Empty;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 0;
                _popup.Owner = Application.Current.MainWindow;

                _popup.gyujto_kod.tukor = afagyujtok;
                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
            if (strproc.Eleme_e(this.Tipus, new int[] { 4, 5 }))
            {
                akkvegypopup _popup = new akkvegypopup();
                _popup.txtTitle.Text = "dlg_Ujcim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = string.Empty;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 0;
                _popup.Owner = Application.Current.MainWindow;

                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
        }

        /// <summary>
        /// Uses the same popup choice as new, but passes newormodi 1 and the selected row's id. It
        /// returns early when no row is selected.
        /// </summary>
        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = (dgItems.SelectedItem as akkpb);
            if (selectedItem == null) return;

            if (strproc.Eleme_e(this.Tipus, new int[] { 0, 1 }))
            {
                akkpbpopup _popup = new akkpbpopup();
                _popup.txtTitle.Text = "dlg_Modicim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = selectedItem.akkpbid;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 1;
                _popup.Owner = Application.Current.MainWindow;

                _popup.gyujto_kod.tukor = afagyujtok;
                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
            if (strproc.Eleme_e(this.Tipus, new int[] { 2, 3 }))
            {
                akkvszpopup _popup = new akkvszpopup();
                _popup.txtTitle.Text = "dlg_Modicim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = selectedItem.akkpbid;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 1;
                _popup.Owner = Application.Current.MainWindow;

                _popup.gyujto_kod.tukor = afagyujtok;
                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
            if (strproc.Eleme_e(this.Tipus, new int[] { 4, 5 }))
            {
                akkvegypopup _popup = new akkvegypopup();
                _popup.txtTitle.Text = "dlg_Modicim";
                _popup.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
                _popup.akkpbid = selectedItem.akkpbid;
                _popup.tipus = this.Tipus;
                _popup.newormodi = 1;
                _popup.Owner = Application.Current.MainWindow;

                _popup.ShowDialog();
                if (_popup.DialogResult.HasValue && _popup.DialogResult.Value) OnDialogClosed(_popup.akkpbid);
            }
        }

        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = (dgItems.SelectedItem as akkpb);
            if (selectedItem == null) return;
            // Nothing is deleted unless the user confirms with OK.
            if (MessageBox.Show("dlg_Toroljem", "Toroles", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Only a true result clears akkpbid and reloads, so the first row gets selected. A
                // false result leaves the grid as it was.
                if (dbclient.AkkpbMuv(selectedItem, 2))
                {
                    akkpbid = "";
                    comboBoxidoszak_SelectionChanged(comboBoxidoszak, null);
                }
            }
        }

        /// <summary>
        /// Shared path after a confirmed dialog: it stores the id to reselect, then reloads the
        /// current period.
        /// </summary>
        private void OnDialogClosed(string _akkpbid)
        {
            akkpbid = _akkpbid;
            comboBoxidoszak_SelectionChanged(comboBoxidoszak, null);
        }

        private void Controlbol(ref Listaparams par)
        {
            // Copies the on-screen output choices, the type and the current period into the
            // listing parameters, with a fixed listakod of 102.
            par.listakod = 102;
            par.output = (Int16)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.tipus = this.Tipus;
            par.idoszak_azonosito = idoszak_azonosito;
            par.idoszak_nev = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_nev;
        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            Controlbol(ref par);

            // Controls under LayoutRoot are disabled during the call. Akkpblista runs
            // synchronously, and its result goes straight to the completion handler, which
            // re-enables them.
            strproc.Controlsenable(false, LayoutRoot);
            dbclient_AFAlistaCompleted(dbclient.Akkpblista(ref par));
        }

        private void dbclient_AFAlistaCompleted(Boolean Result)
        {
            // Resets any override cursor and re-enables the controls whether or not the run
            // succeeded. On success it opens the output named in par.pdffilename.
            Mouse.OverrideCursor = null;
            strproc.Controlsenable(true, LayoutRoot);
            if (Result)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("Keszitohiba");
            }
        }

        #endregion
    }


}
