/*
 * A user control that asks for a typed code before bulk-deleting the selected period. The first
 * button checks the period against a cutoff taken from network time, makes a one-time code, puts
 * it into a PDF from a CSV template and shows that PDF. The second button accepts the code only
 * within five minutes, asks for OK and then calls Torolscript. The fields meddig and kod carry the
 * deadline and the code between the two clicks.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for Jdprdelete.xaml
    /// </summary>
    public partial class jdprdelete : UserControl
    {
        DateTime meddig;
        string kod;
        public jdprdelete()
        {
            InitializeComponent();
            this.Loaded += Jdprdelete_Loaded;
            meddig = DateTime.Now;
            kod = String.Empty;
        }

        private void Jdprdelete_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_azonosito";
            // Preselects the last period; with an empty list the index becomes -1, which leaves
            // nothing selected.
            comboBoxidoszak.SelectedIndex = prgvar.idoszakok.Count() - 1;
        }

        private void btntova_Click(object sender, RoutedEventArgs e)
        {
            DateTime nettime = prgvar.GetNetworkTime();
            // A MinValue network time means it could not be read and blocks the step below.
            // Otherwise the cutoff is the last day of the year nine years back, e.g. a 2024
            // network time gives 2015-12-31, so only periods ending by then pass.
            DateTime hatar = nettime == DateTime.MinValue ? DateTime.MinValue : new DateTime(nettime.Year - 9, 12, 31);
            idoszakwidthparams item = comboBoxidoszak.SelectedItem as idoszakwidthparams;
            if (nettime == DateTime.MinValue || item == null || item.idoszak_vege == null || item.idoszak_vege > hatar)
            {
                MessageBox.Show("Korábbi időszakokban a tömeges törlés nem elérhető!");
                return;
            }

            // The five-minute deadline uses the local clock, not network time.
            meddig = DateTime.Now.AddMinutes(5);
            csvcreate csvc = new csvcreate(prgvar.TemplatePath() + @"\jdprdel.csv");
            Guid g = Guid.NewGuid();
            // A new GUID gives a different code on each click.
            kod = Math.Abs(prgvar.GetCrc32(g.ToString())).ToString(); ;
            csvc.WriteCell("A2", kod, csvCellState.texString);
            string fname = prgvar.PdfListDir + @"\jdprdel.pdf";

            csvc.Savetopdf(fname);
            prgvar.PdfView(fname, false);
            tb1.Visibility = Visibility.Collapsed;
            comboBoxidoszak.Visibility = Visibility.Collapsed;
            btntova.Visibility = Visibility.Collapsed;
            tb2.Visibility = Visibility.Visible;
            tkod.Visibility = Visibility.Visible;
            btndel.Visibility = Visibility.Visible;
            tkod.Focus();

        }

        private void btndel_Click(object sender, RoutedEventArgs e)
        {
            // The second-step controls are hidden whatever the outcome, so this button is used
            // once per pass.
            tb2.Visibility = Visibility.Collapsed;
            tkod.Visibility = Visibility.Collapsed;
            btndel.Visibility = Visibility.Collapsed;
            if (DateTime.Now > meddig)
            {
                MessageBox.Show("A törlésre engedély 5 percig érvényes!");
            }
            else
            {
                // Exact string match: no trimming of spaces.
                if (tkod.Text != kod)
                {
                    MessageBox.Show("A kód nem egyezik");
                }
                else
                {
                    if (MessageBox.Show("A folyamat nem visszafordítható!\nBiztos, hogy folytatja?", prgvar.programnev, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // The combo box has been hidden since the first step, so this is the
                        // period that passed the cutoff check.
                        idoszakwidthparams item = comboBoxidoszak.SelectedItem as idoszakwidthparams;
                        kontirdataprovider kdp = new kontirdataprovider();
                        bool ok = kdp.Torolscript(Convert.ToDateTime(item.idoszak_vege), item.idoszak_azonosito);
                        Mouse.OverrideCursor = null;
                        if (ok) MessageBox.Show("Sikeresen végrehajtottam!");
                        else MessageBox.Show("Hiba a végrehajtás során!");
                    }
                }
            }
        }
    }
}
