/*
 * Shows a report browser: a TreeView of report entries beside a panel `st` that hosts the report
 * control for the selected entry. When the window loads, it appends `prgvar.Cegnev` to the title,
 * selects the tree item whose `Name` equals `akttreeitem`, and focuses the tree. Each selection
 * change clears the panel. It then adds a new instance of the control mapped to that entry, or a
 * message when `prgvar.Aktidoszak_id` is 0. The caption and the window `Name` are then updated.
 * Expanding certain nodes re-selects a child by name, which loads a report again through the same
 * selection handler.
 */
using kontirdotnet.muveletek;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for listaktree.xaml
    /// </summary>
    public partial class listaktree : Window
    {
        /// <summary>
        /// The tree items and the panel `st` come from the XAML, so `InitializeComponent` must run
        /// before any handler uses them.
        /// </summary>
        public listaktree()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the `Name` of the tree item to select on load. A caller can set it after
        /// construction and before the window is shown, because it is read only in `Window_Loaded`.
        /// It must match a top-level item or a direct child to have any effect.
        /// </summary>
        public string akttreeitem = "ezaft";
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The extra value is appended after a space on every load, so the title grows if the
            // window loads more than once.
            this.Title = this.Title+" "+prgvar.Cegnev;
            // Selecting the item raises `SelectedItemChanged`, so the matching report is already
            // loaded before the tree takes focus.
            akttreeitem_keres(akttreeitem);
            treeView.Focus();

        }
        /// <summary>
        /// Searches only the top level and its direct children, comparing each item's `Name` with
        /// `itemname`; deeper items are never found. Every entry in `Items` is cast to
        /// `TreeViewItem`, so the tree must hold `TreeViewItem` objects and not plain data items.
        /// When nothing matches, the selection is left unchanged.
        /// </summary>
        private void akttreeitem_keres(string itemname)
        {
            foreach (TreeViewItem item in treeView.Items)
            {
                // A top-level match is selected and expanded, which shows its own children.
                if (item.Name == itemname)
                {
                    item.IsSelected = true;
                    item.IsExpanded = true;
                    // Skips the children of a matched top-level item, so a child with the same
                    // name under it is not checked.
                    continue;
                }
                foreach (TreeViewItem item2 in item.Items)
                {
                    // The `continue` here is the last statement of the inner loop, so every
                    // remaining child is still compared.
                    if (item2.Name == itemname)
                    {
                        item2.IsSelected = true;
                        // The parent is expanded, not the child, so the selected child becomes
                        // visible in the tree.
                        item.IsExpanded = true;
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// Hands focus back to the application's main window once this window closes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        { Application.Current.MainWindow.Focus(); }
        /// <summary>
        /// Replaces the report with a centred text telling the user that no working period is
        /// available and asking them to check the entered company data. Callers clear `st` first,
        /// so the text is the only child.
        /// </summary>
        private void nincsidoszak()
        {
            TextBlock tb = new TextBlock();
            tb.Text = "Нет свободных рабочих периодов для выполнения   операции.Проверьте введенные данные компании!";
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            st.Children.Add(tb);

        }
        /// <summary>
        /// Rebuilds the right-hand panel for the newly selected tree item. Every branch first
        /// checks that `prgvar.Aktidoszak_id` is not 0; when it is 0, `nincsidoszak` adds the
        /// message instead of the report. A new control instance is created on each selection, so
        /// returning to an item gives a fresh report rather than the earlier one.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The wait cursor stays until the `using` block ends, which covers constructing the
            // report control and setting the captions.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                //знак ожидания рабочего курсора

                st.Children.Clear();
                // The first five checks are separate `if` statements, and the rest form one `else
                // if` chain starting at `T0101`. The selected item equals at most one node, so at
                // most one branch adds a control.
                if ((sender as TreeView).SelectedItem == T001)
                {
                    // A value of 0 is treated as "no active period", and every report branch below
                    // applies the same test.
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        reszletesfokonyvikivonat regikonyvreszletes = new reszletesfokonyvikivonat();
                        st.Children.Add(regikonyvreszletes);
                    }
                    else
                        nincsidoszak();
                }

                if ((sender as TreeView).SelectedItem == T003)
                { //аналітика        
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        fokonyvitorzsreszleteslekerdezese analitika = new fokonyvitorzsreszleteslekerdezese();
                        st.Children.Add(analitika);
                    }
                    else
                        nincsidoszak();
                }
                if ((sender as TreeView).SelectedItem == T004)
                {
                    //alszamla                    
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        karton alszamla = new karton();
                        st.Children.Add(alszamla);
                    }
                    else
                        nincsidoszak();
                }
                if ((sender as TreeView).SelectedItem == T005)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        folyoszamlalista kimenolistas = new folyoszamlalista();
                        st.Children.Add(kimenolistas);
                    }
                    else
                        nincsidoszak();
                }
                if ((sender as TreeView).SelectedItem == T009)
                {//ezaft szerinti afa                                   
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        afaanallista afaazonositoszintlista = new afaanallista();
                        st.Children.Add(afaazonositoszintlista);
                    }
                    else
                        nincsidoszak();
                }

                // From here on, each entry belongs to one chain, so the comparisons stop at the
                // first match.
                if ((sender as TreeView).SelectedItem == T0101)
                {//Enyilv napló                                   
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        enyilvlista enyilvlistaitem = new enyilvlista();
                        st.Children.Add(enyilvlistaitem);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0102)
                {//Enyilv megszunes napló                                   
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        emegszuneslista emegszuneslistaitem = new emegszuneslista();
                        st.Children.Add(emegszuneslistaitem);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0104)
                {//Enyilv selejt napló                                                                           
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        eselejtlista emegszuneslistaitem = new eselejtlista();
                        st.Children.Add(emegszuneslistaitem);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0103)
                {//Eleltar napló                                                 
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        eleltarlista eleltarlistaitem = new eleltarlista();
                        st.Children.Add(eleltarlistaitem);
                    }
                    else
                        nincsidoszak();
                }

                else if ((sender as TreeView).SelectedItem == T011)
                {//Naplo Könyvelési napló                                   
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        naplo naplolistait = new naplo();
                        st.Children.Add(naplolistait);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T012)
                {//Munkaszamla                                   
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        munkaszamlista munkaszamlalistaitem = new munkaszamlista();
                        st.Children.Add(munkaszamlalistaitem);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T013)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        vsafaanallista afaazonositoszintlista = new vsafaanallista();
                        st.Children.Add(afaazonositoszintlista);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T014)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        arfolyamnyeresegveszteseglista arfolyamlista = new arfolyamnyeresegveszteseglista();
                        st.Children.Add(arfolyamlista);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T015)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        vskarton vskartonlista = new vskarton();
                        st.Children.Add(vskartonlista);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T016)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        excellista excellistazas = new excellista();
                        st.Children.Add(excellistazas);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T00161)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        kontirdotnet.muveletek.navcegadatok navcegadatokgrid = new kontirdotnet.muveletek.navcegadatok();
                        // `szaziskell` is set to false before the control is added to the panel,
                        // here and for `excelvaltozok` below.
                        navcegadatokgrid.szaziskell = false;
                        st.Children.Add(navcegadatokgrid);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T00162)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        kontirdotnet.muveletek.excelvaltozok excelvaltozokgrid = new kontirdotnet.muveletek.excelvaltozok();
                        excelvaltozokgrid.szaziskell = false;
                        st.Children.Add(excelvaltozokgrid);
                    }
                    else
                        nincsidoszak();
                }


                else if ((sender as TreeView).SelectedItem == T017)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        statlista statgridlistas = new statlista();
                        st.Children.Add(statgridlistas);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0181)            
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        egyenlegkozlo eglist = new egyenlegkozlo();
                        st.Children.Add(eglist);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0182)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        fizfelsz eglist = new fizfelsz();
                        st.Children.Add(eglist);
                    }
                    else
                        nincsidoszak();
                }

                else if ((sender as TreeView).SelectedItem == T019)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        korositottlista korositasgridlistas = new korositottlista();
                        st.Children.Add(korositasgridlistas);
                    }
                    else
                        nincsidoszak();
                }

                else if ((sender as TreeView).SelectedItem == T0201)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        keszpenzlista naplolistait = new keszpenzlista();
                        // `T0201` and `T0202` load the same `keszpenzlista` control and differ
                        // only in this `listakod` value, 118 here and 119 below.
                        naplolistait.listakod = 118;
                        st.Children.Add(naplolistait);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0202)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        keszpenzlista naplolistait = new keszpenzlista();
                        naplolistait.listakod = 119;
                        st.Children.Add(naplolistait);
                    }
                    else
                        nincsidoszak();
                }
                else if ((sender as TreeView).SelectedItem == T0203)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        tagikolcsonlista naplolistait = new tagikolcsonlista();
                        // `tagikolcsonlista` also receives a `listakod`, 129, set before it is
                        // added.
                        naplolistait.listakod = 129;
                        st.Children.Add(naplolistait);
                    }
                    else
                        nincsidoszak();
                }

                else if ((sender as TreeView).SelectedItem == T021)
                {
                    if (prgvar.Aktidoszak_id != 0)
                    {
                        devpbanallista devpbanlistit = new devpbanallista();
                        st.Children.Add(devpbanlistit);
                    }
                    else
                        nincsidoszak();
                }



                // The caption shows the selected item's header text, whether or not a report was
                // loaded.
                title.Text = (((sender as TreeView).SelectedItem) as TreeViewItem).Header.ToString();
                // The window `Name` takes the type name of the first panel child. For example,
                // choosing `T004` with an active period gives "karton", while choosing it with
                // `Aktidoszak_id` at 0 gives "TextBlock". If the selected node has no branch
                // above, `st` stays empty and the previous `Name` is kept.
                if (st.Children.Count > 0)
                    this.Name = st.Children[0].GetType().Name;



            }
        }

        /// <summary>
        /// One handler serves the `Expanded` events of `T010`, `T020` and `T018`, telling them
        /// apart by `sender`. Expanding `T020` selects the item named "egyen", `T010` selects
        /// "ezaft" and `T018` selects "xml". Each selection then loads that item's report through
        /// `treeView_SelectedItemChanged`. A `sender` that is none of the three does nothing.
        /// </summary>
        private void T020_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender == T010)
                akttreeitem_keres("ezaft");

            if (sender == T020)
                akttreeitem_keres("egyen");
            if (sender == T018)
                akttreeitem_keres("xml");
        }
    } }
