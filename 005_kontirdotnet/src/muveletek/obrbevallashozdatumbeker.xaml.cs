/*
 * A dialog that collects the date range and target file for an OBR export. On load it sets the
 * range to the active period, ending on 31 December of the start year when the period has no end.
 * It then builds a file name from the obrxmlmappa folder, nynev, the company tax number and the
 * start month. The caller sets nynev, nydisplaynev and iid before ShowDialog and reads datumtol,
 * datumig and fnev after a true result. OK stores the chosen folder back through
 * Munkaallomas_ParamModi, so the next export starts there.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using kontirdotnet.tools;
using kontirdotnet;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for obrbevallashozdatumbeker.xaml
    /// </summary>
    public partial class obrbevallashozdatumbeker : Window
    {
        /// <summary>
        /// Reads and writes the obrxmlmappa setting through Munkaallomas_Paramread and
        /// Munkaallomas_ParamModi.
        /// </summary>
        private xml_parameterek par = new xml_parameterek();

        public string nynev = string.Empty;
        public string nydisplaynev = string.Empty;

        private kontirdataprovider dbclient = null;

        public int iid = 0;

        public obrbevallashozdatumbeker()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(obrbevallashozdatumbeker_Loaded);
            this.KeyDown += new KeyEventHandler(obrbevallashozdatumbeker_KeyDown);
        }

        private void obrbevallashozdatumbeker_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels by reusing the OK handler with btCancel as sender, but only while
            // btCancel is enabled.
            if (e.Key == Key.Escape && btCancel.IsEnabled) btOk_Click(btCancel, null);
        }

        private void obrbevallashozdatumbeker_Loaded(object sender, RoutedEventArgs e)
        {
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            // Example: a period starting on 1 March with no end gives a range from 1 March to 31
            // December of that year.
            datumig.SelectedDate = ((prgvar.Aktidoszak.idoszak_vege == null) ? new DateTime(prgvar.Aktidoszak.idoszak_kezdete.Year, 12, 31) : prgvar.Aktidoszak.idoszak_vege);
            nyomtnev.Text = nydisplaynev;
            // The default is a NAV-XML folder under the user's Documents folder, used when no
            // obrxmlmappa value is stored. Either value passes through Teljesutvonal.
            string mappa = strproc.Teljesutvonal(par.Munkaallomas_Paramread("obrxmlmappa", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\NAV-XML"));
            string berlet_azon = dbclient.GetCegadatok();
            // The name is folder + MakeValidFileName(nynev_adoszam_month) + .xml, with the month
            // passed through strzero(2). Only the middle part is sanitised. The Today fallback
            // applies only when the start date is null.
            fnev.Text = mappa + strproc.MakeValidFileName(nynev + "_" + strproc.FindStringParam(berlet_azon, "adoszam", "") + "_" + (datumtol.SelectedDate ?? DateTime.Today).Month.ToString().strzero(2)) + ".xml";
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Returns focus to the owner, so Owner must be set before the dialog is shown, as the
            // callers in this program do.
            Owner.Focus();
        }

        /// <summary>
        /// Takes the folder part of fnev, passes it through Teljesutvonal and creates it if
        /// missing. The save dialog and the stored setting then both point at an existing folder.
        /// </summary>
        private string utvonalcreate()
        {
            string retst = strproc.Teljesutvonal(System.IO.Path.GetDirectoryName(fnev.Text));
            if (!Directory.Exists(retst)) { Directory.CreateDirectory(retst); }
            return retst;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false closes the dialog. The method goes on, but the
            // btSelect branch below cannot match the same sender.
            if (sender == btCancel) this.DialogResult = false;

            if (sender == btSelect)
            {
                idoszakwidthparams akt_idoszak = prgvar.idoszakok.Find(delegate (idoszakwidthparams dsp) { return dsp.idoszak_azonosito == this.iid; });

                DateTime dtol = (datumtol.SelectedDate != null) ? datumtol.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
                // Both dates are required. Each empty date stops here with a message, and the
                // dialog stays open.
                if (dtol == DateTime.MinValue)
                {
                    MessageBox.Show("Dátum megadása kötelező!");
                    return;
                }
                DateTime dig = (datumig.SelectedDate != null) ? datumig.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
                if (dig == DateTime.MinValue)
                {
                    MessageBox.Show("Dátum megadása kötelező!");
                    return;
                }
                // The folder is remembered only on a valid OK, and utvonalcreate creates it here
                // if it is missing.
                par.Munkaallomas_ParamModi("obrxmlmappa", utvonalcreate());
                DialogResult = true;
            }
        }

        /// <summary>
        /// Lets the user pick the target file. The initial folder is created first so the dialog
        /// can open there, and cancelling leaves fnev unchanged.
        /// </summary>
        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = Path.GetFileName(fnev.Text);
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.Filter = "XML dokumentum|*.xml"; // Filter files by extension
            dlg.InitialDirectory = this.utvonalcreate();

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                fnev.Text = dlg.FileName;
            }
        }
    }
}
