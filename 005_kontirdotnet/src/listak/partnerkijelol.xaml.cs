/*
 * A window for marking partners: it loads partner groups into cb_csop with an added "(Mind)"
 * entry, then loads the partner list for the chosen group, order and listakod into save. Filtering
 * by the words in tb_src, reordering, bulk buttons and row check boxes all change the same
 * PartnerDisplay objects that save holds. OK then passes the whole of save, not just the rows on
 * screen, to PartnerKijeloltSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    public partial class partnerkijelol : Window
    {
        /// <summary>
        /// Full list from the last database load; filtered and sorted views are new lists over
        /// these same objects.
        /// </summary>
        List<PartnerDisplay> save = null;
        kontirdataprovider dbclient = new kontirdataprovider();
        public int listakod = 0; // tartalom, új tétel felvitelhez


        public partnerkijelol()
        {
            InitializeComponent();
            this.Loaded += partnerkijelol_Loaded;
        }

        void partnerkijelol_Loaded(object sender, RoutedEventArgs e)
        {
            using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                // The group list is fetched synchronously and handed straight to the handler, so
                // the first partner load happens before focus moves to the search box.
                dbclient_GetAllPartnercsoportCompleted(dbclient.GetAllPartnercsoport());
                tb_src.Focus();
            }
        }


        void dbclient_GetAllPartnercsoportCompleted(List<pcsoptip> Result)
        {
            var all = new pcsoptip();

            all.pcstipid = 0;
            all.pcsnev = "(Mind)";

            // The added entry has pcstipid 0 and sits at index 0, so it is the default selection.
            Result.Insert(0, all);

            cb_csop.ItemsSource = Result;
            cb_csop.IsEnabled = true;
            cb_csop.DisplayMemberPath = "pcsnev";
            // The handler is attached only after this line, so this selection does not fire it;
            // the explicit call on the last line does the first load instead.
            cb_csop.SelectedIndex = 0;
            cb_csop.SelectionChanged += new SelectionChangedEventHandler(cb_csop_SelectionChanged);
            cb_csop.UpdateLayout();

            cb_csop_SelectionChanged(null, null);
        }

        void cb_csop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // The order index is passed to the query, and the group id is read from the selected
            // pcstipid; any check marks not yet saved are lost when save is replaced.
            save = dbclient.GetAllPartnerDisplayKijeloleshez(Convert.ToInt16(cb_order.SelectedIndex), Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid), listakod);

            dgItems.ItemsSource = save;
            dgItems.UpdateLayout();
            
            if (save.Count() > 0)
                dgItems.SelectedIndex = 0;
        }

        private void cb_mind_Click(object sender, RoutedEventArgs e)
        {
            // Clearing ItemsSource first makes the grid rebuild even when the same list is
            // assigned back.
            dgItems.ItemsSource = null;

            // This view comes from save, so any search filter or name ordering currently shown is
            // dropped.
            if (cb_mind.IsChecked == true)
                dgItems.ItemsSource = save.Where(x => x.van).ToList();
            else
                dgItems.ItemsSource = save; 
        }

        
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both buttons; Cancel closes the dialog without saving.
            if (sender == btCancel)
            {
                this.DialogResult = false;
            }

            if (sender == btOk)
            {
                bool result = false;

                using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
                {
                    result = dbclient.PartnerKijeloltSave(save, listakod);
                }

                if (result == true)
                {
                    // The dialog closes only on a successful save; on failure it stays open with
                    // the marks intact.
                    this.DialogResult = true;
                }
                else
                {
                    MessageBox.Show("Hiba a mentéskor!");
                }
            }
        }

        void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // These guards cover the event firing during InitializeComponent, before the grid
            // exists or has data.
            if (dgItems == null) return;
            if (dgItems.ItemsSource == null) return;

            var row = dgItems.SelectedItem as PartnerDisplay;

            if (cb_order.SelectedIndex == 0)
            {
                // Order 0 filters by the space-separated, uppercased search words and sorts by
                // nev, where a null nev counts as empty. Order 1 shows all of save sorted by
                // partnerid.
                string[] finds = tb_src.Text.ToUpper().Split(' ');
                dgItems.ItemsSource = save.Where(x=>(x.nev??"").ToUpper().ContainsAnyAnd(finds)).ToList().OrderBy(x=>x.nev).ToList();
            }
            else
                dgItems.ItemsSource = save.OrderBy(x => x.partnerid).ToList();

            if (row == null)
            {
                if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0)
                    row = (dgItems.ItemsSource as List<PartnerDisplay>).First();
            }

            // The previous row is kept if it is still in the new list; otherwise the selection
            // becomes null and the first row is used.
            dgItems.SelectedItem = row;

            if (dgItems.SelectedItem == null)
            {
                if ((dgItems.ItemsSource as List<PartnerDisplay>).Count > 0)
                    row = (dgItems.ItemsSource as List<PartnerDisplay>).First();
            }


            if (row != null)
            {
                dgItems.SelectedItem = row;

                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }

            tb_src.Focus();
        }

        private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
        {
            short order = Convert.ToInt16(cb_order.SelectedIndex);
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
            PartnerDisplay actrow = null;

            // In name order typing re-filters; in id order it only moves the selection and never
            // filters.
            if (order == 0)
            {
                cb_order_SelectionChanged(cb_order, null);
            }

            if (order == 1)
            {
                // This is a case-insensitive prefix match on the id's text, so typing "12" selects
                // id 125 but not id 1.
                actrow = (dgItems.ItemsSource as List<PartnerDisplay>).Find(dsp => string.Compare(dsp.partnerid.ToString(), 0, keres, 0, keres.Length, true) == 0);
                if (actrow != null)
                {
                    dgItems.SelectedItem = actrow;

                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void tb_name_KeyDown(object sender, KeyEventArgs e)
        {
            // With 10 rows, PageUp from row 2 gives -3, clamped to 0; PageDown from row 7 gives
            // 12, clamped to 9.
            int pagesize = 5;
            int list = (dgItems.ItemsSource as List<PartnerDisplay>).Count;

            if (list > 0)
            {
                int actrow = dgItems.SelectedIndex;

                switch (e.Key)
                {
                    case Key.PageUp:
                        {
                            actrow -= pagesize;
                            if (actrow < 0) actrow = 0;
                        }
                        break;
                    case Key.PageDown:
                        {
                            actrow += pagesize;
                            if (actrow >= list) actrow = list - 1;
                        }
                        break;
                    case Key.Down:
                        {
                            if (actrow < (list - 1))
                                actrow++;
                        }
                        break;
                    case Key.Up:
                        {
                            if (actrow > 0)
                                actrow--;
                        }
                        break;
                    case Key.Enter:
                        {
                        }
                        break;
                }

                // With no selection (-1), Down moves to row 0, while Up leaves -1 and nothing is
                // selected.
                if (actrow >= 0)
                {
                    dgItems.SelectedIndex = actrow;
                    dgItems.SelectedItem = (dgItems.ItemsSource as List<PartnerDisplay>)[actrow];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The box's Tag carries the partnerid, so the row is found in save whatever view is
            // showing.
            int pid = Convert.ToInt32((sender as CheckBox).Tag);
            PartnerDisplay actrow = save.Find(x => x.partnerid == pid);

            if (actrow != null)
            {
                actrow.van = (sender as CheckBox).IsChecked == true;
            }
        }

        private void btp_Click(object sender, RoutedEventArgs e)
        {
            var row = dgItems.SelectedItem as PartnerDisplay;
            List<PartnerDisplay> lst = dgItems.ItemsSource as List<PartnerDisplay>;

            dgItems.ItemsSource = null;

            // btp marks, btm clears and btcs inverts van, but only on the rows currently shown;
            // hidden rows of save keep their values.
            foreach (var i in lst)
            {
                if (sender == btp)
                    i.van = true;
                if (sender == btm)
                    i.van = false;
                if (sender == btcs)
                    i.van = (i.van==true?false:true);
            }
            
            // Assigning the list back makes the grid re-read the changed values, and the old
            // selection is then restored.
            dgItems.ItemsSource = lst;

            if (row != null)
            {
                dgItems.SelectedItem = row;

            }
        }

    }
}
