/*
 * A dialog for entering a user's name, user name, e-mail, SMS number, password (typed twice) and
 * security level. The caller sets secmax and sec before showing it; OnLoaded builds the security
 * list from secmax and preselects entry sec, and btOk_Click writes the chosen index back into sec.
 * OK runs every check, gathers all messages into one message box, and focuses the first field that
 * failed; only a full pass sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Dynamic;

namespace kontirdotnet.parameterek
{
    public partial class UserPopup : Window
    {
        private UIElement uifocused, lastTextBox;
        private String error;

        /// <summary>
        /// 0 offers only "none", 1 adds e-mail, and 2 or more adds SMS; sec must be a valid index
        /// into that list, e.g. secmax 1 with sec 2 makes securList[sec] throw.
        /// </summary>
        public short secmax = 0;
        public short sec = 0;

        public UserPopup()
        {
            error = String.Empty;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            uifocused = tb_nev;
            this.tb_nev.Focus();
            this.lastTextBox = this.tb_pass2;

            ComboBox cb = this.cb_secur;
            List<string> securList = new List<string>();
            securList.Add("<security: none>");
            short max = secmax;
            if (max >= 1)
                securList.Add("<security: e-mail>");
            if (max >= 2)
                securList.Add("<security: SMS>");
            cb.ItemsSource = securList;
            cb.SelectedItem = securList[sec];
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            Button dlg = (Button)sender;
            UIElement uifocus = null;//elsődleges focusomány a messageboxba!!!
            Boolean dialogResult = true;
            error = string.Empty;
            // sec is updated before validation, so it changes even when the dialog stays open.
            sec = Convert.ToInt16(this.cb_secur.SelectedIndex);

            if (dlg == this.btOk)
            {
                if (this.tb_nev.Text.Trim() == string.Empty)
                {
                    this.error += "<message: name required>" + Environment.NewLine;
                    // Only the first failing check sets uifocus, because dialogResult is still
                    // true there; with an empty name and mismatched passwords, both messages show
                    // and focus goes to the name box.
                    if (dialogResult)
                    {
                        uifocus = this.tb_nev;
                    }
                    dialogResult = false;
                }
                // Index 1 and 2 match the order in which OnLoaded adds the e-mail and SMS entries.
                if (this.cb_secur.SelectedIndex == 1 && this.tb_email.Text.Trim() == string.Empty)
                {
                    this.error += "<message: e-mail required>" + Environment.NewLine;
                    if (dialogResult)
                    {
                        uifocus = this.tb_email;
                    }
                    dialogResult = false;
                }
                if (this.cb_secur.SelectedIndex == 2 && this.tb_sms.Text.Trim() == string.Empty)
                {
                    this.error += "<message: SMS number required>" + Environment.NewLine;
                    if (dialogResult)
                    {
                        uifocus = this.tb_sms;
                    }
                    dialogResult = false;
                }
                if (this.tb_usernev.Text.Trim() == string.Empty)
                {
                    this.error += "<message: user name required>" + Environment.NewLine;
                    if (dialogResult)
                    {
                        uifocus = this.tb_usernev;
                    }
                    dialogResult = false;
                }
                // Both passwords are trimmed, so "abc " and "abc" count as equal.
                if (this.tb_pass1.Password.Trim() != this.tb_pass2.Password.Trim())
                {
                    this.error += "<message: passwords differ>" + Environment.NewLine;
                    if (dialogResult)
                    {
                        uifocus = this.tb_pass1;
                    }
                    dialogResult = false;
                }
            }

            if (!dialogResult)
            {
                MessageBox.Show(this, this.error, "Hibás bevitel", MessageBoxButton.OK, MessageBoxImage.Error);
                // Every path that clears dialogResult also sets uifocus on its first failure, so
                // it is not null here.
                uifocus.Focus();
            }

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
