/*
 * Shows asset-type records in a grid filtered by the type chosen in a combo box, and lets the user
 * edit one record's account information in a modal popup. Choosing a type reloads the grid. After
 * a successful edit, the remembered code and order number drive a reload that reselects the edited
 * row and scrolls to it.
 */
using kontirdotnet.parameterek;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for akkeszkozwind.xaml
    /// </summary>
    public partial class akkeszkozwind : UserControl
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Code of the current type, taken from the combo selection each time it changes.
        /// </summary>
        private int akkeszkozkod;
        /// <summary>
        /// Order number of the last successfully edited row. A value of 0 means no edit yet, which
        /// makes type changes select the first grid row instead.
        /// </summary>
        private int akkeszkozsorrend;
        public akkeszkozwind()
        {
            dbclient = new kontirdataprovider();
            akkeszkozkod = 0;
            akkeszkozsorrend = 0;
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxakkeszkoztipus.ItemsSource = dbclient.GetAkkeszkoztipusok();
            comboBoxakkeszkoztipus.DisplayMemberPath = "koddispl";
            // Setting index 0 raises SelectionChanged, which fills the grid. An empty type list
            // leaves the grid unfilled.
            if ((comboBoxakkeszkoztipus.ItemsSource as List<akkeszkozdisplay>).Count > 0)
                comboBoxakkeszkoztipus.SelectedIndex = 0;
        }

        private void comboBoxakkeszkoztipus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.akkeszkozkod = (comboBoxakkeszkoztipus.SelectedItem as akkeszkozdisplay).akkeszkozkod;
            dgItems.ItemsSource = dbclient.GetAllAkkeszkozkodszerint(akkeszkozkod);
            // This handler is also called from btn_modi_Click with null arguments. Once an edit
            // has set akkeszkozsorrend, later type changes look for the same code and order pair,
            // and if no row matches, the selection is not changed.
            if(akkeszkozkod!=0 && akkeszkozsorrend!=0)
            {
                akkeszkozdisplay selected=(dgItems.ItemsSource as List<akkeszkozdisplay>).Find(dsp => dsp.akkeszkozkod == akkeszkozkod && dsp.akkeszkozsorrend == akkeszkozsorrend);
                if(selected!=null)
                {
                    dgItems.SelectedItem = selected;
                    // UpdateLayout lays out the rows so that ScrollIntoView can reach the chosen
                    // item.
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
            else
            {
                dgItems.SelectedIndex = 0;
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
            }
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            akkeszkozdisplay kivalasztott = dgItems.SelectedItem as akkeszkozdisplay;
            if (kivalasztott == null)
                return;
            // Editing is allowed only when at least one of akkk and akkt is zero. For example,
            // akkk=5 with akkt=0 enables the button, while both nonzero disables it.
            btn_modi.IsEnabled = kivalasztott.akkk == 0 || kivalasztott.akkt == 0;
        }

        private void btn_modi_Click(object sender, RoutedEventArgs e)
        {
            akkeszkozdisplay kivalasztott = dgItems.SelectedItem as akkeszkozdisplay;
            if (kivalasztott == null) return;

            akkeszkozpopup akkpop = new akkeszkozpopup();
            akkpop.txtTitle.Text = "Beszámighatósági információ módosítása";
            akkpop.Owner = Application.Current.MainWindow;
            // tartozik is true when akkt is zero, and f01 then takes akkfkszt; otherwise f01 takes
            // akkfkszk.
            akkpop.tartozik = kivalasztott.akkt == 0;
            akkpop.f01 = kivalasztott.akkt == 0 ? kivalasztott.akkfkszt : kivalasztott.akkfkszk;
            akkpop.akkeszkozkod = kivalasztott.akkeszkozkod;
            akkpop.akkeszkozsorrend = kivalasztott.akkeszkozsorrend;
            akkpop.ShowDialog();

            // DialogResult is null when the popup closes without a result, so only an explicit
            // true remembers the row and reloads the grid.
            if (akkpop.DialogResult.HasValue && akkpop.DialogResult.Value)
            {
                this.akkeszkozkod = kivalasztott.akkeszkozkod;
                this.akkeszkozsorrend = kivalasztott.akkeszkozsorrend;
                comboBoxakkeszkoztipus_SelectionChanged(null, null);
            }

        }
    }
}
