/*
 * Lists the companies available for a multi-company import and runs the import for the selected
 * row. The caller can set filename before showing the dialog. On load, that value goes to the
 * provider to fill the grid. The OK path has four steps in order: a row must be selected, the
 * provider must allow the import, the user must confirm, and then the import runs while being
 * timed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace kontirdotnet.parameterek {
    public partial class migral : Window
    {
        private kontirdataprovider dbclient = new kontirdataprovider();
        public string filename;

        public migral()
        {
            filename = string.Empty;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(migral_Loaded);
        }

        private void migral_Loaded(object sender, RoutedEventArgs e)
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {

                // The query runs inside the StackedCursorOverride using block, which is disposed
                // when the query returns.
                dgItems.ItemsSource = dbclient.GetAllKontirfbcegek(filename);

            }

        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            kontirfbcegek item = dgItems.SelectedItem as kontirfbcegek;
            if(item != null)
            {
                // This gate is checked before the confirmation prompt, so a blocked import never
                // asks the user to confirm.
                bool importalnilehete = dbclient.Importalnilehete();
                if (importalnilehete)
                {
                    if (MessageBox.Show(Application.Current.MainWindow,"Biztos a Multicég  Import","Raktár",MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        Stopwatch stopWatch = new Stopwatch();
                        stopWatch.Start();
                        bool ok = false;
                        // result is passed by ref, so on failure the message shows whatever the
                        // import wrote into it.
                        string result = string.Empty;
                        using (new StackedCursorOverride(Cursors.Wait))
                        {
                            ok = dbclient.KontirFBlsImport(item, ref result);
                        }
                        stopWatch.Stop();
                        // Get the elapsed time as a TimeSpan value.
                        TimeSpan ts = stopWatch.Elapsed;

                        if (ok)
                        {
                            // On success, the text from the import is replaced by the elapsed
                            // time. The last field is Milliseconds/10, so 1 s 234 ms shows as 1
                            // and 23.
                            result = string.Format("{0} óra {1} perc {2} másoderc {3} ezred alatt képződött az anyag !", ts.Hours, ts.Minutes, ts.Seconds,ts.Milliseconds/10);

                            MessageBox.Show("A Multicég  Import sikeresen megtötrtént !" + Environment.NewLine + result);
                        }
                        else
                        {
                            MessageBox.Show("A Multicég  Import nem sikerült ! !" + Environment.NewLine + result);
                        }
                        // The dialog closes whether the import succeeded or failed. Cancelling the
                        // confirmation leaves it open.
                        DialogResult = true;
                    }
                }
                else
                {
                    MessageBox.Show("Van Intézkedetlen Import tétel nem lehetséges a Multicég  Import !");
                }
            }
            else
            {
                MessageBox.Show("Válassza ki a Multicég  amagból Imortálandó tételt!");

            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
