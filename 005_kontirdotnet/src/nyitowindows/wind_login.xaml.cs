/*
 * A login dialog for the opened company. OK succeeds only when UserAdatKiolvasUj returns true and
 * leaves a non-zero prgvar.Aktuseradat.kruserid. Otherwise it shows an error, clears the password
 * and keeps the dialog open.
 */
using System;
using System.Windows;

namespace kontirdotnet.nyitowindows
{
    /// <summary>
    /// Bejelentkezés a megnyitott cég felhasználóival (kruser): sikeres belépésnél
    /// prgvar.Aktuseradat és prgvar.Userjogok beállítva, DialogResult true.
    /// </summary>
    public partial class wind_login : Window
    {
        private kontirdataprovider dbclient = new kontirdataprovider();

        public wind_login()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockceg.Text = prgvar.Cegnev;
            tb_user.Focus();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // The user name is trimmed, while the password is passed exactly as typed. The id
            // check also catches a true result that set no user.
            if (dbclient.UserAdatKiolvasUj(tb_user.Text.Trim(), tb_pass.Password) && prgvar.Aktuseradat.kruserid != 0)
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(this, "Hibás felhasználónév vagy jelszó, vagy lejárt a jogosultság!", "Bejelentkezés", MessageBoxButton.OK, MessageBoxImage.Hand);
                tb_pass.Clear();
                tb_pass.Focus();
            }
        }
    }
}
