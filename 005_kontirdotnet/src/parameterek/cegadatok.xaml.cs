/*
 * Edits a company data sheet. On load it fetches the sheet text with GetCegadatok and fills each
 * CheckBox, MDatePicker and TextBox placed directly in fogrid from the entry keyed by that
 * control's Name. On save it writes every such control back into the same text and stores it with
 * SaveCegParam. The control names are therefore the sheet's keys, and renaming a control in the
 * XAML changes which entry it reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using p = kontirdotnet.prgvar;
using System.Xml.Linq;
using System.Collections;
using kontirdotnet.usercontrols;

namespace kontirdotnet.parameterek
{
    /// <summary>
    /// Interaction logic for cegadatok.xaml
    /// </summary>
    public partial class cegadatok : UserControl
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Sheet text kept from load to save; ertekvesz writes the control values into it before it
        /// is stored.
        /// </summary>
        string param;

        public cegadatok()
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
                // A missing entry leaves the box unchecked.
                cb.IsChecked = strproc.FindBooleanParam(param, cb.Name, false);
            }
            IEnumerable<MDatePicker> checkButtonCollection = fogrid.Children.OfType<MDatePicker>();
            foreach (MDatePicker mdp in checkButtonCollection)
            {
                string datumstr = strproc.FindStringParam(param, mdp.Name, "");
                // A missing or empty date converts from a null string to DateTime.MinValue, while
                // Text is set to the empty string.
                mdp.datum.DisplayDate = Convert.ToDateTime(string.IsNullOrEmpty(datumstr)?null:datumstr);
                mdp.datum.SelectedDate = Convert.ToDateTime(string.IsNullOrEmpty(datumstr) ? null : datumstr);
                mdp.datum.Text = datumstr;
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
                // An indeterminate (null) checkbox is stored as false.
                strproc.SetBooleanParam(ref param,cb.Name, cb.IsChecked == true);

            }
            IEnumerable<MDatePicker> datumCollection = fogrid.Children.OfType<MDatePicker>();
            foreach (MDatePicker dp in datumCollection)
            {
                // With no date selected, the nullable ToString gives an empty string, which
                // ertekad reads back as no date.
                strproc.SetStringParam(ref param,dp.Name, (dp.datum.SelectedDate).ToString());
                
            }

            IEnumerable<System.Windows.Controls.TextBox> textCollection = fogrid.Children.OfType<System.Windows.Controls.TextBox>();
            foreach (System.Windows.Controls.TextBox textboxok in textCollection)
            {
                strproc.SetStringParam(ref param,textboxok.Name, textboxok.Text);
            }
        }

       

        private void btn_saver_Click(object sender, RoutedEventArgs e)
        {
            // Control values must be copied into param before saving; otherwise the text as loaded
            // would be stored unchanged.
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
