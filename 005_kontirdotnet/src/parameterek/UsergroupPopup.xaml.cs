/*
 * A dialog that requires a non-blank name before OK can close it with DialogResult true. On load
 * it focuses the name box. A failed check shows the message in a message box, refocuses the name
 * box and keeps the dialog open, while cancel closes it with DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Dynamic;

namespace kontirdotnet.parameterek
{
    public partial class UsergroupPopup : Window
    {
        private UIElement uifocused, lastTextBox;
        private String error;

        public string Devnev = string.Empty;
        public string Devrovnev = string.Empty;
        public string Banknev = string.Empty;
        public Int32 Bankid = 0;

        public UsergroupPopup()
        {
            error = String.Empty;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            uifocused = tb_nev;
            this.tb_nev.Focus();
            this.lastTextBox = this.dp_devdat;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button dlg = (Button)sender;
            UIElement uifocus = null;//elsődleges focusomány a messageboxba!!!
            Boolean dialogResult = true;
            error = string.Empty;

            if (dlg == this.btOk)
            {
                // Whitespace-only input counts as empty because of Trim.
                if (this.tb_nev.Text.Trim() == string.Empty)
                {
                    this.error += "Megnevezés kitöltése kötelező!" + Environment.NewLine;
                    if (dialogResult)
                    {
                        uifocus = this.tb_nev;
                    }
                    dialogResult = false;
                }
            }

            // The only check that clears dialogResult also sets uifocus, so uifocus is not null
            // here.
            if (!dialogResult)
            {
                MessageBox.Show(this, this.error, "Hibás bevitel", MessageBoxButton.OK, MessageBoxImage.Error);
                uifocus.Focus();
            }

            // A sender other than btOk skips validation and also closes with true.
            if (dialogResult)
            {
                this.DialogResult = true;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
