/*
 * A dialog to enter or edit a company's connection data: display name, SQL server, database, and
 * either integrated security or a user name and password. When ujceg is false and aktnegadat is
 * set, the fields start from aktnegadat. The caller reads the fields back after a true
 * DialogResult. The database drop-down is filled each time it opens by connecting to the typed
 * server with the current credentials.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet.nyitowindows
{
    /// <summary>
    /// Új cég felvétele vagy a kiválasztott cég (aktnegadat) kapcsolódási adatainak módosítása; a wind_cegynyit írja az xml-be.
    /// </summary>
    public partial class ujcegormodi : Window
    {
        public cegadat aktnegadat;
        public bool ujceg = false;

        public ujcegormodi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Server discovery errors are swallowed; the combo then simply has no list.
                CmbServerName.ItemsSource = dotnetcommon.AvSQLServers.GetAvSQLServers(true);
            }
            catch { }
            if (!ujceg && aktnegadat != null)
            {
                textBoxcnev.Text = aktnegadat.Nev;
                CmbServerName.Text = aktnegadat.Sqlserver;
                CmbServerDatabases.Text = aktnegadat.Catalog;
                radioButton1.IsChecked = aktnegadat.IntegratedSecurity;
                radioButton2.IsChecked = !aktnegadat.IntegratedSecurity;
                textBoxnev.Text = aktnegadat.Userid;
                // A null stored password becomes an empty string.
                textBoxpass.Password = aktnegadat.Paswword ?? string.Empty;
            }
            // Called directly so that the user and password boxes match the radio state just
            // loaded.
            radioButton_Checked(null, null);
            textBoxcnev.Focus();
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still building the window, before
            // these boxes exist, hence the null check.
            if (textBoxnev == null || textBoxpass == null) return;
            textBoxnev.IsEnabled = radioButton2.IsChecked == true;
            textBoxpass.IsEnabled = radioButton2.IsChecked == true;
        }

        private void CmbServerDatabases_DropDownOpened(object sender, EventArgs e)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = CmbServerName.Text ?? string.Empty;
            // Integrated security ignores the name and password boxes. Otherwise both are sent as
            // SQL login data.
            if (radioButton1.IsChecked == true) csb.IntegratedSecurity = true;
            else { csb.UserID = textBoxnev.Text; csb.Password = textBoxpass.Password; }
            string cs = csb.ConnectionString;
            List<string> dbs = new List<string>();
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                using (SqlConnection conn = new SqlConnection(cs))
                {
                    conn.Open();
                    // database_id > 4 skips the SQL Server system databases (master, tempdb,
                    // model, msdb), which take ids 1 to 4.
                    SqlCommand command = new SqlCommand("select name from sys.databases where database_id > 4 order by name", conn);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read()) dbs.Add(reader.GetString(0));
                    }
                }
            }
            catch (SqlException ex)
            {
                // The wait cursor is cleared before the message box so that the box does not
                // appear under a busy cursor.
                Mouse.OverrideCursor = null;
                MessageBox.Show(this, "Nem lehet kapcsolódni az SQL szerverhez!" + Environment.NewLine + ex.Message, "KONTIR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            Mouse.OverrideCursor = null;
            // The typed text is saved and restored because replacing ItemsSource can clear the
            // combo's Text. After a failed connect the list becomes empty.
            string akt = CmbServerDatabases.Text;
            CmbServerDatabases.ItemsSource = dbs;
            CmbServerDatabases.Text = akt;
        }

        private void buttonok_Click(object sender, RoutedEventArgs e)
        {
            // Name, server and database are required, and whitespace counts as empty. The user
            // name and password are not checked here.
            if (string.IsNullOrWhiteSpace(textBoxcnev.Text) || string.IsNullOrWhiteSpace(CmbServerName.Text) || string.IsNullOrWhiteSpace(CmbServerDatabases.Text))
            {
                MessageBox.Show(this, "A cégnév, az SQL szerver és az adatbázis megadása kötelező!", "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            DialogResult = true;
        }
    }
}
