/*
 * Main window of the bookkeeping program: it opens and closes a company database, shows its
 * status, and launches the parameter, master-data, booking, archive, list and operations windows.
 * The constructor loads the license, installs a global F1 help binding and reads the program
 * parameters. Window_Loaded then starts the open-company flow at once. Company and period state
 * live in the shared prgvar object, read by Valtozokkiir and MenuEnable and changed by the period
 * combo. Each launcher goes through Vanilyenablak, which blocks a second copy and brings an
 * existing window to the front.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using kontirdotnet.parameterek;
using kontirdotnet.konyveles;
using kontirdotnet.muveletek;
using kontirdotnet.listak;
using Spire.License;
using kontirdotnet;
using System.Windows.Threading;
using kontirdotnet.nyitowindows;


namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Permission codes passed to ujogok.JogaVan in MenuEnable, one for each main button.
        /// </summary>
        private const short Parameteres = 10;
        private const short Torzsek = 20;
        private const short Konyveles = 30;
        private const short Lista = 40;
        private const short Archiv = 50;
        private const short Muveletek = 60;

        public MainWindow()
        {
            InitializeComponent();

            // The license key comes from a resource string and must be set before LoadLicense
            // reads it.
            LicenseProvider.SetLicenseKey(global::kontirdotnet.Properties.Resources.Spirelic0);
            LicenseProvider.LoadLicense();

            // A class-level binding on Window makes F1 (ApplicationCommands.Help) reach
            // helpbinding_Executed in every window of the application, not only this one.
            CommandManager.RegisterClassCommandBinding(typeof(Window),
                                                       new CommandBinding(ApplicationCommands.Help, (x, y) => helpbinding_Executed(x,y)));
            
            Application.Current.Properties["ResponseResult"] = "";
            // Gives prgvar a reference to this combo so other code can reach the period selector.
            prgvar.idoszakcombo = comboBoxidoszak;
            // Parameters must be read before MenuEnable and Valtozokkiir, because both read prgvar
            // state only.
            prgvar.ParamsRead();
            MenuEnable();
            Valtozokkiir();

        }

        #region Event procedures
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both paths sit in the program's absolute folder.
            string ris = prgvar.AbsPath() + "kontiahalo.xml";
            string rvs = prgvar.AbsPath() + "xkontahalo.xml";

            // This runs only while the old file exists and the new one does not. The content is
            // passed through strproc's Base64 helpers into the new file, and the old file is then
            // deleted, so later starts skip this block.
            if (System.IO.File.Exists(ris) && !System.IO.File.Exists(rvs))
            {
                var res = strproc.File2Base64String(ris, false);
                strproc.Base64String2File(rvs, res, true);
                System.IO.File.Delete(ris);
            }

            // These handlers are attached after the constructor's MenuEnable has already set
            // IsEnabled, so they only swap images on later enable/disable changes.
            btn_parameterek.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            btn_torzs.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            btn_konyvel.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            btn_lista.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            btn_archiv.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            btn_muvelet.IsEnabledChanged += btn_partnerek_IsEnabledChanged;
            // Starts the open-company and login flow as soon as the window is loaded.
            f01_Click(sender, e);

        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }
        #endregion
        #region Saját eljárások
        /// <summary>
        /// Builds an instance-level Help binding whose CanExecute always allows execution.
        /// </summary>
        private void SetF1CommandBinding()
        {
            CommandBinding dffg = new CommandBinding(ApplicationCommands.Help);
            dffg.CanExecute += new CanExecuteRoutedEventHandler(helpbinding_CanExecute);
            dffg.Executed += new ExecutedRoutedEventHandler(helpbinding_Executed);
            CommandBindings.Add(dffg);
            
            
        }

        /// <summary>
        /// Builds a help address keyed by the active window. For example, an active window named
        /// "wind_backup" adds "?id=wind_backup.html" to the base address. With no active window,
        /// the base address is opened.
        /// </summary>
        private void helpbinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string helpfilepath = "http://www.help.example/sugo/program/" ;
            Window mind = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            if (mind != null && !string.IsNullOrWhiteSpace(mind.Name))
            {
                helpfilepath = helpfilepath + "?id=" + mind.Name + ".html";
            }

            // For an unnamed window, a fixed page id is chosen by comparing the first 30
            // characters of its title with a fixed text. A title under 30 characters is skipped
            // before Substring is called.
            if (mind != null && string.IsNullOrWhiteSpace(mind.Name) && !string.IsNullOrWhiteSpace(mind.Title) && mind.Title.Length >= 30 && mind.Title.Substring(0, 30) == "Adatbázis csatlakozási paraméterek")
            {
                helpfilepath = helpfilepath + "?id=wind_dbconnections.html";
            }
            // Process.Start on a web address hands it to the system's default handler.
            Process.Start(helpfilepath);

        }
        private void helpbinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            
        }

        /// <summary>
        /// Refreshes the status texts and the window title from prgvar. With no open company, it
        /// clears them all and hides the period combo.
        /// </summary>
        public void Valtozokkiir()
        {

             if (prgvar.IsOpenCeg)
            {
                textBlock1.Text = "Cég: " + prgvar.Cegnev ;
                textBlock4.Text = "Programverzió: " + prgvar.prgver;
                // Demo mode shows no product or registration lines, and the title uses the demo
                // name.
                if (!prgvar.IsDemo)
                {
                    textBlock2.Text = "Sztorno verzió."+ prgvar.prgver + " - " + prgvar.Termekazonosito ;
                    // Purchased licenses show the update due date, rented ones show the expiry
                    // date.
                    if (!(prgvar.Regisztracio.Berelt))
                    {
                        // The date is shown in red when it has passed or is at most 15 days away.
                        // For example, a due date of today+10 gives 10 <= 15, so it is red. A date
                        // already past also gives a negative day count, which makes it red too.
                        if (prgvar.Updatedate < DateTime.Today)
                            textBlock3.Foreground = Brushes.Red;
                        if ((prgvar.Updatedate - DateTime.Today).Days <= 15)
                        {
                            textBlock3.Foreground = Brushes.Red;
                            textBlock3.Text = "Verziófrissítés esedékes: " + prgvar.Updatedate.ToString("yyyy.MM.dd");
                        }
                        else
                        {
                            textBlock3.Text = "Verziófrissítés esedékes: " + prgvar.Updatedate.ToString("yyyy.MM.dd");
                        }
                            
                    }
                    else
                    {
                        // A rented license turns red only once its expiry date is before today.
                        if (prgvar.Lejaratdate < DateTime.Today)
                            textBlock3.Foreground = Brushes.Red;
                        textBlock3.Text = "Bérelt verzió. Lérjárt: " + prgvar.Lejaratdate.ToString("yyyy.MM.dd");
                    }
                    Title = prgvar.programnev + " - " + prgvar.Regisztracio.Reg_ceg + " : " + prgvar.Cegnev;
                }
                else
                {
                    textBlock2.Text = "";
                    textBlock3.Text = "";
                    Title = prgvar.programnev + " - " + prgvar.demonev; ;
                }
                // The user line is only set when a user name is present, otherwise st0 keeps its
                // previous text.
                if (!string.IsNullOrEmpty(prgvar.Aktuseradat.krusernev))
                    st0.Text = "Felhasználó: " + prgvar.Aktuseradat.krusernev;                
                st1.Text = "Tárgyidőszak: ";
                comboBoxidoszak.Visibility = Visibility.Visible;
                
            }
            else
            {
                textBlock1.Text = "";
                textBlock2.Text = "";
                textBlock3.Text = "";
                st0.Text = "";
                st1.Text = "";
                comboBoxidoszak.Visibility = Visibility.Hidden;
                Title = prgvar.programnev;
            }
            
        }

        /// <summary>
        /// Restores the normal image when the pointer leaves a button. This happens only while the
        /// button is enabled, so a disabled button keeps its inactive image.
        /// </summary>
        private void btn_partnerek_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender == btn_parameterek)
            {
                if ((sender as Button).IsEnabled)
                {
                    parameterek_img_hover.Visibility = Visibility.Hidden;
                    parameterek_img.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_torzs)
            {
                if ((sender as Button).IsEnabled)
                {
                    torzs_img_hover.Visibility = Visibility.Hidden;
                    torzs_img.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_konyvel)
            {
                if ((sender as Button).IsEnabled)
                {
                    konyvel_img_hover.Visibility = Visibility.Hidden;
                    konyvel_img.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_lista)
            {
                if ((sender as Button).IsEnabled)
                {
                    lista_img_hover.Visibility = Visibility.Hidden;
                    lista_img.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_archiv)
            {
                if ((sender as Button).IsEnabled)
                {
                    archiv_img_hover.Visibility = Visibility.Hidden;
                    archiv_img.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_muvelet)
            {
                if ((sender as Button).IsEnabled)
                {
                    muvelet_img_hover.Visibility = Visibility.Hidden;
                    muvelet_img.Visibility = Visibility.Visible;
                }

            }


        }

        /// <summary>
        /// Shows the hover image of whichever button the pointer moves over, again only for enabled
        /// buttons.
        /// </summary>
        private void btn_partnerek_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender == btn_parameterek)
            {
                if ((sender as Button).IsEnabled)
                {
                    parameterek_img_hover.Visibility = Visibility.Visible;
                    parameterek_img.Visibility = Visibility.Hidden;
                }

            }

            if (sender == btn_torzs)
            {
                if ((sender as Button).IsEnabled)
                {
                    torzs_img_hover.Visibility = Visibility.Visible;
                    torzs_img.Visibility = Visibility.Hidden;
                }

            }

            if (sender == btn_konyvel)
            {
                if ((sender as Button).IsEnabled)
                {
                    konyvel_img_hover.Visibility = Visibility.Visible;
                    konyvel_img.Visibility = Visibility.Hidden;
                }

            }

            if (sender == btn_lista)
            {
                if ((sender as Button).IsEnabled)
                {
                    lista_img_hover.Visibility = Visibility.Visible;
                    lista_img.Visibility = Visibility.Hidden;
                }

            }

            if (sender == btn_archiv)
            {
                if ((sender as Button).IsEnabled)
                {
                    archiv_img_hover.Visibility = Visibility.Visible;
                    archiv_img.Visibility = Visibility.Hidden;
                }

            }

            if (sender == btn_muvelet)
            {
                if ((sender as Button).IsEnabled)
                {
                    muvelet_img_hover.Visibility = Visibility.Visible;
                    muvelet_img.Visibility = Visibility.Hidden;
                }

            }

        }

        /// <summary>
        /// Keeps exactly one of the three images of each button visible. An enabled button shows
        /// the normal image, a disabled one shows the inactive image, and the hover image is hidden
        /// either way.
        /// </summary>
        private void btn_partnerek_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == btn_parameterek)
            {
                if ((sender as Button).IsEnabled)
                {
                    parameterek_img_hover.Visibility = Visibility.Hidden;
                    parameterek_img.Visibility = Visibility.Visible;
                    parameterek_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    parameterek_img_hover.Visibility = Visibility.Hidden;
                    parameterek_img.Visibility = Visibility.Hidden;
                    parameterek_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_torzs)
            {
                if ((sender as Button).IsEnabled)
                {
                    torzs_img_hover.Visibility = Visibility.Hidden;
                    torzs_img.Visibility = Visibility.Visible;
                    torzs_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    torzs_img_hover.Visibility = Visibility.Hidden;
                    torzs_img.Visibility = Visibility.Hidden;
                    torzs_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_konyvel)
            {
                if ((sender as Button).IsEnabled)
                {
                    konyvel_img_hover.Visibility = Visibility.Hidden;
                    konyvel_img.Visibility = Visibility.Visible;
                    konyvel_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    konyvel_img_hover.Visibility = Visibility.Hidden;
                    konyvel_img.Visibility = Visibility.Hidden;
                    konyvel_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_lista)
            {
                if ((sender as Button).IsEnabled)
                {
                    lista_img_hover.Visibility = Visibility.Hidden;
                    lista_img.Visibility = Visibility.Visible;
                    lista_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    lista_img_hover.Visibility = Visibility.Hidden;
                    lista_img.Visibility = Visibility.Hidden;
                    lista_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_archiv)
            {
                if ((sender as Button).IsEnabled)
                {
                    archiv_img_hover.Visibility = Visibility.Hidden;
                    archiv_img.Visibility = Visibility.Visible;
                    archiv_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    archiv_img_hover.Visibility = Visibility.Hidden;
                    archiv_img.Visibility = Visibility.Hidden;
                    archiv_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

            if (sender == btn_muvelet)
            {
                if ((sender as Button).IsEnabled)
                {
                    muvelet_img_hover.Visibility = Visibility.Hidden;
                    muvelet_img.Visibility = Visibility.Visible;
                    muvelet_img_inaktiv.Visibility = Visibility.Hidden;
                }
                else
                {
                    muvelet_img_hover.Visibility = Visibility.Hidden;
                    muvelet_img.Visibility = Visibility.Hidden;
                    muvelet_img_inaktiv.Visibility = Visibility.Visible;
                }

            }

        }

        /// <summary>
        /// Reloads the period list and selects the current period. It then syncs
        /// prgvar.Aktidoszak_id with what the combo ended up selecting.
        /// </summary>
        private void IdoszakToDrpdown()
        {
                kontirdataprovider kdprov = new kontirdataprovider();
                // Clearing ItemsSource first makes the combo rebind even when the same list
                // instance is assigned again. While ItemsSource is null, the SelectionChanged
                // handler does nothing.
                comboBoxidoszak.ItemsSource = null;
                // This call is expected to refresh prgvar.idoszakok, which is bound on the next
                // line.
                kdprov.GetAllIdoszakWidthParams();
                comboBoxidoszak.ItemsSource = prgvar.idoszakok;
                comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
                // The cast assumes the source is a List<idoszakwidthparams>.
                if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
                {
                    // An id of 0 means no period is chosen, so the first period is taken.
                    if (prgvar.Aktidoszak_id == 0)
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                    else
                    {
                        // If the stored period is no longer in the list, the first one is used.
                        // For example, a stored id of 7 that is missing selects index 0, and
                        // Aktidoszak_id becomes that first period's id.
                        var idoszakwidthparams = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == prgvar.Aktidoszak_id);
                        if (idoszakwidthparams != null)
                        {
                            comboBoxidoszak.SelectedItem = idoszakwidthparams;
                        }
                        else
                        {
                            comboBoxidoszak.SelectedIndex = 0;
                        }


                    }
                    
                    // Reads the id back from the selection so prgvar and the combo agree. Each
                    // selection change above has already run comboBoxidoszak_SelectionChanged.
                    prgvar.Aktidoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            }
            else
            {
                // An empty list leaves no period. MenuEnable then disables the period-dependent
                // buttons.
                prgvar.Aktidoszak_id = 0;
            }
            
                
        }


        /// <summary>
        /// Stores the chosen period in prgvar and writes the user parameters through UserParamWrite
        /// on every change. If nothing is selected, only the id is reset to 0 and prgvar.Aktidoszak
        /// keeps its previous object.
        /// </summary>
        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxidoszak.ItemsSource != null)
            {
                kontirdataprovider kdprov = new kontirdataprovider();
                if (comboBoxidoszak.SelectedItem != null )
                {
                    prgvar.Aktidoszak = (comboBoxidoszak.SelectedItem as idoszakwidthparams);
                    prgvar.Aktidoszak_id = prgvar.Aktidoszak.idoszak_azonosito;
                }
                else
                {
                    prgvar.Aktidoszak_id = 0;
                }
                    
                kdprov.UserParamWrite();
            }
        }


        /// <summary>
        /// Sets the open, close and save buttons and the period combo from the open-company state.
        /// The save button also needs prgvar.Kellsave.
        /// </summary>
        private void MenuEnable()
        {
            buttonopen.Visibility = strproc.ConverToVisibility(!prgvar.IsOpenCeg);
            buttonclose.Visibility = strproc.ConverToVisibility(prgvar.IsOpenCeg);
            buttonsave.Visibility = prgvar.BooleanToVisibility(prgvar.IsOpenCeg && prgvar.Kellsave);

            comboBoxidoszak.Visibility = strproc.ConverToVisibility(prgvar.IsOpenCeg);

            // Parameters and master data need an open company and the matching right. Booking,
            // archive, lists and operations also need a selected period (Aktidoszak_id not 0).
            btn_parameterek.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Parameteres));
            btn_torzs.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Torzsek));
            btn_konyvel.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Konyveles) && prgvar.Aktidoszak_id!=0);
            btn_archiv.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Archiv) && prgvar.Aktidoszak_id != 0);
            btn_lista.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Lista) && prgvar.Aktidoszak_id != 0);
            btn_muvelet.IsEnabled = (prgvar.IsOpenCeg && ujogok.JogaVan(Muveletek) && prgvar.Aktidoszak_id != 0);
        }

        /// <summary>
        /// Closes every application window whose Name differs from this window's Name.
        /// </summary>
        private void Mindenablakbezar()
        {
            foreach (Window item in Application.Current.Windows)
            {
                if (item.Name != Name) item.Close();
            }

        }

        /// <summary>
        /// Returns true when the caller must not open a new window. When modal is true, any window
        /// besides this main one is enough to block, because Windows.Count includes the main
        /// window. Otherwise a window already open with the given name is activated and blocks. The
        /// name check works only because each launcher sets Name before showing its window.
        /// </summary>
        private bool Vanilyenablak(string name, bool modal = true)
        {
            
            if ((modal && Application.Current.Windows.Count > 1))
                return true; //Hadd csapkodj Ha modalnál vagy 1-nél több ablak.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.Name == name)
                    {
                    item.Activate();
                        return true; //Van már ilyen azaz legyen csak előtérben
                    }
                    
            }
            return false;
        }
        #endregion
        #region Menü és egyeb click eljárások
        /// <summary>
        /// Opens the company-selection dialog. On success it sets the company name and then shows
        /// the login dialog. A successful login updates the database and loads the periods. A
        /// failed login closes everything again through f01b_Click.
        /// </summary>
        private void f01_Click(object sender, RoutedEventArgs e)
        {//Adatbázisok megnyitása

            if (!Vanilyenablak("wind_cegynyit", true))
            {
                wind_cegynyit uj = new wind_cegynyit();
                uj.Owner = this;
                uj.Name = "wind_cegynyit";
                uj.ShowDialog();
                if (uj.DialogResult.HasValue && uj.DialogResult.Value)
                {
                    if (!prgvar.IsDemo)
                    {
                        // Outside demo mode, the company name comes from the data the company
                        // dialog left in prgvar.
                        prgvar.Cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                    }
                    else { prgvar.Cegnev = prgvar.demonev; }

                    wind_login windlog = new wind_login();
                    windlog.Owner = this;
                    windlog.ShowDialog();
                    if (windlog.DialogResult.HasValue && windlog.DialogResult.Value)
                    {

                        kontirdataprovider kdprov = new kontirdataprovider();
                        // The database update runs right after a successful login, before the
                        // period list is loaded.
                        kdprov.DatabaseUpdate();
                        if (prgvar.IsOpenCeg)
                        {
                            kdprov.IdoszakToDrpdown(ref comboBoxidoszak);
                        }

                        // When the company has no periods yet, the parameter tree is opened on the
                        // T004 item so one can be created, and the list is then reloaded.
                        if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count == 0)
                        {
                            treeparam windparams = new treeparam();
                            windparams.Owner = this;
                            windparams.Name = "wind_idoszakparams";
                            windparams.akttreeitem = "T004";
                            windparams.ShowDialog();            
                            kdprov.IdoszakToDrpdown(ref comboBoxidoszak);
                        }

                    }
                    else
                    {
                        f01b_Click(sender, null);
                    }

                }
                // This refresh runs whether or not the dialogs succeeded, so the labels and menu
                // always follow prgvar.
                Valtozokkiir();
                MenuEnable();
                kontirdataprovider.Get45PlusFromRegistry();
            }

        }

        /// <summary>
        /// Closes all other windows, resets the program variables, and then redraws the status and
        /// menu as in the closed state.
        /// </summary>
        private void f01b_Click(object sender, RoutedEventArgs e)
        {//Adatbázisok lezárása
            Mindenablakbezar();
            prgvar.Programvaltozokalapraallit();
            Valtozokkiir();
            MenuEnable();
        }
        /// <summary>
        /// After the backup dialog closes, the period list is reloaded, since a backup operation
        /// may change the data. Exceptions from the reload are swallowed.
        /// </summary>
        private void f50007_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_backup", true))
            {
                wind_backup dbv = new wind_backup();
                dbv.Owner = this;
                dbv.Name = "wind_backup";
                dbv.ShowDialog();
                try
                {
                    IdoszakToDrpdown();
                }
                catch { }

                try
                {
                    IdoszakToDrpdown();
                }
                catch { }

            }

        }

        private void f02_Click(object sender, RoutedEventArgs e)
        {//kilépés
            // Shutting down the application closes every window.
            Application.Current.Shutdown();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed web address through the system's default handler.
            string helpfilepath = "http://www.vendor.example";
            Process.Start(helpfilepath);
        }

        /// <summary>
        /// Opens the master-data tree modally unless it is blocked by Vanilyenablak.
        /// </summary>
        private void btn_torzs_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_torzsek", true))
            {
                kontirdotnet.torzsek.treetorzsek windparams = new torzsek.treetorzsek();
                windparams.Owner = this;
                windparams.Name = "wind_torzsek";
                windparams.ShowDialog();                 
            }

        }
        #endregion

        /// <summary>
        /// After the parameter window closes, the periods and the menu are refreshed, because
        /// periods may have been added or removed there.
        /// </summary>
        private void buttonparam_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_idoszakparams", true))
            {
                treeparam windparams = new treeparam();
                windparams.Owner = this;
                windparams.Name = "wind_idoszakparams";
                windparams.ShowDialog();      
                IdoszakToDrpdown();
                MenuEnable();
            }

        }


        /// <summary>
        /// Booking and archive use the same konyvel window, told apart by Tools (false here) and by
        /// Name. They are shown non-modally, so the check is by name only and an open copy is just
        /// activated.
        /// </summary>
        private void btn_konyvel_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_konyveles", false))
            {
                kontirdotnet.konyveles.konyvel treekonyvel = new konyvel();
                treekonyvel.Owner = this;
                treekonyvel.Tools = false;
                treekonyvel.Name = "wind_konyveles";
                treekonyvel.Show();
            }

        }
        private void btn_archiv_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_archiv", false))
            {
                kontirdotnet.konyveles.konyvel folyszamla = new konyvel();
                folyszamla.Owner = this;
                // Tools set to true makes this konyvel instance the archive window.
                folyszamla.Tools = true;
                folyszamla.Name = "wind_archiv";
                folyszamla.Show();
            }
        }
        /// <summary>
        /// The operations tree is modal and cannot open while any other window is open.
        /// </summary>
        private void btn_muvelet_Click(object sender, RoutedEventArgs e)
        {
            if (!Vanilyenablak("wind_muvelettree", true))
            {
                kontirdotnet.muveletek.muvelettree muveletek = new muvelettree();
                muveletek.Owner = this;
                muveletek.Name = "wind_muvelettree";
                muveletek.ShowDialog();
            }
        }

        private void btn_lista_Click(object sender, RoutedEventArgs e)
        {
            // Only the name is checked here, although the list window is then shown as a modal
            // dialog.
            if (!Vanilyenablak("wind_listaktree", false))
            {
                var listak = new listaktree();
                listak.Owner = this;
                listak.Name = "wind_listaktree";
                listak.ShowDialog();
            }


        }
    }
}
