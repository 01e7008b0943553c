/*
 * Shows a grid of rows handed in by the caller and opens company information for the selected
 * row's tax number. The caller must set dbsource before the window loads; otherwise the grid stays
 * unbound. Escape and the OK button both close the dialog with a false result, and closing returns
 * focus to the owner window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace kontirdotnet.listak
{
    public partial class ceginfowind : Window
    {
        public List<afaanalclass> dbsource;
        private kontirdataprovider dbclient;
        public ceginfowind()
        {
            InitializeComponent();
            dbsource = null;
            dbclient = new kontirdataprovider();
            this.Loaded += new RoutedEventHandler(ceginfowind_Loaded);
            this.KeyDown += new KeyEventHandler(ceginfowind_KeyDown);
        }

        private void ceginfowind_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape works only while btCancel is enabled, and it reuses the OK handler, which
            // ignores its arguments.
            if (e.Key == Key.Escape && btCancel.IsEnabled) btOk_Click(btCancel, null);
        }

        void ceginfowind_Loaded(object sender, RoutedEventArgs e)
        {
            if (dbsource != null) dgItems.ItemsSource = dbsource;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Owner.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog; the result is always
            // false, so callers cannot tell how it was closed.
            DialogResult = false;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            var adat = dgItems.SelectedItem as afaanalclass;
            if (adat != null)
            {
                // Nothing happens when no row is selected or the selection is not an afaanalclass.
                prgvar.Getceginfo(adat.adosz, false, null);
            }
        }
    }
}
