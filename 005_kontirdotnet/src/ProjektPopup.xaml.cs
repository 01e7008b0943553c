/*
 * A modal WPF dialog that asks for a name. Clicking OK closes it with a true result only when the
 * name box holds non-whitespace text. Otherwise it shows the collected messages and puts focus
 * back on the field. Cancel closes it with false.
 */
using System;


using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for ProjektPopup.xaml
    /// </summary>
    public partial class ProjektPopup : System.Windows.Window
    {
        //az errorba teszem szövegként a hibát 
        string error;

        //a visszatérési érték felbonttipid 
        public int felbonttipid;

        public ProjektPopup()
        {
            prsource.surl.Don(this);

            error = string.Empty;
            felbonttipid = 0;
            InitializeComponent();

            // Focus is set in Loaded because controls cannot take keyboard focus before the window
            // is shown.
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }


        void OnLoaded(object sender, RoutedEventArgs e)
        {
            tb_nev.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;

            UIElement _focusItem = null;
            bool ok = true;

            // ellenőrzés
            error = string.Empty;

            // Validation runs only when the sender is btOk; any other sender skips it and closes
            // with true.
            if (button == btOk)
            {
                if (tb_nev.Text.Trim() == string.Empty)
                {
                    error = error + msgres.mn_nev + Environment.NewLine;
                    // The ok guard keeps focus on the first failing field, so a name of only
                    // spaces trims to empty and sends focus here.
                    if (ok)
                    {
                        _focusItem = tb_nev;
                    }
                    ok = false;
                }
            }
               if (!ok)
              {
                   MessageBox.Show(this, error, msgres.mnhiba, MessageBoxButton.OK, MessageBoxImage.Error);
                   _focusItem.Focus();
             }

            if (ok)
            {
               // Assigning DialogResult closes the modal window, and ShowDialog returns this
               // value.
               DialogResult = true;
            }

        }

        /// <summary>
        /// A false result closes the window so the caller can tell a cancel from an accepted entry.
        /// </summary>
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            //szóval a False-t amikor visszaadjuk akkor részen megelőzzük hogy az innenlevő változók beleirodjon a táblába

            DialogResult = false;

        }

    }
}
