/*
 * Hosts the settings pages in a tree. Selecting a node clears the panel st and loads the matching
 * page control into it. akttreeitem names the node to select first. When the window loads, that
 * node is selected, and selection loads its page through the same handler. User id 1 gets node
 * T001, and every other user gets T002. Several pages need a current period. Without one, a notice
 * is shown in their place.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.parameterek {
    public partial class treeparam : Window
    {
            /// <summary>
            /// Name of the node to preselect. The constructor sets it, and a caller can overwrite
            /// it before the window loads.
            /// </summary>
            public string akttreeitem;

        public treeparam() {
            akttreeitem = (prgvar.Aktuseradat.kruserid == 1 ? "T001" : "T002");
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title += " - " + prgvar.Cegnev;
            // These two nodes are mutually exclusive: user 1 sees only T001, and everyone else
            // sees only T002.
            T001.Visibility = prgvar.BooleanToVisibility((prgvar.Aktuseradat.kruserid == 1));
            T002.Visibility = prgvar.BooleanToVisibility((prgvar.Aktuseradat.kruserid != 1));


            // The search covers only the top-level nodes and their direct children. Deeper nodes
            // are never matched.
            foreach (TreeViewItem item in treeView.Items){
                if (item.Name == akttreeitem)
                {
                    // Setting IsSelected raises SelectedItemChanged, which loads that node's page
                    // into st.
                    item.IsSelected = true;
                    item.IsExpanded = true;
                }
                else
                {
                    foreach (TreeViewItem itemTop in item.Items) { 
                        if (itemTop.Name == akttreeitem)
                        {
                            itemTop.IsSelected = true;
                            // When a child matches, its parent is expanded so that the child is
                            // visible.
                            item.IsExpanded = true;
                        }
                    }
                }
            }
            treeView.Focus();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            
            // Gives focus back to the application's main window after this one closes.
            Application.Current.MainWindow.Focus();
        }

        /// <summary>
        /// Puts a centred "NINCS IDŐSZAK !" text in st, in place of a page that needs a current
        /// period.
        /// </summary>
        private void nincsidoszak()
        {
            TextBlock txtNincsIdoszak = new TextBlock();
            txtNincsIdoszak.Text = "NINCS IDŐSZAK !";
            txtNincsIdoszak.HorizontalAlignment = HorizontalAlignment.Center;
            st.Children.Add(txtNincsIdoszak);
        }
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // The previous page is removed first, so st holds at most one page after each
                // selection.
                st.Children.Clear();
                // The checks are separate ifs, but the selection is a single node, so at most one
                // branch adds a page.
                if ((sender as TreeView).SelectedItem == T001)
                {
                    felhasznalok f = new felhasznalok();
                    st.Children.Add(f);
                }
                if ((sender as TreeView).SelectedItem == T002)
                {
                    jelszomodi jm = new jelszomodi();
                    st.Children.Add(jm);
                }
                if ((sender as TreeView).SelectedItem == T003)
                {
                    munkaallomasparam mp = new munkaallomasparam();
                    st.Children.Add(mp);
                }
                if ((sender as TreeView).SelectedItem == T004)
                {
                    idoszakok i = new idoszakok();
                    st.Children.Add(i);
                }
                // T005 and T0051 open the same page.
                if ((sender as TreeView).SelectedItem == T005 || (sender as TreeView).SelectedItem == T0051)
                {
                    // This page, and those under T0052, T0053, T006, T007 and T008, load only when
                    // Aktidoszak_id is not 0. The other nodes load without this check.
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        altparfokonyviszamok f = new altparfokonyviszamok();
                        st.Children.Add(f);
                    }
                    else {
                        nincsidoszak();
                    }

                }
                if ((sender as TreeView).SelectedItem == T0052)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        altparafagyujto a = new altparafagyujto();
                        st.Children.Add(a);
                    }
                    else
                    {
                        nincsidoszak();
                    }

                }
                if ((sender as TreeView).SelectedItem == T0053)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        altparegyeb ae = new altparegyeb();
                        st.Children.Add(ae);
                    }
                    else
                    {
                        nincsidoszak();
                    }

                }
                if ((sender as TreeView).SelectedItem == T006)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        altparvezerlo h = new altparvezerlo();
                        st.Children.Add(h);
                    }
                    else
                    {
                        nincsidoszak();
                    }

                }
                if ((sender as TreeView).SelectedItem == T007)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        cegadatok c = new cegadatok();
                        st.Children.Add(c);
                    }
                    else
                    {
                        nincsidoszak();
                    }

                }
                if ((sender as TreeView).SelectedItem == T008)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        cegcimadatok c = new cegcimadatok();
                        st.Children.Add(c);
                    }
                    else
                    {
                        nincsidoszak();
                    }

                }

                if ((sender as TreeView).SelectedItem == T009)
                {
                    akkeszkozwind ac = new akkeszkozwind();
                    st.Children.Add(ac);
                }
                if ((sender as TreeView).SelectedItem == T010)
                {
                    tavszamla ac = new tavszamla();
                    st.Children.Add(ac);
                }



                // The heading repeats the selected node's header text.
                title.Text = ((sender as TreeView).SelectedItem as TreeViewItem).Header.ToString();
                // The window's Name takes the loaded control's type name; for example, selecting
                // T002 gives "jelszomodi", and a missing period gives "TextBlock". If no node
                // matched, st stays empty and Name is unchanged.
                if (st.Children.Count > 0) this.Name=st.Children[0].GetType().Name;
            }
        }
    }
}
