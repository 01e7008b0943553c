/*
 * A modal dialog that creates a new pairing record. The caller sets partnerid and bsz, the dialog
 * gives its provider to the s35_1 input and focuses it, and OK combines these with the entered
 * values and saves them. On success the dialog closes with a true result; on failure it stays
 * open.
 */
using TextBox;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for ujosszerendeles.xaml
    /// </summary>
    public partial class ujosszerendeles : Window
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// Set by the caller before the dialog is shown; the defaults are 0 and an empty string.
        /// </summary>
        public int partnerid;
        public string bsz;
        public ujosszerendeles()
        {
            InitializeComponent();
            dbclient = new kontirdataprovider();
            this.partnerid = 0;
            this.bsz = string.Empty;
            this.Loaded += ujosszerendeles_Loaded;
        }

        void ujosszerendeles_Loaded(object sender, RoutedEventArgs e)
        {
            this.s35_1.dbclient = this.dbclient;
            this.s35_1._textbox.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both OK and Cancel, and the sender tells them apart.
            if (sender == this.btCancel)
            {
                this.DialogResult = false;
                return;
            }
            
            if (string.IsNullOrEmpty(this.s35_1.Text))
            {
                System.Windows.MessageBox.Show("Az idegen számlaszámot meg kell adni!");
                return;
            }

            kapcsf ujkapcsf = new kapcsf();
            // Index 0 stores "K"; any other selection stores "M".
            ujkapcsf.mgj = this.combosorfajta.SelectedIndex == 0 ? "K" : "M";
            ujkapcsf.partnerid = this.partnerid;
            ujkapcsf.s35 = this.bsz;
            ujkapcsf.s35_1 = this.s35_1.Text;
            ujkapcsf.alap = (decimal)alap.Value;
            ujkapcsf.afa = (decimal)afa.Value;
            if (this.dbclient.UjOsszerendeles(ujkapcsf))
            {
                this.DialogResult = true;
            }
            else
            {
                // The dialog stays open after the message, so the user can retry.
                System.Windows.MessageBox.Show("Az új összerendelés létrehozása sikertelen három próbálkozás után.");
            }

        }
    }
}
