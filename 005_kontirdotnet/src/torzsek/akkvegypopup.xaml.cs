/*
 * A dialog for entering or editing one akkpb record in one period. The caller sets the public
 * fields before the window loads. The Loaded handler then reads the szamlatukor list into the two
 * account-number boxes, and when akkpbid is given it loads that record into the form. On Ok the
 * form's text is packed into a new akkpb and passed to AkkpbMuv together with newormodi. Only a
 * successful save writes the id back and closes the dialog with true.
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
    /// Interaction logic for akkvegypopup.xaml
    /// </summary>
    public partial class akkvegypopup : Window
    {
        /// <summary>
        /// The Loaded handler reads these fields, so the caller must set them before the window is
        /// shown.
        /// </summary>
        public short idoszak_id;
        public short newormodi;
        public String akkpbid;
        public short tipus;
        public akkpb adat;
        private kontirdataprovider dbclient;
        List<szamlatukor> tukor;


        public akkvegypopup()
        {
            idoszak_id = 0;
            newormodi = 0;
            akkpbid = String.Empty;
            tipus = 0;
            adat = new akkpb();
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += fokonyvitorzspopup_Loaded;
        }

        /// <summary>
        /// The account list must be loaded before the Text values are filled in, since both account
        /// boxes get the same list.
        /// </summary>
        void fokonyvitorzspopup_Loaded(object sender, RoutedEventArgs e)
        {

            tukor = dbclient.GetAllSzamlatukor(idoszak_id, true);

            // számlaszámok vezérlőinek kijelölése
            tb_akkpbell.tukor = tukor;
            tb_akkfksz.tukor = tukor;

            // An empty akkpbid means a new entry, so the form stays blank. Otherwise the stored
            // record fills it, and the id box is locked so the key cannot change.
            if (!String.IsNullOrEmpty(akkpbid))
            {
                adat = dbclient.EgyAkkadatKiolvas(null, idoszak_id, tipus, akkpbid);
                tb_akkpbid.Text = adat.akkpbid;
                tb_akkfksz.Text = adat.akkfksz;
                tb_akkpbell.Text = adat.akkpbell;
                tb_akkpbmegnevezes.Text = adat.akkpbmegnevezes;
                tb_akkpbmegj.Text = adat.akkpbmegj;
                // tipus nem módosítható
                tb_akkpbid.IsEnabled = false;
                tb_akkpbmegnevezes.Focus();
            }
            else
            {
                tb_akkpbid.Focus();
            }
        }

        // Button Handler - Ok leütése esetén
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons share this handler. Cancel only sets DialogResult to false, and the Ok
            // branch below does not run for it.
            if (sender == btCancel) this.DialogResult = false;
            if (sender == btOk)
            {
                if (String.IsNullOrEmpty(tb_akkpbid.Text))
                {
                    MessageBox.Show("Az irányszám kitöltése kötelező!");
                    if(tb_akkpbid.IsEnabled)tb_akkpbid.Focus();
                }
                else
                {
                    akkpb modositott = new akkpb();

                    modositott.idoszak_azonosito = idoszak_id;
                    modositott.tipus = tipus;
                    modositott.akkpbid = tb_akkpbid.Text;
                    modositott.akkpbell = tb_akkpbell.Text;
                    modositott.akkfksz = tb_akkfksz.Text;
                    modositott.akkpbmegnevezes = tb_akkpbmegnevezes.Text;
                    modositott.akkpbmegj = tb_akkpbmegj.Text;

                    // The record is built only from the text boxes, not from adat. newormodi is
                    // passed on unchanged, and a false result keeps the dialog open so the user
                    // can correct the input.
                    if (dbclient.AkkpbMuv(modositott, newormodi))
                    {
                        // The saved id is written back so the caller can read it after the dialog
                        // returns true.
                        akkpbid = modositott.akkpbid;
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
