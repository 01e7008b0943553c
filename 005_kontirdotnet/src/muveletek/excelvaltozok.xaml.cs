/*
 * Builds an editable grid of variables loaded from kontirdataprovider. For each variable the user
 * can open an HTML help text, highlight values that match a search, and write the values back. On
 * load each variable gets a label and a help button, and only type "C" variables also get a
 * TextBox whose Tag holds the variable name. Saving and importing both hand a name-to-value
 * dictionary to SetExelValtozok. Export instead serializes the values as read from the provider,
 * not from the text boxes. After a successful import the load handler runs again to rebuild the
 * grid.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;

namespace kontirdotnet.muveletek
{
    public partial class excelvaltozok : UserControl
    {
        public bool szaziskell = false;
        kontirdataprovider dbclient = new kontirdataprovider();

        string cegadatok = string.Empty;
        public excelvaltozok()
        {
            InitializeComponent();
            this.Loaded += excelvaltozok_Loaded;
            cegadatok = dbclient.GetCegadatok();
        }

        /// <summary>
        /// Style sheet inlined into the head of the help page that butt_Click renders; the
        /// table#t01 rules match the id of the single-cell help table.
        /// </summary>
        string css = "<style>" + Environment.NewLine +
                    "body { font-family: \"Times New Roman\"; font-size:0.8em; }" + Environment.NewLine +
                    "table, tr, th, td { border: 0px solid black;border-collapse: collapse;}" + Environment.NewLine +
                    "th, td { padding: 5px; text-align: left;}" + Environment.NewLine +
                    "table#t01 {border: 1px solid black;width:100%; font-size:0.8em;}" + Environment.NewLine +
                    "table#t01 th {font-weight:bold; border: 1px solid black; text-align: center;}" + Environment.NewLine +
                    "table#t01 td {border: 1px solid black;}" + Environment.NewLine + "hr {border: 1px solid black;}" + Environment.NewLine + "</style>";

        private void excelvaltozok_Loaded(object sender, RoutedEventArgs e)
        {

            // Keeps the first two children and row 0, so running this handler again after an
            // import rebuilds the variable rows instead of appending a second copy.
            fogrid.Children.RemoveRange(2, fogrid.Children.Count - 2);
            if (fogrid.RowDefinitions.Count > 1)
                fogrid.RowDefinitions.RemoveRange(1, fogrid.RowDefinitions.Count - 1);
            var devizalista = dbclient.GetApeh_apvmodihoz(true);

            // Row 0 is kept, so variables start at row 1; with three variables, rows 1, 2 and 3
            // are added.
            int nsor = 1;
            foreach (var item in devizalista)
            {

                fogrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });

                TextBlock tb = new TextBlock();
                tb.Style = seged.Style;
                tb.Text = item.valt_label;
                tb.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(tb, nsor);
                Grid.SetColumn(tb, 0);

                fogrid.Children.Add(tb);

                Button btn = new Button();
                btn.Width = 60;
                btn.Height = 20;
                btn.Content = "Súgó";
                // The variable name stored on the Tag is what butt_Click passes to
                // GetApeh_apvhint.
                btn.Tag = item.valt_nev;
                btn.Click += butt_Click;

                Grid.SetRow(btn, nsor);
                Grid.SetColumn(btn, 1);

                fogrid.Children.Add(btn);

                // Only type "C" variables are editable; other rows get a label and a help button
                // but no value box, so they never reach the save dictionary.
                if (item.valt_tipus == "C")
                {
                    System.Windows.Controls.TextBox tb2 = new System.Windows.Controls.TextBox();
                    tb2.HorizontalAlignment = HorizontalAlignment.Stretch;
                    Grid.SetRow(tb2, nsor);
                    Grid.SetColumn(tb2, 2);
                    // A null stored value shows as an empty box.
                    tb2.Text = item.valt_mezo ?? string.Empty;
                    tb2.Name = item.valt_nev;
                    // The save path keys on Tag, not Name.
                    tb2.Tag = item.valt_nev;
                    fogrid.Children.Add(tb2);
                }

                nsor++;
            }
        }

        private void butt_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a different help button closes the popup first, so the toggle below reopens
            // it at the new button; clicking the same button again just closes it.
            if (popup1.PlacementTarget != (sender as Button))
                popup1.IsOpen = false;

            popup1.PlacementTarget = sender as Button;
            popup1.IsOpen = !popup1.IsOpen;

            // The hint is inserted into the page as raw HTML, so any markup in it is rendered.
            var hint = dbclient.GetApeh_apvhint((sender as Button).Tag.ToString());

            err.NavigateToString("<html><head><meta content=\"text/html; charset=utf-8\" http-equiv=\"Content-Type\">" +
            css + "</head><body><table style=\"width: 100%;\" id=\"t01\"><tr><th style=\"width: 100%;\">Súgó</th></tr><tr><td style=\"width: 100%;\">" +
            hint + "</td></tr></table></body></html>");

        }

        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            System.Collections.Generic.Dictionary<string, string> szotar = new System.Collections.Generic.Dictionary<string, string>();

            // Collects every TextBox in the grid, keyed by Tag; Dictionary.Add throws if two boxes
            // carry the same Tag.
            var txtlist = fogrid.Children.OfType<System.Windows.Controls.TextBox>();

            foreach (var item in txtlist)
            {
                szotar.Add(item.Tag.ToString(), item.Text);
            }

            // A false return is reported as an error; the grid is not reloaded in either case.
            if (!dbclient.SetExelValtozok(szotar))
                MessageBox.Show($"SetExelValtozok hiba!");
            else
            {
                MessageBox.Show($"Sikeres lezárás!");
            }

        }

        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            
            SaveFileDialog dlg = new SaveFileDialog();
            
            dlg.DefaultExt = ".xml";
            dlg.FileName = "ExcelValtozok";
            dlg.Filter = "XML Files (*.XML)|*.XML|All Files (*.*)|*.*";
            
            if (dlg.ShowDialog() == true)
            {
                string filename = dlg.FileName;

                // Values come from the provider, so edits in the text boxes that were not saved
                // are not exported; unlike the grid, variables of every type are included.
                var vars = dbclient.GetApeh_apvmodihoz(true);

                apeh_apvvars itemset = new apeh_apvvars();
                List<apeh_apvvarsVar> varlist = new List<apeh_apvvarsVar>();
                foreach (var item in vars)
                {
                    varlist.Add(new apeh_apvvarsVar() { key = item.valt_nev, value = item.valt_mezo });
                }
                itemset.var = varlist.ToArray();


                var xw = new XmlWriterSettings { Indent = true };
                var xs = new XmlSerializer(typeof(apeh_apvvars));
                using (var sw = new StringWriterUtf8())
                using (var writer = XmlWriter.Create(sw, xw))
                {
                    xs.Serialize(writer, itemset);

                    // Only the file write is guarded; a failure there shows the error message
                    // instead of propagating.
                    try
                    {
                        System.IO.File.WriteAllText(filename, sw.ToString());
                        MessageBox.Show($"Sikeres lezárás!");
                    }
                    catch
                    {
                        MessageBox.Show($"Sikertelen mentés!");
                    }

                }
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "ExcelValtozok"; 
            dlg.CheckPathExists = true;
            dlg.ShowReadOnly = false;
            dlg.ReadOnlyChecked = true;
            dlg.CheckFileExists = true;
            dlg.ValidateNames = true;
            dlg.DefaultExt = ".xml";
            dlg.Filter = "XML Files (*.XML)|*.XML|All Files (*.*)|*.*";
            
            if (dlg.ShowDialog() == true)
            {
                XmlSerializer ser = new XmlSerializer(typeof(apeh_apvvars));

                XmlReader reader = XmlReader.Create(dlg.FileName);
                apeh_apvvars items = (apeh_apvvars)ser.Deserialize(reader);
                
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Every key/value pair in the file is passed on, including names that have no text
                // box; a key that appears twice in the file makes Dictionary.Add throw.
                foreach (var item in items.var)
                {
                    dict.Add(item.key, item.value);
                }

                  
                if (!dbclient.SetExelValtozok(dict))
                    MessageBox.Show($"SetExelValtozok hiba!");
                else
                {
                    MessageBox.Show($"Sikeres lezárás!");                    
                    // Null sender and args are passed because the load handler reads neither;
                    // rebuilding the rows makes the grid show the imported values.
                    excelvaltozok_Loaded(null, null);
                }

            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            var txtlist = fogrid.Children.OfType<System.Windows.Controls.TextBox>();

            foreach (var item in txtlist)
            {
                // Each box is first reset to the search field's text colour, which clears
                // highlights left by an earlier search.
                item.Foreground = search.Foreground;

                // Matching is case-sensitive and ordinal; a blank search matches nothing, so every
                // box ends up unhighlighted.
                bool talalat = !string.IsNullOrWhiteSpace(search.Text) && item.Text.Contains(search.Text);
                if (talalat)
                {
                    item.Foreground = System.Windows.Media.Brushes.Red;
                }
            }

        }
    }
}
