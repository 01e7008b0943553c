/*
 * Builds a company-data editing form from field definitions. On load it adds one grid row per
 * definition, with a label and, for "konyvieven" fields, a text box prefilled from a company data
 * string that the constructor fetches. Saving writes each text box's text back into that string
 * under the box's name. It then passes the whole string to the data provider and reports success
 * or failure in a message box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navcegadatok.xaml
    /// </summary>
    public partial class navcegadatok : UserControl
    {
        /// <summary>
        /// Passed to GetApeh_apvmodihoz on load, so set it after construction but before the
        /// control loads.
        /// </summary>
        public bool szaziskell;
        kontirdataprovider dbclient;
        string cegadatok;
        public navcegadatok()
        {
            szaziskell = false;
            dbclient = new kontirdataprovider();
            cegadatok = string.Empty;
            InitializeComponent();
            Loaded += new RoutedEventHandler(navcegadatok_Loaded);
            // Fetched once here; the load handler reads this string and saving edits and stores
            // it.
            cegadatok = dbclient.GetCegadatok();
        }
        
        void navcegadatok_Loaded(object sender, RoutedEventArgs e)
        {
            List<apeh_apv> kell = dbclient.GetApeh_apvmodihoz(szaziskell);
            // r advances for every definition, so definitions without a text box still get a
            // label-only row.
            int r = 0;
            foreach(apeh_apv akt in kell)
            {
                RowDefinition row=new RowDefinition();
                row.Height = new GridLength(40);
                fogrid.RowDefinitions.Add(row);
                TextBlock tx=new TextBlock();
                
                tx.Style = seged.Style;
                tx.Text= akt.valt_label + (!string.IsNullOrEmpty(akt.valt_hint)?" ("+akt.valt_hint+")":string.Empty);
                tx.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(tx, r);
                Grid.SetColumn(tx, 0);
                fogrid.Children.Add(tx);
                if (akt.valt_tipus == "konyvieven")
                {
                    System.Windows.Controls.TextBox te = new System.Windows.Controls.TextBox();
                    te.MaxLength = akt.valt_hossz ?? 1;
                    te.HorizontalAlignment = HorizontalAlignment.Left;
                    // Width is 10 plus 7 per allowed character, capped at 350: length 20 gives
                    // 150, length 60 gives 430 and is cut to 350.
                    te.Width = 10 + (akt.valt_hossz ?? 1) * 7;
                    if (te.Width > 350) te.Width = 350;
                    Grid.SetRow(te, r);
                    Grid.SetColumn(te, 1);
                    te.Text = strproc.FindStringParam(cegadatok, akt.valt_nev);
                    // The name is the key ertekvesz uses when writing the text back.
                    te.Name = akt.valt_nev;
                    fogrid.Children.Add(te);
                }

                r++;
            }
            
        }
        private void ertekvesz()
        {
            // Only text boxes are read, so label-only rows leave the string unchanged.
            IEnumerable<System.Windows.Controls.TextBox> akt = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox te in akt)
            {
                strproc.SetStringParam(ref cegadatok, te.Name, te.Text);
            }
        }

        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            ertekvesz();
            if (!dbclient.SaveCegParam(cegadatok)) MessageBox.Show("Nem sikerült a Mentés"); else
            {
                MessageBox.Show("Sikeres mentés");
            }
        }
    }
}
