/*
 * A selection dialog that loads rows from GetAllVisszaveendo using the caller-set fsz and penztar,
 * shows them in a grid and, on selection, returns the chosen row's kulcs. The caller sets fsz and
 * penztar before showing the window and reads kulcs after a true DialogResult. Both buttons and
 * Escape run one click handler, which tells them apart by sender.
 */
namespace kontirdotnet.konyveles
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlTypes;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	public partial class valutavisszavetel : Window
    {
	    public string fsz = String.Empty;
	    public string penztar = String.Empty;
        private kontirdataprovider dbclient = new kontirdataprovider();
	    /// <summary>
	    /// This stays 0 unless a row is selected and confirmed.
	    /// </summary>
	    public int kulcs = 0;
        
	    public valutavisszavetel()
        {
            InitializeComponent();
            this.KeyDown += new System.Windows.Input.KeyEventHandler(valutavisszavetel_KeyDown);
            this.Loaded += valutavisszavetel_Loaded;
        }

	    private void valutavisszavetel_Loaded(object sender, RoutedEventArgs e)
	    {
            datum.SelectedDate = DateTime.Today;
            dgItems.ItemsSource = dbclient.GetAllVisszaveendo(fsz, penztar);
            // When the list is empty, the select button is disabled, so the dialog can only be
            // cancelled.
            if (( dgItems.ItemsSource as List<ValutaVisszavetelDisplay>).Count > 0)
            {
                dgItems.SelectedIndex = 0;
            }
            else
            {
                btSelect.IsEnabled = false;
            }
            
        }


	    private void valutavisszavetel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
	    {
	        // Escape reuses the shared handler and passes btCancel as the sender, so it takes the
	        // cancel branch.
	        if (e.Key == System.Windows.Input.Key.Escape && btCancel.IsEnabled) btOk_Click(btCancel, null);
	    }

	    private void Window_Closed(object sender, EventArgs e)
	    {
	        this.Owner.Focus();
	    }
	    private void btOk_Click(object sender, RoutedEventArgs e)
	    {
	        if (sender == btCancel) DialogResult = false;

	        // Select with no highlighted row leaves the dialog open and kulcs unchanged.
	        if (sender == btSelect && dgItems.SelectedItem != null)
	        {
	            kulcs = (dgItems.SelectedItem as ValutaVisszavetelDisplay).kulcs;
	            DialogResult = true;
	        }
	    }

	   

    }
}
