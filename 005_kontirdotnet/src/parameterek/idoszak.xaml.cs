/*
 * Lists the idoszak records from kontirdataprovider in a grid and lets the user add, modify,
 * delete, export and import them. Each change goes through a modal dialog (idoszakpopup or migral)
 * or a confirmation, then one provider call. On success, idoszaktolt reloads the grid. The
 * idoszak_azonosito field carries the id to reselect across that reload, with 0 meaning the first
 * row. Export is a two-step popup flow: btnPopupO_Click stores a path in exportfilename, and
 * btnPopupK_Click later reads it to write the XML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for idoszak.xaml
    /// </summary>
    public partial class idoszakok : UserControl
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// Id of the row idoszaktolt should select after a reload; 0 selects the first row, and
        /// handlers set it just before calling idoszaktolt.
        /// </summary>
        int idoszak_azonosito;
        /// <summary>
        /// Target path chosen in btnPopupO_Click; while empty, btnPopupK_Click will not export.
        /// </summary>
        private String exportfilename;

        public idoszakok()
        {
            prgvar.WriteLog("BEGIN");
            
            dbclient = new kontirdataprovider(); 
            idoszak_azonosito = 0;
            exportfilename = String.Empty;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            idoszaktolt();
        }


        /// <summary>
        /// Rebinds the grid and recomputes button states from the row count. With rows, modify,
        /// delete and export are enabled and import is disabled; with an empty list it is the
        /// reverse, so import is possible only before any idoszak exists. The casts require
        /// GetAllIdoszak to return a List&lt;idoszak&gt;.
        /// </summary>
        private void idoszaktolt()
        {
            dgItems.ItemsSource = dbclient.GetAllIdoszak();
            btn_modi.IsEnabled = ((List<idoszak>)dgItems.ItemsSource).Count > 0;
            btn_del.IsEnabled = ((List<idoszak>)dgItems.ItemsSource).Count > 0;
            btn_exp.IsEnabled = ((List<idoszak>)dgItems.ItemsSource).Count > 0;
            btn_imp.IsEnabled = ((List<idoszak>)dgItems.ItemsSource).Count == 0;
            if (((List<idoszak>)dgItems.ItemsSource).Count > 0)
            {
                if (idoszak_azonosito == 0)
                {
                    dgItems.SelectedIndex = 0;
                }
                else
                {
                    // If the remembered id is no longer in the list, no row gets selected.
                    var dsp = ((List<idoszak>)dgItems.ItemsSource).Find(dyc => dyc.idoszak_azonosito == idoszak_azonosito);
                    if (dsp != null)
                    {
                        dgItems.SelectedItem = dsp;
                        
                        // Layout is forced so the selected row has a container before
                        // ScrollIntoView scrolls to it.
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
            }
            dgItems.UpdateLayout();
            // prgvar.IdoszakTolt runs after every reload, whether or not rows exist.
            prgvar.IdoszakTolt();
        }

        private void btn_uj_Click(object sender, RoutedEventArgs e)
        {
            idoszak utolsoidoszak = dbclient.UtolsoIdoszak();
            // A new idoszak is refused while the latest one (non-zero id) still has no end date;
            // when UtolsoIdoszak returns id 0 the check passes.
            if (utolsoidoszak.idoszak_azonosito != 0 && !utolsoidoszak.idoszak_vege.HasValue)
            {
                MessageBox.Show("uzleti_ev_lezarhatlan");
                return;
            }

            idoszakpopup wnd = new idoszakpopup();
            wnd.Owner = Application.Current.MainWindow;
            // These fields must be set before ShowDialog, because the popup reads uj and
            // elsoidoszak in its Loaded handler to build the template list and decide whether the
            // start date is editable.
            wnd.uj = true;
            wnd.elsoidoszak = ((List<idoszak>)dgItems.ItemsSource).Count == 0;
            wnd.tb_nev.Focus();
            wnd.txtTitle.Text = "idoszak_uj";
            wnd.ShowDialog();

            // Closing the dialog any way other than OK yields null or false, and nothing is saved.
            if (!wnd.DialogResult.HasValue || !wnd.DialogResult.Value)
            {
                return;
            }


            idoszak ujidoszak = new idoszak();
            ujidoszak.idoszak_kezdete = wnd.Datumtol.SelectedDate;
            ujidoszak.idoszak_vege = wnd.Datumig.SelectedDate;
            ujidoszak.idoszak_nev = wnd.tb_nev.Text;

            // With no template selected, an empty sablon is passed instead of null.
            sablon kx = wnd.cb_kixnetek.SelectedItem as sablon ?? new sablon();

            string hibaszoveg = string.Empty;
            // The operation code passed to IdoszakMuv differs per handler: 0 here with the chosen
            // sablon, 1 in btn_modi_Click and 2 in btn_del_Click, both with null; hibaszoveg
            // receives the text shown on failure.
            if (dbclient.IdoszakMuv(ujidoszak, kx, 0, ref hibaszoveg))
            {
                // The id is read back from ujidoszak after the call; if it is still 0, idoszaktolt
                // selects the first row.
                this.idoszak_azonosito = ujidoszak.idoszak_azonosito;
                idoszaktolt();
            }
            else
            {
                MessageBox.Show("sikertelen_kontir" + Environment.NewLine + hibaszoveg);
            }


            
        }

        /// <summary>
        /// Checks run in order: a row must be selected, Idoszaktorolheto must allow it, it must be
        /// the latest idoszak, and the user must answer OK.
        /// </summary>
        private void btn_del_Click(object sender, RoutedEventArgs e)
        {

            idoszak delidoszak = (idoszak)dgItems.SelectedItem;
            idoszak utolsoidoszak = dbclient.UtolsoIdoszak();

            if (delidoszak == null)
            {
                return;
            }
            if (!dbclient.Idoszaktorolheto(delidoszak.idoszak_azonosito))
            {
                MessageBox.Show("idoszak_torol_veglegesitett");
                return;
            }
            // A selected id smaller than the latest one's is rejected, so deletion can only
            // proceed from the newest idoszak backwards.
            if (utolsoidoszak.idoszak_azonosito > delidoszak.idoszak_azonosito)
            {
                MessageBox.Show("idoszak_torlese_csak_sorban");
                return;
            }

            if (MessageBox.Show(Application.Current.MainWindow, "idoszak_torles_long", "kerdez_torles" ,MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            string hibaszoveg = string.Empty;
            if (dbclient.IdoszakMuv(delidoszak, null, 2, ref hibaszoveg))
            {
                // Reset to 0 because the deleted id no longer exists, so the reload selects the
                // first row.
                this.idoszak_azonosito = 0;
                idoszaktolt();
            }
            else
            {
                MessageBox.Show("sikertelen_kontir" + Environment.NewLine + hibaszoveg);
            }
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {

            idoszak modidoszak = (idoszak)dgItems.SelectedItem;
            if (modidoszak == null)
            {
                return;
            }

            // The dialog is filled from the selected row; uj = false makes it hide its template
            // controls.
            idoszakpopup wnd = new idoszakpopup();
            wnd.Owner = Application.Current.MainWindow;
            wnd.uj = false;
            wnd.tb_nev.Text = modidoszak.idoszak_nev;
            wnd.Datumtol.datum.DisplayDate = Convert.ToDateTime(modidoszak.idoszak_kezdete);
            wnd.Datumtol.SelectedDate = Convert.ToDateTime(modidoszak.idoszak_kezdete);
            wnd.Datumtol.datum.Text = Convert.ToDateTime(modidoszak.idoszak_kezdete).ToString(prgvar.dateformat);
            wnd.txtTitle.Text = "idoszak_modosit";
            // A null end leaves the end field blank, while a set end also fills DisplayDate and
            // SelectedDate.
            if (modidoszak.idoszak_vege == null)
            {
                wnd.Datumig.datum.Text = (modidoszak.idoszak_vege == null ? "" : Convert.ToDateTime(modidoszak.idoszak_vege).ToString(prgvar.dateformat));
            }
            else
            {
                wnd.Datumig.datum.Text = (modidoszak.idoszak_vege == null ? "" : Convert.ToDateTime(modidoszak.idoszak_vege).ToString(prgvar.dateformat));
                wnd.Datumig.datum.DisplayDate = Convert.ToDateTime(modidoszak.idoszak_vege);
                wnd.Datumig.SelectedDate = Convert.ToDateTime(modidoszak.idoszak_vege);
            }
                
            wnd.tb_nev.Focus();
            wnd.ShowDialog();

            if (!wnd.DialogResult.HasValue || !wnd.DialogResult.Value)
            {
                return;
            }
            idoszak keszidoszak = new idoszak();
            keszidoszak.idoszak_azonosito = modidoszak.idoszak_azonosito;
            keszidoszak.idoszak_kezdete = wnd.Datumtol.SelectedDate;
            // A blank end field yields a null end regardless of SelectedDate.
            keszidoszak.idoszak_vege = (string.IsNullOrEmpty(wnd.Datumig.datum.Text) ? (DateTime?)null : wnd.Datumig.SelectedDate);
            idoszak utolsoidoszak = dbclient.UtolsoIdoszak();
            // ha ez a legutolso idoszak es a datum ures akkor OK
            if (keszidoszak.idoszak_vege == null && utolsoidoszak.idoszak_azonosito != keszidoszak.idoszak_azonosito)
            {
                MessageBox.Show("hianyzo_idoszak");
                return;
            }
            
            keszidoszak.idoszak_nev = wnd.tb_nev.Text;

            sablon kx = wnd.cb_kixnetek.SelectedItem as sablon ?? new sablon();

            string hibaszoveg = string.Empty;
            if (dbclient.IdoszakMuv(keszidoszak, null, 1, ref hibaszoveg))
            {
                // The unchanged id is remembered so the edited row stays selected after the
                // reload.
                this.idoszak_azonosito = modidoszak.idoszak_azonosito;
                idoszaktolt();
            }
            else
            {
                MessageBox.Show("sikertelen_kontir" + Environment.NewLine + hibaszoveg);
            }
        }

        /// <summary>
        /// Only opens the export popup, prefilled with the selected row's name; the file is picked
        /// in btnPopupO_Click and the write happens in btnPopupK_Click.
        /// </summary>
        private void btn_exp_Click(object sender, RoutedEventArgs e)
        {

            var dsp = dgItems.SelectedItem as idoszak;
            if (dsp != null)
            {
                popup1.IsOpen = true;
                pnev_popup.Text = dsp.idoszak_nev;
                pnev_popup.Focus();
            }
        }

        /// <summary>
        /// Serves both popup buttons. The popup always closes, but only btnPopupE exports, and only
        /// with a selected row and a path already picked. The wait cursor is restored when the
        /// using block disposes it.
        /// </summary>
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            using (var cop = new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                popup1.IsOpen = false;
                idoszak dsp = dgItems.SelectedItem as idoszak;
                if (sender == btnPopupE && dsp != null && !string.IsNullOrEmpty(exportfilename))
                {
                    
                    // az időszak táblái a kontir.sql-ben (idoszak_azonosito): paraméterei és időszakhoz kötött törzsadatai
                    string[] paramlist = new string[7] { 
"idoszak",
"szamlatukor",
"szamlatukornaplo",
"akkpb",
"atvezetes",
"kapr",
"nyitohp"
};
                    // The possibly edited text of pnev_popup is passed along with the table names,
                    // the target path and the idoszak id.
                    if (dbclient.IdoszakParam2Xml(paramlist, exportfilename, pnev_popup.Text, dsp.idoszak_azonosito))
                        MessageBox.Show("export_sikeres");
                    else
                        MessageBox.Show("export_sikertelen");
            }
            }
        }

        private void btnPopupO_Click(object sender, RoutedEventArgs e)
        {
            idoszak dsp = dgItems.SelectedItem as idoszak;

            // Cleared first, so a cancelled dialog or a missing selection leaves no stale path for
            // btnPopupK_Click.
            exportfilename = String.Empty;
            if (dsp != null)
            {
                Microsoft.Win32.SaveFileDialog inputFile = new Microsoft.Win32.SaveFileDialog();
                inputFile.DefaultExt = ".xml";
                // The suggested name embeds today's date in yyyy_MMdd form.
                inputFile.FileName = "idoszak_param_" + DateTime.Today.ToString("yyyy_MMdd")  + ".xml";
                inputFile.Filter = "XML | *.xml";
                if (inputFile.ShowDialog() == true)
                {
                    exportfilename = inputFile.FileName;
                    popup1.IsOpen = true;
                }
            }
            // txtfname shows the chosen path, or stays blank when none was chosen.
            txtfname.Text = exportfilename;
        }

        /// <summary>
        /// The chosen file must exist. The migral window performs the import, and only an OK result
        /// reloads the grid with the first row selected.
        /// </summary>
        private void btn_imp_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog inputFile = new Microsoft.Win32.OpenFileDialog();
            inputFile.FileName = "idoszak_param";
            inputFile.CheckPathExists = true;
            inputFile.ShowReadOnly = false;
            inputFile.ReadOnlyChecked = true;
            inputFile.CheckFileExists = true;
            inputFile.ValidateNames = true;
            inputFile.DefaultExt = ".xml";
            inputFile.Filter = "XML | *.xml";

            if (inputFile.ShowDialog() == true)
            {
                migral dsp = new migral();
                dsp.Owner = Application.Current.MainWindow;
                dsp.txtTitle.Text = "idoszak_import";
                dsp.filename = inputFile.FileName;
                dsp.ShowDialog();
                if (dsp.DialogResult.HasValue && dsp.DialogResult.Value)
                {
                    this.idoszak_azonosito = 0;
                    idoszaktolt();
                }
            }
        }
    }
}
