/*
 * Hosts a tree-menu window for the opened company. Selecting a tree item places one operation
 * control in st.Children or opens a plugin dialog. On load, the window preselects the item named
 * in akttreeitem. It then shows or hides branches by the current user id and by whether a hash
 * built from the company registration value matches a stored company setting; if it matches,
 * selection moves to T011. Each selection clears the previous control and shows a notice instead
 * when no period id is set. It then copies the item header into title and the first child's type
 * name into the window Name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for muvelettree.xaml
    /// </summary>
    public partial class muvelettree : Window
    {
        /// <summary>
        /// Name of the tree item to preselect; it is matched against TreeViewItem.Name in
        /// Window_Loaded, so a caller must set it between construction and loading.
        /// </summary>
        public string akttreeitem;
        public muvelettree()
        {
            // Required to initialize variables
            InitializeComponent();
            // Default preselection when the caller sets nothing.
            akttreeitem = "T001";
        }

        /// <summary>
        /// Runs once the XAML tree exists, so every item referenced here is available; the
        /// selection changes made here fire treeView_SelectedItemChanged.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = this.Title + " - " + prgvar.Cegnev;
            // Only top-level items and their direct children are searched, and every entry must be
            // a TreeViewItem or the foreach cast throws; an item nested deeper than two levels is
            // never preselected.
            foreach (TreeViewItem t in  treeView.Items)
            {
                if (t.Name==akttreeitem)
                {
                    t.IsSelected = true;
                    t.IsExpanded = true;
                }
                else
                {
                    foreach (TreeViewItem t1 in t.Items)
                    {
                        // A matching child is selected and its parent expanded so the selection is
                        // visible.
                        if (t1.Name == akttreeitem)
                        {
                            t1.IsSelected = true;
                            t.IsExpanded = true;
                        }
                    }
                }

            }

            // T009 is offered only to user id 1.
            T009.Visibility = prgvar.BooleanToVisibility(prgvar.Aktuseradat.kruserid==1);

            kontirdataprovider dbclient = new kontirdataprovider();
            string cegadatok= dbclient.GetCegadatok();
            // Both values come out of the single settings string returned by GetCegadatok, with an
            // empty string when the key is absent.
            string cadat = strproc.FindStringParam(cegadatok, "KRBEALLCEGREGSZAM", string.Empty);
            string adat = strproc.FindStringParam(cegadatok, "KRBEALLCEGUSERID", string.Empty);
            // The expected value is the upper-cased MD5 hex of fixed text wrapped around the
            // company registration value; the admin branches unlock only when the stored
            // KRBEALLCEGREGSZAM setting equals it exactly.
            string jelszo = strproc.getMd5Hash("SALT_PLACEHOLDER" + prgvar.Cegnyitasbolcegadat.Reg + "SECRET_PLACEHOLDER").ToUpper();
            bool admin = cadat == jelszo;

            T011.Visibility = prgvar.BooleanToVisibility(admin);
            // T0113 needs both the admin match and user id 1.
            T0113.Visibility = prgvar.BooleanToVisibility(admin && prgvar.Aktuseradat.kruserid == 1);

            // User id 1 is excluded, so that user always keeps the regular branches.
            if (admin && prgvar.Aktuseradat.kruserid!=1)
            {
                // The stored user list is searched for the id wrapped in dashes. For example, with
                // adat "-3-17-", user 17 matches "-17-", but user 7 does not, because "-7-" is not
                // present.
                if (adat.Contains("-"+prgvar.Aktuseradat.kruserid.ToString()+"-"))
                {

                    T001.Visibility = Visibility.Collapsed;
                    T002.Visibility = Visibility.Collapsed;
                    T003.Visibility = Visibility.Collapsed;
                    T004.Visibility = Visibility.Collapsed;
                    T005.Visibility = Visibility.Collapsed;
                    T006.Visibility = Visibility.Collapsed;
                    T007.Visibility = Visibility.Collapsed;
                    T008.Visibility = Visibility.Collapsed;
                    T009.Visibility = Visibility.Collapsed;
                    T010.Visibility = Visibility.Collapsed;
                }
            }



            // This runs after the akttreeitem preselection, so for an admin match it replaces that
            // selection with T011.
            if (admin)
            {
                 T011.IsSelected = true;
            }

            treeView.Focus();
        }
     #region classef

        /// <summary>
        /// Returns keyboard focus to the application's main window when this window closes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Focus();
        }
        /// <summary>
        /// Puts a centred notice into st.Children in place of an operation control. Every branch
        /// below uses it when Aktidoszak_id is 0.
        /// </summary>
        private void nincsidoszak()
        {
            TextBlock txt = new TextBlock();
            txt.Text = "Eredménytelen, nincs kijelölve főkönyvi időszak!";
            txt.HorizontalAlignment = HorizontalAlignment.Center;
            st.Children.Add(txt);
        }

        /// <summary>
        /// Returns true when a window should not be opened again. With modal true, any second open
        /// window blocks it. Otherwise, an existing window with the given Name is activated, made
        /// topmost and reported; false means none was found.
        /// </summary>
        private bool Vanilyenablak(string name, bool modal = true)
        {
            if (modal && Application.Current.Windows.Count > 1)
                return true;

            foreach (Window win in Application.Current.Windows)
                if (win.Name == name)
                {
                    win.Activate();
                    win.Topmost = true;
                    return true;
                }

            return false;
        }

        #endregion classef
        /// <summary>
        /// Rebuilds the right-hand content for the newly selected item. At most one branch matches
        /// a given SelectedItem.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            // The wait cursor stays in place until the using block ends, which covers the whole
            // time a dialog opened below is showing.
            using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))

            {
                // Removing the previous control first means st.Children ends up with at most one
                // child.
                st.Children.Clear();
                if ((sender as TreeView).SelectedItem == T001)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        szamvitelizaras szamvitelizaras = new szamvitelizaras();
                        st.Children.Add(szamvitelizaras);
                    }
                    else
                        nincsidoszak();

                }

                if ((sender as TreeView).SelectedItem == T002)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        szamvitelinyitas szamvitelinyitas = new szamvitelinyitas();
                        st.Children.Add(szamvitelinyitas);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T003)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        fifoszamol fifoszamol = new fifoszamol();
                        st.Children.Add(fifoszamol);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T004)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        atvezet atvezet = new atvezet();
                        st.Children.Add(atvezet);
                    }
                    else
                        nincsidoszak();
                }

                // T005 and T0051 both show the same navnak control.
                if ((sender as TreeView).SelectedItem == T005 | (sender as TreeView).SelectedItem == T0051)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        navnak navnak = new navnak();
                        st.Children.Add(navnak);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0052)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        navcegadatok navcegadatok = new navcegadatok();
                        st.Children.Add(navcegadatok);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0053)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        navafagyujtokodok navafagyujtoikodok = new navafagyujtokodok();
                        st.Children.Add(navafagyujtoikodok);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0054)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        osszerendeles osszerendeles = new osszerendeles();
                        st.Children.Add(osszerendeles);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0055)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {

                        navfolyowind navfolyowind = new navfolyowind();
                        st.Children.Add(navfolyowind);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0056)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {

                        vtszfogad vtszfogad = new vtszfogad();
                        st.Children.Add(vtszfogad);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T006)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {

                        tavrogzites tavrogzites = new tavrogzites();
                        st.Children.Add(tavrogzites);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T007)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {

                        plugin plugin = new plugin();
                        st.Children.Add(plugin);
                    }
                    else
                        nincsidoszak();
                }

                // T008 and T0081 both show the same obrbevallasaok control.
                if ((sender as TreeView).SelectedItem == T008 || (sender as TreeView).SelectedItem == T0081)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {

                        obrbevallasaok obrbevallasaok = new obrbevallasaok();
                        st.Children.Add(obrbevallasaok);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0082)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        obrvaltozok obrvaltozok = new obrvaltozok();
                        st.Children.Add(obrvaltozok);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0083)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        excelvaltozok excelvaltozok = new excelvaltozok();
                        // This flag is set before the control is added, so it is already in place
                        // when the control enters the visual tree.
                        excelvaltozok.szaziskell = false;
                        st.Children.Add(excelvaltozok);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T009)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        jdprdelete jd = new jdprdelete();
                        st.Children.Add(jd);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T010)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        
                        kipontoz kipontoz = new kipontoz();
                        st.Children.Add(kipontoz);
                    }
                    else
                        nincsidoszak();
                }
                // This is reset on every selection because the plugin branches below hide the
                // title while their dialog is open.
                title.Visibility = Visibility.Visible;
                if ((sender as TreeView).SelectedItem == T0111)
                {
                    // With modal false, the check only looks for an already open window named
                    // "licadminuser" and brings it forward instead of opening another.
                    if (!Vanilyenablak("licadminuser", false))
                    {
                        if (prgvar.Aktidoszak_id != 0)
                        {
                            // The loader window is given a library file name and a window name to
                            // open from it; ShowDialog blocks until the user closes it.
                            PluginLoadCydano win = new PluginLoadCydano();
                            win.Owner = Application.Current.MainWindow;
                            win.dllname = "obrovoheadgroupapp.dll";
                            win.windname = "obrovoheadgroupapp.licadminuser";
                            win.Name = "licadminuser";
                            title.Visibility = Visibility.Collapsed;
                            win.WindowState = WindowState.Maximized;
                            win.ShowDialog();
                            // Setting T011 as selected raises this handler again, nested, once the
                            // dialog closes. That nested run clears st.Children and sets title
                            // back to Visible before the outer call reaches the header line.
                            T011.IsSelected = true;
                        }
                        else
                            nincsidoszak();
                    }
                }
                
                // Unlike T0111 and T0113, this branch does not check for an existing window, so a
                // new dialog opens on every selection.
                if ((sender as TreeView).SelectedItem == T0112)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {


                        PluginLoadCydano win = new PluginLoadCydano();
                        win.Owner = Application.Current.MainWindow;
                        win.dllname = "obrovoheadgroupapp.dll";
                        win.windname = "obrovoheadgroupapp.liccegproduct";
                        win.Name = "liccegproduct";
                        title.Visibility = Visibility.Collapsed;
                        win.WindowState = WindowState.Normal;
                        win.ShowDialog();
                        T011.IsSelected = true;
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T0113)
                {
                    if (!Vanilyenablak("licchangeuselogs", false))
                    {
                        if (prgvar.Aktidoszak_id != 0)
                        {

                            PluginLoadCydano win = new PluginLoadCydano();
                            win.Owner = Application.Current.MainWindow;
                            win.dllname = "obrovoheadgroupapp.dll";
                            win.windname = "obrovoheadgroupapp.licchangeuselogs";
                            win.Name = "licchangeuselogs";
                            title.Visibility = Visibility.Collapsed;
                            win.WindowState = WindowState.Normal;
                            win.ShowDialog();
                            T011.IsSelected = true;
                        }
                        else
                            nincsidoszak();

                    }
                }


                // After a plugin branch reselects T011, SelectedItem is T011 by this point, so the
                // title shows T011's header rather than the plugin item's.
                title.Text = ((sender as TreeView).SelectedItem as TreeViewItem).Header.ToString();
                // The window Name follows the displayed control's type. For example, a T001
                // selection gives "szamvitelizaras", and the no-period notice gives "TextBlock".
                // When nothing was added, the previous Name stays.
                if (st.Children.Count>0) this.Name = st.Children[0].GetType().Name;
            }
            }
        }
 
}
