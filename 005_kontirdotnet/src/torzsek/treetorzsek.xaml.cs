/*
 * Hosts the master-data editors in one window. Picking a tree node clears panel st and places a
 * freshly built editor control for that node in it. akttreeitem names the top node selected on
 * Loaded, and that selection loads the first editor. The ledger types under T003, and T006, T009
 * and T010, share one control each, told apart by a Tipus value derived from the node.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.torzsek {
    public partial class treetorzsek : Window
    {
        /// <summary>
        /// Compared only with the Name of top-level items. A name matching none of them leaves the
        /// tree without a selection.
        /// </summary>
        public string akttreeitem = "T001";

        public treetorzsek() {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title += " - " + prgvar.Cegnev;
            foreach (TreeViewItem item in treeView.Items){
                if (item.Name == akttreeitem)
                {
                    item.IsSelected = true;
                    item.IsExpanded = true;
                }
            }
            treeView.Focus();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Returns keyboard focus to the main window once this window has closed.
            Application.Current.MainWindow.Focus();
        }

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Each selection discards the previous editor and builds a new one, so nothing
                // carries over between nodes.
                st.Children.Clear();
                if ((sender as TreeView).SelectedItem == T001)
                {
                    partnerek p = new partnerek();
                    st.Children.Add(p);
                }
                if ((sender as TreeView).SelectedItem == T002)
                {
                    fokonyvitorzs f = new fokonyvitorzs();
                    st.Children.Add(f);
                }
                if ((sender as TreeView).SelectedItem == T003 || T003.Items.Contains((sender as TreeView).SelectedItem))
                {
                    // akkpb.tipus: 0 pénztár, 1 bank, 2 vevő, 3 szállító, 4 vegyes, 5 eszköz
                    akk a = new akk();
                    // IndexOf gives -1 for T003 itself, which Math.Max turns into 0. The n-th
                    // child gives n, so the third child sets Tipus 2.
                    a.Tipus = (short)Math.Max(0, T003.Items.IndexOf((sender as TreeView).SelectedItem));
                    st.Children.Add(a);
                }
                if ((sender as TreeView).SelectedItem == T004)
                {
                    atvezeteswind a = new atvezeteswind();
                    st.Children.Add(a);
                }
                if ((sender as TreeView).SelectedItem == T005)
                {
                    eszkozwind es = new eszkozwind();
                    st.Children.Add(es);
                }
                if ((sender as TreeView).SelectedItem == T006 || (sender as TreeView).SelectedItem == T009 || (sender as TreeView).SelectedItem == T010)
                {
                    // felbonttipkhp.fbonttip: 0 munkaszám, 1 költséghely, 2 költségviselő
                    felbonttipwind f = new felbonttipwind();
                    // T009 gives 1, T010 gives 2, and T006 gives 0.
                    f.Tipus = (short)((sender as TreeView).SelectedItem == T009 ? 1 : (sender as TreeView).SelectedItem == T010 ? 2 : 0);
                    st.Children.Add(f);
                }
                if ((sender as TreeView).SelectedItem == T007)
                {
                    arfolyamok a = new arfolyamok();
                    st.Children.Add(a);
                }
                if ((sender as TreeView).SelectedItem == T008)
                {
                    wind_afatipusok a = new wind_afatipusok();
                    st.Children.Add(a);
                }

                title.Text = ((sender as TreeView).SelectedItem as TreeViewItem).Header.ToString();
                // The window's Name becomes the type name of the editor shown; T001, for example,
                // gives "partnerek".
                if (st.Children.Count > 0) this.Name=st.Children[0].GetType().Name;
            }
        }
    }
}
