/*
 * Shows a dialog that edits a single ledger account number of an akkeszkoz record and saves it
 * through kontirdataprovider. The caller sets the public fields before showing the window, because
 * the Loaded handler reads f01 to prefill tb_f01. The list of accounts that tb_f01 gets comes from
 * the szamlatukor of the period returned by UtolsoIdoszak. OK checks that the field is filled,
 * builds the record and calls AkkEszkozMuv, and only a successful call sets DialogResult to true.
 */
using System.Collections.Generic;
using System.Windows;
using TextBox;

namespace kontirdotnet.parameterek
{
    /// Interaction logic for akkeszkozpopup.xaml
    public partial class akkeszkozpopup : Window
    {
        public string f01;
        /// <summary>
        /// Chooses the target field: true writes the text into akkfkszt, false into akkfkszk, and
        /// the other field stays at its default.
        /// </summary>
        public bool tartozik = true;
        public int akkeszkozkod = 0;
        public int akkeszkozsorrend = 0;

        private kontirdataprovider dbclient;
        List<szamlatukor> tukor;

        public akkeszkozpopup()
        {
            f01 = string.Empty;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(fokonyvitorzspopup_Loaded);
        }

        private void fokonyvitorzspopup_Loaded(object sender, RoutedEventArgs e)
        {
            idoszak u = dbclient.UtolsoIdoszak();
            tukor = dbclient.GetAllSzamlatukor(u.idoszak_azonosito, true);
            tb_f01.tukor = tukor;
            tb_f01.Text = f01;

            tb_f01.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons share this handler, so the sender picks the branch.
            if (sender == btCancel)
                this.DialogResult = false;
            //ok gomb
            if (sender == btOk)
            {
                if (string.IsNullOrEmpty(tb_f01.Text))
                {
                    MessageBox.Show("Főkönyvi számnak ki kell töltve lennie");
                    if (tb_f01.IsEnabled)
                        tb_f01.Focus();
                    return;
                }
                akkeszkoz m = new akkeszkoz();
                if (tartozik)
                    m.akkfkszt = tb_f01.Text;
                else
                    m.akkfkszk = tb_f01.Text;
                m.akkeszkozkod = akkeszkozkod;
                m.akkeszkozsorrend = akkeszkozsorrend;
                if (dbclient.AkkEszkozMuv(m, 1))
                {
                    this.DialogResult = true;
                }
                else
                {
                    MessageBox.Show("Nem sikerült az akkord eszköz módosítása/hozzáadása");
                }
            }
        }
    }
}
