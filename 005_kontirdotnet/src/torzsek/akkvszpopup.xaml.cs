/*
 * A WPF dialog for creating or editing one akkpb record of the type given in tipus, with a third
 * account field, akkfksz, alongside akkpbell and akkpbafa. The caller fills the public fields
 * before the window is shown. On load, the period's szamlatukor list goes to all three account
 * controls, the kt_afa_gyujto period parameter sets akkpbafa's afagyujtokell flag, and a non-empty
 * akkpbid loads the existing record and locks its key. OK copies the fields into a new akkpb and
 * hands it to AkkpbMuv together with newormodi.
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
    /// Interaction logic for akkvszpopup.xaml
    /// </summary>
    public partial class akkvszpopup : Window
    {
        /// <summary>
        /// The Loaded and OK handlers read these fields, so they must be set before the window is
        /// shown.
        /// </summary>
        public short idoszak_id;
        public short newormodi;
        public String akkpbid;
        public short tipus;
        public akkpb adat;
        private kontirdataprovider dbclient;
        List<szamlatukor> tukor;


        public akkvszpopup()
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

        void fokonyvitorzspopup_Loaded(object sender, RoutedEventArgs e)
        {

            // One list fetched per period is shared by all three account entry controls.
            tukor = dbclient.GetAllSzamlatukor(idoszak_id, true);

            // számlaszámok vezérlőinek kijelölése
            tb_akkpbell.tukor = tukor;
            tb_akkpbafa.tukor = tukor;
            tb_akkfksz.tukor = tukor;
            tb_akkpbafa.enabledcontrols.Add(gyujto_kod);

            String idoszakparam = dbclient.GetIdoszakParam(idoszak_id);
            tb_akkpbafa.afagyujtokell = strproc.FindBooleanParam(idoszakparam, "kt_afa_gyujto", true);

            // An empty akkpbid means a new record, so the key field stays editable and gets the
            // focus.
            if (!String.IsNullOrEmpty(akkpbid))
            {
                adat = dbclient.EgyAkkadatKiolvas(null, idoszak_id, tipus, akkpbid);
                tb_akkpbid.Text = adat.akkpbid;
                // Only "B" selects index 0, and any other value, including null, falls to index 1.
                cb_akkpbkjell.SelectedIndex = (adat.akkpbkjell == "B" ? 0 : 1);
                tb_akkpbell.Text = adat.akkpbell;
                tb_akkpbafa.Text = adat.akkpbafa;
                tb_akkfksz.Text = adat.akkfksz;
                tb_akkpbmegj.Text = adat.akkpbmegj;
                // tipus nem módosítható
                tb_akkpbid.IsEnabled = false;
                gyujto_kod.Text = adat.gyujto_kod;
                cb_akkpbkjell.Focus();
            }
            else
            {
                tb_akkpbid.Focus();
            }
        }

        // Button Handler - Ok leütése esetén
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons share this handler, and sender decides the branch.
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
                    // Index 0 saves "B" and any other index saves "K", so a loaded value other
                    // than "B" is rewritten as "K".
                    modositott.akkpbkjell = cb_akkpbkjell.SelectedIndex == 0 ? "B" : "K";
                    modositott.akkpbell = tb_akkpbell.Text;
                    modositott.akkpbafa = tb_akkpbafa.Text;
                    modositott.akkfksz = tb_akkfksz.Text;
                    modositott.akkpbmegj = tb_akkpbmegj.Text;
                    // gyujto_kod is cleared whenever akkpbafa is empty, whatever the gyujto_kod
                    // field shows.
                    modositott.gyujto_kod = String.IsNullOrEmpty(modositott.akkpbafa) ? String.Empty : gyujto_kod.Text;

                    // On failure the dialog stays open with the user's input intact so it can be
                    // retried.
                    if (dbclient.AkkpbMuv(modositott, newormodi))
                    {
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
