/*
 * Shows an error message in a window owned by the application's main window. The text is stored in
 * the constructor and copied to the view on Loaded.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
	public partial class errorPopup : Window, System.Windows.Markup.IComponentConnector
	{
		public errorPopup(string _error, string _title)
		{
			this.error = string.Empty;
			this.InitializeComponent();
			this.error = _error;
			this.txtTitle.Text = _title;
			base.Owner = Application.Current.MainWindow;
			base.Loaded += this.OnLoaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			this.err.Text = (string.IsNullOrEmpty(this.error) ? "" : this.error);
		}

		private void btOk_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes a window opened with ShowDialog, and the OK button
			// reports false.
			base.DialogResult = new bool?(false);
		}

		private string error;

	}
}
