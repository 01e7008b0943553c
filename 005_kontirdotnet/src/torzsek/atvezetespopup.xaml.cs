/*
 * A dialog for entering or editing one atvezetes record, keyed by the three account numbers at01,
 * at02 and at03 within a period. On load it fills the three account boxes' lists from
 * GetAllSzamlatukor. When newormodi is 1, it reads the stored record through the key the caller
 * left in adat. On Ok each key part must be non-empty. The form is then saved through
 * AtvezetesbMuv, and on success the key is copied back into adat for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace kontirdotnet.torzsek
{
    /// <summary>
    /// Interaction logic for atvezetespopup.xaml
    /// </summary>
    public partial class atvezetespopup : Window
    {
        /// <summary>
        /// The caller sets idoszak_id, newormodi and, when editing, the key fields of adat before
        /// the window is shown.
        /// </summary>
        public short idoszak_id;
        public short newormodi;
        public atvezetes adat;
        private kontirdataprovider dbclient;
        List<szamlatukor> tukor;


        public atvezetespopup()
        {
            idoszak_id = 0;
            newormodi = 0;
            adat = new atvezetes();
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += atvezetespopup_Loaded;
        }

        void atvezetespopup_Loaded(object sender, RoutedEventArgs e)
        {

            tukor = dbclient.GetAllSzamlatukor(idoszak_id, true);

            // számlaszámok vezérlőinek kijelölése
            tb_at01.tukor = tukor;
            tb_at02.tukor = tukor;
            tb_at03.tukor = tukor;

            // In modify mode adat.at01 to at03 must already hold the key, because they are the
            // lookup arguments. After the record is loaded, the key boxes are disabled so the key
            // cannot be edited.
            if (newormodi == 1)  // modosításkor az adat justbe kerül
            {
                adat = dbclient.EgyAtvezetesKiolvas(idoszak_id, adat.at01, adat.at02, adat.at03);
                tb_at01.Text = adat.at01;
                tb_at02.Text = adat.at02;
                tb_at03.Text = adat.at03;
                tb_megn.Text = adat.megn;

                tb_at01.IsEnabled = false;
                tb_at02.IsEnabled = false;
                tb_at03.IsEnabled = false;
            }
            // The description box gets focus in both modes.
            tb_megn.Focus();

        }

        // Button Handler - Ok leütése esetén
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btCancel) this.DialogResult = false;
            if (sender == btOk)
            {
                // The key parts are checked in order, and only the first empty one is reported.
                // Its box gets focus only when it is enabled.
                if (String.IsNullOrEmpty(tb_at01.Text))
                {
                    MessageBox.Show("A szám kitöltése kötelező!");
                    if(tb_at01.IsEnabled)tb_at01.Focus();
                }
                else if(String.IsNullOrEmpty(tb_at02.Text))
                {
                    MessageBox.Show("A szám kitöltése kötelező!");
                    if(tb_at02.IsEnabled)tb_at02.Focus();
                }
                else if(String.IsNullOrEmpty(tb_at03.Text))
                {
                    MessageBox.Show("A szám kitöltése kötelező!");
                    if (tb_at03.IsEnabled) tb_at03.Focus();
                }
                else
                {
                    // The new record is built from the text boxes alone, so every value the user
                    // sees is what gets saved.
                    atvezetes modositott = new atvezetes();

                    modositott.idoszak_azonosito = idoszak_id;
                    modositott.at01 = tb_at01.Text;
                    modositott.at02 = tb_at02.Text;
                    modositott.at03 = tb_at03.Text;
                    modositott.megn = tb_megn.Text;

                    if (dbclient.AtvezetesbMuv(modositott, newormodi))
                    {
                        // Only the key is copied back into adat. Its megn keeps the value it had
                        // before the save.
                        adat.at01 = modositott.at01;
                        adat.at02 = modositott.at02;
                        adat.at03 = modositott.at03;
                        this.DialogResult = true;
                    }
                    else
                    {
                        MessageBox.Show("A feldolgozás nem sikerült!");
                    }
                }
            }
        }

    }


}
