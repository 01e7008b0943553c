/*
 * Edits settings kept in one parameter string that GetCegadatok returns, where each setting
 * belongs to a control whose Name is its key. On Loaded the control loads the szamlatukor and
 * afakulcs lists and binds them, along with two fixed option lists, to the inputs; ertekad then
 * copies the stored values into the controls. Saving runs ertekvesz to write the controls back
 * into param, checks huf_penztar with penztarfokszam_e, and persists the string with SaveCegParam.
 * A separate button builds an onlineinvoice client from the values currently typed and reports
 * whether a test query succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for tavszamla.xaml
    /// </summary>
    public partial class tavszamla : UserControl
    {
        public kontirdataprovider dbclient;
        public bool elsoind;
        /// <summary>
        /// Holds the whole settings string: ertekad reads it, ertekvesz rewrites it in place
        /// through ref calls, and btn_saver_Click persists it.
        /// </summary>
        string param;
        List<szamlatukor> tukor;
        List<afatip> afak;

        public tavszamla()
        {
            dbclient = new kontirdataprovider();
            elsoind = false;
            param = string.Empty;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(tavszamla_Loaded);
        }

        private void tavszamla_Loaded(object sender, RoutedEventArgs e)
        {
            param = dbclient.GetCegadatok();
            tukor = dbclient.GetAllSzamlatukor(prgvar.Aktidoszak_id, true);
            afak = dbclient.GetAllAfakulcs();
            
            // All ten account boxes share one tukor list, loaded for prgvar.Aktidoszak_id.
            huf_penztar.tukor = tukor;
            belf_forint_sz.tukor = tukor;
            belf_deviza_sz.tukor = tukor;
            belf_ford_sz.tukor = tukor;          
            ellenszla.tukor = tukor;
            eloleg.tukor = tukor;
            penzforgafa.tukor = tukor;
            normalafa.tukor = tukor;
            navnyereseg.tukor = tukor;
            navveszteseg.tukor = tukor;

            // The four combos share the same afak list but keep separate selections, each shown by
            // afabiznev.
            vatExemption.ItemsSource = afak;
            vatExemption.DisplayMemberPath = "afabiznev";
            vatOutOfScope.ItemsSource = afak;
            vatOutOfScope.DisplayMemberPath = "afabiznev";
            marginSchemeVat.ItemsSource = afak;
            marginSchemeVat.DisplayMemberPath = "afabiznev";
            marginSchemeNoVat.ItemsSource = afak;
            marginSchemeNoVat.DisplayMemberPath = "afabiznev";

            // These fixed choices reuse afatip as a name and id pair. The afatipid is what
            // ertekvesz stores, so changing these ids changes the meaning of saved values.
            List<afatip> lst = new List<afatip>();
            lst.Add(new afatip { afabiznev = "nem automatikus", afatipid = 0 });
            lst.Add(new afatip { afabiznev = "bizonylatszám alapján", afatipid = 1 });
            lst.Add(new afatip { afabiznev = "bizonylat és tételsorszám alapján", afatipid = 2 });

            bizidgeneral.ItemsSource = lst;
            bizidgeneral.SelectedIndex = 0;
            bizidgeneral.DisplayMemberPath = "afabiznev";

            List<afatip> lsz = new List<afatip>();
            lsz.Add(new afatip { afabiznev = "összeg suppr", afatipid = 0 });
            lsz.Add(new afatip { afabiznev = "összeg min", afatipid = 1 });
            ellenszlatip.ItemsSource = lsz;
            ellenszlatip.SelectedIndex = 0;
            ellenszlatip.DisplayMemberPath = "afabiznev";

            // Runs last because ertekad casts the ItemsSource of each ComboBox in BizonylatokGrid
            // to List<afatip>, so those lists must already be bound.
            ertekad();

        }

        private void ertekad()
        {
            XElement ce = XElement.Parse(param);
            // Only direct children of each container are visited. A control nested deeper, or
            // renamed in the markup, is neither loaded nor saved. ertekvesz walks the same
            // containers, so the values round-trip.
            IEnumerable<ComboBox> atipol = BizonylatokGrid.Children.OfType<ComboBox>();
            foreach (ComboBox c in atipol)
            {
                List<afatip> alst = c.ItemsSource as List<afatip>;
                foreach (afatip af in alst)
                {
                    // The stored id is looked up with a default of 4 and compared against each
                    // item. If it matches no item, for example when the key is missing and the ids
                    // run from 0 to 2, the combo keeps whatever it had selected before.
                    if (af.afatipid == strproc.FindIntegerParam(param, c.Name, 4))
                        c.SelectedItem = af;
                }
            }
            IEnumerable<CheckBox> chk = BizonylatokGrid.Children.OfType<CheckBox>();
            foreach (CheckBox cb in chk)
            {
                // A missing key leaves the box unchecked.
                cb.IsChecked = strproc.FindBooleanParam(param, cb.Name, false);
            }
            IEnumerable<CheckBox> chk2 = BizonylatokGrid2.Children.OfType<CheckBox>();
            foreach (CheckBox cb in chk2)
            {
                cb.IsChecked = strproc.FindBooleanParam(param, cb.Name, false);
            }


            IEnumerable<usercontrols.MDatePicker> mdates = LayoutRoot.Children.OfType<usercontrols.MDatePicker>();
            foreach (usercontrols.MDatePicker d in mdates)
            {
                string dt = strproc.FindStringParam(param, d.Name, "");
                // An empty stored value becomes null, which Convert.ToDateTime maps to
                // DateTime.MinValue. A non-empty value is parsed with the current culture, the
                // same culture ertekvesz used to write it.
                d.datum.DisplayDate = Convert.ToDateTime(string.IsNullOrEmpty(dt) ? null : dt);
                d.datum.SelectedDate = Convert.ToDateTime(string.IsNullOrEmpty(dt) ? null : dt);
                d.datum.Text = dt;
            }

            IEnumerable<System.Windows.Controls.TextBox> txtb = CikktorzsGridnav.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox t in txtb)
            {
                t.Text = strproc.FindStringParam(param, t.Name, string.Empty);
            }

            IEnumerable<PasswordBox> pwd = CikktorzsGridnav.Children.OfType<PasswordBox>();

            foreach (PasswordBox p in pwd)
            {
                // Password boxes are handled like text boxes: their content is stored under their
                // Name in param.
                p.Password = strproc.FindStringParam(param, p.Name, string.Empty);
            }
            IEnumerable<TextBox.SzamlaszamTextBox> szt = BizonylatokGrid.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox s in szt)
            {
                s.Text = strproc.FindStringParam(param, s.Name, string.Empty);
            }

            IEnumerable<TextBox.SzamlaszamTextBox> szt2 = BizonylatokGrid2.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox s in szt2)
            {
                s.Text = strproc.FindStringParam(param, s.Name, string.Empty);
            }

            // A missing key defaults to true, which selects rgDat1. ertekvesz stores only whether
            // rgDat1 is checked, so rgDat2 is implied by false.
            bool attolvalif = strproc.FindBooleanParam(param, "exportatvaltasifrja", true);
            if (attolvalif)
                this.rgDat1.IsChecked = true;
            else
                this.rgDat2.IsChecked = true;
        }

        private void ertekvesz()
        {
            XElement ce = XElement.Parse(param);
            IEnumerable<ComboBox> atipol = BizonylatokGrid.Children.OfType<ComboBox>();
            foreach (ComboBox c in atipol)
            {
                // A combo with no afatip selected leaves its stored value untouched.
                if (c.SelectedItem is afatip)
                    strproc.SetIntegerParam(ref param, c.Name, (c.SelectedItem as afatip).afatipid);
            }
            IEnumerable<CheckBox> chk = BizonylatokGrid.Children.OfType<CheckBox>();
            foreach (CheckBox cb in chk)
            {
                // IsChecked is null for an indeterminate box, and comparing it with true stores
                // false in that case.
                strproc.SetBooleanParam(ref param, cb.Name, cb.IsChecked == true);
            }
            IEnumerable<CheckBox> chk2 = BizonylatokGrid2.Children.OfType<CheckBox>();
            foreach (CheckBox cb in chk2)
            {
                strproc.SetBooleanParam(ref param, cb.Name, cb.IsChecked == true);
            }

            IEnumerable<usercontrols.MDatePicker> mdates = LayoutRoot.Children.OfType<usercontrols.MDatePicker>();
            foreach (usercontrols.MDatePicker d in mdates)
            {
                // SelectedDate is nullable, so an empty picker stores an empty string, which
                // ertekad turns back into DateTime.MinValue. Otherwise the date is written in the
                // current culture's format.
                strproc.SetStringParam(ref param, d.Name, d.datum.SelectedDate.ToString());
            }
            
            IEnumerable<System.Windows.Controls.TextBox> txtb = CikktorzsGridnav.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox t in txtb)
            {
                strproc.SetStringParam(ref param, t.Name, t.Text);
            }

            IEnumerable<PasswordBox> pwd = CikktorzsGridnav.Children.OfType<PasswordBox>();

            foreach (PasswordBox p in pwd)
            {
                strproc.SetStringParam(ref param, p.Name, p.Password);
            }

            IEnumerable<TextBox.SzamlaszamTextBox> szt = BizonylatokGrid.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox s in szt)
            {
                strproc.SetStringParam(ref param, s.Name, s.Text);
            }

            IEnumerable<TextBox.SzamlaszamTextBox> szt2 = BizonylatokGrid2.Children.OfType<TextBox.SzamlaszamTextBox>();
            foreach (TextBox.SzamlaszamTextBox s in szt2)
            {
                strproc.SetStringParam(ref param, s.Name, s.Text);
            }

            strproc.SetBooleanParam(ref param, "exportatvaltasifrja", this.rgDat1.IsChecked == true);


        }

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            ertekvesz();
            using (kontirdataEntities ke = new kontirdataEntities(dbclient.ConnString))
            {
                // This check runs after ertekvesz, so a refused save still leaves the edited
                // values in param, and they go out with the next successful save.
                if (!dbclient.penztarfokszam_e(this.huf_penztar.Text))
                {
                    MessageBox.Show("A HUF pénztár főkönyvi számnak e-számlás szálláshelyen pénzforgalmi számlának kell lennie! Ment nem történik!");
                    return;
                }
            }
            if (!dbclient.SaveCegParam(param))
                MessageBox.Show("Sikertelen mentés");
            else
            {
                MessageBox.Show("Sikeresen elmentve");
            }
        }

        private void btn_navteszt_Click(object sender, RoutedEventArgs e)
        {
            // Uses the credentials currently in the boxes rather than the saved ones, so they can
            // be tested before saving. The tax number instead comes from a fresh GetCegadatok
            // read.
            navonline.onlineinvoice oi = new navonline.onlineinvoice();
            oi.baseurl = prgvar.GetNavonlineurl(true);
            oi.username = navusernev.Text;
            oi.password = navjelszo.Password;
            oi.key = navkulcs.Text;
            oi.keyexch = navcskulcs.Text;
            string cgp = dbclient.GetCegadatok();
            // Keeps the first eight characters; for example, 12345678-2-42 gives 12345678.
            oi.taxnumber = strproc.FindStringParam(cgp, "adoszam","").SafeSubstring(0,8);
            oi.softwareId = prgvar.NavsoftwareId;
            oi.softwareName = prgvar.NavsoftwareName;
            oi.softwareDevContact = prgvar.NavsoftwareDevContact;
            oi.softwareDevName = prgvar.NavsoftwareDevName;
            oi.softwareMainVersion = prgvar.prgver;
            oi.softwareOperation = prgvar.NavsoftwareOperation;
            // One GetDigest call with fixed arguments serves as the connection test, and only its
            // true or false result is reported.
            if (oi.GetDigest(1, new DateTime(2020,1,1), new DateTime(2020,1,2), "kontir.nav.gov.hu"))
                MessageBox.Show("Sikeres kapcsolat");
            else
            MessageBox.Show("Sikertelen kapcsolat");
        }
    }
}
