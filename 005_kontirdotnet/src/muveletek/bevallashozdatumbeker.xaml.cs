/*
 * Dialog that collects the first and last day of a settlement period and an XML output path for a
 * declaration. The caller sets nynev and iid before showing it. On load it proposes the previous
 * calendar month and builds a default file name from the saved output folder, the company tax
 * number and the month. On OK it checks both dates against the period chosen by iid and requires
 * them to be in the same year. It then stores the output folder in the workstation parameters and
 * closes with DialogResult true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO;
using System.Xml;
using kontirdotnet.tools;
using Ionic.Zip;
using kontirdotnet.usercontrols;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for bevallashozdatumbeker.xaml
    /// </summary>
    public partial class bevallashozdatumbeker : Window
    {
        /// <summary>
        /// Workstation parameter store that supplies and saves the last output folder
        /// ("bevallutvonal").
        /// </summary>
        kontirdotnet.tools.xml_parameterek par;
        /// <summary>
        /// Must be set before the window loads, because the load handler shortens it and uses it in
        /// the file name.
        /// </summary>
        public string nynev;
        kontirdataprovider dbclient;
        /// <summary>
        /// Identifier of the period in prgvar.idoszakok that both dates must fall within.
        /// </summary>
        public int iid;
        public bevallashozdatumbeker()
        {
            par = new kontirdotnet.tools.xml_parameterek();
            nynev = String.Empty;
            dbclient = new kontirdataprovider();
            iid = 0;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(bevallashozdatumbeker_Loaded);
            this.KeyDown += new KeyEventHandler(bevallashozdatumbeker_KeyDown);
        }

        private void bevallashozdatumbeker_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is handled like the Cancel button, but only while Cancel is enabled.
            if (e.Key == System.Windows.Input.Key.Escape && this.btCancel.IsEnabled) this.btOk_Click(this.btCancel,null);
        }

        private void bevallashozdatumbeker_Loaded(object sender, RoutedEventArgs e)
        {
            // Both dates cover the whole previous month: its first day, and the day before the
            // first of the current month.
            datumtol.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            datumig.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);
            // Checks the text from position 4 onward; for example "ABCDXA" becomes "ABCD". Shorter
            // names compare an empty string and stay unchanged.
            if (nynev.Substring(Math.Min(nynev.Length,4)).ToUpper() == "XA") nynev = nynev.Substring(0, 4);
            nyomtnev.Text = nynev;
            // Falls back to an avm folder under the user's Personal folder when no folder has been
            // saved.
            String s = strproc.Teljesutvonal(par.Munkaallomas_Paramread("bevallutvonal", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\avm\\"));
            String cegadat = dbclient.GetCegadatok();
            // The path is made of the name, the tax number from the company data and the start
            // month (formatted with strzero(2)), passed through MakeValidFileName and followed by
            // ".xml".
            fnev.Text = s + strproc.MakeValidFileName(nynev + "/" + strproc.FindStringParam(cegadat, "adoszam", "") + "/" + (datumtol.SelectedDate??DateTime.Today).Month.ToString().strzero(2)) + ".xml";
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Needs Owner to be set by the caller.
            this.Owner.Focus();
        }
        /// <summary>
        /// Creates the folder of the current file name if it does not exist and returns its full
        /// path.
        /// </summary>
        string utvonalcreate()
        {
            string s = strproc.Teljesutvonal(System.IO.Path.GetDirectoryName(fnev.Text));
            if (!Directory.Exists(s)) Directory.CreateDirectory(s);
            return s;
        }
        private void btOk_Click(object sender, RoutedEventArgs e)
        {

            if (sender == btCancel)
                this.DialogResult = false;

            if (sender == btSelect)
            {
                var idos = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == iid);
                DateTime dt1, dt2;
                dt1 = datumtol.SelectedDate ?? DateTime.MinValue;
                if (dt1 == DateTime.MinValue)
                {
                    MessageBox.Show("Az elszámolási időszak első nap nincs megadva!");
                }
                else if (!(idos.idoszak_kezdete <= dt1 && dt1 <= idos.idoszak_vege))
                {
                    MessageBox.Show("Az elszámolási időszak első nap nincs az aktuális időszak napjainak tartományában!");
                }
                else
                {
                    // Both dates get the same range check against the selected period, and then
                    // the year check.
                    dt2 = datumig.SelectedDate ?? DateTime.MinValue;
                    if (dt2 == DateTime.MinValue)
                    {
                        MessageBox.Show("Az elszámolási időszak utolsó nap nincs megadva!");
                    }
                    else if (!(idos.idoszak_kezdete <= dt2 && dt2 <= idos.idoszak_vege))
                    {
                        MessageBox.Show("Az elszámolási időszak utolsó nap nincs az aktuális időszak napjainak tartományában!");
                    }
                    else if (dt1.Year != dt2.Year)
                    {
                        MessageBox.Show("Az elszámolási időszak 2 végdátuma nem azonos naptári évben vannak!");
                    }
                    else
                    {
                        // Saves the folder of the chosen file so it is proposed next time, and
                        // setting DialogResult closes the dialog.
                        par.Munkaallomas_ParamModi("bevallutvonal", utvonalcreate());
                        this.DialogResult = true;
                    }
                }
            }
        }

        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.FileDialog fd = new Microsoft.Win32.SaveFileDialog();
            fd.FileName = System.IO.Path.GetFileName(fnev.Text);
            fd.DefaultExt = ".xml";
            fd.Filter = "Xml file (.xml)|*.xml|All files|*.*";
            // The folder is created before the dialog opens, even if the user then cancels.
            fd.InitialDirectory = utvonalcreate();
            bool? results = fd.ShowDialog();
            if (results == true)
            {
                fnev.Text = fd.FileName;
            }
        }

    }
}
