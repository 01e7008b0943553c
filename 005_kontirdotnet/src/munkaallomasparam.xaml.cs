/*
 * Lets the user edit workstation settings: on load it fills directory text boxes, two colour
 * swatches and a check box from prgvar, folder and colour dialogs change them, and save writes
 * them as key/value pairs through tools.xml_parameterek. The values are copied back into prgvar
 * only when that write reports success, so in-memory settings change together with the stored
 * ones. Colours travel as strings: the Color.ToString() text written on save is what
 * BrushConverter parses on the next load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for munkaallomasparam.xaml
    /// </summary>
    public partial class munkaallomasparam : System.Windows.Controls.UserControl
    {
        public munkaallomasparam()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared click handler for five browse buttons; the sender's identity picks which text box
        /// seeds the dialog and which one receives the result. A sender matching none of them still
        /// opens the dialog with its defaults, and its result is then discarded.
        /// </summary>
        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (sender == buttonbizdir)
            {
                dlg.SelectedPath = this.textBoxBizdir.Text;
                dlg.Description = "Original PDF";
            }
            if (sender == buttondir)
            {
                dlg.SelectedPath = this.textBoxdir.Text;
                dlg.Description = "Nyomtatandó PDF";
            }
            if (sender == buttonexceldir)
            {
                dlg.SelectedPath = this.textBoxexceldir.Text;
                dlg.Description = "Excel";
            }
            if (sender == buttondokdir) { dlg.SelectedPath = this.textBoxdokdir.Text; dlg.Description = "Éves bizonylatok helye"; }
            if (sender == buttondokdirabs) { dlg.SelectedPath = this.textBoxdokdirabs.Text; dlg.Description = "Cégegyedi bizonylatok helye"; }
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                if (sender == buttonbizdir)
                {
                    this.textBoxBizdir.Text = strproc.Teljesutvonal(dlg.SelectedPath);
                }
                if (sender == buttondir)
                {
                    this.textBoxdir.Text = strproc.Teljesutvonal(dlg.SelectedPath);
                }
                if (sender == buttonexceldir)
                {
                    this.textBoxexceldir.Text = strproc.Teljesutvonal(dlg.SelectedPath);
                }
                if (sender == buttondokdir) { this.textBoxdokdir.Text = strproc.Teljesutvonal(dlg.SelectedPath); }
                if (sender == buttondokdirabs) { this.textBoxdokdirabs.Text = strproc.Teljesutvonal(dlg.SelectedPath); }
            }
        }
        /// <summary>
        /// Populates the controls from prgvar once the control is loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PrgvarControlba();
        }
        void PrgvarControlba()
        {
            var bc = new BrushConverter();
            // The stored strings are parsed by BrushConverter, for example "#FF0A141E"; the result
            // needs to be a SolidColorBrush because the colour handlers and save cast Fill back to
            // that type.
            var rectbrush = bc.ConvertFromString(prgvar.Cc) as SolidColorBrush;
            Cc.Fill = rectbrush;
            rectbrush = bc.ConvertFromString(prgvar.Fcc) as SolidColorBrush;
            Fc.Fill = rectbrush;
            textBoxBizdir.Text = prgvar.OrigPdfDir;
            textBoxdir.Text = prgvar.PdfListDir;
            textBoxexceldir.Text = prgvar.ExcelDir;
            textBoxdokdir.Text = prgvar.DokDir;
            textBoxdokdirabs.Text = prgvar.DokDirCegegyedi;
            kulsopdfwiev.IsChecked = prgvar.kulsopdfwiev;

        }
        /// <summary>
        /// Opens the Windows Forms colour dialog preset to the current fill of Cc; on OK the pick
        /// replaces the fill. Color.FromRgb makes the new brush fully opaque, so picking R=10,
        /// G=20, B=30 is saved as "#FF0A141E".
        /// </summary>
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var cdialog = new ColorDialog();
            cdialog.Color = strproc.GetColor((SolidColorBrush)Cc.Fill);
            var result = cdialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush yolo = new SolidColorBrush(Color.FromRgb(cdialog.Color.R, cdialog.Color.G, cdialog.Color.B));
                Cc.Fill = yolo;
            }
        }
        /// <summary>
        /// Same flow as the handler above, but for the Fc swatch.
        /// </summary>
        private void Rectangle_MouseDownFc(object sender, MouseButtonEventArgs e)
        {
            var cdialog = new ColorDialog();
            cdialog.Color = strproc.GetColor((SolidColorBrush)Fc.Fill);
            var result = cdialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                SolidColorBrush yolo = new SolidColorBrush(Color.FromRgb(cdialog.Color.R, cdialog.Color.G, cdialog.Color.B));
                Fc.Fill = yolo;
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // Hashtable.Add throws on a repeated key, so each setting key is added only once.
            tools.xml_parameterek xmlp = new tools.xml_parameterek();
            System.Collections.Hashtable Parameterek = new System.Collections.Hashtable();
            Parameterek.Add("CC", ((SolidColorBrush)Cc.Fill).Color.ToString());
            Parameterek.Add("FCC", ((SolidColorBrush)Fc.Fill).Color.ToString());
            Parameterek.Add("DEFPDFDIR", textBoxBizdir.Text);
            Parameterek.Add("DEFPDFLISTDIR", textBoxdir.Text);
            Parameterek.Add("DEFEXLDIR", textBoxexceldir.Text);
            Parameterek.Add("DOKDIR", textBoxdokdir.Text);
            // Normalises a non-blank company document path to exactly one trailing backslash, e.g.
            // "D:\dok\\" becomes "D:\dok\"; the text box itself is updated, so the normalised
            // value is both stored and shown.
            if (!string.IsNullOrWhiteSpace(textBoxdokdirabs.Text)) textBoxdokdirabs.Text = textBoxdokdirabs.Text.TrimEnd('\\') + "\\";
            // The per-company key embeds the open company's Id, e.g. DOKTAR_DIR_42; with no
            // company open this setting is not written, yet DokDirCegegyedi is still updated below
            // on success.
            if (prgvar.Cegnyitasbolcegadat != null) Parameterek.Add("DOKTAR_DIR_" + prgvar.Cegnyitasbolcegadat.Id.ToString(), textBoxdokdirabs.Text);
            // A null IsChecked yields an empty string here, while the prgvar copy below treats
            // null as false.
            Parameterek.Add("kulsopdfwiev", kulsopdfwiev.IsChecked.ToString());
            bool paraOk = xmlp.Munkaallomas_ParamModi(Parameterek);
            if (paraOk)
            {
                prgvar.OrigPdfDir = textBoxBizdir.Text;
                // PdfDir is built by plain concatenation, e.g. "D:\pdf\" with Id 42 gives
                // "D:\pdf\42\", so it relies on OrigPdfDir already ending in a separator.
                if (prgvar.Cegnyitasbolcegadat!=null) prgvar.PdfDir = prgvar.OrigPdfDir + prgvar.Cegnyitasbolcegadat.Id.ToString() + "\\" ;
                prgvar.PdfListDir = textBoxdir.Text;
                prgvar.ExcelDir = textBoxexceldir.Text;
                prgvar.DokDir = textBoxdokdir.Text;
                prgvar.DokDirCegegyedi = textBoxdokdirabs.Text;
                prgvar.Cc = ((SolidColorBrush)Cc.Fill).Color.ToString();
                prgvar.Fcc = ((SolidColorBrush)Fc.Fill).Color.ToString();
                prgvar.kulsopdfwiev = kulsopdfwiev.IsChecked == true;
            }
            else System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, "Hiba az adatok mentése közben!", "Paraméterezési adatok feldolgozása", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

}
