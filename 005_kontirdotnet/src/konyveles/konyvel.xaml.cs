/*
 * Holds the state and keyboard handling of the WPF booking window. The State property wraps the
 * state field and calls Statechanged on every set, while konyvtip, fiok and iid choose the control
 * set and defaults that the row-filling code in the same partial class uses. Penztar_Bank_Fsz
 * returns f01 of the selected cash or bank account, which Devpenztar_e and Devbank_e pass to
 * strproc.Penztarvagybank_e on each read. konyvel_PreviewKeyDown closes every input popup before
 * Escape cancels or F5 confirms, steps the voucher number or serial on F3 and F4, and handles
 * Ctrl+F and Ctrl+W through a ctrl flag that Konyvel_KeyUp resets.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using kontirdotnet.tools;
using TextBox;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for konyvel.xaml
    /// </summary>
    public partial class konyvel : Window {
        public bool Tools;

        /// <summary>
        /// Setting State always runs Statechanged after storing the value; assigning the state
        /// field directly skips that call.
        /// </summary>
        public kontirstate State
        {
            get { return state; }
            set
            {
                state = value;
                Statechanged();
            }
        }

        public bool Indulok = true;

        private kontirstate state;
        private kontirdataprovider dbclient = new kontirdataprovider();

        private List<szamlatukor> penztarak;
        private List<szamlatukor> bankok;
        private List<devizatip> devizak;
        private List<afatip> afak;


        /// <summary>
        /// Only akknyitok starts as an empty list; the other akk lists are null until they are
        /// assigned.
        /// </summary>
        private List<akkpb> akkpk;
        private List<akkpb> akkbk;
        private List<akkpb> akkvk;
        private List<akkpb> akkszk;
        private List<akkpb> akkvegyk;
        private List<akkpb> akkeszkk;
        private List<akkpb> akknyitok = new List<akkpb>();

        private List<eszkozmin> eszkozok;
        private List<szamlatukor> tukor;
        private List<szamlatukor> tukorAFA;

        private List<apeh_agy> afagyujtok;

        /// <summary>
        /// fiok, konyvtip and iid start at 1, 1 and 0. They feed the new-row identity in
        /// KontirsaveControlbol and select the control set in its switch.
        /// </summary>
        private short fiok = 1;
        private short konyvtip = 1;
        private short iid = 0;
        private string Hpparam = string.Empty;
        private string Userparam = string.Empty;
        private string Devrovnev = string.Empty;
        private int aktbizonylatid = 0;
        private int aktkulcs = 0;
        private int modikulcs = 0;
        private PBEgyenleg egyp = new PBEgyenleg();
        private PBEgyenleg egyb = new PBEgyenleg();
        private PBEgyenleg rogzitettegyenleg = new PBEgyenleg();
        private List<PartnerDisplay> partnerek;
        private bool afagyujtokell = false;
        private bool sorszamkell = false;

        private bool felbontaskell = false;
        /// <summary>
        /// devkerekit is the second argument to strproc.mker when s60 is recomputed from devertek ×
        /// arfolyam for currency cash and bank rows.
        /// </summary>
        private ushort devkerekit = 2;
        private int defbankid = 1;
        private bool felbontasnetto = true;

        private bizonylatdisplay uresbizonylat = new bizonylatdisplay();
        /// <summary>
        /// ureskontirsav supplies the identity fields copied into a row when state is koKontModi.
        /// </summary>
        private kontirsavdisplay ureskontirsav = new kontirsavdisplay();

        private int lastafatipid = 0;

        /// <summary>
        /// ctrl is true from a Ctrl key-down until a Ctrl key-up, and it gates the Ctrl+F and
        /// Ctrl+W shortcuts.
        /// </summary>
        private bool ctrl = false;

        private string sortHeader;
        private string prevSortHeader;
        private SortDescription sd;
        private bool asc = true;

        /// <summary>
        /// Seven labels, each with one {0} placeholder.
        /// </summary>
        string[] strkonyvtip = {
                "Pénztár ({0})", 
                "Bank ({0})" , 
                "Vevő ({0})" , 
                "Szállító ({0})" , 
                "Vegyes ({0})" , 
                "Eszköz ({0})" , 
                "Nyitó ({0})" 
        };

        /// <summary>
        /// Six labels, each with one {0} placeholder.
        /// </summary>
        string[] strfioktip = {
                "1. fiók ({0})" , 
                "2. fiók ({0})" , 
                "3. fiók ({0})" , 
                "Vegyes ({0})" , 
                "5. fiók ({0})" , 
                "Távrögzítés ({0})" 
        };
        
        /// <summary>
        /// This is evaluated on every read; outside konyvtip 1 and 2 it passes an empty account
        /// code.
        /// </summary>
        public bool Devpenztar_e
        {
            get
            {
                return strproc.Penztarvagybank_e(Penztar_Bank_Fsz, "devizapenztar", iid, string.Empty);
            }
        }

        public bool Devbank_e
        {
            get
            {
                return strproc.Penztarvagybank_e(Penztar_Bank_Fsz, "devizabank", iid, string.Empty);
            }
        }

        /// <summary>
        /// Returns f01 of the selected cash account for konyvtip 1 or of the selected bank account
        /// for konyvtip 2; with no selection, or for any other konyvtip, the result is an empty
        /// string.
        /// </summary>
        private string Penztar_Bank_Fsz
        {
            get
            {
                string f01 = string.Empty;

                switch (konyvtip)
                {
                    case 1:
                        f01 = (cbpenztarak.SelectedItem == null) ? string.Empty : (cbpenztarak.SelectedItem as szamlatukor).f01;
                        break;
                    case 2:
                        f01 = (cbbankok.SelectedItem == null) ? string.Empty : (cbbankok.SelectedItem as szamlatukor).f01;
                        break;
                    default:
                        f01 = string.Empty;
                        break;
                }
                return f01;
            }
        }

        public konyvel()
        {
            InitializeComponent();


            // Key handling is split: PreviewKeyDown handles the shortcuts and sets ctrl, and KeyUp
            // clears it.
            this.Loaded += new RoutedEventHandler(konyvel_Loaded);
            this.PreviewKeyDown += new KeyEventHandler(konyvel_PreviewKeyDown);
            this.KeyUp += new KeyEventHandler(Konyvel_KeyUp);
        }

        private void Konyvel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = false;
            }
        }

        /// <summary>
        /// Closes the popup of each input control held directly in _Grid.Children. The exact-type
        /// test with GetType() passes over subclasses and controls nested deeper in the grid.
        /// </summary>
        public void PopupsClose(Grid _Grid) {
            foreach (UIElement child in _Grid.Children)
            {
                if (child.GetType() == typeof(TextBox.AfagyujtoTextBox))
                    (child as TextBox.AfagyujtoTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.AfaTextBox))
                    (child as TextBox.AfaTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.AkkTextBox))
                    (child as TextBox.AkkTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.ArfolyamTextBox))
                    (child as TextBox.ArfolyamTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.EszkozTextBox))
                    (child as TextBox.EszkozTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.HivTextBox))
                    (child as TextBox.HivTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.MunkaszamTextBox))
                    (child as TextBox.MunkaszamTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.PartnerTextBox))
                    (child as TextBox.PartnerTextBox).popup1.IsOpen = false;
                if (child.GetType() == typeof(TextBox.SzamlaszamTextBox))
                    (child as TextBox.SzamlaszamTextBox).popup1.IsOpen = false;
            } 
        }

        private void konyvel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape and F5 act only in koNorm, koBizModi, koKontIns and koKontModi, and the
                // popups in all six grids are closed before the cancel or OK handler runs.
                if (State == kontirstate.koNorm || State == kontirstate.koBizModi || State == kontirstate.koKontIns || State == kontirstate.koKontModi)
                {
                    PopupsClose(gridfej);
                    PopupsClose(gridpenztar);
                    PopupsClose(gridbank);
                    PopupsClose(gridvsz);
                    PopupsClose(gridvegyes);
                    PopupsClose(grideszkoz);
                    btCancel_Click(btCancel,null);
                }
            }

            if (e.Key == Key.F5)
            {
                if (State == kontirstate.koNorm || State == kontirstate.koBizModi || State == kontirstate.koKontIns || State == kontirstate.koKontModi)
                {
                    PopupsClose(gridfej);
                    PopupsClose(gridpenztar);
                    PopupsClose(gridbank);
                    PopupsClose(gridvsz);
                    PopupsClose(gridvegyes);
                    PopupsClose(grideszkoz);
                    btOk_Click(btOk,null);
                }
            }

            if (e.Key == Key.Return)
            {
            }

            if (e.Key == Key.F3)
            {
                // F3 and F4 act only in koNorm or koBizModi, and only on the focused field. An
                // empty field starts from the last value dbclient returns for konyvtip, with true
                // for bizonylat_szama and false for sorszam; a filled field starts from its own
                // text.
                if ((State == kontirstate.koNorm || State == kontirstate.koBizModi) && Keyboard.FocusedElement == bizonylat_szama)
                {
                    string utolsosorszam = (string.IsNullOrEmpty(bizonylat_szama.Text))?dbclient.UtolsoBizonylatszamvagysorszam(konyvtip, true):bizonylat_szama.Text;
                    // F3 passes true to IncrementBizAzon, while F4 below passes false for the same
                    // fields.
                    bizonylat_szama.Text = strproc.IncrementBizAzon(utolsosorszam, true);
                }

                if ((State == kontirstate.koNorm || State == kontirstate.koBizModi) && Keyboard.FocusedElement == sorszam)
                {
                    string utolsosorszam = (string.IsNullOrEmpty(sorszam.Text)) ? dbclient.UtolsoBizonylatszamvagysorszam(konyvtip, false) : sorszam.Text;
                    sorszam.Text = strproc.IncrementBizAzon(utolsosorszam, true);
                }
            }

            if (e.Key == Key.F4)
            {
                if ((State == kontirstate.koNorm || State == kontirstate.koBizModi) && Keyboard.FocusedElement == bizonylat_szama)
                {
                    string utolsosorszam = (string.IsNullOrEmpty(bizonylat_szama.Text)) ? dbclient.UtolsoBizonylatszamvagysorszam(konyvtip, true) : bizonylat_szama.Text;
                    bizonylat_szama.Text = strproc.IncrementBizAzon(utolsosorszam, false);
                }

                if ((State == kontirstate.koNorm || State == kontirstate.koBizModi) && Keyboard.FocusedElement == sorszam)
                {
                    string utolsosorszam = (string.IsNullOrEmpty(sorszam.Text)) ? dbclient.UtolsoBizonylatszamvagysorszam(konyvtip, false) : sorszam.Text;
                    sorszam.Text = strproc.IncrementBizAzon(utolsosorszam, false);
                }
            }

            // ctrl is set here and tested later in the same handler, so a Ctrl key-down alone
            // never triggers the F or W branch; only a later F or W pressed while Ctrl is held
            // does.
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = true;
            }

            if (ctrl)
            {
                if (e.Key == Key.F)
                {
                    // Ctrl+F moves focus to src and selects its text, and only in koNorm.
                    if (State == kontirstate.koNorm)
                    {
                        src.Focus();
                        src.SelectAll();
                    }
                }

                if (e.Key == Key.W)
                {
                    // Ctrl+W calls MenuItemView_Click with null arguments, and only in koNorm.
                    if (State == kontirstate.koNorm)
                        MenuItemView_Click(null, null);
                }
            }

      
        }

        private string _m = string.Empty;
        private string _kh = string.Empty;
        private string _kv = string.Empty;

     
    }
}
