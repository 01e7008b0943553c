/*
 * Lists the records of one kind, chosen by the Tipus dependency property, in a grid, and lets the
 * user search, step through, add, modify and delete them and print a list. The load handler
 * fetches the records into save, binds them and selects a row. Add, modify and delete first set
 * newoermodi, then send the record to the data provider. The provider's integer result goes
 * through dbclient_projektekMuvCompleted, which keeps it in felbonttipkhpid and reruns the load
 * handler so that row is selected again.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.torzsek
{
    public partial class felbonttipwind : System.Windows.Controls.UserControl
    {
        private kontirdataprovider dbclient = new kontirdataprovider();
        /// <summary>
        /// Full unfiltered list from the last load; the description filter always starts from it,
        /// so widening a search brings rows back.
        /// </summary>
        List<felbonttipkhp> save;

        /// <summary>
        /// Id of the row to select after a reload; 0 means select the first row instead.
        /// </summary>
        private int felbonttipkhpid = 0;

        Listaparams par = new Listaparams();
        /// <summary>
        /// Operation code sent to FelbontastipkMuv: 0 for add, 1 for modify, ListMuveletek.Torles
        /// for delete; the result handler reads it again to tell a delete apart.
        /// </summary>
        short newoermodi = 0;
        public static readonly System.Windows.DependencyProperty TipusProperty =
System.Windows.DependencyProperty.Register("Tipus", typeof(short), typeof(felbonttipwind), new System.Windows.PropertyMetadata(Convert.ToInt16(0), TipusChanged));
        public short Tipus
        {
            get { return (short)GetValue(TipusProperty); }
            set { SetValue(TipusProperty, value); }
        }
        private static void TipusChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        public felbonttipwind()
        {
            InitializeComponent();
            // The same handler is also called directly after a successful operation to rebuild the
            // grid.
            this.Loaded += new System.Windows.RoutedEventHandler(fokonyvitorzs_Loaded);
        }

        private void fokonyvitorzs_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            dgItems.ItemsSource = null;
            save = dbclient.GetAllFelbonttipmind(Tipus, null);
            dgItems.ItemsSource = save;
            // With no rows, modify and delete are disabled, since nothing can be selected.
            if ((dgItems.ItemsSource as List<felbonttipkhp>).Count > 0)
            {
                if (felbonttipkhpid != 0)
                {
                    felbonttipkhp dal = (dgItems.ItemsSource as List<felbonttipkhp>).Find(dsp => dsp.felbonttipid == felbonttipkhpid);
                    // If the remembered id is no longer in the list, the selection is left as the
                    // grid sets it.
                    if (dal != null)
                    {
                        dgItems.SelectedItem = dal;
                        // UpdateLayout lets the grid build its rows before ScrollIntoView;
                        // Columns[0] needs at least one defined column.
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
                btn_modi.IsEnabled = false;
                btn_del.IsEnabled = false;
            }
            tb_src.Focus();
        }

        private void dgItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            felbonttipkhp dsp = dgItems.SelectedItem as felbonttipkhp;

            btn_modi.IsEnabled = dsp != null;
            btn_del.IsEnabled = dsp != null;
        }

        private void cb_order_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;
            felbonttipkhp dbp = dgItems.SelectedItem as felbonttipkhp;
            // Index 1 is filter mode: the search text is upper-cased and split on spaces, so "ab
            // cd" gives the tokens "AB" and "CD". Any other index shows the full list.
            if (cb_order.SelectedIndex == 1)
            {
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                // A null description is treated as an empty string.
                dgItems.ItemsSource = save.Where(x => (x.fbontleiras ?? "").ToUpper().ContainsAnyAnd(finds)).ToList();
            }
            else
                dgItems.ItemsSource = save;
            // The previous selection is kept if possible, otherwise the first row is tried.
            if (dbp == null)
            {
                if ((dgItems.ItemsSource as List<felbonttipkhp>).Count > 0)
                    dbp = (dgItems.ItemsSource as List<felbonttipkhp>).First();
            }

            dgItems.SelectedItem = dbp;
            // If the kept item is not in the filtered list, SelectedItem stays null, so the first
            // filtered row is used instead.
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<felbonttipkhp>).Count > 0)
                    dbp = (dgItems.ItemsSource as List<felbonttipkhp>).First();
            }
            if (dbp != null)
            {
                dgItems.SelectedItem = dbp;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }

            tb_src.Focus();
        }

        private void tb_src_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (dgItems.ItemsSource == null) return;

            if (cb_order.SelectedIndex == 1)
            {
                // In filter mode every keystroke reapplies the filter through the combo handler,
                // called with null event arguments.
                cb_order_SelectionChanged(cb_order, null);
            }
            else
            {
                string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                // Case-insensitive prefix search over the first keres.Length characters: typing
                // "ab" finds the first name starting with "AB". Empty text has length 0 and
                // matches the first row.
                felbonttipkhp dal = (dgItems.ItemsSource as List<felbonttipkhp>).Find(dsp => string.Compare(dsp.fbontnev.ToUpper(), 0, keres, 0, keres.Length,true) == 0);
                if (dal != null)
                {
                    dgItems.SelectedItem = dal;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void tb_name_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            felbonttipkhp selfty = dgItems.SelectedItem as felbonttipkhp;
            if (selfty != null)
            {
                // PageUp and PageDown move five rows, clamped to the list. With ten rows, PageUp
                // from index 3 gives -2, clamped to 0; PageDown from 8 gives 13, clamped to 9.
                // Other keys leave the index unchanged but still reapply the selection.
                int skiptempo = 5;
                int counter = (dgItems.ItemsSource as List<felbonttipkhp>).Count;
                if (counter > 0)
                {
                    int index = dgItems.SelectedIndex;
                    switch (e.Key)
                    {
                        case Key.Prior:
                            index = index - skiptempo;
                            if (index < 0) index = 0; break;
                        case Key.Next:
                            index = index + skiptempo;
                            if (index >= counter) index = counter - 1; break;
                        case Key.Down:
                            if (index < counter - 1) ++index; break;
                        case Key.Up:
                            if (index > 0) --index; break;
                    }
                    dgItems.SelectedIndex = index;
                    // Indexes the bound list directly, so it assumes the grid shows rows in list
                    // order.
                    dgItems.SelectedItem = (dgItems.ItemsSource as List<felbonttipkhp>)[index];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void btn_uj_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ProjektPopup projektPopup = new ProjektPopup();
            // The title depends on Tipus; any value other than the first two feldbonttipus members
            // gets the third text.
            projektPopup.txtTitle.Text = "Felbontástípus " + (Tipus == (short)feldbonttipus.előírt ? "előírtfelbontás " : Tipus == (short)feldbonttipus.plusz ? "pluszfelbontás " : "műszakiellenőrzésfelbontás " ) + "hozzáadása";
            newoermodi = 0;
            // Id 0 marks a new record, and a new record starts out active.
            projektPopup.felbonttipid = 0;
            projektPopup.cbaktip.IsChecked = true;
            projektPopup.Owner = Application.Current.MainWindow;
            projektPopup.ShowDialog();
            // The record is saved only when the dialog returns true.
            if (projektPopup.DialogResult.HasValue && projektPopup.DialogResult.Value) this.OnFizmodDialogClosed(projektPopup);
        }

        private void btn_modi_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            felbonttipkhp kh = dgItems.SelectedItem as felbonttipkhp;
            if (kh == null) return;

            ProjektPopup projektPopup = new ProjektPopup();
            projektPopup.txtTitle.Text = (Tipus == (short)feldbonttipus.előírt ? "Előírtfelbontások " : Tipus == (short)feldbonttipus.plusz ? "Pluszfelbontások " : "Műszakiellenőrzésfelbontások ") + " módosítása";
            newoermodi = 1;
            projektPopup.felbonttipid = kh.felbonttipid;
            projektPopup.tb_nev.Text = kh.fbontnev;
            projektPopup.tb_megj.Text = kh.fbontleiras;
            // A null felbaktiv counts as inactive; only 1 ticks the box.
            projektPopup.cbaktip.IsChecked = (kh.felbaktiv ?? 0) == 1;
            projektPopup.Owner = Application.Current.MainWindow;
            projektPopup.ShowDialog();
            if (projektPopup.DialogResult.HasValue && projektPopup.DialogResult.Value)
                this.OnFizmodDialogClosed(projektPopup);
        }

        private void OnFizmodDialogClosed(object sender)
        {
            ProjektPopup projektPopup = sender as ProjektPopup;
            felbonttipkhp khp = new felbonttipkhp();
            khp.felbonttipid = projektPopup.felbonttipid;
            khp.fbontnev = projektPopup.tb_nev.Text.Trim();
            khp.fbontleiras = projektPopup.tb_megj.Text.Trim();
            // The nullable checkbox state converts to 1 when ticked and to 0 when unticked or
            // null.
            khp.felbaktiv = Convert.ToInt16(projektPopup.cbaktip.IsChecked);
            khp.fbonttip = Tipus;
            // The call is synchronous; its integer result goes straight to the completion handler.
            dbclient_projektekMuvCompleted(dbclient.FelbontastipkMuv(khp, newoermodi));
        }

        private void dbclient_projektekMuvCompleted(int Result)
        {
            // A negative result means failure. A delete that returns 0 shows the maintenance
            // message. Otherwise the result is kept as the id to reselect and the grid reloads.
            if (Result >= 0)
            {
                if (newoermodi == (int)ListHasznalt.ListMuveletek.Torles && Result == 0)
                {
                    System.Windows.MessageBox.Show("Karbantartásnál nem törölhető.");
                }
                else
                {
                    felbonttipkhpid = Result;
                    this.fokonyvitorzs_Loaded(null, null);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Sikertelen müvelet");
            }
        }

        private void btn_del_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            felbonttipkhp kh = dgItems.SelectedItem as felbonttipkhp;
            if (kh == null) return;
            // The provider's check runs before asking for confirmation, so a record in use is
            // never offered for deletion.
            if (!dbclient.FelbontastipTorolheto(kh))
            {
                System.Windows.MessageBox.Show("Felhasznált törzsadat.");
                return;
            }
            if (System.Windows.MessageBox.Show("Valóban törölni akarja ezt a jogcímet?", "Törlés funkció", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                newoermodi = (int)ListHasznalt.ListMuveletek.Torles;
                dbclient_projektekMuvCompleted(dbclient.FelbontastipkMuv(kh, newoermodi));
            }
        }

        //listázások
        private void Controlbol(ref Listaparams par)
        {
            // Report code 103 selects this list in the list parameters.
            par.listakod = 103;       //Listakod a Listaparams osztályba
            // Output kind, page type and font come from the selected indexes of the list combos.
            par.output = (short)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.tipus = this.Tipus;

        }

        private void btnLista_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Controlbol(ref par);
            // Controls under LayoutRoot stay disabled until the completion handler turns them back
            // on, whatever the result.
            strproc.Controlsenable(false, LayoutRoot);
            // par is passed by reference; the completion handler reads the file name and output
            // kind from it.
            dbclient_AFAlistaCompleted(dbclient.felbonttipkhplista(ref par));
        }

        private void dbclient_AFAlistaCompleted(bool Result)
        {
            // Clears any override cursor before the controls are enabled again.
            System.Windows.Input.Mouse.OverrideCursor = null;
            strproc.Controlsenable(true, LayoutRoot);
            if (Result)
            {

                // Opens the produced file in the output form chosen in cbListatip.
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                System.Windows.MessageBox.Show("Sikertelen müvelet");
            }

        }

    }
}
