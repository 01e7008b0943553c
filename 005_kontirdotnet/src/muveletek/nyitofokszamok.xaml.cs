/*
 * Lets the user give a new account number for each helyettesitofokonyviszam entry in fszamok,
 * which the caller fills, together with tukor, before showing the dialog. Loading adds one grid
 * row per entry, showing its original number and name next to a SzamlaszamTextBox tagged with that
 * original number. Save copies each box's LastSzamlaszam back into the matching entry's uj,
 * changing the caller's objects in place. Cancel leaves them untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for nyitofokszamok.xaml
    /// </summary>
    public partial class nyitofokszamok : Window
    {
        public List<helyettesitofokonyviszam> fszamok;
        public List<szamlatukor> tukor;
        public nyitofokszamok()
        {
            fszamok = new List<helyettesitofokonyviszam>();
            InitializeComponent();
            Loaded += Nyitofokszamok_Loaded;
        }

        private void Nyitofokszamok_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows are placed from index 1, which leaves row 0 of the grid to what the XAML
            // already defines; each added row is 40 units high.
            var cc = 1;
            foreach (var sz in fszamok)
            {
                var nd = new RowDefinition();
                nd.Height = new GridLength(40);
                fogrid.RowDefinitions.Add(nd);

                var tb = new TextBlock();
                tb.Style = seged.Style;
                tb.Text = sz.eredeti + " " + sz.eredetinev;
                tb.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(tb, cc);
                Grid.SetColumn(tb, 0);
                fogrid.Children.Add(tb);

                
                var ujszamla = new TextBox.SzamlaszamTextBox();
                ujszamla.HorizontalAlignment = HorizontalAlignment.Stretch;
                Grid.SetRow(ujszamla, cc);
                Grid.SetColumn(ujszamla, 1);
                ujszamla.Text = sz.uj ?? string.Empty;
                ujszamla.Name = "name" + sz.uj;
                // The original number held in Tag is the key Save uses to find this row's entry
                // again.
                ujszamla.Tag = sz.eredeti;
                // The box gets the shared account chart and starts from the entry's current new
                // number.
                ujszamla.tukor = tukor;
                ujszamla.LastSzamlaszam = sz.uj;
                ujszamla.Text = sz.uj;
                fogrid.Children.Add(ujszamla);

                cc++;
            }
        }

        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            var g = fogrid.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (var item in g)
            {
                // Entries are matched by eredeti; if two entries share one, both boxes write into
                // the first entry and the later box wins.
                var fsz = fszamok.FirstOrDefault(x => x.eredeti == item.Tag.ToString());
                if (fsz != null) fsz.uj = item.LastSzamlaszam;
            }

            DialogResult = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Focus();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
