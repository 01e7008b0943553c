/*
 * Lists the stored statement records from the data provider in dgItems. It also imports an XML
 * statement file, edits per-entry parameters, saves them, exports a list and deletes records. On
 * load the grid is filled and its first row selected, and every selection change deserializes that
 * record's stored XML and rebuilds rows of fogrid with controls prefilled from the parameter set
 * kept under listakod. Saving reads those generated controls back into the same parameter set by
 * control name. Importing normalizes text values before re-serializing the XML and storing it as a
 * new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for navfolyowind.xaml
    /// </summary>
    public partial class navfolyowind : UserControl
    {       
        /// <summary>
        /// One provider instance serves every handler: record list, parameter read and write,
        /// import, export and delete.
        /// </summary>
        private kontirdataprovider dbclient;

        /// <summary>
        /// Key of the parameter set shared by the display, save and export code paths.
        /// </summary>
        int listakod;
        public navfolyowind()
        {
            dbclient = new kontirdataprovider();

            this.listakod = 128;
            InitializeComponent();
            // The list is filled only once the control is loaded, through navfolyo_Loaded.
            this.Loaded += navfolyo_Loaded;
            dgItems.SelectionChanged += dgItems_SelectionChanged;
        }

        /// <summary>
        /// Rebuilds the editable rows of fogrid for the newly selected record, then fills them from
        /// the stored parameter set. A null selection, such as an emptied list, leaves the grid as
        /// it was.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var mod = dgItems.SelectedItem as navfolyo;
            if (mod == null) return;

            // Read fresh on each selection so the boxes show the last values saved by
            // btnSave_Click.
            var param = dbclient.GetListaParam(this.listakod);

            // Each child list is copied with ToList before removal, so the Children collection is
            // not changed while it is being enumerated. TextBlocks in row 0 are kept; every other
            // TextBlock, TextBox and CheckBox is removed.
            var cc = fogrid.Children.OfType<TextBlock>().ToList();
            foreach(var ccc in cc)
            {
                if(Grid.GetRow(ccc) != 0) fogrid.Children.Remove(ccc);
            }

            var cc1 = fogrid.Children.OfType<System.Windows.Controls.TextBox>().ToList();
            foreach (var ccc in cc1)
            {
                fogrid.Children.Remove(ccc);
            }

            var cc2 = fogrid.Children.OfType<CheckBox>().ToList();
            foreach (var ccc in cc2)
            {
                fogrid.Children.Remove(ccc);
            }

            //rowdef
            var rr = fogrid.RowDefinitions.ToList() ;
            // Every row definition except the first is removed, so the rows added below start at
            // index 1.
            foreach (var f in rr)
            {
                if(f != fogrid.RowDefinitions.First()) fogrid.RowDefinitions.Remove(f);
            }

            fszlaKivonatV0_16 szlak = null;
            var serializer = new XmlSerializer(typeof(fszlaKivonatV0_16));
            var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(mod.xmladat));
            // Any exception while deserializing or building stops the rebuild where it is, keeps
            // the rows already added and shows no message.
            try
            {               
                szlak = (fszlaKivonatV0_16)serializer.Deserialize(reader);

                if (szlak != null)
                {
                    // Starts at 1 because row 0 is kept. With three adonemek entries, they go to
                    // rows 1 to 3 and the total row to row 4.
                    int i = 1;
                    foreach (var v in szlak.tablazat.adonemek)
                    {
                        fogrid.RowDefinitions.Add(
                                                    new RowDefinition() { Height = new GridLength(40) }
                                                );


                        var tb1 = new TextBlock();
                        tb1.Text = v.kod.ToString() + " - " + v.megnevezes;
                        tb1.TextWrapping = TextWrapping.Wrap;
                        Grid.SetRow(tb1, i);
                        Grid.SetColumn(tb1, 0);
                        fogrid.Children.Add(tb1);


                        var tb2 = new System.Windows.Controls.TextBox();
                        tb2.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        tb2.Margin = new Thickness(0, 0, 5, 0);
                        Grid.SetRow(tb2, i);
                        Grid.SetColumn(tb2, 1);
                        // The names a_, b_ and c_ plus the entry's kod are also the parameter
                        // keys, both here and in btnSave_Click. For example, kod "101" gives
                        // "a_101".
                        tb2.Name = "a_" + v.kod.ToString();
                        tb2.Text = strproc.FindStringParam(param, tb2.Name, string.Empty);
                        fogrid.Children.Add(tb2);


                        var tb3 = new System.Windows.Controls.TextBox();
                        tb3.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        tb3.Margin = new Thickness(0, 0, 5, 0);
                        Grid.SetRow(tb3, i);
                        Grid.SetColumn(tb3, 2);
                        tb3.Name = "b_" + v.kod.ToString();
                        tb3.Text = strproc.FindStringParam(param, tb3.Name, string.Empty);
                        fogrid.Children.Add(tb3);


                        var ch4 = new CheckBox();
                        ch4.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        Grid.SetRow(ch4, i);
                        Grid.SetColumn(ch4, 3);
                        ch4.Name = "c_" + v.kod.ToString();
                        // A check box with no stored value starts checked.
                        ch4.IsChecked = strproc.FindBooleanParam(param, ch4.Name, true);
                        fogrid.Children.Add(ch4);

                        i++;
                    }

                    // One extra row after the loop holds the overall total; it has two text boxes
                    // and no check box.
                    fogrid.RowDefinitions.Add(
                                new RowDefinition() { Height = new GridLength(40) }
                               );


                    var tb11 = new TextBlock();
                    tb11.Text = "Mindösszesen";
                    tb11.TextWrapping = TextWrapping.Wrap;
                    Grid.SetRow(tb11, i);
                    Grid.SetColumn(tb11, 0);
                    fogrid.Children.Add(tb11);


                    var tb21 = new System.Windows.Controls.TextBox();
                    tb21.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    tb21.Margin = new Thickness(0, 0, 5, 0);
                    Grid.SetRow(tb21, i);
                    Grid.SetColumn(tb21, 1);
                    // The total row uses the fixed keys a_0 and b_0, which are separate from any
                    // entry's kod keys.
                    tb21.Name = "a_0";
                    tb21.Text = strproc.FindStringParam(param, tb21.Name, string.Empty);
                    fogrid.Children.Add(tb21);


                    var tb31 = new System.Windows.Controls.TextBox();
                    tb31.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    tb31.Margin = new Thickness(0, 0, 5, 0);
                    Grid.SetRow(tb31, i);
                    Grid.SetColumn(tb31, 2);
                    tb31.Name = "b_0";
                    tb31.Text = strproc.FindStringParam(param, tb31.Name, string.Empty);
                    fogrid.Children.Add(tb31);
                }
            }
            catch {}

            
        }

        private void navfolyo_Loaded(object sender, RoutedEventArgs e)
        {
            dgitemsfrissit();
        }

        /// <summary>
        /// Reloads the whole list and selects the first row, which raises SelectionChanged and
        /// rebuilds fogrid for it.
        /// </summary>
        private void dgitemsfrissit()
        {
            dgItems.ItemsSource = dbclient.Getallnavfolyo();
            dgItems.SelectedIndex = 0;
        }

        /// <summary>
        /// Lets the user pick an XML file and deserializes it. After confirmation, it strips unit
        /// and label text from the values, splits the period and the entry titles into parts, and
        /// stores the re-serialized XML as a new record.
        /// </summary>
        private void btnimport_Click(object sender, RoutedEventArgs e)
        {
             Microsoft.Win32.FileDialog dialog = new Microsoft.Win32.OpenFileDialog();
             dialog.Filter = "Folyószámlakivonat import (*.xml)|*.xml";
             var result = dialog.ShowDialog();
            if (result == true)
            {
                fszlaKivonatV0_16 szlak = null;
                var serializer = new XmlSerializer(typeof(fszlaKivonatV0_16));
                // The file is read line by line and joined with NewLine, both to test for a
                // declaration line and to keep the text for the second read path.
                List<string> lines = System.IO.File.ReadLines(dialog.FileName).ToList();
                var headerVane = false;
                var xmldatanew = string.Empty;
                foreach (var s in lines)
                {
                    // The test ignores case: any line containing this text sets headerVane.
                    if (s.ToUpper().Contains("<xml version=\"1.0\"".ToUpper())) headerVane = true;
                    xmldatanew = xmldatanew + s + Environment.NewLine;
                }

                System.IO.StreamReader reader = null;
                // Without a match, the text built above is not used and the file is read again
                // from disk as Windows-1250.
                if (!headerVane) {
                    reader = new System.IO.StreamReader (dialog.FileName, Encoding.GetEncoding("Windows-1250"));
                }
                else
                {
                    // With a match, the Windows-1250 encoding attribute is removed from the text
                    // before it is turned into UTF-8 bytes and read from memory.
                    xmldatanew = xmldatanew.Replace("encoding=\"Windows-1250\"", "");

                    byte[] bytes = Encoding.UTF8.GetBytes(xmldatanew);
                    System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);

                    reader = new System.IO.StreamReader(stream, Encoding.UTF8);
                }
                try
                {
                    // A failed deserialization leaves szlak null, which leads to the bad-file
                    // message below.
                    szlak = (fszlaKivonatV0_16)serializer.Deserialize(reader);
                }
                catch (Exception)
                {
                }
                reader.Close();

                if (szlak != null)
                {
                    // Shows name, address, identifier and period; any answer other than OK ends
                    // the import with nothing stored.
                    if (MessageBox.Show("Betöltés?" + Environment.NewLine 
                                       + szlak.torzsadatok.nev + Environment.NewLine
                                       + szlak.torzsadatok.cim + Environment.NewLine
                                       + szlak.torzsadatok.azonosito + Environment.NewLine
                                       + szlak.torzsadatok.idoszak.Value + Environment.NewLine + "Ezzel eddigi importált kivonat felülíródhat !",
                                       "Folyószámlakivonat import", System.Windows.MessageBoxButton.OKCancel) != System.Windows.MessageBoxResult.OK) return;

                    // Splits the period text on '-': "A-B" gives kezdete "A" and vege "B", and a
                    // value with no '-' gives the whole text to both. btnexport_Click later parses
                    // these two values as dates.
                    var periodum = szlak.torzsadatok.idoszak.Value.Split('-').ToList();
                    szlak.torzsadatok.idoszak.kezdete = periodum.FirstOrDefault();
                    szlak.torzsadatok.idoszak.vege = periodum.LastOrDefault();

                    // Removes the " Ft" suffix, so "1 000 Ft" becomes "1 000". These three totals
                    // are used without a null check, unlike the per-entry amounts below.
                    szlak.tablazat.mindOsszesen.tartozas.osszeg = szlak.tablazat.mindOsszesen.tartozas.osszeg.Replace(" Ft", string.Empty);
                    szlak.tablazat.mindOsszesen.tobblet.osszeg = szlak.tablazat.mindOsszesen.tobblet.osszeg.Replace(" Ft", string.Empty);
                    szlak.tablazat.mindOsszesen.egyenleg.osszeg = szlak.tablazat.mindOsszesen.egyenleg.osszeg.Replace(" Ft", string.Empty);

                    foreach (var files in szlak.tablazat.adonemek)
                    {
                        if (files.bossz != null) files.bossz.osszeg = files.bossz.osszeg.Replace(" Ft", string.Empty);
                        if (files.pfossz != null) files.pfossz.osszeg = files.pfossz.osszeg.Replace(" Ft", string.Empty);
                        if (files.total != null) files.total.osszeg = files.total.osszeg.Replace(" Ft", string.Empty);

                        // The first space-separated word becomes kod and the rest is rejoined as
                        // megnevezes, so "101 Some name" gives kod "101" and megnevezes "Some
                        // name". The comparison is by value, so later words equal to the first are
                        // dropped too: "5 a 5" gives "a".
                        List<string> cimlist = files.megnevezes.Split(' ').ToList();
                        files.kod = cimlist.FirstOrDefault();
                        files.megnevezes = string.Empty;
                        foreach (var cim in cimlist) {
                            if (cim != cimlist.First()) files.megnevezes = files.megnevezes + cim + " ";
                        }
                        files.megnevezes = files.megnevezes.Trim();
                        // Removes the "Számlaszám=" label, leaving only the account number text.
                        files.szamlaszam = files.szamlaszam.Replace("Számlaszám=", string.Empty);

                        foreach (var ii in files.tetel)
                        {
                            if (ii.kotelezettseg != null) ii.kotelezettseg.Value = ii.kotelezettseg.Value.Replace(" Ft", string.Empty);
                            if (ii.penzforgalom != null) ii.penzforgalom.Value = ii.penzforgalom.Value.Replace(" Ft", string.Empty);
                        }
                    }

                    XmlSerializer serializernew = new XmlSerializer(typeof(fszlaKivonatV0_16));
                    var settings =
                        new System.Xml.XmlWriterSettings()
                        {
                            Indent = true
                        };


                    // The cleaned object is serialized with indentation into a string, which
                    // becomes the stored xmladat that the selection handler and export deserialize
                    // again.
                    using (var sww = new StringWriterUtf8())
                    {
                        using (var ii = System.Xml.XmlWriter.Create(sww, settings))
                        {                           
                            serializernew.Serialize(ii, szlak);
                            var xmldata = sww.ToString();

                            // The record's display name comes from the original period text; tipus
                            // and verzio are both set to 0.
                            var modell = new navfolyo();
                            modell.nev = szlak.torzsadatok.idoszak.Value + " - Folyószámlakivonat";
                            modell.tipus = 0;
                            modell.verzio = 0;
                            modell.xmladat = xmldata;
                            // On success the list is reloaded and its first row selected.
                            if (dbclient.SetNavfolyoadat(modell))
                            {
                                dgitemsfrissit();
                            }
                            else
                            {
                                MessageBox.Show("Adatbásis hiba !");
                            }

                        }
                    }
                }
                else
                {
                    MessageBox.Show("Rossz vagy hibás file !");
                }

            }

        }

        /// <summary>
        /// Loads the parameter set, overwrites one entry per TextBox and CheckBox in fogrid under
        /// the control's name, and stores the whole set again under listakod. Entries for keys no
        /// longer shown stay in the set.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var param = dbclient.GetListaParam(this.listakod);

            var cc1 = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (var ccc in cc1)
            {
                strproc.SetStringParam(ref param, ccc.Name, ccc.Text);
            }

            var cc2 = fogrid.Children.OfType<CheckBox>();
            foreach (var ccc in cc2)
            {
                // A CheckBox in the indeterminate (null) state is saved as false.
                strproc.SetBooleanParam(ref param, ccc.Name, ccc.IsChecked ?? false);
            }

            dbclient.SetListaParam(this.listakod, param);
        }

        private void Controlbol(ref Listaparams par, navfolyo akt)
        {
        }
        /// <summary>
        /// Builds list parameters from the selected record's period and the three combo boxes, asks
        /// the provider to produce the list, and then opens the resulting file.
        /// </summary>
        private void btnexport_Click(object sender, RoutedEventArgs e)
        {
            var mod = dgItems.SelectedItem as navfolyo;
            if (mod == null) return;

            var par = new Listaparams();

            fszlaKivonatV0_16 szlak = null;
            var serializer = new XmlSerializer(typeof(fszlaKivonatV0_16));
            var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(mod.xmladat));
            // Unlike the selection handler, a failure here is not caught and leaves this handler.
            szlak = (fszlaKivonatV0_16)serializer.Deserialize(reader);
            


            par.listakod = this.listakod;
            // The combo boxes' selected indexes are passed as codes, so their item order must
            // match what Navfolyolista expects.
            par.output = (short)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;

            // Convert.ToDateTime parses the kezdete and vege parts stored at import, using the
            // current culture.
            par.datumtol = Convert.ToDateTime(szlak.torzsadatok.idoszak.kezdete);
            par.datumig = Convert.ToDateTime(szlak.torzsadatok.idoszak.vege);


            var lista = false;
            // The wait cursor is shown during the call; disposing the override ends it. par is
            // passed by ref so the provider can set pdffilename.
            using (new StackedCursorOverride(Cursors.Wait)) { lista = dbclient.Navfolyolista(ref par, szlak); }


            if (lista)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("Nincs a szűrési feltételnek megfelelő adat !");
            }
        }

        /// <summary>
        /// Asks for confirmation, deletes the selected record by navfolyoid and reloads the list,
        /// which selects the first remaining row.
        /// </summary>
        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            var navfolyo = dgItems.SelectedItem as navfolyo;
            if (navfolyo == null) return;

            if(MessageBox.Show("Törlés?", "Folyószámlakivonat import", System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if (dbclient.DelNavfolyoadat(navfolyo.navfolyoid))
                {
                    dgitemsfrissit();
                }
                else
                {
                    MessageBox.Show("Adatbásis hiba !");
                }
            }
        }
    }

}
