/*
 * Shows the partner list in a grid with a side list of partner group types, and lets the user
 * filter, reorder, search, add, edit, delete, import, export and open documents for partners.
 * Loading is chained: groups fill the group combo box, which then triggers the partner load, and
 * each partner load selects a row and loads that partner's group rows. Every data call is
 * synchronous; the result goes straight into a matching "...Completed" method. The fields
 * partnerid, pcsid and partneruj carry state across reloads: they decide which partner row and
 * which group row get reselected, and what kind of change was just made.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet
{
    public partial class partnerek : UserControl
    {
        private PartnerEgyebDisplay pegyebadat;
        /// <summary>
        /// Full list from the last server load; the name filter and the id sort always start from
        /// this list, so typing never narrows an already filtered view.
        /// </summary>
        private List<PartnerDisplay> save;
        /// <summary>
        /// Code for the last partner operation: 0 new, 1 modify, 2 delete, -1 none yet. The delete
        /// path passes it to PartnerMuv, and dbclient_PartnerMuvCompleted reads it to tell a
        /// refused delete apart.
        /// </summary>
        short partneruj = -1;
        /// <summary>
        /// Partner id to reselect after the next list load; 0 or a missing id falls back to the
        /// first row.
        /// </summary>
        public int partnerid = 0;
        /// <summary>
        /// Group type id whose row is reselected in dgGroupItems after that list reloads; 0 means
        /// none.
        /// </summary>
        private int pcsid = 0;
        public short fiok = -1;
        kontirdataprovider dbclient = new kontirdataprovider();
        /// <summary>
        /// Property names of partner, read by reflection in the export; their order is the CSV
        /// column order, starting at cell 1.
        /// </summary>
        private readonly string[] columns;

        public partnerek()
        {
            InitializeComponent();
            Loaded += partnerek_Loaded;
            
             // a partner tagjai: varos -> telepules, ckod -> orszag, ettxt -> megjegyzes, e_mail -> email, ath -> atutalasnap, cim -> utca, ato -> adoszam
             columns = new string[]{"nev1", "nev2", "irsz", "telepules", 
                                       "orszag", "megjegyzes", "email", 
                                       "telefon", "fax", "partnerid", 
                                       "atutalasnap", "utca", "adoszam"};
             
        }

        private void partnerek_Loaded(object sender,  RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
           // Loading groups first matters, because the partner query reads the group filter from
           // cb_csop.SelectedItem, which is set only there.
           dbclient_GetAllPartnercsoportCompleted(dbclient.GetAllPartnercsoport());
            tb_src.Focus();
        }

        /// <summary>
        /// Binds a fresh partner list, then selects the row whose id equals partnerid, or the first
        /// row if no row matches or partnerid is not positive. It then loads that partner's group
        /// rows. Import is enabled only when the list has exactly one row.
        /// </summary>
        private void dbclient_GetAllPartnerDisplayCompleted(List<PartnerDisplay> Result)
        {
            bool partnerIdSet = false;
            dgItems.ItemsSource = Result;
            save = Result;
            btn_imp.IsEnabled = Result.Count == 1;
            if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0)
            {
                List<PartnerDisplay> source = dgItems.ItemsSource as List<PartnerDisplay>;
                if (partnerid > 0)
                {
                    PartnerDisplay dsp;
                    // The loop does not stop at a match, so the matching row is selected and
                    // scrolled into view; UpdateLayout comes first so the row exists before
                    // scrolling.
                    for (int i = 0; i < source.Count; i++)
                    {
                        dsp = source[i];
                        if (dsp.partnerid == partnerid)
                        {
                            dgItems.SelectedItem = dsp;
                            dgItems.UpdateLayout();
                            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                            partnerIdSet = true;
                        }

                    }
                    
                    if (!partnerIdSet)
                    {
                        dgItems.SelectedItem = source[0];
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
                else
                {
                    dgItems.SelectedItem = source[0];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                // Loads the group rows for the row just selected, so the side grid follows the
                // partner grid.
                if (dgItems.SelectedItem != null)
                    dbclient_GetAllPartnerEgyebDisplayCompleted(dbclient.GetAllPartnerEgyebDisplay((dgItems.SelectedItem as PartnerDisplay).partnerid));
            }

            tb_src.Focus();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Enables commands from the current selection. Delete is allowed only for a partner whose
        /// hasznalt is 0. When the grid has no source, the group grid is refreshed with id 0.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems.ItemsSource != null)
            {
                int Count = (dgItems.ItemsSource as List<PartnerDisplay>).Count;
                PartnerDisplay platform = dgItems.SelectedItem as PartnerDisplay;

                bool enabled = platform != null && 
                               Count > 0;
                bool single = Count == 1;

                cb_mind.IsEnabled = true;
                cb_order.IsEnabled = enabled;

                btn_uj.IsEnabled = true;
                btn_del.IsEnabled = enabled && platform.hasznalt == 0;
                btn_modi.IsEnabled = enabled;

                btdok.IsEnabled = enabled;
                if (platform != null)
                    dbclient_GetAllPartnerEgyebDisplayCompleted(dbclient.GetAllPartnerEgyebDisplay(platform.partnerid));
            }
            else
            {
                cb_order.IsEnabled = false;
                btn_del.IsEnabled = false;
                btn_imp.IsEnabled = false;
                btn_modi.IsEnabled = false;
                btdok.IsEnabled = false;

                dbclient_GetAllPartnerEgyebDisplayCompleted(dbclient.GetAllPartnerEgyebDisplay(0));
            }
        }

        /// <summary>
        /// Binds the selected partner's group rows. If pcsid is set, it selects and scrolls to the
        /// row with that group type id, so the row the user just toggled stays in view.
        /// </summary>
        private void dbclient_GetAllPartnerEgyebDisplayCompleted(PartnerEgyebDisplay Result)
        {
            pegyebadat = Result;
            dgGroupItems.ItemsSource = Result.pcs;

            if (pcsid != 0 && (dgGroupItems.ItemsSource as List<PartnerCsoportDisplay>).Count > 0 )
            {
                foreach( var cso in dgGroupItems.ItemsSource as List<PartnerCsoportDisplay> )
                {
                    if (cso.pcstipid == pcsid )
                    {
                        dgGroupItems.SelectedItem = cso;
                        dgGroupItems.UpdateLayout();
                        dgGroupItems.ScrollIntoView(dgGroupItems.SelectedItem, dgGroupItems.Columns[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the whole list with the current filters: cb_mind's checked state as 0/1, the
        /// order index, and the chosen group type id (0 for "Mindegy"). It first saves the selected
        /// partner's id so the same partner is reselected after the load.
        /// </summary>
        private void cb_mind_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            PartnerDisplay partner = dgItems.SelectedItem as PartnerDisplay;
            if ( partner != null )
                partnerid = partner.partnerid;
            dgItems.ItemsSource = null;
            dgItems.UpdateLayout();
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid),null));
        }

        /// <summary>
        /// Opens the editor for a new partner (id 0). Only when it closes with OK is the list
        /// reloaded, reselecting the id the popup reports back.
        /// </summary>
        private void btn_uj_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            partnerPopup ppwin = new partnerPopup();

            ppwin.txtTitle.Text = "Kezelés - Partnerek";
            partneruj = 0;
            ppwin.partnerid = 0;

            ppwin.Owner = Application.Current.MainWindow;
            ppwin.ShowDialog();

            if (ppwin.DialogResult.HasValue && ppwin.DialogResult.Value) OnPartnerDialogClosed(ppwin);
        }

        /// <summary>
        /// Opens the editor on the selected partner; the list is reloaded only when the dialog
        /// returns true.
        /// </summary>
        private void btn_modi_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dgItems.SelectedItem == null) return;
            
            partnerPopup ppwin = new partnerPopup();

            ppwin.txtTitle.Text = "Kezelés - Partnerek modosítás";
            partneruj = 1;
            ppwin.partnerid = (dgItems.SelectedItem as PartnerDisplay).partnerid;

            ppwin.Owner = Application.Current.MainWindow;
            ppwin.ShowDialog();

            if (ppwin.DialogResult.HasValue && ppwin.DialogResult.Value) OnPartnerDialogClosed(ppwin);
        }

        /// <summary>
        /// After confirmation, sends a delete request whose payload carries only the partner id,
        /// with operation code 2.
        /// </summary>
        private void btn_del_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dgItems.SelectedItem == null ) return;
            if (System.Windows.MessageBox.Show("Biztosan törli a partnert?", "Kérdés", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
            {
                
                PartnerDisplay pdata = dgItems.SelectedItem as PartnerDisplay;
               
                PartnerModiAdat dat = new PartnerModiAdat();
                if (dat.p == null) dat.p = new partner();
                dat.p.partnerid = pdata.partnerid;
                partneruj = 2;

                dbclient_PartnerMuvCompleted(dbclient.PartnerMuv(dbclient.wkdc,dat,partneruj));
                 
            }
        }

        /// <summary>
        /// Handles the result of PartnerMuv. Any negative value is a general error. For a delete, 0
        /// means the partner was refused because invoices exist. Otherwise the list is reloaded
        /// with partnerid set to 1, so partner 1 is selected if present, or else the first row.
        /// </summary>
        private void dbclient_PartnerMuvCompleted(int Result)
        {
            if ( Result < 0 )
            {
                System.Windows.MessageBox.Show("Valahol hiba történt!");
                return;
            }

            if ( partneruj == 2 && Result == 0)
            {
                System.Windows.MessageBox.Show("A partner nem törölhető mivel van hozzá kiállított számla");
                return;
            }

            partnerid = 1;
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid),null));
        }

        /// <summary>
        /// Takes the id from the closed popup as the row to reselect, then reloads with the current
        /// filters; for a new partner this is whatever id the popup set.
        /// </summary>
        private  bool OnPartnerDialogClosed(object sender)
        {
            partnerPopup win = sender as partnerPopup;
            
            partnerid = win.partnerid;
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid),null));
            return true;
        }

        /// <summary>
        /// Rebuilds the view from save. Index 0 filters by name with the upper-cased search words
        /// split on spaces and sorts by nev; other indexes show all rows sorted by partnerid. It
        /// then tries to keep the previous selection.
        /// </summary>
        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems == null) return;
            if (dgItems.ItemsSource == null) return;

            PartnerDisplay platform = dgItems.SelectedItem as PartnerDisplay;

            if (cb_order.SelectedIndex == 0)
            {
                // name - begin 
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                // Names are upper-cased like the search words so the match ignores case; a null
                // nev counts as empty.
                var result = save.Where(x => (x.nev ?? "").ToUpper().ContainsAnyAnd(finds)).OrderBy(x => x.nev).ToList();

                dgItems.ItemsSource = result;
            }
            else
            {
                var result = save.OrderBy(x => x.partnerid);
                dgItems.ItemsSource = result.ToList<PartnerDisplay>();
            }

            if (platform == null)
            {
                if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0) platform = (dgItems.ItemsSource as List<PartnerDisplay>).First();
            }
            dgItems.SelectedItem = platform;
            // If the previous item is not in the new list, the selection ends up null and the
            // first row is used instead.
            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0) platform = (dgItems.ItemsSource as List<PartnerDisplay>).First();
            }

            if (platform != null)
            {
                dgItems.SelectedItem = platform;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
            tb_src.Focus();
        }

        /// <summary>
        /// In name order every keystroke reruns the filter. In id order nothing is filtered: it
        /// jumps to the first row whose id starts with the typed text.
        /// </summary>
        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            short order = Convert.ToInt16(cb_order.SelectedIndex);
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();

            PartnerDisplay  found = null;
            
            if (order == 0)
            {
                cb_order_SelectionChanged(cb_order,null);
            }
            if (order == 1)
            {
                found = (dgItems.ItemsSource as List<PartnerDisplay>).Find(dsp =>
                {
                    // Compares only keres.Length characters. For example "12" matches id 123
                    // because "12" equals "12", while id 5 does not match "56". Empty text matches
                    // the first row.
                    return string.Compare(dsp.partnerid.ToString(), 0, keres, 0, keres.Length, true) == 0;
                });
                if (found != null)
                {
                    dgItems.SelectedItem = found;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        /// <summary>
        /// Moves the grid selection from the search box. PageUp/PageDown move 5 rows, clamped to
        /// the ends: from index 3, PageUp goes to -2 and then to 0; with 20 rows, PageDown from 17
        /// goes to 22 and then to 19. Down from no selection (-1) goes to row 0.
        /// </summary>
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            int move = 5;

            int Count = (dgItems.ItemsSource as List<PartnerDisplay>).Count;
            if (Count > 0)
            {
                int index = dgItems.SelectedIndex;

                switch (e.Key)
                {
                    case Key.PageUp:
                        index = index - move;
                        if (index < 0) index = 0;
                        break;
                    case Key.PageDown:
                        index = index + move;
                        if (index >= Count) index = Count - 1;
                        break;
                    case Key.Down:
                        if (index < (Count - 1)) index++;
                        break;
                    case Key.Up:
                        if (index > 0) index--;
                        break;
                    case Key.Enter:
                        if( fiok > 0 )
                        {
                        }
                        break;
                }
                // Any other key leaves index unchanged, so the current row is just selected again
                // and scrolled into view.
                if (index >= 0)
                {
                    
                    dgItems.SelectedIndex = index;
                    dgItems.SelectedItem = (dgItems.ItemsSource as List<PartnerDisplay>)[index];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        /// <summary>
        /// The checkbox Tag holds the group type id. Its checked state (1 or 0) is sent as the
        /// fourth argument of PartnerCsoportModi, with 0 as the third. pcsid is set first so the
        /// reload reselects this group row.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            PartnerDisplay partner = dgItems.SelectedItem as PartnerDisplay;

            if ( partner != null )
            {
                pcsid = Convert.ToInt32((sender as CheckBox).Tag);
                short pcsstate = Convert.ToInt16((sender as CheckBox).IsChecked);
                dbclient_PartnerCsoportModiCompleted(dbclient.PartnerCsoportModi(partner.partnerid,pcsid,0,pcsstate));
            }
        }

        /// <summary>
        /// Same as CheckBox_Click, but the checked state goes in the third argument and the fourth
        /// is fixed at 1.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            PartnerDisplay partner = dgItems.SelectedItem as PartnerDisplay;

            if ( partner != null )
            {
                pcsid = Convert.ToInt32((sender as CheckBox).Tag);
                short mezocsop = Convert.ToInt16((sender as CheckBox).IsChecked); 
                dbclient_PartnerCsoportModiCompleted(dbclient.PartnerCsoportModi(partner.partnerid,pcsid,mezocsop,1));
            }
        }

        /// <summary>
        /// On success, reloads the selected partner's group rows so the checkboxes show stored
        /// values; on failure, only shows an error.
        /// </summary>
        private void dbclient_PartnerCsoportModiCompleted(bool Result)
        {
            if (Result)
            {
                PartnerDisplay partner = dgItems.SelectedItem as PartnerDisplay;
                if (partner != null)
                    dbclient_GetAllPartnerEgyebDisplayCompleted(dbclient.GetAllPartnerEgyebDisplay(partner.partnerid));
            }
            else
            {
                System.Windows.MessageBox.Show("Valahol hiba történt!");
            }
        }

        /// <summary>
        /// After the group type editor closes, saves the selected group row's id and reloads the
        /// partner's group rows, so any changes show up and the row stays selected.
        /// </summary>
        private void btn_cs_Click(object sender, RoutedEventArgs e)
        {

            partnercsoportPopup ppwin = new partnercsoportPopup();

            ppwin.txtTitle.Text = "Partnercsoporttípusok";

            ppwin.Owner = Application.Current.MainWindow;
            ppwin.ShowDialog();

            PartnerDisplay partner = dgItems.SelectedItem as PartnerDisplay;
            PartnerCsoportDisplay pcsop = dgGroupItems.SelectedItem as PartnerCsoportDisplay;
            if (pcsop != null) pcsid = pcsop.pcstipid;
            if (partner != null)
            {
                dbclient_GetAllPartnerEgyebDisplayCompleted(dbclient.GetAllPartnerEgyebDisplay(partner.partnerid));
            }
        }

        /// <summary>
        /// Puts a "Mindegy" entry with id 0 at the top; id 0 means no group filter, both in the
        /// partner query and in the export. The SelectionChanged handler is attached only after
        /// SelectedIndex is set to 0, so that first selection does not start a second load before
        /// the one at the end.
        /// </summary>
        private void dbclient_GetAllPartnercsoportCompleted(List<pcsoptip> Result)
        {
            pcsoptip pcstip = new pcsoptip();
            pcstip.pcstipid = 0;
            pcstip.pcsnev = "Mindegy";
            Result.Insert(0, pcstip);
            cb_csop.ItemsSource = Result;
            cb_csop.IsEnabled = true;
            cb_csop.DisplayMemberPath = "pcsnev";
            cb_csop.SelectedIndex = 0;
            cb_csop.SelectionChanged += cb_csop_SelectionChanged;
            cb_csop.UpdateLayout();
            //Majd a partnerdisplay
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid),null));
        }

        /// <summary>
        /// Any change of group filter reloads the list the same way the show-all checkbox does.
        /// </summary>
        private void cb_csop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cb_mind_Click(null, null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Focus();
        }

        /// <summary>
        /// Imports partners from a chosen .xlsx file. The control stays disabled with a wait cursor
        /// during the call. On success the list reloads and reselects the partner saved before the
        /// dialog opened; on failure an error box appears.
        /// </summary>
        private void btn_imp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var fileWindow = new OpenFileDialog();

            fileWindow.DefaultExt = ".xlsx";
            fileWindow.Filter = "Excel Files (*.xlsx)|*.xlsx";
            if (dgItems.SelectedItem != null)
            {
                partnerid = (dgItems.SelectedItem as PartnerDisplay).partnerid;
            }
            if (fileWindow.ShowDialog() == true)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                this.IsEnabled = false;
                bool imported = dbclient.PartnerImport(fileWindow.FileName);
                if (imported)
                {
                    dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid),null));
                }
                else
                {
                    System.Windows.MessageBox.Show(Application.Current.MainWindow, "Excel beolvasás sikertelen!", "Beolvasás", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                Mouse.OverrideCursor = null;
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Closes the host window by setting its DialogResult to true; this works only when the
        /// control sits in a window shown with ShowDialog.
        /// </summary>
        private void btn_ki_Click(object sender, RoutedEventArgs e)
        {
            if (dgItems.SelectedItem == null) return;

            int id = 0;
            string partnerNev = string.Empty;
            if (dgItems.SelectedItem != null)
            {
                id = (dgItems.SelectedItem as PartnerDisplay).partnerid;
            }
            if (sender == btn_ki)
            {
            }

            System.Windows.Window parentWindow = System.Windows.Window.GetWindow(this);
            parentWindow.DialogResult = true;
        }

        private void btn_e_szamla_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the document popup for the selected partner: tip 2, and the fields for year,
        /// document type, number and classification all set to 0.
        /// </summary>
        private void btdok_Click(object sender, RoutedEventArgs e)
        {
            if (dgItems.SelectedItem != null)
            {
                dokpopup dok = new dokpopup();
                dok.Owner = Application.Current.MainWindow;
                dok.ev = 0;
                dok.biztipid = 0;
                dok.bszam = 0;
                dok.besorolas = 0;
                dok.partnerid = (dgItems.SelectedItem as PartnerDisplay).partnerid;
                dok.tip = 2;
                dok.Name = "DokumentumpopupPartner";
                dok.Title = "Partner dokumentumok ";
                dok.title.Text = "Partner dokumentumok ";
                dok.ShowDialog();
            }
        }

        /// <summary>
        /// Exports partners to CSV in name order (nev1, then nev2). It reads straight from the
        /// entity context, not from the grid, so the grid's filters do not apply; only the group
        /// combo box filters.
        /// </summary>
        private void btn_exp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var ent = new kontirdataEntities(dbclient.ConnString);
                int userid = System.Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool Kva_modi = true;
                csvcreate csv = new csvcreate();
                csv.Listakod = 130;

                ObservableCollection<partner> observable = new ObservableCollection<partner>(ent.partner.OrderBy(a => a.nev1).ThenBy(b => b.nev2));

                int jx = observable.Count();
                int pcstipid = (cb_csop.SelectedItem as pcsoptip).pcstipid;
                ProgressDialog.ProgressDialogResult res;

                // Runs inside a cancellable progress dialog. Each partner is kept only if it
                // belongs to the chosen group type (or when no group is chosen), and then writes
                // one row.
                res = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Partnerek exportálása", (bw, we) =>
                {
                    int item = 0;

                    foreach (partner row in observable)
                    {
                        bool selected = true;
                        if ( pcstipid != 0 )
                        {
                            // With a group chosen, each partner costs one pcsop lookup to check
                            // membership.
                            pcsop con = ent.pcsop.Where(a => a.pcstipid == pcstipid && a.partnerid == row.partnerid).FirstOrDefault();
                            selected = con != null;
                        }
                        if ( selected)
                        {
                            short a = 1;
                            foreach (string coll in columns)
                            {
                                // Reads each column by property name; null values become empty
                                // text, and cells are numbered from 1 in columns order.
                                object val = row.GetType().GetProperty(coll).GetValue(row, null) ?? string.Empty;
                                csv.Cellamodi(a++, val.ToString(), csvCellState.texString);
                            }
                            
                            csv.Write(true);

                        }

                        item += 1;
                        // Progress is reported as an integer percentage: item 25 of 200 gives 12.
                        // With no partners the loop never runs, so there is no division by zero. A
                        // cancel ends the loop early, and the rows written so far are still saved.
                        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, 100 * item / jx, "{0}% feldolgozva. ({1} / {2})", item, jx)) break;
                    }
                }, new ProgressDialog.ProgressDialogSettings(true, false, false));
                // Errors raised inside the worker come back in res.Error and are rethrown here, so
                // the catch shows them and skips saving the file.
                if (res.Error != null) throw res.Error;

                csv.Save();
                prgvar.CsvView(csv.filename);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Application.Current.MainWindow, ex.Message, "Exportálás", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        
    }
}
