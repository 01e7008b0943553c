/*
 * Shows a PDF file by hosting the Windows Forms PdfUserControl inside a WindowsFormsHost. The
 * constructor only stores the file name and the print flag. On Loaded the host is placed in panel
 * st and the control either loads the file or loads and prints it. Closing the window calls the
 * control's Close.
 */
using System;
using System.Windows;
using System.Windows.Forms.Integration;

namespace kontirdotnet.tools
{
    /// <summary>
    /// A PDF output megjelenítése (prgvar.PdfView nyitja): PdfUserControl egy WindowsFormsHost-ban.
    /// </summary>
    public partial class pdfview : Window
    {
        private string _filename = string.Empty;
        private bool _print;

        private WindowsFormsHost host = new WindowsFormsHost();
        private PdfUserControl uc1 = new PdfUserControl();

        public pdfview(string Filename, bool print = false)
        {
            InitializeComponent();
            _filename = Filename;
            _print = print;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The host is attached only once the window has loaded, after InitializeComponent has
            // created st.
            host.Child = uc1;
            st.Children.Add(host);
            if (_print) uc1.LoadPdfAndPrint(_filename);
            else uc1.LoadPdf(_filename);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            uc1.Close();
        }

        private void buttonClose1_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only when the window was opened with ShowDialog;
            // otherwise WPF throws InvalidOperationException.
            DialogResult = true;
        }
    }
}
