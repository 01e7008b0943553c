/*
 * Follows the same load-and-save pattern as cegadatok, reading through GetCegadatok and storing
 * through SaveCegParam, but here the controls in fogrid are CheckBoxes, ComboBoxes and TextBoxes,
 * each keyed by its Name. Combo boxes are stored by selected index, so the order of their items in
 * the XAML decides what a stored number means.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using p = kontirdotnet.prgvar;
using System.Xml.Linq;
using System.Collections;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for cegcimadatok.xaml
    /// </summary>
    public partial class cegcimadatok : UserControl
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Sheet text kept from load to save.
        /// </summary>
        string param;

        public cegcimadatok()
        {
            dbclient = new kontirdataprovider();
            param=string.Empty;

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            param = dbclient.GetCegadatok();
            ertekad();
 
        }

       

        

        private void ertekad()
        {
            XElement xml = XElement.Parse(param);

            IEnumerable<CheckBox> ellenorzo = fogrid.Children.OfType<CheckBox>();
            foreach (CheckBox cb in ellenorzo)
            {
                cb.IsChecked = strproc.FindBooleanParam(param, cb.Name, false);
            }
            IEnumerable<ComboBox> checkButtonCollection = fogrid.Children.OfType<ComboBox>();
            foreach (ComboBox cb in checkButtonCollection)
            {
               // A missing entry selects the first item (index 0).
               cb.SelectedIndex = strproc.FindIntegerParam(param, cb.Name, 0);
            }

            IEnumerable<System.Windows.Controls.TextBox> textCollection = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox tb in textCollection)
            {
                tb.Text = strproc.FindStringParam(param, tb.Name, string.Empty);
            }
        }

        private void ertekvesz()
        {
            XElement xml = XElement.Parse(param);

            IEnumerable<CheckBox> ellenorzo=  fogrid.Children.OfType<CheckBox>();
            foreach (CheckBox cb in ellenorzo)
            {
                // A null IsChecked is stored as false.
                strproc.SetBooleanParam(ref param,cb.Name, cb.IsChecked == true);

            }
            IEnumerable<ComboBox> checkButtonCollection = fogrid.Children.OfType<ComboBox>();
            foreach (ComboBox cb in checkButtonCollection)
            {
                // SelectedIndex is -1 when nothing is selected, and that value is stored as it is.
                strproc.SetIntegerParam(ref param,cb.Name, cb.SelectedIndex);
            }

            IEnumerable<System.Windows.Controls.TextBox> textCollection = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox textboxok in textCollection)
            {
                strproc.SetStringParam(ref param,textboxok.Name, textboxok.Text);
            }
        }

       

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            // ertekvesz must run first so that param holds the current control values. A failed
            // save still leaves param updated in memory and only shows an error.
            ertekvesz();
            if(! dbclient.SaveCegParam(param))
                MessageBox.Show("Nem sikerült a paraméterlap mentése!");
            else
            {
                MessageBox.Show("Mentés rendben");
            }
        }
    }
}
