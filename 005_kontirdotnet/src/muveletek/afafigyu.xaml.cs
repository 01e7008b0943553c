/*
 * A WPF dialog that shows a caller-supplied list in a grid and reports the user's choice through
 * DialogResult. The caller assigns afafigyudisplay before showing the window, and the Loaded
 * handler binds it to the grid. Escape behaves like the cancel button, and Window_Closed hands
 * focus back to the owner window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    public partial class afafigyu : Window
    {
        public List<afafigyudisplay> afafigyudisplay;

        public afafigyu()
        {
            this.afafigyudisplay = null;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(afafigyu_Loaded);
            this.KeyDown += new KeyEventHandler(afafigyu_KeyDown);
        }

        private void afafigyu_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape reuses the click handler with btCancel as sender, so it takes the cancel
            // path; while cancel is disabled, Escape does nothing.
            if (e.Key == Key.Escape && this.btCancel.IsEnabled)
                btOk_Click(this.btCancel, null);
        }

        private void afafigyu_Loaded(object sender, RoutedEventArgs e)
        {
            // A null list leaves the grid's ItemsSource as it is.
            if (this.afafigyudisplay != null)
                this.dgItems.ItemsSource = this.afafigyudisplay;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Owner.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Any sender other than the two buttons sets no result and leaves the window open.
            if (sender == this.btCancel)
                this.DialogResult = false;
            if (sender == this.btSelect)
                this.DialogResult = true;
        }
    }
}
