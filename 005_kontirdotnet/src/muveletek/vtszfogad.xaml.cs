/*
 * Lets the user pick an .xkm file, parses it as XML and hands the file name and XML text to the
 * data provider's vtszbetoltese. A false result shows the provider's message in an errorPopup,
 * while success or any exception ends in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Linq;


namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for vtszfogad.xaml
    /// </summary>
    public partial class vtszfogad : System.Windows.Controls.UserControl
    {
        kontirdataprovider dbclient;

        public vtszfogad()
        {
            InitializeComponent();
            // One provider instance serves every later click.
            this.dbclient = new kontirdataprovider();
        }

        private void btnbetolt_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".xkm";
            dlg.Filter = "Konverziós mintafájl (XML)|*.xkm";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();


            // Only an explicit true proceeds, so a cancelled or null result does nothing.
            if (result == true)
            {
                // Open document 
                string filename = dlg.FileName;

                try
                {
                    // A file that is not XML throws here, before the provider is called.
                    XElement vtszfa = XElement.Load(filename);
                    string msg = string.Empty;
                    // msg is passed by ref so the provider can return error text with a false
                    // result.
                    bool sikers = this.dbclient.vtszbetoltese(filename, vtszfa.ToString(), ref msg);
                    if (!sikers)
                    {
                        errorPopup ep = new errorPopup(msg, "VTSZ adat problémák");
                        ep.ShowDialog();
                        return;

                    }

                    System.Windows.MessageBox.Show("Az erre vonatkozó XML fájl feltöltése megtörtént.");
                }
                catch (Exception)
                {
                    // Any exception in the try block lands here, including one thrown by the
                    // provider.
                    System.Windows.MessageBox.Show("Nem megfelelő fájl került kiválasztásra.");
                }
            }
        }
    }
}
