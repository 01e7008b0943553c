/*
 * Edits one formula string and one checkbox flag, which the caller fills in through keplet and
 * kellnullas before showing the dialog. On load it fills three pick lists (apeh_apv variables,
 * functions and apeh_agy entries) whose selected name can be inserted at the caret. It also builds
 * the evaluator used to check formulas. Save and Cancel share one handler that tells them apart by
 * the sender, and Escape is routed to it as Cancel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navparametermodi.xaml
    /// </summary>
    public partial class navparametermodi : Window
    {
        kontirdataprovider dbclient;
        KontirKiertekelo kiertekelo;
        public string keplet;
        public bool kellnullas;

        public navparametermodi()
        {
            dbclient = new kontirdataprovider();
            kiertekelo = null;
            keplet =string.Empty;
            kellnullas = false;
            InitializeComponent();
            KeyDown += navparametermodi_KeyDown;
            Loaded += navparametermodi_Loaded;
        }

        private void navparametermodi_Loaded(object sender, RoutedEventArgs e)
        {
            // The evaluator is built here from the provider's wkdc and prgvar.Aktidoszak, and the
            // syntax check on Save uses it.
            kiertekelo = new KontirKiertekelo(new ValtozoKiertekelesehezseged(dbclient.wkdc, prgvar.Aktidoszak));
            dgItemsv.ItemsSource = dbclient.GetAllApeh_apv(null);
            if ((dgItemsv.ItemsSource as System.Collections.Generic.List<apeh_apv>).Count() > 0) dgItemsv.SelectedIndex = 0;

            dgItemsf.ItemsSource = dbclient.GetAllFuggvenyek();
            dgItemsf.SelectedIndex = 0;

            dgItemsa.ItemsSource = dbclient.GetAllAfagyujto();
            if ((dgItemsa.ItemsSource as System.Collections.Generic.List<apeh_agy>).Count() > 0) dgItemsa.SelectedIndex = 0;
            textBoxkeplet.Text = keplet;
            cbpost0.IsChecked = kellnullas;
        }

        private void navparametermodi_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels only while the Cancel button is enabled, and it passes that button as
            // sender so btOk_Click treats it as Cancel.
            if (e.Key == Key.Escape && btCancel.IsEnabled) btOk_Click(btCancel, null);
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btCancel) DialogResult = false;
            if (sender == btSave)
            {
                keplet = textBoxkeplet.Text.Trim();
                // Only text that starts with '>' and has at least one more character is checked.
                // For '  >a+b ' the trimmed text sends 'a+b' to the check, while '>' alone or text
                // without the prefix is accepted as it is.
                if(keplet.Length>1 && keplet.Substring(0,1)==">")
                {
                    var ke = keplet.Substring(1);
                    if(!kiertekelo.Szintaktikaiellenorzes(ke))
                    {
                        // Returning here keeps the dialog open so the user can correct the
                        // formula, with the evaluator's KifErr shown after the message.
                        MessageBox.Show("Hibás képlet!"+ Environment.NewLine+ kiertekelo.KifErr);
                        return;
                    }
                }
                // Setting DialogResult closes the dialog shown by ShowDialog and leaves the
                // trimmed text in keplet for the caller.
                DialogResult = true;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Owner.Focus();
        }

        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            if(tabControl1.SelectedIndex == 0)
            {
                var t = dgItemsv.SelectedItem as apeh_apv;
                if (t == null) return;
                // Assigning SelectedText replaces the current selection or inserts at the caret;
                // variables get a '#' prefix, while the other two tabs insert the bare name or
                // gyujto_kod.
                textBoxkeplet.SelectedText = "#" + t.valt_nev;
            }
            if (tabControl1.SelectedIndex == 1)
            {
                var t = dgItemsf.SelectedItem as Fuggvenyek;
                if (t == null) return;
                textBoxkeplet.SelectedText = t.valt_nev;
            }
            if (tabControl1.SelectedIndex == 2)
            {
                var t = dgItemsa.SelectedItem as apeh_agy;
                if (t == null) return;
                textBoxkeplet.SelectedText = t.gyujto_kod;
            }
        }

    }
}
