/*
 * A window for editing the formulas attached to the lines of a declaration. On load it reads the
 * lines of either kombinacio.immerleg or kombinacio.imeredmeny, chosen by merleg, into the upper
 * grid. When a line is selected, its formulas fill the lower grid; missing ones are first padded
 * with "0" formulas up to the combination's column count. Editing a formula in a popup saves it,
 * stores its key in aktkulcs and reruns the selection handler, which reloads the grid and
 * reselects that formula. The caller must set kombinacio and merleg before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Data;
using System.Data.Entity;
using System.Windows;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for paramok.xaml
    /// </summary>
    public partial class obrparams : Window
    {

        kontirdataprovider dbclient;
        public string bevallas;
        public imkombinacio kombinacio;
        public bool merleg;
        /// <summary>
        /// Holds the kepletid of the last edited formula. A value of 0 means none, so the detail
        /// grid selects its first row.
        /// </summary>
        int aktkulcs;
        List<imbevallas> imbevallass;
        public obrparams()
        {
            dbclient = new kontirdataprovider();
            bevallas = string.Empty;
            merleg = true;
            aktkulcs = 0;
            InitializeComponent();
            // Loading is deferred to Loaded so that the public fields the caller sets after
            // construction are already in place.
            Loaded += new RoutedEventHandler(Obrparams_Loaded);
        }
        void Obrparams_Loaded(object sender, RoutedEventArgs e)
        {
            using (kontirdataEntities entities = new kontirdataEntities(prgvar.EFConnectionString))
            {
                if (merleg)
                {
                    // A null kombinacio fails here. Lines are ordered by bevsrsz.
                    imbevallass = entities.imbevallas.Where(x => x.bevallas == kombinacio.immerleg).OrderBy(x => x.bevsrsz).ToList();
                }
                else
                {
                    imbevallass = entities.imbevallas.Where(x => x.bevallas == kombinacio.imeredmeny).OrderBy(x => x.bevsrsz).ToList();
                }
            }
            dgItems.ItemsSource = imbevallass;
            dgItems.SelectedIndex = 0;
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // This assumes the window was shown with an Owner.
            this.Owner.Focus();
        }


        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            using (kontirdataEntities entities = new kontirdataEntities(prgvar.EFConnectionString))
            {

                var akt = dgItemsdet.SelectedItem as imkepletek;
                // If no formula is selected in the detail grid, nothing happens.
                if (akt == null) return;
                var pct = new obrkepletpopup();
                pct.Owner = Application.Current.MainWindow;
                // The popup shares this context, which is disposed when this method returns.
                pct.wkdc = entities;
                pct.txtTitle.Text = "Képlet szerkesztése";
                pct.range_keplet.Text = akt.keplet;
                pct.focsoport.SelectedIndex = akt.focsoport.GetValueOrDefault();
                pct.ShowDialog();
                if (pct.DialogResult.HasValue && pct.DialogResult.Value)
                {
                    // The row is re-read through this context so that the edit is tracked and
                    // saved. A blank formula is stored as "0".
                    var tet = entities.imkepletek.FirstOrDefault(x => x.kepletid == akt.kepletid);
                    tet.keplet = string.IsNullOrWhiteSpace(pct.range_keplet.Text) ? "0" : pct.range_keplet.Text;
                    tet.focsoport = (short)pct.focsoport.SelectedIndex;
                    entities.Entry(tet).State = EntityState.Modified;
                    entities.SaveChanges();
                    aktkulcs = tet.kepletid;
                    // Passing nulls reloads the current line's formulas, and aktkulcs makes the
                    // handler reselect the edited one.
                    dgItems_SelectionChanged(null, null);
                }
            }
        }
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null column count counts as 0, so no padding happens.
            var oszlopszam = merleg ? kombinacio.immerlegoszlop : kombinacio.imeredmoszlop;
            using (kontirdataEntities entities = new kontirdataEntities(prgvar.EFConnectionString))
            {
                var act = dgItems.SelectedItem as imbevallas;
                if (act == null) return;
                var exps = entities.imkepletek.Where(x => x.sorazonosito == act.sorazonosito && x.oszlopazonosito == act.oszlopazonosito).OrderBy(x => x.oszlopszam).ToList();
                var cex = exps.Count;
                // For example, with a column count of 5 and 3 stored formulas, two are added with
                // oszlopszam 4 and 5. The list is then re-queried so the new rows carry their
                // saved ids.
                if (cex < (oszlopszam ?? 0))
                {
                    for (int i = 1; i <= (oszlopszam ?? 0) - exps.Count; i++)
                    {
                        var itt = new imkepletek();
                        itt.focsoport = 0;
                        itt.keplettip = 1;
                        itt.oszlopazonosito = act.oszlopazonosito;
                        itt.sorazonosito = act.sorazonosito;
                        itt.oszlopszam = (short)(cex + i);
                        itt.keplet = "0";
                        entities.imkepletek.Add(itt);
                    }
                    entities.SaveChanges();
                    exps = entities.imkepletek.Where(x => x.sorazonosito == act.sorazonosito && x.oszlopazonosito == act.oszlopazonosito).OrderBy(x => x.oszlopszam).ToList();
                }
                dgItemsdet.ItemsSource = exps;
                if (aktkulcs != 0)
                {
                    // If the remembered formula does not belong to this line, the first row is
                    // selected instead. aktkulcs itself is kept.
                    var itt = exps.FirstOrDefault(x => x.kepletid == aktkulcs);
                    if (itt != null)
                    {
                        dgItemsdet.SelectedItem = itt;
                        // Layout is refreshed before scrolling so the rows of the new source
                        // exist.
                        dgItemsdet.UpdateLayout();
                        dgItemsdet.ScrollIntoView(dgItemsdet.SelectedItem, dgItemsdet.Columns[0]);
                    }
                    else
                    {
                        dgItemsdet.SelectedIndex = 0;
                    }
                }
                else
                {
                    dgItemsdet.SelectedIndex = 0;
                }

            }
        }

  }
    
}
