/*
 * A dialog that edits one eszkoz record. On load it fetches lookup lists from a single
 * kontirdataprovider, gives them to the picker controls, and fills the form from adat. On OK it
 * copies the form into a fresh eszkoz, checks required fields in a fixed order and saves the
 * record through EszkozMuv together with newormodi. The caller sets adat.eszkkod and newormodi
 * before the window loads. An empty key means a new record; otherwise the record is re-read from
 * the database, and some fields are locked once amortization exists for it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using TextBox;
using kontirdotnet.usercontrols;

namespace kontirdotnet.torzsek
{
    public partial class eszkozpopup : Window
    {
        /// <summary>
        /// The caller fills eszkkod before showing the dialog. After a successful save only eszkkod
        /// is copied back here, so the other fields keep their loaded values, not the edited ones.
        /// </summary>
        public eszkoz adat;
        /// <summary>
        /// This one provider is handed to the picker controls in Loaded, so all lookups and the
        /// final save go through the same client.
        /// </summary>
        kontirdataprovider dbclient;
        private List<felbonttipkhp> munkaszamok;
        private List<felbonttipkhp> koltseghelyek;
        private List<felbonttipkhp> koltsegviselok;
        private List<szamlatukor> tukor;
        private List<PartnerDisplay> partnerek;
        private List<eszkozmin> eszkozok;
        /// <summary>
        /// Passed unchanged to EszkozMuv on OK. The caller may overwrite it after construction,
        /// because nothing here reads it before the OK click.
        /// </summary>
        public short newormodi = 0;

        public eszkozpopup()
        {
            this.adat = new eszkoz();
            dbclient = new kontirdataprovider();
            newormodi = 0;
            InitializeComponent();
            // Loading is deferred to Loaded, so values the caller assigns to adat and newormodi
            // between construction and showing the window are seen.
            Loaded += eszkozpopup_Loaded;
        }

        private void eszkozpopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Each picker gets the shared provider before its list is assigned.
            eszkmszam.dbclient = dbclient;
            eszkkh.dbclient = dbclient;
            eszkkv.dbclient = dbclient;
            eszkszallpartner.dbclient = dbclient;


            // The argument given to GetAllFelbonttip (0, 1, 2) is also set as the tipus of the
            // control that receives that list, keeping each control paired with its own list.
            this.munkaszamok = dbclient.GetAllFelbonttip(0);
            eszkmszam.tukor = this.munkaszamok;
            eszkmszam.tipus = 0;
            this.koltseghelyek = dbclient.GetAllFelbonttip(1); // Az összes költséghely
            eszkkh.tukor = this.koltseghelyek;
            eszkkh.tipus = 1;
            this.koltsegviselok =  dbclient.GetAllFelbonttip(2); // Az összes költségviselő
            eszkkv.tukor = this.koltsegviselok;
            eszkkv.tipus = 2;

            // The account list is read for the period that UtolsoIdoszak returns, and the same
            // list instance backs all five account fields.
            idoszak ido = dbclient.UtolsoIdoszak();
            this.tukor = dbclient.GetAllSzamlatukor(ido.idoszak_azonosito);
            eszkfoksz.tukor = this.tukor;
            eszkecs.tukor = this.tukor;
            eszkecsfkolt.tukor = this.tukor;
            eszktecsf.tukor = this.tukor;
            eszktecsfkolt.tukor = this.tukor;

            this.partnerek = dbclient.GetAllPartnerDisplayKontirozashoz();
            eszkszallpartner.tukor = this.partnerek;

            // A null or empty key selects the new-record path. Here eszkallapot becomes 1, so the
            // checkbox starts checked, and the three dates default to today.
            if (String.IsNullOrEmpty(this.adat.eszkkod))
            {
                //Ez egy új, nem létező eszköz
                adat.eszkallapot = 1;

                adat.eszkbeszerzes = System.DateTime.Today;
                adat.eszkuzembe = System.DateTime.Today;
                adat.eszkecskezd = System.DateTime.Today;
                
                
            } else
            {
                //Az eszköz már létezik,
                //meg kell vizsgálni, ha amortziás már volt
                dbclient.EgyEszkozAdatKiolvas(null, this.adat);
                // For an existing record, EgyEszkozAdatKiolvas fills adat from the database first,
                // and the key field is always locked. If Amortizaciomarvan returns true, the start
                // date, opening values and method fields are disabled as well. Controlbol still
                // reads those disabled fields, so their loaded values are saved unchanged.
                bool eszkozamortizaltvane = dbclient.Amortizaciomarvan(this.adat.eszkkod);
                eszkkod.IsEnabled = false;
                eszkecskezd.IsEnabled = !eszkozamortizaltvane;
                eszknyitobrutto.IsEnabled = !eszkozamortizaltvane;
                eszknyitoecsszt.IsEnabled = !eszkozamortizaltvane;

                eszkecsmod.IsEnabled = !eszkozamortizaltvane;
                eszkecsszt.IsEnabled = !eszkozamortizaltvane;
            }
            // The current key is passed in. For a new record it is null or empty.
            eszkozok = dbclient.GetAllEszkozmin(this.adat.eszkkod);
            eszkszulo.tukor = eszkozok;
            // Runs after all lists are assigned, so the stored ids and texts are set on controls
            // that already have their lookup data.
            Controlba();
            eszkallapot.Focus();
        }

        private void Controlba() // Mindent ami eddig meghívásra került betölt a window adataiba
        {
            eszkkod.Text = adat.eszkkod;
            
            eszkleltariszam.Text = adat.eszkleltariszam;
            eszknev.Text = adat.eszknev;

            eszkecsmod.SelectedIndex = (int)adat.eszkecsmod;
            eszkecsszt.Value = Convert.ToDouble(adat.eszkecsszt);
            eszkecsat.Value = Convert.ToDouble(adat.eszkecsat);
            eszkmaradvany.Value = Convert.ToDouble(adat.eszkmaradvany);
            eszkmaxbrutto.Value = Convert.ToDouble(adat.eszkmaxbrutto);

            eszkszulo.Text = adat.eszkszulo;

            eszkbeszerzes.SelectedDate = adat.eszkbeszerzes;
            eszkuzembe.SelectedDate = adat.eszkuzembe;
            eszkecskezd.SelectedDate = adat.eszkecskezd;
            eszkidokerlkedv.SelectedDate = adat.eszkidokerlkedv;
            // With no stored date the selection stays empty; only the calendar's displayed month
            // moves to today.
            if (!eszkidokerlkedv.SelectedDate.HasValue) eszkidokerlkedv.datum.DisplayDate = DateTime.Today;

            eszkokmany.Text = adat.eszkokmany;
            eszkvamtarifa.Text = adat.eszkvamtarifa;
            eszkbeszmod.Text = adat.eszkbeszmod;
            eszkbeszrelacio.Text = adat.eszkbeszrelacio;

            // A null partner id is shown as 0.
            eszkszallpartner.LastPartner = adat.eszkszallpartner.GetValueOrDefault();
            eszkbizszam.Text = adat.eszkbizszam;
            eszkfizmod.SelectedIndex = adat.eszkfizmod.GetValueOrDefault();

            eszkgyariszam.Text = adat.eszkgyariszam;
            eszknyitobrutto.Value = Convert.ToDouble(adat.eszknyitobrutto);
            eszknyitoecsszt.Value = Convert.ToDouble(adat.eszknyitoecsszt);
            eszknyitoecsat.Value = Convert.ToDouble(adat.eszknyitoecsat);

            eszkfoksz.Text = adat.eszkfoksz;
            eszkecs.Text = adat.eszkecs;
            eszkecsfkolt.Text = adat.eszkecsfkolt;
            eszktecsf.Text = adat.eszktecsf;
            eszktecsfkolt.Text = adat.eszktecsfkolt;
            eszkfejltartakek.Value = Convert.ToDouble(adat.eszkfejltartakek); 


            // Null ids become 0 for all three pickers.
            eszkmszam.LastMunkaszam = adat.eszkmszam.GetValueOrDefault();
            eszkkh.LastMunkaszam = adat.eszkkh.GetValueOrDefault();
            eszkkv.LastMunkaszam = adat.eszkkv.GetValueOrDefault();

            // Checked only when eszkallapot is exactly 1; null is treated as 0 and leaves the box
            // unchecked.
            eszkallapot.IsChecked =(adat.eszkallapot.GetValueOrDefault())==1;
        }

        
        
        /// <summary>
        /// Writes into the object it is given rather than into adat, so a rejected OK leaves adat
        /// untouched.
        /// </summary>
        private void Controlbol(eszkoz nadat) //Az adatok tárolása adat: eszkoz 
        {
            nadat.eszkkod = eszkkod.Text;
            nadat.eszkleltariszam = eszkleltariszam.Text;
            nadat.eszknev = eszknev.Text;
            nadat.eszkecsmod = Convert.ToInt16(eszkecsmod.SelectedIndex);
            nadat.eszkecsszt =Convert.ToDecimal(eszkecsszt.Value);
            nadat.eszkecsat = Convert.ToDecimal(eszkecsat.Value);
            nadat.eszkmaradvany = Convert.ToDecimal(eszkmaradvany.Value);
            nadat.eszkmaxbrutto = Convert.ToDecimal(eszkmaxbrutto.Value);

            nadat.eszkszulo = eszkszulo.Text;
            
            // Convert.ToDateTime turns an unselected (null) date into DateTime.MinValue, which is
            // the value the OK handler tests for. eszkidokerlkedv stays nullable and is never
            // required.
            nadat.eszkbeszerzes = Convert.ToDateTime(eszkbeszerzes.SelectedDate);
            nadat.eszkuzembe = Convert.ToDateTime(eszkuzembe.SelectedDate);
            nadat.eszkecskezd = Convert.ToDateTime(eszkecskezd.SelectedDate);
            nadat.eszkidokerlkedv = eszkidokerlkedv.SelectedDate;
            nadat.eszkokmany = eszkokmany.Text;
            nadat.eszkvamtarifa = eszkvamtarifa.Text;
            nadat.eszkbeszmod = eszkbeszmod.Text;
            nadat.eszkbeszrelacio = eszkbeszrelacio.Text;
            nadat.eszkszallpartner = eszkszallpartner.LastPartner;
            nadat.eszkbizszam = eszkbizszam.Text;
            // With nothing selected, SelectedIndex is -1 and that value is stored as is.
            nadat.eszkfizmod = Convert.ToInt16(eszkfizmod.SelectedIndex);
            nadat.eszkgyariszam = eszkgyariszam.Text;
            nadat.eszknyitobrutto = Convert.ToDecimal(eszknyitobrutto.Value);
            nadat.eszknyitoecsszt =Convert.ToDecimal(eszknyitoecsszt.Value);
            nadat.eszknyitoecsat =Convert.ToDecimal(eszknyitoecsat.Value);

            nadat.eszkfoksz = eszkfoksz.Text;
            nadat.eszkecs =eszkecs.Text;
            nadat.eszkecsfkolt =eszkecsfkolt.Text;
            nadat.eszktecsf = eszktecsf.Text;
            nadat.eszktecsfkolt= eszktecsfkolt.Text;
            nadat.eszkfejltartakek = Convert.ToDecimal(eszkfejltartakek.Value);
            


            nadat.eszkmszam = eszkmszam.LastMunkaszam;
            nadat.eszkkh = eszkkh.LastMunkaszam;
            nadat.eszkkv = eszkkv.LastMunkaszam;
            // IsChecked true gives 1; false, and null through Convert, give 0.
            nadat.eszkallapot =Convert.ToInt16(eszkallapot.IsChecked);
        }

        /// <summary>
        /// Serves both buttons. Cancel sets DialogResult false, which closes the dialog. On OK,
        /// each failed check shows a message, focuses the offending field only if it is enabled,
        /// and leaves the window open.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btCancel) DialogResult = false;
            if (sender == btOk)
            {
                // Checks a fresh copy of the form, so nothing reaches adat or the database until
                // every check passes.
                eszkoz ujadat = new eszkoz();
                Controlbol(ujadat);
                // The checks run in order and only the first failure is reported. For example, an
                // empty key hides a missing name until the key is filled in.
                if (string.IsNullOrEmpty(ujadat.eszkkod))
                {
                    MessageBox.Show("A lez nem lehet üres, minden lez-nek rendelkeznie kell egy kóddal!");
                    if (eszkkod.IsEnabled)eszkkod.Focus();
                } else if (string.IsNullOrEmpty(ujadat.eszknev))
                {
                    MessageBox.Show("Rögzítenie kell a nevét az eszköznek!");
                    if (eszknev.IsEnabled)eszknev.Focus();
                } else if (ujadat.eszkbeszerzes == System.DateTime.MinValue)
                {
                    MessageBox.Show("A bruttó érték megadása után, meg kell adni a beszerzés dátumát!");
                    if (eszkbeszerzes.IsEnabled) eszkbeszerzes.Focus();
                }  
                else
                {
                    // When the method combo has index 1, the eszkecsszt value must be nonzero and
                    // eszktecsf and eszktecsfkolt must be filled. Each miss returns immediately.
                    if (ujadat.eszkecsmod==1)
                    {
                        if (ujadat.eszkecsszt == 0)
                        {
                            MessageBox.Show("Eszközcsoportban a még amortizált eszköz esetén meg kell adnia az eszközcsoportra vonatkozó amortizáció szabályozás számát (pl: III/3/b/f)!");
                            if (eszkecsszt.IsEnabled) eszkecsszt.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(ujadat.eszktecsf))
                        {
                            MessageBox.Show("Eszközcsoportban levő amortizált eszköz esetén meg kell adnia a csoport főszámlát!");
                            if (eszktecsf.IsEnabled) eszktecsf.Focus();
                            return;
                        }
                        if (string.IsNullOrEmpty(ujadat.eszktecsfkolt))
                        {
                            MessageBox.Show("Eszközcsoportban levő amortizált eszköz esetén meg kell adnia a csoport főszámlához tartozó költséghelyet!");
                            if (eszktecsfkolt.IsEnabled) eszktecsfkolt.Focus();
                            return;
                        }
                    }
                    // The later checks run only after the block above passes: eszkuzembe, then
                    // eszkecskezd, then the three account fields in turn.
                    if (ujadat.eszkuzembe == System.DateTime.MinValue)
                    {
                        MessageBox.Show("A beszerzés dátuma mellett, meg kell adni az életbe léptetés dátumát!");
                        if (eszkuzembe.IsEnabled) eszkuzembe.Focus();
                    } else if (ujadat.eszkecskezd == System.DateTime.MinValue)
                    {
                        MessageBox.Show("Meg kell adni az amortizáció kezdő dátumát!");
                        if (eszkecskezd.IsEnabled) eszkecskezd.Focus();
                    } else if (string.IsNullOrEmpty(ujadat.eszkfoksz))
                    {
                        MessageBox.Show("Meg kell adni az amortizáció elszámolásának főkönyvi számlaszámát!");
                        if (eszkfoksz.IsEnabled) eszkfoksz.Focus();
                    } else if (string.IsNullOrEmpty(ujadat.eszkecs))
                    {
                        MessageBox.Show("Meg kell adni a halmozott amortizációt záró főkönyvi számlaszámát!");
                        if (eszkecs.IsEnabled) eszkecs.Focus();
                    } else if (string.IsNullOrEmpty(ujadat.eszkecsfkolt))
                    {
                        MessageBox.Show("Meg kell adni a halmozott amortizációt záró főkönyvi számlához tartozó költséghelyét!");
                        if (eszkecsfkolt.IsEnabled) eszkecsfkolt.Focus();
                    }
                    else if (dbclient.EszkozMuv(ujadat, this.newormodi))
                    {
                        // Only a true result from EszkozMuv reaches here. The new key is copied
                        // into adat so the caller can find the saved record, and DialogResult true
                        // closes the dialog.
                        adat.eszkkod = ujadat.eszkkod;
                        DialogResult = true;
                    } else
                    {
                        // A false result from EszkozMuv keeps the dialog open with the user's
                        // input intact.
                        MessageBox.Show("Ismeretlen adatváltoztatási hiba!++");
                    }
                }
            }
        }
    }
}
