/*
 * Changes the logged-in user's password from a form with three password boxes: the current
 * password, the new one, and the new one repeated. Both checks run before the provider call, so
 * the user can see both warnings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace kontirdotnet.parameterek {
    public partial class jelszomodi : UserControl
    {
        private kontirdataprovider dbclient = new kontirdataprovider();

        public jelszomodi()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(jelszomodi_Loaded);
        }

        private void jelszomodi_Loaded(object sender, RoutedEventArgs e)
        {
            tb_pass1.Focus();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e) {
            string pass1 = tb_pass1.Password, pass2 = tb_pass2.Password, pass3 = tb_pass3.Password;
            bool jo = true;

            // Only the new password is trimmed for the blank check. The values passed on are the
            // untrimmed ones.
            if (string.IsNullOrEmpty(pass2.Trim()))
            {
                jo = false;
                MessageBox.Show("Az új jelszót meg kell adni !");
            }
            if (pass2 != pass3)
            {
                jo = false;
                MessageBox.Show("Nem egyező jelszavak !");
            }
            if (jo)
            {
                // PasswordModi is called synchronously, and its boolean result is passed straight
                // to the completion handler.
                dbclient_PasswordModiCompleted(dbclient.PasswordModi(prgvar.Aktuseradat.kruserid, pass1, pass2));
            }

        }

        private void dbclient_PasswordModiCompleted(bool Result) {
            if (Result)
            {
                MessageBox.Show("Új jelszó beállítva");
            }
            else
                MessageBox.Show("Valami gond volt a jelszó módosításával !");
        }

    }
}
