/*
 * Links records of a partner to each other through three cascading grids. dgItems lists partners,
 * cdatagrid lists the selected partner's rows from GetAllBizonylatOsszerendeleshez, and kdatagrid
 * lists the rows already linked to the selected cdatagrid row. Each grid's selection handler
 * reloads the next grid from the data provider. The partner list is kept in save, so filtering and
 * reordering run in memory without a reload, and the partnerid field carries the partner to
 * reselect across reloads. New links are made in the ujosszerendeles dialog and deleted through
 * OsszerendelesDel; after either one, the middle grid is refreshed and the same row is reselected
 * by bsz.
 */
using kontirdotnet;
using kontirdotnet.muveletek;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace kontirdotnet
{
    public partial class osszerendeles : UserControl
    {
        /// <summary>
        /// Full partner list from the last reload. The grid's ItemsSource may hold a filtered or
        /// reordered copy, while this list keeps every row for the next filter.
        /// </summary>
        private List<PartnerDisplay> save;
        /// <summary>
        /// Rows currently shown in cdatagrid for the selected partner. dgitemsfrissit searches it
        /// by bsz to restore the selection.
        /// </summary>
        private List<HivDisplay> saveHivDisplay;
        /// <summary>
        /// Partner to reselect after a reload. 0 means none, so the first row is selected instead.
        /// </summary>
        public int partnerid;

        private kontirdataprovider dbclient = null;

        public osszerendeles()
        {
            partnerid = 0;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += osszerendeles_Loaded;
        }

        private void osszerendeles_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor is cleared only at the end of
            // dbclient_GetAllPartnerDisplayCompleted, which this call chain reaches.
            Mouse.OverrideCursor = Cursors.Wait;
            dbclient_GetAllPartnercsoportCompleted(dbclient.GetAllPartnercsoport());
            tb_src.Focus();
        }

        /// <summary>
        /// Called synchronously with the provider's result, despite the callback-style name.
        /// </summary>
        private void dbclient_GetAllPartnercsoportCompleted(List<pcsoptip> Result)
        {
            // A pseudo-entry with id 0 is inserted at index 0, so the default selection passes
            // group id 0 to GetAllPartnerDisplay.
            pcsoptip p = new pcsoptip();
            p.pcstipid = 0;
            p.pcsnev = "(minden partnercsoportot)";
            Result.Insert(0, p);

            cb_csop.ItemsSource = Result;
            cb_csop.IsEnabled = true;
            cb_csop.DisplayMemberPath = "pcsnev";
            cb_csop.SelectedIndex = 0;
            // Subscribed only after SelectedIndex is set to 0. Subscribing earlier would let that
            // initial selection trigger cb_mind_Click and load the partners twice.
            cb_csop.SelectionChanged += cb_csop_SelectionChanged;
            cb_csop.UpdateLayout();
            // A checked cb_mind converts to 1, and unchecked or unset converts to 0; the order
            // index and group id follow.
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid), null));
        }

        private void cb_csop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A group change reloads partners the same way as toggling the checkbox, keeping the
            // current partner selected.
            cb_mind_Click(null, null);
        }

        /// <summary>
        /// Selects the partner stored in partnerid if it is in the new list, otherwise the first
        /// row. An empty list leaves nothing selected. Setting SelectedItem fires
        /// dgItems_SelectionChanged, which loads cdatagrid.
        /// </summary>
        private void dbclient_GetAllPartnerDisplayCompleted(List<PartnerDisplay> Result)
        {
            bool selected = false;
            dgItems.ItemsSource = Result;
            save = Result;

             if((dgItems.ItemsSource as List<PartnerDisplay>).Count>0)
             {
                 List<PartnerDisplay> sourceList=(dgItems.ItemsSource as List<PartnerDisplay>);

                 if(partnerid>0)
                 {
                     // The loop does not break, so if several rows share the id, the last match
                     // stays selected.
                     foreach (PartnerDisplay pd in sourceList)
                     {
                         if (pd.partnerid == partnerid)
                         {
                             dgItems.SelectedItem = pd;
                             dgItems.UpdateLayout();
                             dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                             selected = true;
                         }
                     }
                     if (selected==false)
                     {
                         dgItems.SelectedItem = sourceList[0];
                         dgItems.UpdateLayout();
                         dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                     }
                 }
                 else
                 {
                     dgItems.SelectedItem = sourceList[0];
                     dgItems.UpdateLayout();
                     dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                 }
             }

            tb_src.Focus();
            Mouse.OverrideCursor = null;
        }

        private void cb_mind_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The current partner is remembered before the grid is cleared, so the reload can
            // reselect it.
            PartnerDisplay p=dgItems.SelectedItem as PartnerDisplay ;
            if (p != null)  partnerid = p.partnerid;
            // dgItems_SelectionChanged ignores a null ItemsSource, so clearing the grid does not
            // start a load for the middle grid.
            dgItems.ItemsSource = null;
            dgItems.UpdateLayout();
            dbclient_GetAllPartnerDisplayCompleted(dbclient.GetAllPartnerDisplay(Convert.ToInt16(cb_mind.IsChecked), Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid), null));
        }


        /// <summary>
        /// Also called from tb_src_TextChanged with a null event argument. The null check on
        /// dgItems guards calls made before the grid field is set.
        /// </summary>
        private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItems != null)
            {
                if (dgItems.ItemsSource == null) return;

                PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;

                // Order 0 filters save by the uppercased words of the search text and sorts by
                // nev, treating a null nev as empty. Order 1 shows all of save sorted by
                // partnerid, because in that mode the text jumps to a row rather than filtering.
                if (cb_order.SelectedIndex == 0)
                {
                    String[] finds = tb_src.Text.ToUpper().Split(' ');
                    dgItems.ItemsSource = save.Where(x => (x.nev??"").ToUpper().ContainsAnyAnd(finds)).ToList().OrderBy(x => x.nev).ToList() ; 

                }
                else
                {
                    dgItems.ItemsSource = save .OrderBy(x => x.partnerid).ToList ();
                }

                // The previous partner is reselected if present. If the filter removed it,
                // SelectedItem stays null and the first row of the new list is used. For example,
                // a selected "KOVACS" with the text "XY" falls back to the first XY match.
                if (p == null) {if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0) p = (dgItems.ItemsSource as List<PartnerDisplay>).First();}
                dgItems.SelectedItem = p;
                if (dgItems.SelectedItem == null) {if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0) p = (dgItems.ItemsSource as List<PartnerDisplay>).First();}
                if (p != null)
                {
                    dgItems.SelectedItem = p;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                tb_src.Focus();
            }
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {

            // The sender is the search box; its text is uppercased before any comparison.
            String keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();

            short orderindex = Convert.ToInt16(cb_order.SelectedIndex);
                PartnerDisplay foundpdsp = null;
                if (orderindex == 0)
                {
                         // In name order, each keystroke re-filters the list.
                         cb_order_SelectionChanged(cb_order, null); 
                }
                if (orderindex == 1)
                {
                    // In id order, jumps to the first partner whose id starts with the typed text.
                    // A case-insensitive prefix compare over the text's length makes "12" match id
                    // 1234.
                    foundpdsp = (dgItems.ItemsSource as List<PartnerDisplay>).Find(dsp => (string.Compare(dsp.partnerid.ToString(), 0, keres, 0, keres.Length, true) == 0));
                    if (foundpdsp != null)
                    {
                        dgItems.SelectedItem = foundpdsp;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem,dgItems.Columns[0]);
                    }
                }
        }

        /// <summary>
        /// Lets the arrow and page keys in the search box move the partner grid's selection.
        /// </summary>
        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            int pageOffset = 5;
            int count = (dgItems.ItemsSource as List<PartnerDisplay>).Count;
            if (count > 0)
            {
                int actValue = dgItems.SelectedIndex;
                switch (e.Key)
                {
                    case Key.PageUp:
                        {
                            // Moves by pageOffset and clamps to the list. With 8 rows at index 6,
                            // PageDown gives 11, which is clamped to 7.
                            actValue -= pageOffset;
                            if (actValue < 0) actValue = 0;
                            break;
                        }
                    case Key.PageDown:
                        {
                            actValue += pageOffset;
                            if (actValue >= count) actValue = count - 1;
                            break;
                        }
                    case Key.Down:
                        {
                            if (actValue < count - 1)  actValue++;
                            break;
                        }
                    case Key.Up:
                        {
                            if (actValue>0 ) actValue--;
                            break;
                        }
                    // Enter, like any other key, leaves the index unchanged but still reselects
                    // and scrolls to the current row.
                    case Key.Enter:
                        {
                            break;
                        }
                }
                // A SelectedIndex of -1, meaning no selection, becomes 0, so the first row gets
                // selected.
                if (actValue < 0) actValue = 0;
                dgItems.SelectedIndex = actValue;
                dgItems.SelectedItem = (dgItems.ItemsSource as List<PartnerDisplay>)[actValue];
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Focus();
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (dgItems.ItemsSource != null)
            {
                int count = (dgItems.ItemsSource as List<PartnerDisplay>).Count;
                PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;
                bool someData=p != null && count > 0;
                cb_mind.IsEnabled = true;
                // Ordering is enabled only when a partner is selected in a non-empty list.
                cb_order.IsEnabled = someData;
                if (p != null)
                {
                    // Loads all of the partner's rows (empty bsz filter). Selecting the first row
                    // fires cdatagrid_SelectionChanged, which loads kdatagrid.
                    saveHivDisplay = dbclient.GetAllBizonylatOsszerendeleshez(p.partnerid,string.Empty);
                    cdatagrid.ItemsSource = saveHivDisplay;
                    if (saveHivDisplay.Count() > 0) cdatagrid.SelectedIndex = 0;
                    else kdatagrid.ItemsSource = null;
                }
            }
        }

        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (dgItems.ItemsSource != null && cdatagrid.ItemsSource != null)
            {
                PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;
                HivDisplay hivd = cdatagrid.SelectedItem as HivDisplay;
                if (p != null && hivd!=null)
                {
                    // Loads the rows linked to the selected partner and bsz. The first one is
                    // selected so btn_del_Click has a target.
                    kdatagrid.ItemsSource = dbclient.GetAllBizonylatOsszerendeleshezOsszerendelt(p.partnerid,hivd.bsz);
                    if ((kdatagrid.ItemsSource as List<HivDisplay>).Count() > 0) kdatagrid.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Needs both a partner and a middle-grid row; the dialog is preset with them and with that
        /// row's own list in s35_1.tukor.
        /// </summary>
        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;
            HivDisplay hivd = cdatagrid.SelectedItem as HivDisplay;
            if (p != null && hivd != null)
            {
                ujosszerendeles uhivatkozas = new ujosszerendeles();
                uhivatkozas.txtTitle.Text = "Új kapcsolódó bizonylat rögzítése";
                uhivatkozas.Owner = Application.Current.MainWindow;
                uhivatkozas.bszTitle.Text = hivd.bsz;
                uhivatkozas.partnerid = p.partnerid;
                uhivatkozas.bsz = hivd.bsz;
                uhivatkozas.s35_1.tukor = dbclient.GetAllBizonylatOsszerendeleshez(p.partnerid, hivd.bsz);
                // The dialog is modal; the grids are refreshed only when it closes with
                // DialogResult true.
                uhivatkozas.ShowDialog();

                if (uhivatkozas.DialogResult.HasValue && uhivatkozas.DialogResult.Value)
                {
                    dgitemsfrissit(p.partnerid, hivd.bsz);
                }
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name. It reloads the middle grid and
        /// reselects the row with the given bsz, which makes kdatagrid reload through its selection
        /// handler. If that row is gone, the first row is selected.
        /// </summary>
        private void dgitemsfrissit(int partnerid, string bsz)
        {
             saveHivDisplay = dbclient.GetAllBizonylatOsszerendeleshez(partnerid,string.Empty);
              cdatagrid.ItemsSource = saveHivDisplay;
              HivDisplay hivd = saveHivDisplay.Find(dsp => dsp.bsz == bsz);
              if (hivd != null)
              {
                  cdatagrid.SelectedItem = hivd ;
                  cdatagrid.UpdateLayout();
                  cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
              }
              else
              {
                  cdatagrid.SelectedIndex  = 0;
                  cdatagrid.UpdateLayout();
                  cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
              }
        }

        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            PartnerDisplay p = dgItems.SelectedItem as PartnerDisplay;
            HivDisplay hivd = cdatagrid.SelectedItem as HivDisplay;
            HivDisplay kapcsolodo = kdatagrid.SelectedItem as HivDisplay;
            
            // All three selections are required, since the link is identified by partner, upper
            // bsz and linked bsz.
            if (kapcsolodo == null || hivd == null || p == null)    return;

            if (MessageBox.Show("Valóban törli a kapcsolatot?", prgvar.programnev, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                bool result = false;
                // The wait cursor covers only the provider call and is restored before the message
                // boxes appear.
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    kapcsf kapcs = new kapcsf();
                    kapcs.partnerid = p.partnerid;
                    kapcs.s35 = hivd.bsz;
                    kapcs.s35_1 = kapcsolodo.bsz;
                 
                    result = dbclient.OsszerendelesDel(kapcs);
                   
                }
                // On failure nothing is refreshed; on success the refresh reloads kdatagrid, so
                // the deleted link disappears.
                if (!result)
                {
                    MessageBox.Show("Hiba a kapcsolat törlése során." + Environment.NewLine + "A művelet mégegyszer lefuttatásával próbálkozzon.");
                }
                else
                {
                    MessageBox.Show("A kapcsolat törlése megtörtént!");
                    dgitemsfrissit(p.partnerid,hivd.bsz);
                }
            }

        }

    }
}
