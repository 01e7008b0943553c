/*
 * Asks the user to confirm the amount o, optionally making them retype the gross amount, and keeps
 * two checkbox preferences in the current user's parameter string. The Loaded handler reads that
 * string, sets both checkboxes from it and focuses the amount box when checking is on. The click
 * handler writes the checkbox states back to the database before it decides the result, so the
 * preferences are saved on cancel too.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for vglegesit.xaml
    /// </summary>
    public partial class veglegesitdialog : Window
    {
        /// <summary>
        /// The caller sets this before showing the dialog; it is displayed and compared with the
        /// typed amount.
        /// </summary>
        public double o;

        private string uparams;
        private bool kt_ellenorzoosszegbeker;
        private kontirdataprovider dbclient;

        public veglegesitdialog()
        {
            o = 0;
            uparams = string.Empty;
            kt_ellenorzoosszegbeker = false;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            Loaded += veglegesitdialog_Loaded;
        }

        private void veglegesitdialog_Loaded(object sender, RoutedEventArgs e)
        {
            oText.Text = string.Format(strproc.ENYNYOSSZEG + "{0}", o);
            uparams = dbclient.UserParamKiolvas(null, prgvar.Aktuseradat.kruserid);
            kt_ellenorzoosszegbeker = strproc.FindBooleanParam(uparams,strproc.OSZLOPOSSZEL, false);
            hasonlit.IsChecked = kt_ellenorzoosszegbeker;
            listakell.IsChecked = strproc.FindBooleanParam(uparams, strproc.LISTKERSZALLIT, false);
            
            // Focus goes to the control the user must act on next.
            if(kt_ellenorzoosszegbeker)
                brutto._textbox.Focus();
            else btOk.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            //mentés --felhasználói beállítások
            strproc.SetBooleanParam(ref uparams, strproc.OSZLOPOSSZEL, hasonlit.IsChecked.GetValueOrDefault());
            strproc.SetBooleanParam(ref uparams, strproc.LISTKERSZALLIT, listakell.IsChecked.GetValueOrDefault());
            kt_ellenorzoosszegbeker = hasonlit.IsChecked.GetValueOrDefault();
            dbclient.UserParamModi(prgvar.Aktuseradat.kruserid, uparams);

            if (sender == btOk)
            {
                if (kt_ellenorzoosszegbeker)
                {
                    // The match must be exact: with o at 1250.5, typing 1250 shows the message and
                    // the dialog stays open.
                    if (brutto.Value != o)
                    {
                        MessageBox.Show(strproc.BRUTTONEMEGYEZIKAZONOSOSSZEG);
                    }
                    else
                    {
                        DialogResult = true;
                    }
                }
                else
                {
                    DialogResult = true;
                }
            }
            else
            {
                // Any sender other than btOk closes the dialog with false.
                DialogResult = false;
            }
        }
    }
}
