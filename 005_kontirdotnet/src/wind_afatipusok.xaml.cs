/*
 * A WPF control for editing a two-level list: groups (afatipusok records) in dgGroupItems and, for
 * the selected group, their afatip rows in dgItems, all loaded and saved through one
 * kontirdataprovider. Selecting a group reloads the item grid and then recomputes which buttons
 * are enabled. Each button opens a modal popup, copies its fields into a record and passes it to
 * AfatipusokMuv or AfaMuv: mode 0 for a new record, 1 for an edited one, 2 after the delete
 * confirmation. The fields afatipusid and afatipid hold the id returned by the last save, so the
 * next reload can reselect that row, or else the first row.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using navonline;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for wind_afatipusok.xaml
    /// </summary>
    public partial class wind_afatipusok : UserControl
    {
        /// <summary>
        /// Single provider created in the constructor and shared by every load and save in this
        /// control.
        /// </summary>
        kontirdataprovider dbclient;
        /// <summary>
        /// Ids of the group and item rows to reselect after a reload; 0 means no preference, so the
        /// first row is selected.
        /// </summary>
        int afatipusid, afatipid;

        public wind_afatipusok()
        {
            dbclient = new kontirdataprovider();
            afatipusid = 0;
            afatipid = 0;
            InitializeComponent();
        }

        /// <summary>
        /// Setting the group selection here raises dgGroupItems_SelectionChanged, which fills the
        /// item grid, so one call loads both grids.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            AfatipAdatokBetoltGridbe();
        }

        /// <summary>
        /// Replaces the group grid's source and selects the row whose id equals afatipusid. For
        /// example, with afatipusid 7 and rows with ids 3, 7 and 9, the second row is selected;
        /// with 0 or no match, the first row is selected. UpdateLayout runs before ScrollIntoView
        /// so the rows exist when the grid scrolls to the selection. The code reads ItemsSource
        /// back as a List&lt;afatipusok&gt;.
        /// </summary>
        private void AfatipAdatokBetoltGridbe()
        {
            dgGroupItems.ItemsSource = dbclient.GetAllAfatipus();
            bool kikikerult = false;
            // On an empty list nothing is selected here.
            if ((dgGroupItems.ItemsSource as List<afatipusok>).Count > 0)
            {
                if (afatipusid > 0)
                {
                    foreach (afatipusok ogv in (dgGroupItems.ItemsSource as List<afatipusok>))
                    {
                        // The loop does not stop at a match, so if two rows shared an id, the
                        // later one would stay selected.
                        if (ogv.afatipusid == afatipusid)
                        {
                            dgGroupItems.SelectedItem = ogv;
                            dgGroupItems.UpdateLayout();
                            dgGroupItems.ScrollIntoView(dgGroupItems.SelectedItem, dgGroupItems.Columns[0]);
                            kikikerult = true;
                        }
                    }
                }
                if (kikikerult == false)
                {
                    dgGroupItems.SelectedItem = (dgGroupItems.ItemsSource as List<afatipusok>)[0];
                    dgGroupItems.UpdateLayout();
                    dgGroupItems.ScrollIntoView(dgGroupItems.SelectedItem, dgGroupItems.Columns[0]);
                }
            }
        }

        /// <summary>
        /// The items are loaded before ControlsEnabled runs, so the button state reflects the new
        /// group's items and their selection.
        /// </summary>
        private void dgGroupItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetAllAfatipusGridbe();
            ControlsEnabled();
        }

        private void ControlsEnabled()
        {
            // A group can be edited only while its hasznalt is 0. It can be deleted only when, in
            // addition, no item is selected. Because GetAllAfatipusGridbe selects a row whenever
            // the group has items, group delete is in practice enabled only for a group without
            // items. Item edit and delete likewise require the item's hasznalt to be 0.
            btn_aftmodi.IsEnabled = (dgGroupItems.SelectedItem != null) && (dgGroupItems.SelectedItem as afatipusok).hasznalt == 0;
            btn_aftdel.IsEnabled = (dgGroupItems.SelectedItem != null && dgItems.SelectedItem == null) && (dgGroupItems.SelectedItem as afatipusok).hasznalt == 0;
            btn_modi.IsEnabled = (dgItems.SelectedItem != null) && (dgItems.SelectedItem as afatip).hasznalt == 0;
            btn_del.IsEnabled = (dgItems.SelectedItem != null) && (dgItems.SelectedItem as afatip).hasznalt == 0;
        }

        /// <summary>
        /// Loads the afatip rows of the selected group and reselects afatipid the same way the
        /// group grid does: a matching id first, otherwise the first row. With no group selected,
        /// dgItems keeps its current rows. Setting dgItems.SelectedItem raises
        /// dgItems_SelectionChanged, which refreshes the buttons.
        /// </summary>
        private void GetAllAfatipusGridbe()
        {
            if (dgGroupItems.SelectedItem != null)
            {
                dgItems.ItemsSource = dbclient.GetAllAfatipusAfaja((dgGroupItems.SelectedItem as afatipusok).afatipusid);
                bool kikikerult = false;
                if ((dgItems.ItemsSource as List<afatip>).Count > 0)
                {
                    if (afatipid > 0)
                    {
                        foreach (afatip ogv in (dgItems.ItemsSource as List<afatip>))
                        {
                            if (ogv.afatipid == afatipid)
                            {
                                dgItems.SelectedItem = ogv;
                                dgItems.UpdateLayout();
                                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                                kikikerult = true;
                            }
                        }
                    }
                    if (kikikerult == false)
                    {
                        dgItems.SelectedItem = (dgItems.ItemsSource as List<afatip>)[0];
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
            }           
        }
        /// <summary>
        /// The new-group popup starts with an empty name, and a cancelled popup changes nothing.
        /// The record sent with mode 0 carries only the name.
        /// </summary>
        private void btn_jogkoruj_Click(object sender, RoutedEventArgs e)
        {
            afatippopup popup = new afatippopup();
            popup.Owner = Application.Current.MainWindow;
            popup.txtTitle.Text = "Afatípus adatok rögzítése";
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
            {
                //minden oké.
                afatipusok uj = new afatipusok();
                uj.afatipus_nev = popup.tb_nev.Text;
                // The assignment happens inside the condition, so afatipusid takes the returned
                // value even when it is 0 or less. The reload then falls back to the first row.
                if ((afatipusid = dbclient.AfatipusokMuv(uj, 0)) > 0)
                {
                    AfatipAdatokBetoltGridbe();
                }
                else
                {
                    //hiba történt a mentésben
                    MessageBox.Show(Application.Current.MainWindow, "Adatok mentése nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The selected group's fields are copied into a new object, so the bound grid row is not
        /// altered before the save succeeds. Only the name can be changed in the popup.
        /// </summary>
        private void btn_jogkormodi_Click(object sender, RoutedEventArgs e)
        {
            if (dgGroupItems.SelectedItem != null)
            {
                afatipusok ajog = new afatipusok();
                ajog.afatipus_nev = (dgGroupItems.SelectedItem as afatipusok).afatipus_nev;
                ajog.afatipusid = (dgGroupItems.SelectedItem as afatipusok).afatipusid;
                ajog.hasznalt = (dgGroupItems.SelectedItem as afatipusok).hasznalt;
                
                afatippopup popup = new afatippopup();
                popup.Owner = Application.Current.MainWindow;
                popup.txtTitle.Text = "Afatípus adatok módosítása";
                popup.tb_nev.Text = ajog.afatipus_nev;
                popup.ShowDialog();
                if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                {
                    //minden oké.
                    ajog.afatipus_nev = popup.tb_nev.Text;
                    if ((afatipusid = dbclient.AfatipusokMuv(ajog, 1)) > 0)
                    {
                        AfatipAdatokBetoltGridbe();
                    }
                    else
                    {
                        //hiba történt a mentésben
                        MessageBox.Show(Application.Current.MainWindow, "Adatok mentése nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// The confirmation comes before the selection check. The delete call (mode 2) sends a
        /// record that carries only the id.
        /// </summary>
        private void btn_jogkordel_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Application.Current.MainWindow, "Biztosan törli?", "Adatok törlése", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
            {
                if (dgGroupItems.SelectedItem != null)
                {
                    afatipusok ajog = new afatipusok();
                    ajog.afatipusid = (dgGroupItems.SelectedItem as afatipusok).afatipusid;
                    int rogzrow = dbclient.AfatipusokMuv(ajog, 2);
                    if (rogzrow <= 0)
                    {
                        //hiba töténhetett
                        MessageBox.Show(Application.Current.MainWindow, "Belső adatbázis hiba, mentés nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                        // On failure the selection and afatipusid are left as they were.
                        return;
                    }
                    else
                    {
                        //minden oké, töröltük a rekordot.
                        afatipusid = 0;
                        // afatipusid was reset to 0 just above, so the reload selects the first
                        // remaining group.
                        AfatipAdatokBetoltGridbe();
                    }
                }
            }
        }

        /// <summary>
        /// A new item needs a selected group, whose id becomes the item's afatipusid. The popup's
        /// date defaults to now, and the item starts with hasznalt 0.
        /// </summary>
        private void btn_felhasznalouj_Click(object sender, RoutedEventArgs e)
        {
            if (dgGroupItems.SelectedItem != null)
            {
                afapopup popup = new afapopup();
                popup.Owner = Application.Current.MainWindow;
                popup.txtTitle.Text = "Afa adatok rögzítése";
                popup.dp_devdat.SelectedDate = DateTime.Now;
                popup.ShowDialog();
                if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                {
                    //minden oké.
                    afatip uzem = new afatip();
                    // The popup's numeric value is converted to decimal for the afa field.
                    uzem.afa = Convert.ToDecimal(popup.ntb_sz.Value);
                    uzem.afatipusid = (dgGroupItems.SelectedItem as afatipusok).afatipusid;
                    uzem.hasznalt = 0;
                    uzem.afabiznev = popup.tb_nev.Text;
                    uzem.afatetnev = popup.tb_tetnev.Text;
                    uzem.modidate = DateTime.Now;
                    
                    //átadásra kerülő dátum
                    if (!String.IsNullOrEmpty(popup.dp_devdat.datum.Text))
                    {
                        // The text is parsed with the current culture, then formatted as
                        // "yyyy.MM.dd" and parsed again, which drops the time of day so ervkezd
                        // holds midnight. Empty text falls back to DateTime.Today.
                        DateTime dt = Convert.ToDateTime(popup.dp_devdat.datum.Text);
                        uzem.ervkezd = Convert.ToDateTime(dt.ToString("yyyy.MM.dd"));
                    }
                    else
                    {
                        uzem.ervkezd = DateTime.Today;
                    }

                    // As with groups, afatipid receives the returned id even on failure. Only the
                    // item grid is reloaded, not the group grid.
                    if ((afatipid = dbclient.AfaMuv(uzem, 0)) > 0)
                    {
                        GetAllAfatipusGridbe();
                    }
                    else
                    {
                        //hiba történt a mentésben
                        MessageBox.Show(Application.Current.MainWindow, "Adatok mentése nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Requires both a group and an item to be selected. The item's fields are copied into a
        /// new afatip so the popup edits a detached copy; hasznalt is not copied.
        /// </summary>
        private void btn_felhasznalomodi_Click(object sender, RoutedEventArgs e)
        {
            if (dgGroupItems.SelectedItem != null && dgItems.SelectedItem != null)
            {
                afatip ansi = new afatip();
                ansi.afatipid = (dgItems.SelectedItem as afatip).afatipid;
                ansi.afatipusid = (dgItems.SelectedItem as afatip).afatipusid;
                ansi.afabiznev = (dgItems.SelectedItem as afatip).afabiznev;
                ansi.afatetnev = (dgItems.SelectedItem as afatip).afatetnev;
                ansi.afa = (dgItems.SelectedItem as afatip).afa;
                ansi.ervkezd = (dgItems.SelectedItem as afatip).ervkezd;
                
                afapopup popup = new afapopup();
                popup.Owner = Application.Current.MainWindow;
                popup.txtTitle.Text = "Afatípus adatok módosítása";

                // The numeric box takes a double, so the decimal rate is converted for display and
                // converted back to decimal on save.
                popup.ntb_sz.Value = Convert.ToDouble(ansi.afa);
                popup.dp_devdat.SelectedDate = ansi.ervkezd;
                popup.tb_nev.Text = ansi.afabiznev;
                popup.tb_tetnev.Text = ansi.afatetnev;
                popup.ShowDialog();
                if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                {
                    //minden oké.
                    ansi.afa = Convert.ToDecimal(popup.ntb_sz.Value);
                    // The group id is taken again from the currently selected group, which may
                    // differ from the one copied from the item.
                    ansi.afatipusid = (dgGroupItems.SelectedItem as afatipusok).afatipusid;
                    ansi.modidate = DateTime.Now;
                    //átadásra kerülő dátum
                    if (!String.IsNullOrWhiteSpace(popup.dp_devdat.datum.Text))
                    {
                        DateTime dt = Convert.ToDateTime(popup.dp_devdat.datum.Text);
                        // Same round trip as for new items: the time of day is dropped, and blank
                        // or whitespace-only text gives today.
                        ansi.ervkezd = Convert.ToDateTime(dt.ToString("yyyy.MM.dd"));
                    }
                    else
                    {
                        ansi.ervkezd = DateTime.Today;
                    }

                    if ((afatipid = dbclient.AfaMuv(ansi, 1)) > 0)
                    {
                        GetAllAfatipusGridbe();
                    }
                    else
                    {
                        //hiba történt a mentésben
                        MessageBox.Show(Application.Current.MainWindow, "Adatok mentése nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Only the item selection is checked; the delete (mode 2) sends just the item id.
        /// </summary>
        private void btn_felhasznalodel_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Application.Current.MainWindow, "Biztosan törli?", "Adatok törlése", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
            {
                if (dgItems.SelectedItem != null)
                {
                    afatip ansi = new afatip();
                    ansi.afatipid = (dgItems.SelectedItem as afatip).afatipid;
                    int rogzrow = dbclient.AfaMuv(ansi, 2);
                    if (rogzrow <= 0)
                    {
                        //hiba töténhetett
                        MessageBox.Show(Application.Current.MainWindow, "Belső adatbázis hiba, mentés nem sikerült", "Adatok mentése", MessageBoxButton.OK, MessageBoxImage.Error);
                        // On failure the grid and afatipid stay as they were.
                        return;
                    }
                    else
                    {
                        //minden oké, töröltük a rekordot.
                        afatipid = 0;
                        // With afatipid reset to 0, the reload selects the first remaining item of
                        // the same group.
                        GetAllAfatipusGridbe();
                    }
                }
            }
        }

        /// <summary>
        /// Changing the item selection only changes which buttons are enabled; no data is reloaded.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ControlsEnabled();
        }
    }
}
