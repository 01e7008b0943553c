/*
 * Runs a WPF window that lists the documents attached to a record, lets the user add, edit, delete
 * and view them, and manages the two-level category lists they are filed under. The dokstack,
 * dokuj and scenner grids act as pages: StackVisibility shows one and hides the others, so the
 * flow goes list → edit form → optional scanner page and back again. A document's content comes
 * from a chosen file or from a TWAIN scan shown in image1. Mentes saves the record through
 * kontirdataprovider and then writes the content under the document's GUID. The shared fields tip,
 * tipus, newormodi and voltscenneles carry the mode between handlers, so they must be set before
 * Mentes or DokAdatCheck runs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for dokpopup.xaml
    /// </summary>
    public partial class dokpopup : Window
    {
        /// <summary>
        /// Created in Window_Loaded. The select, scan and upload handlers use it, so they depend on
        /// that event having run first.
        /// </summary>
        protected WpfTwain TwainInterface = null;
        /// <summary>
        /// Natural width and height of the image first put into image1. Scrollbarsegit multiplies
        /// them by the zoom factor to size the scroll area.
        /// </summary>
        double origw;
        double origh;
        public int dokid;
        public short ev;
        public int biztipid;
        public int bszam;
        public short besorolas;
        public int partnerid;
        /// <summary>
        /// Selects how the window behaves once an action finishes: with 0 or 2 it goes back to the
        /// list and reloads it, and with 1 it closes with a DialogResult. Only 2 loads the list
        /// when the window opens.
        /// </summary>
        public int tip;
        /// <summary>
        /// Filled only after a successful save in mode tip 1, so the caller can read the chosen
        /// main and sub category. Mentes also reads alkategoriaid back as the old category when it
        /// modifies a document in that mode.
        /// </summary>
        public int fokategoriaid;
        public int alkategoriaid;
        /// <summary>
        /// Source of the content for the document being edited: 0 none chosen yet, 1 file (see
        /// filenev), 2 scan.
        /// </summary>
        int tipus;
        string filenev;
        /// <summary>
        /// Marks that a scan is present. DokAdatCheck needs it when tipus is 2.
        /// </summary>
        bool voltscenneles;
        /// <summary>
        /// 0 new, 1 modify, 2 delete. It decides which branch Mentes takes and whether the
        /// file/scan controls are shown.
        /// </summary>
        public short newormodi;
        kontirdataprovider dbclient = new kontirdataprovider();

        public dokpopup()
        {            
            InitializeComponent();

            origw = 0;
            origh = 0;
            dokid = 0;
            ev = 0;
            biztipid = 0;
            bszam = 0;
            besorolas = 0;
            partnerid = 0;
            tip = 0;
            fokategoriaid = 0;
            alkategoriaid = 0;
            tipus = 0;
            filenev = string.Empty;
            voltscenneles = false;
            newormodi = 0;

            // The scale transform must be child 0 of the group, because the wheel and slider
            // handlers cast Children[0] to ScaleTransform. Scrollbarsegit looks up the translate
            // transform by type.
            TransformGroup group = new TransformGroup();
            ScaleTransform st = new ScaleTransform();
            group.Children.Add(st);
            TranslateTransform tt = new TranslateTransform();
            group.Children.Add(tt);

            image1.RenderTransform = group;

            this.Loaded += new RoutedEventHandler(dokpopup_Loaded);
        }

        void dokpopup_Loaded(object sender, RoutedEventArgs e)
        {
            if (tip == 2) //működés bizonylatnál
            {
                // Only mode 2 loads the list here, filtered by partnerid as well. In the other
                // modes dgItems has no ItemsSource until the caller loads one, or until a later
                // reload.
                dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, partnerid));
                StackVisibility(dokstack);
            }                
        }

        /// <summary>
        /// The type check is exact, so only direct children of LayoutRoot whose type is Grid take
        /// part. Hidden keeps each grid's layout space, unlike Collapsed.
        /// </summary>
        private void StackVisibility(Grid sender)
        {
            foreach (UIElement ui in LayoutRoot.Children)
            {
                if (ui.GetType() == typeof(Grid))
                {
                    if (ui == sender) ui.Visibility = System.Windows.Visibility.Visible;
                    else ui.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Binds the document list and restores the selection. It chooses the row whose dokid
        /// matches the current field, or the first row if none matches (for example, with dokid 0
        /// after a new list).
        /// </summary>
        private void dbclient_GetAllfelbonttipusCompleted(List<dokdisplayseged> Result)
        {
            dgItems.ItemsSource = Result;

            if ((dgItems.ItemsSource as List<dokdisplayseged>).Count > 0)
            {
                List<dokdisplayseged> felbonttipusok = dgItems.ItemsSource as List<dokdisplayseged>;
                if (dokid > 0) dgItems.SelectedItem = felbonttipusok.Find(i => i.dokid == dokid);
                if (dgItems.SelectedItem == null) dgItems.SelectedItem = felbonttipusok[0];
                dgItems.UpdateLayout();
                // UpdateLayout runs first so the grid has generated its rows before
                // ScrollIntoView, which scrolls to the chosen row.
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                dgItems.Focus();
            }
            else dgItems_SelectionChanged(dgItems, null);
        }

        /// <summary>
        /// Computes the button states from the list and the selection. It casts ItemsSource to a
        /// list, so it expects a list to be bound already. "New" is always enabled, while modify,
        /// delete and view need a selected row.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int count = (dgItems.ItemsSource as List<dokdisplayseged>).Count();
            var q = dgItems.SelectedItem as dokdisplayseged;
            bool selok = (q != null);

            btn_ftipuj.IsEnabled = true;
            btn_ftipmodi.IsEnabled = (count > 0 && selok);
            btn_ftipdel.IsEnabled = (count > 0 && selok);

            btn_ftipview.IsEnabled = (count > 0 && selok);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribes to transfer-ready and close-request events. Both re-enable the scan
            // buttons that ScanButton_Click and ScanUIButton_Click disable.
            this.TwainInterface = new WpfTwain();
            this.TwainInterface.TwainTransferReady += new TwainTransferReadyHandler(this.TwainWin_TwainTransferReady);
            this.TwainInterface.TwainCloseRequest += new TwainEventHandler(TwainUIClose);
            this.TwainInterface.TwainCloseOk += new TwainEventHandler(TwainInterface_TwainCloseOk);
            this.ClearThumbnails();
        }

        void TwainInterface_TwainCloseOk(WpfTwain sender)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void TwainWin_TwainTransferReady(WpfTwain sender, List<System.Windows.Media.ImageSource> imageSources)
        {
            // The buttons come back only if the wrapper reports that scanning has stopped.
            // Activate brings this window back to the front after the scanner's own UI.
            UpdateScanButtons(!this.TwainInterface.IsScanning);
            foreach (ImageSource src in imageSources)
                this.AddImageThumbnail(src);
            this.Activate();
        }

        private void TwainUIClose(WpfTwain sender)
        {
            UpdateScanButtons(true);
        }

        private void SelecctButton_Click(object sender, RoutedEventArgs e)
        {
            this.TwainInterface.Select();
        }

        /// <summary>
        /// The image is cleared before acquiring, so the first transferred page becomes the shown
        /// image (see AddImageThumbnail). The buttons stay disabled until the transfer or close
        /// event fires. The only difference from ScanUIButton_Click is the false passed to Acquire.
        /// </summary>
        private void ScanButton_Click(object sender, RoutedEventArgs e)
        {
            this.ClearThumbnails();
            this.UpdateScanButtons(false);
            this.TwainInterface.Acquire(false);
        }

        private void ScanUIButton_Click(object sender, RoutedEventArgs e)
        {
            this.ClearThumbnails();
            this.UpdateScanButtons(false);
            this.TwainInterface.Acquire(true);
        }

        private void UpdateScanButtons(bool enabled)
        {
            // One chained assignment sets all six controls, the zoom slider included, to the same
            // state.
            SelectButton.IsEnabled = ScanButton.IsEnabled = ScanUIButton.IsEnabled = ClearButton.IsEnabled = Upload.IsEnabled = slider1.IsEnabled = enabled;
        }

        private void Thumbnail_Click(object sender, RoutedEventArgs e)
        {
            // Expects a button whose Content is an Image. Any other sender or content makes these
            // casts throw.
            Button btn = (Button)sender;
            Image img = (Image)btn.Content;
            this.image1.Source = img.Source;
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            ClearThumbnails();
            // Leaves the scanner page: back to the list in modes 0 and 2, or the dialog closes
            // with false in mode 1.
            if (tip == 0) StackVisibility(dokstack);
            if (tip == 1) DialogResult = false;
            if (tip == 2) StackVisibility(dokstack);
        }

        /// <summary>
        /// Builds an Image control for the source, but only changes image1 when image1 is empty.
        /// After ClearThumbnails, therefore, only the first page of a transfer is shown and its
        /// size is recorded for zooming.
        /// </summary>
        public void AddImageThumbnail(ImageSource src)
        {
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Source = src;
            img.Stretch = System.Windows.Media.Stretch.Uniform;

            if (image1.Source == null && src != null)
            {
                this.image1.Source = src;
                origw = src.Width;
                origh = src.Height;
                Scrollbarsegit();
            }
        }

        public void ClearThumbnails()
        {
            this.image1.Source = null;
        }

        /// <summary>
        /// Writes or removes a document's content on disk. The file name is prgvar.DokDirCeg joined
        /// directly to the dokguid, so that path string must already end with a separator.
        /// </summary>
        public void UploadImage(dokdisplayseged adat, bool delete = false)
        {
            if (!delete) 
            {
                if (tipus == 1) //fájlfeltöltés
                {
                    try
                    {
                        // Keeps the source file's extension. Copy overwrites an existing target,
                        // and any failure only shows a message: the database record saved before
                        // this call stays in place.
                        string ext = Path.GetExtension(filenev);
                        string destFile = prgvar.DokDirCeg + adat.dokguid.ToString() + ext;
                        File.Copy(filenev, destFile, true);
                    }
                    catch
                    {
                        //sikertelen fájlmásolás a kiválasztott mappába
                        MessageBox.Show("Nem sikerült a fájlt a dokumentum mappába másolni!");
                    }
                }

                if (tipus == 2) //szkennelés
                {
                    string destFile = prgvar.DokDirCeg + adat.dokguid.ToString() + ".jpg";
                    // The file is created before encoding. A failure then closes it and deletes
                    // the partial JPEG, so no broken file is left under the GUID.
                    FileStream stream = new FileStream(destFile, FileMode.Create);

                    try
                    {
                        var encoder = new JpegBitmapEncoder();
                        // Encodes whatever image1 currently shows. It must be a BitmapSource, or
                        // BitmapFrame.Create receives null and the catch runs.
                        var source = image1.Source as BitmapSource;
                        BitmapFrame bitmapFrame = BitmapFrame.Create(source);
                        encoder.Frames.Add(bitmapFrame);
                        encoder.Save(stream);
                        stream.Flush();
                    }
                    catch
                    {
                        //sikertelen scenner mentés
                        stream.Close();
                        File.Delete(destFile);
                        MessageBox.Show("Nem sikerült menteni a szkennelt dokumentumot!");
                    }

                    stream.Close();
                }
            }
            else //Dokumentum törlése
            {
                // The extension depends on how the content was added (the file's own, or .jpg for
                // scans), so every file named after the GUID is deleted, whatever its extension.
                string[] fdir = Directory.GetFiles(prgvar.DokDirCeg, adat.dokguid.ToString() + ".*");
                foreach (string fname in fdir)
                {
                    File.Delete(fname);
                }
            }
        }

        private void image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a drag the image may have moved, so the scroll area is resized to match.
            image1.ReleaseMouseCapture();
            Scrollbarsegit();
        }

        private void image_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Each wheel notch changes both scale axes by 0.2, which keeps the aspect ratio. Shrinking
        /// happens only while ScaleX is above 0.4 and growing only while it is below 10: from 1.0,
        /// one notch up gives 1.2. The slider is then synced without re-applying the scale.
        /// </summary>
        private void image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var transer = (TransformGroup)image1.RenderTransform;
            var st = (ScaleTransform)transer.Children[0];
            double zoom = e.Delta > 0 ? .2 : -.2;
            if (zoom < 0) //kicsinyítünk 0.2x
            {
                if (st.ScaleX > 0.4) //minimum ennyi lehet zoom 
                {
                    st.ScaleX += zoom;
                    st.ScaleY += zoom;
                }
            }
            else //nagyítunk 0.2x
            {
                if (st.ScaleX < 10)//maximum ennyi lehet zoom
                {
                    st.ScaleX += zoom;
                    st.ScaleY += zoom;
                }
            }
            slider1_ValueSet(st.ScaleX);
            Scrollbarsegit();
        }

        /// <summary>
        /// Sizes the p0 panel to the zoomed image plus any translation offset, so the scroll area
        /// covers the whole image. Example: origw 800, ScaleX 1.5 and translate X -50 give
        /// 800*1.5+50 = 1250. realSbW is 0 and adds nothing.
        /// </summary>
        private void Scrollbarsegit()
        {
            var transer = (TransformGroup)image1.RenderTransform;
            var st = (ScaleTransform)transer.Children[0];
            int realSbW = 0;
            TranslateTransform trst = (TranslateTransform)(((TransformGroup)image1.RenderTransform).Children.First(tr => tr is TranslateTransform));
            p0.Width = origw * st.ScaleX + Math.Abs(trst.X) + realSbW;
            p0.Height = origh * st.ScaleY + Math.Abs(trst.Y) + realSbW;
        }

        private void slider1_ValueSet(double newvalue)
        {
            // The handler is detached while the value is set, so moving the slider to match a
            // wheel zoom does not run slider1_ValueChanged and scale the image a second time.
            slider1.ValueChanged -= slider1_ValueChanged;
            slider1.Value = newvalue;
            slider1.ValueChanged += slider1_ValueChanged;
        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // image1 can still be null if the slider raises this while the XAML is being loaded.
            if (image1 != null)
            {
                var transer = (TransformGroup)image1.RenderTransform;
                var st = (ScaleTransform)transer.Children[0];
                double zoom = e.NewValue;
                // The slider value is used directly as the scale factor, so a value of 2 doubles
                // the image on both axes.
                st.ScaleX = zoom;
                st.ScaleY = zoom;
                Scrollbarsegit();
            }
        }

        /// <summary>
        /// Reloads the sub-category list for the chosen main category and selects its first entry.
        /// Only categories with kattip 0 can be renamed or deleted; other kinds remain selectable.
        /// </summary>
        private void cbKatID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbKatID.SelectedItem != null)
            {
                csAlkatID.ItemsSource = dbclient.KategoriakRead((cbKatID.SelectedItem as kategoria).kategoriaid);
                if ((csAlkatID.ItemsSource as List<kategoria>).Count() > 0) csAlkatID.SelectedIndex = 0;
                btn_katuj.IsEnabled = true;
                btn_katmodi.IsEnabled = ((cbKatID.SelectedItem as kategoria).kattip == 0);
                btn_katdel.IsEnabled = ((cbKatID.SelectedItem as kategoria).kattip == 0);
            }
            else
            {
                btn_katmodi.IsEnabled = false;
                btn_katdel.IsEnabled = false;
            }
        }

        private void csAlkatID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (csAlkatID.SelectedItem != null)
            {
                btn_alkatuj.IsEnabled = true;
                btn_alkatmodi.IsEnabled = ((csAlkatID.SelectedItem as kategoria).kattip == 0);
                btn_alkatdel.IsEnabled = ((csAlkatID.SelectedItem as kategoria).kattip == 0);
            }
            else
            {
                btn_alkatmodi.IsEnabled = false;
                btn_alkatdel.IsEnabled = false;
            }
        }

        /// <summary>
        /// One handler serves all six category buttons and works out the action from the sender.
        /// Each branch builds a kategoria and calls KatMuv, then passes the returned id to
        /// kategoriaujmodi along with the combo to reload and its parent id (0 for main
        /// categories).
        /// </summary>
        private void btn_katuj_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn_katuj)
            {
                //uj
                kategoriaPopup kpopup = new kategoriaPopup();
                kpopup.Owner = this;
                kpopup.txtTitle.Text = "Új főkategória felvitele";
                kpopup.ShowDialog();
                if (kpopup.DialogResult == true)
                {
                    kategoria akt = new kategoria();
                    akt.kategoria_szulo = 0;
                    akt.kattip = 0;
                    akt.kategorianev = kpopup.tb_nev.Text;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Uj), cbKatID, 0);
                }
            }

            if (sender == btn_katmodi && cbKatID.SelectedItem != null)
            {
                //modi
                kategoriaPopup kpopup = new kategoriaPopup();                
                kpopup.Owner = this;
                kpopup.txtTitle.Text = "Főkategória módosítása";
                kpopup.tb_nev.Text = (cbKatID.SelectedItem as kategoria).kategorianev;
                kpopup.ShowDialog();
                if (kpopup.DialogResult == true)
                {
                    kategoria akt = new kategoria();
                    akt.kategoria_szulo = 0;
                    akt.kattip = 0;
                    akt.kategoriaid = (cbKatID.SelectedItem as kategoria).kategoriaid;
                    akt.kategorianev = kpopup.tb_nev.Text;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Modi), cbKatID, 0);
                }
            }

            if (sender == btn_alkatuj && cbKatID.SelectedItem != null)
            {
                //uj
                kategoriaPopup kpopup = new kategoriaPopup();
                kpopup.txtTitle.Text = "Új alkategória felvitele";
                kpopup.Owner = this;
                kpopup.ShowDialog();
                if (kpopup.DialogResult == true)
                {
                    kategoria akt = new kategoria();
                    // The new sub-category's parent is the selected main category, and the same id
                    // is used as the owner when the sub list is reloaded.
                    akt.kategoria_szulo = (cbKatID.SelectedItem as kategoria).kategoriaid;
                    akt.kattip = 0;
                    akt.kategorianev = kpopup.tb_nev.Text;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Uj), csAlkatID, (cbKatID.SelectedItem as kategoria).kategoriaid);
                }
            }

            if (sender == btn_alkatmodi && cbKatID.SelectedItem != null && csAlkatID.SelectedItem != null)
            {
                //modi
                kategoriaPopup kpopup = new kategoriaPopup();
                kpopup.Owner = this;
                kpopup.txtTitle.Text = "Alkategória módosítása";
                kpopup.tb_nev.Text = (csAlkatID.SelectedItem as kategoria).kategorianev;
                kpopup.ShowDialog();
                if (kpopup.DialogResult == true)
                {
                    kategoria akt = new kategoria();
                    // The modify request sends parent 0, even for a sub-category. The list is
                    // still reloaded under the selected main category.
                    akt.kategoria_szulo = 0;
                    akt.kattip = 0;
                    akt.kategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                    akt.kategorianev = kpopup.tb_nev.Text;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Modi), csAlkatID, (cbKatID.SelectedItem as kategoria).kategoriaid);
                }
            }

            if (sender == btn_katdel && cbKatID.SelectedItem != null)
            {
                //törlés
                if (MessageBox.Show(this,
                    string.Format("Biztosan törli a főkategóriát?"),
					prgvar.sicSMW(), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // Only the id is set for a delete. KatMuv returns 0 on success here, and
                    // kategoriaujmodi then selects the first remaining entry.
                    kategoria akt = new kategoria();
                    akt.kategoriaid = (cbKatID.SelectedItem as kategoria).kategoriaid;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Del), cbKatID, 0);
                }
            }

            if (sender == btn_alkatdel && csAlkatID.SelectedItem != null)
            {
                //törlés
                if (MessageBox.Show(this,
                    string.Format("Biztosan törli az alkategóriát?"),
					prgvar.sicSMW(), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    kategoria akt = new kategoria();
                    akt.kategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                    kategoriaujmodi(dbclient.KatMuv(dbclient.wkdc, akt, kontirdataprovider.UjModiDel.Del), csAlkatID, (cbKatID.SelectedItem as kategoria).kategoriaid);
                }
            }
        }

        /// <summary>
        /// Interprets KatMuv's result. A non-negative id reloads the combo from the owner's
        /// children and selects the record with that id, or the first entry when the id is 0. The
        /// value -2 reports missing rights and -1 reports a failed operation; other negative values
        /// do nothing.
        /// </summary>
        private void kategoriaujmodi(int id, ComboBox cbox, int owner)
        {
            if (id >= 0)
            {
                cbox.ItemsSource = dbclient.KategoriakRead(owner);
                if ((cbox.ItemsSource as List<kategoria>).Count() > 0)
                {
                    if (id > 0) cbox.SelectedItem = (cbox.ItemsSource as List<kategoria>).Find(p => p.kategoriaid == id);
                    else cbox.SelectedIndex = 0;
                }
            }
            else
            {
                if (id == -2) MessageBox.Show(this, string.Format("Felhasználási jog hiányzik a kategória művelethez."), "Kategória művelet", MessageBoxButton.OK, MessageBoxImage.Error);
                if (id == -1) MessageBox.Show(this, string.Format("Kategória művelet sikertelen volt."), "Kategória művelet", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// One handler serves the new, modify and delete document buttons. The new and modify
        /// branches fill the edit form and switch to it, while delete works directly from the list.
        /// </summary>
        private void btn_ftipuj_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btn_ftipuj)
            {
                //első feltöltés
                int katid = 6;
                if (tip == 2) katid = 9;
                cbKatID.ItemsSource = dbclient.KategoriakRead();
                cbKatID.SelectedItem = (cbKatID.ItemsSource as List<kategoria>).Find(p => p.kategoriaid == katid);
                cbKatID.DisplayMemberPath = "kategorianev";
                if (cbKatID.SelectedItem != null)
                {
                    csAlkatID.ItemsSource = dbclient.KategoriakRead((cbKatID.SelectedItem as kategoria).kategoriaid);
                    if (tip == 2) csAlkatID.SelectedItem = (csAlkatID.ItemsSource as List<kategoria>).Find(p => p.kategoriaid == 5);
                    csAlkatID.DisplayMemberPath = "kategorianev";
                }

                int count = (dgItems.ItemsSource as List<dokdisplayseged>).Count;
                // The default name counts the listed documents plus one: with 3 rows it becomes
                // Dokumentum_4.
                tb_nev.Text = string.Format("Dokumentum_{0}", ++count);
                tb_megj.Text = string.Empty;
                // tipus is reset so the user must choose a file or scan again before DokAdatCheck
                // allows a new save.
                tipus = 0;
                dokid = 0;
                filenev = string.Empty;
                txtfajlnev.Text = "Válassza ki a feltöltendő fájlt";
                newormodi = 0;

                StackVisibility(dokuj);
                tb_nev.Focus();
            }

            if (sender == btn_ftipmodi && dgItems.SelectedItem != null)
            {
                //modositás
                dokdisplayseged akt = (dgItems.SelectedItem as dokdisplayseged);
                cbKatID.ItemsSource = dbclient.KategoriakRead();
                // The form is filled from the selected row: its kategoria_szulo chooses the main
                // category and its kategoriaid the sub-category.
                cbKatID.SelectedItem = (cbKatID.ItemsSource as List<kategoria>).Find(p => p.kategoriaid == akt.kategoria_szulo);
                cbKatID.DisplayMemberPath = "kategorianev";
                if (cbKatID.SelectedItem != null)
                {
                    csAlkatID.ItemsSource = dbclient.KategoriakRead((cbKatID.SelectedItem as kategoria).kategoriaid);
                    csAlkatID.SelectedItem = (csAlkatID.ItemsSource as List<kategoria>).Find(p => p.kategoriaid == akt.kategoriaid);
                    csAlkatID.DisplayMemberPath = "kategorianev";
                }
                tb_nev.Text = akt.doknev;
                tb_megj.Text = akt.dokmegjegyzes;
                tipus = 0;
                filenev = string.Empty;
                newormodi = 1;
                dokid = akt.dokid;

                StackVisibility(dokuj);
                tb_nev.Focus();
            }

            if (sender == btn_ftipdel && dgItems.SelectedItem != null)
            {
                //torles
                if (MessageBox.Show(string.Format("Biztosan törli az alábbi dokumentumot?{0}\"{1}\"", Environment.NewLine, (dgItems.SelectedItem as dokdisplayseged).doknev),
					prgvar.sicSMW(), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    var akt = (dgItems.SelectedItem as dokdisplayseged);
                    newormodi = 2;
                    // With newormodi 2 the provider deletes the record, and a return of 0 means
                    // success. The files are removed only after that, so a failed delete leaves
                    // the content on disk.
                    dokid = dbclient.DokumentumNewOrModi(ref akt, newormodi);
                    if (dokid == 0)
                    {
                        UploadImage(akt, true);
                        if (tip == 0) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, 0));
                        if (tip == 1) DialogResult = true;
                        if (tip == 2) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, partnerid));
                    }
                    else
                    {
                        MessageBox.Show("Nem sikerült törölni a dokumentumot!");
                    }
                }
            }

            // The file and scan controls are visible only for a new document, because modifying
            // changes only the name, note and category.
            txtfajlnevf.Visibility = prgvar.BooleanToVisibility(newormodi == 0);
            txtfajlnev.Visibility = prgvar.BooleanToVisibility(newormodi == 0);
            btFile.Visibility = prgvar.BooleanToVisibility(newormodi == 0);
            btscan.Visibility = prgvar.BooleanToVisibility(newormodi == 0);
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Mentes();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaving the form discards any chosen source, so the next new document must pick a
            // file or scan again.
            tipus = 0;
            voltscenneles = false;
            if (tip == 0) StackVisibility(dokstack);
            if (tip == 1) DialogResult = false;
            if (tip == 2) StackVisibility(dokstack);
        }

        /// <summary>
        /// Checks the edit form in order and stops at the first problem, showing a message. It
        /// returns true only when every check passes.
        /// </summary>
        private bool DokAdatCheck()
        {
            if (string.IsNullOrEmpty(tb_nev.Text.Trim()))
            {
                MessageBox.Show("A dokumentum név megadása kötelező!");
                tb_nev.Focus();
                return false;
            }
            else if (cbKatID.SelectedItem == null)
            {
                MessageBox.Show("Kérem válassza ki a fő csoportot!");
                cbKatID.Focus();
                return false;
            }
            else if (csAlkatID.SelectedItem == null)
            {
                MessageBox.Show("Kérem válassza ki a csoportot!");
                csAlkatID.Focus();
                return false;
            }
            else if ((newormodi == 0) && tipus == 0 || (tipus == 1 && string.IsNullOrEmpty(filenev)))
            {
                MessageBox.Show("A mentéshez fájlt kell választani vagy szkennelni!");
                return false;
            }
            else if (newormodi == 0 && tipus == 2 && !voltscenneles)
            {
                MessageBox.Show("A mentéshez szkenneljen be egy dokumentumot!");
                return false;
            }
            else return true;
        }

        /// <summary>
        /// voltscenneles is set first so the scan check in DokAdatCheck passes while the form is
        /// only being validated. It is then cleared on the way to the scanner page, and
        /// Upload_Click sets it again from the image actually shown.
        /// </summary>
        private void btscan_Click(object sender, RoutedEventArgs e)
        {
            tipus = 2;
            voltscenneles = true;
            ClearThumbnails();
            if (DokAdatCheck())
            {
                voltscenneles = false;
                StackVisibility(scenner);
            }
        }

        private void btFile_Click(object sender, RoutedEventArgs e)
        {
            FileDialog fd = new OpenFileDialog();
            // tipus and filenev change only when the user confirms the dialog. Cancelling keeps
            // any earlier choice.
            if (fd.ShowDialog() == true)
            {
                txtfajlnev.Text = fd.FileName;
                filenev = fd.FileName;
                tipus = 1;
            }
        }

        /// <summary>
        /// Validates, saves the record and, for a new document, stores its content. It then
        /// refreshes or closes according to tip. If validation fails it shows the edit form again,
        /// which matters when the call comes from the scanner page.
        /// </summary>
        private void Mentes()
        {
            if (DokAdatCheck())
            {
                dokdisplayseged akt = new dokdisplayseged();
                if (newormodi == 0)
                {
                    akt.biztipid = biztipid;
                    akt.bszam = bszam;
                    // Every new document gets a fresh GUID, and the content file is named after
                    // it.
                    akt.dokguid = Guid.NewGuid();
                    akt.dokid = 0;
                    akt.dokmegjegyzes = tb_megj.Text.Trim();
                    akt.doknev = tb_nev.Text.Trim();
                    akt.ev = ev;
                    akt.partnerid = partnerid;
                    akt.kategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                    dokid = dbclient.DokumentumNewOrModi(ref akt, newormodi);
                    // Success is judged by the dokid written back into akt through ref, and only
                    // then is the content copied or encoded.
                    if (akt.dokid > 0)
                    {
                        dokid = akt.dokid;
                        UploadImage(akt, false);
                        if (tip == 0) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, 0));
                        if (tip == 1)
                        {
                            fokategoriaid = (cbKatID.SelectedItem as kategoria).kategoriaid;
                            alkategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                            DialogResult = true;
                        }
                        if (tip == 2) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, partnerid));
                    }
                    else
                    {
                        MessageBox.Show("Nem sikerült megmenteni a dokumentumot!");
                    }
                }

                if (newormodi == 1)
                {
                    // In modes 0 and 2 the id and old category come from the selected list row. In
                    // mode 1 they come from the public dokid and alkategoriaid fields.
                    dokdisplayseged dispo;
                    if (tip == 0)
                    {
                        dispo = dgItems.SelectedItem as dokdisplayseged;
                        akt.dokid = dispo.dokid;
                        akt.kategoriaid_old = dispo.kategoriaid;
                    }
                    if (tip == 2)
                    {
                        dispo = dgItems.SelectedItem as dokdisplayseged;
                        akt.dokid = dispo.dokid;
                        akt.kategoriaid_old = dispo.kategoriaid;
                    }
                    if (tip == 1)
                    {
                        akt.dokid = dokid;
                        akt.kategoriaid_old = alkategoriaid;
                    }
                    akt.biztipid = biztipid;
                    akt.bszam = bszam;
                    // This branch also assigns a fresh GUID and uploads no content.
                    akt.dokguid = Guid.NewGuid();
                    akt.dokmegjegyzes = tb_megj.Text.Trim();
                    akt.doknev = tb_nev.Text.Trim();
                    akt.ev = ev;
                    akt.partnerid = partnerid;
                    akt.kategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                    dokid = dbclient.DokumentumNewOrModi(ref akt, newormodi);
                    // A modification counts as successful only if akt comes back with an id and
                    // the provider returns 0.
                    if (akt.dokid > 0 && dokid == 0)
                    {
                        dokid = akt.dokid;
                        if (tip == 0) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, 0));
                        if (tip == 1)
                        {
                            fokategoriaid = (cbKatID.SelectedItem as kategoria).kategoriaid;
                            alkategoriaid = (csAlkatID.SelectedItem as kategoria).kategoriaid;
                            DialogResult = true;
                        }
                        if (tip == 2) dbclient_GetAllfelbonttipusCompleted(dbclient.GetDokumentumok(ev, biztipid, bszam, partnerid));
                    }
                    else
                    {
                        MessageBox.Show("Nem sikerült megmenteni a dokumentumot!");
                    }
                }

                // Modes 0 and 2 go back to the list after a save attempt, successful or not. Mode
                // 1 stays open unless a success closed it.
                if (tip == 0) StackVisibility(dokstack);
                if (tip == 2) StackVisibility(dokstack);
            }
            else StackVisibility(dokuj);
        }

        private void Upload_Click(object sender, RoutedEventArgs e)
        {
            // The scan check in DokAdatCheck then depends on whether a scanned image is actually
            // on screen.
            voltscenneles = (image1.Source != null);
            Mentes();
        }

        private void btn_ftipview_Click(object sender, RoutedEventArgs e)
        {
            if (dgItems.SelectedItem != null)
            {
                dokdisplayseged akt = dgItems.SelectedItem as dokdisplayseged;
                // Only the document's GUID is passed to the provider's viewer.
                dbclient.DokView(akt.dokguid);                
            }
        }
    }
}
