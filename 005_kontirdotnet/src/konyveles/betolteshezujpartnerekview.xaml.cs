/*
 * Shows a PDF file in a modal window and reports whether the user accepted it. The constructor
 * stores the path, and the Loaded handler embeds a Windows Forms PDF control in the WPF layout and
 * loads the file. OK sets DialogResult to true; the cancel button and Escape set it to false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for betolteshezujpartnerekview.xaml
    /// </summary>
    public partial class betolteshezujpartnerekview : Window
    {
        private string _filename = string.Empty;

        /// <summary>
        /// Hosts the Windows Forms PDF control inside the WPF window. It is attached to the panel
        /// only once the window has loaded.
        /// </summary>
        private WindowsFormsHost host = new WindowsFormsHost();
        private tools.PdfUserControl uc1 = new tools.PdfUserControl();

        public betolteshezujpartnerekview(string Filename)
        {
            InitializeComponent();
            _filename=Filename;
            KeyDown += betolteshezujpartnerekview_KeyDown;
            Loaded += betolteshezujpartnerekview_Loaded;
        }

        private void betolteshezujpartnerekview_Loaded(object sender, RoutedEventArgs e)
        {
            host.Child = uc1;
            st.Children.Add(host);
            // Uses the path passed to the constructor.
            uc1.LoadPdf(_filename);
        }

        private void betolteshezujpartnerekview_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through the cancel handler, so it closes the dialog the same way that
            // button does. The null event args are never read.
            if (e.Key == Key.Escape)
                btSe_Click(btSe, null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Gives focus back to the owning window after this dialog closes.
            Owner.Focus();
        }
        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
