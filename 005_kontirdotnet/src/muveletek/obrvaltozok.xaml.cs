using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using kontirdotnet.usercontrols;
using System.Xml.Linq;
using System.Data.Entity;
using kontirdotnet.muveletek;

namespace kontirdotnet.muveletek
{
    public partial class obrvaltozok : UserControl
    {
        public bool szaziskell = false;
        kontirdataprovider dbclient = new kontirdataprovider();
        string cegadatok = String.Empty;
        public obrvaltozok()
        {
            InitializeComponent();
            Loaded += obrvaltozok_Loaded;
            cegadatok = dbclient.GetCegadatok();
        }

        void obrvaltozok_Loaded(object sender, RoutedEventArgs e)
        {
            List<imelemek> os;
            // The context is disposed right after the query, so the form works on the detached
            // list and saving opens a fresh context.
            using (kontirdataEntities kontirDB = new kontirdataEntities(prgvar.EFConnectionString))
            {
                os = (from a in kontirDB.imelemek where a.elem_mezobol == 0 || a.elem_mezobol == 2 orderby a.elem_sorrend select a).ToList();
            }
            // Grid row index; each item adds exactly one 40-pixel RowDefinition, so label and
            // input share row i.
            int i = 0;
            foreach (var item in os)
            {
                fogrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
                TextBlock sm = new TextBlock();
                sm.Style = seged.Style;
                // A label "A" with hint "B" shows as "A (B)"; with no hint, only "A".
                sm.Text = item.elem_label + (!String.IsNullOrEmpty(item.elem_hint) ? " (" + item.elem_hint + ")" : String.Empty);
                sm.TextWrapping = System.Windows.TextWrapping.Wrap;
                Grid.SetRow(sm, i);
                Grid.SetColumn(sm, 0);
                fogrid.Children.Add(sm);
                if (item.elem_tipus == "S")
                {
                    System.Windows.Controls.TextBox sme = new System.Windows.Controls.TextBox();
                    
                    // A null elem_hossz falls back to a length of one character.
                    sme.MaxLength = item.elem_hossz ?? 1;
                    sme.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    // Roughly 7 pixels per allowed character plus 10: elem_hossz 20 gives 150,
                    // while 60 would give 430 and is capped to 350 below.
                    sme.Width = 10 + (item.elem_hossz ?? 1) * 7;
                    if (sme.Width > 350) sme.Width = 350;
                    Grid.SetRow(sme, i);
                    Grid.SetColumn(sme, 1);
                    sme.Text = item.elem_value;
                    // This name is the only link back to the database row when saving; WPF rejects
                    // names that are not valid identifiers.
                    sme.Name = item.elem_nev;
                    fogrid.Children.Add(sme);
                    
                }
                if (item.elem_tipus == "D")
                {
                    TextBox.NumericTextBox sme = new TextBox.NumericTextBox();
                    sme.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    sme.Width = 150;

                    // Every D in the stored format becomes a # digit placeholder, and the save
                    // handler applies the same replacement when it formats the value.
                    sme.Mask = item.elem_formatum.Replace("D", "#");

                    Grid.SetRow(sme, i);
                    Grid.SetColumn(sme, 1);                    
                    // A null value converts to 0, while a non-numeric string throws during Loaded.
                    sme.Value = Convert.ToDouble(item.elem_value);
                    sme.Name = item.elem_nev;
                    fogrid.Children.Add(sme);
                }
                if (item.elem_tipus == "L")
                {
                    MDatePicker sme = new MDatePicker();
                    sme.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    sme.Width = 250;
                    Grid.SetRow(sme, i);
                    Grid.SetColumn(sme, 1);
                    // A missing stored date starts the picker at today.
                    sme.SelectedDate = (item.elem_value == null ? DateTime.Today : Convert.ToDateTime(item.elem_value));
                    sme.Name = item.elem_nev;
                    fogrid.Children.Add(sme);
                    
                }
                if (item.elem_tipus == "I")
                {
                    MComboBox c = new MComboBox();
                    c.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    c.Width = 350;
                    // elem_mezo must hold XML whose Item children carry disp and Elem attributes;
                    // a missing attribute throws here.
                    var xml = XElement.Parse(item.elem_mezo);
                    var nodes = xml.Elements("Item");
                    List<obrlistaitem> li = new List<obrlistaitem>();
                    foreach (var no in nodes)
                    {
                        li.Add(new obrlistaitem { disp = no.Attribute("disp").Value, elem = no.Attribute("Elem").Value });
                    }
                    c.combo.ItemsSource = li;
                    c.combo.DisplayMemberPath = "disp";
                    // Preselects the entry whose Elem equals the stored value and otherwise falls
                    // back to the first entry.
                    c.combo.SelectedItem = li.FirstOrDefault(x => x.elem == item.elem_value);
                    if (c.combo.SelectedItem == null) c.combo.SelectedIndex = 0;
                    Grid.SetRow(c, i);
                    Grid.SetColumn(c, 1);
                    c.Name = item.elem_nev;
                    fogrid.Children.Add(c);
                }

                i++;
            }
        }
        void ertekvesz()
        {

        }

        private void btnSaave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (kontirdataEntities kontirDB = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    var textboxek = fogrid.Children.OfType<System.Windows.Controls.TextBox>();

                    foreach (var item in textboxek)
                    {
                        // Looks up the row by the control's name; controls with no matching row
                        // are skipped.
                        var dbitem = kontirDB.imelemek.FirstOrDefault(x => x.elem_nev == item.Name);
                        if (dbitem != null)
                        {
                            // The control's MaxLength is passed to SafeSubstring as the length
                            // bound for the stored text.
                            dbitem.elem_value = item.Text.SafeSubstring(0, item.MaxLength);
                            kontirDB.Entry(dbitem).State = EntityState.Modified;
                            // SaveChanges runs once per control, so rows saved before a later
                            // failure stay saved.
                            kontirDB.SaveChanges();

                        }
                    }
                    var textboxek2 = fogrid.Children.OfType<TextBox.NumericTextBox>();
                    foreach (var item in textboxek2)
                    {
                        var dbitem = kontirDB.imelemek.FirstOrDefault(x => x.elem_nev == item.Name);
                        if (dbitem != null)
                        {
                            // The value is written back with the same #-mask used for display; for
                            // example, format DDD.DD becomes {0:###.##}, and 12.5 is stored as
                            // "12.5".
                            dbitem.elem_value = String.Format("{0:" + dbitem.elem_formatum.Replace("D", "#") + "}", item.Value);
                            kontirDB.Entry(dbitem).State = EntityState.Modified;
                            kontirDB.SaveChanges();

                        }
                    }
                    var textboxek3 = fogrid.Children.OfType<MDatePicker>();
                    foreach (var item in textboxek3)
                    {
                        var dbitem = kontirDB.imelemek.FirstOrDefault(x => x.elem_nev == item.Name);
                        if (dbitem != null)
                        {
                            // A cleared picker boxes null, which Convert.ToDateTime turns into
                            // DateTime.MinValue. The date is formatted with the D-to-# mask, and
                            // any # in the result is turned back into D.
                            dbitem.elem_value = Convert.ToDateTime(item.SelectedDate).ToString(dbitem.elem_formatum.Replace("D", "#")).Replace("#", "D");
                            kontirDB.Entry(dbitem).State = EntityState.Modified;
                            kontirDB.SaveChanges();

                        }
                    }
                    var textboxek4 = fogrid.Children.OfType<MComboBox>();
                    foreach (var item in textboxek4)
                    {
                        var dbitem = kontirDB.imelemek.FirstOrDefault(x => x.elem_nev == item.Name);
                        if (dbitem != null)
                        {
                            // Stores the Elem code, not the displayed text; with no selection the
                            // cast yields null and the access throws into the catch below.
                            dbitem.elem_value = (item.combo.SelectedItem as obrlistaitem).elem;
                            kontirDB.Entry(dbitem).State = EntityState.Modified;
                            kontirDB.SaveChanges();

                        }
                    }

                    MessageBox.Show("Saved!");
                }
            }
            catch (Exception)
            {
                // Any exception from the four passes ends up here, and only the rows saved before
                // it remain changed.
                MessageBox.Show("Hiba történt!");
            }
        }
    }
}
