using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
	public class errorPopup : Window, System.Windows.Markup.IComponentConnector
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
			base.DialogResult = new bool?(false);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			Application.LoadComponent(this, new Uri("Valaszokkezeleseszamlahoz/errorPopup.xaml", UriKind.Relative));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				this.LayoutRoot = (Grid)target;
				return;
			case 2:
				this.txtTitle = (TextBlock)target;
				return;
			case 3:
				this.MasodikGrid = (Grid)target;
				return;
			case 4:
				this.err = (System.Windows.Controls.TextBox)target;
				return;
			case 5:
				this.btCancel = (Button)target;
				this.btCancel.Click += this.btOk_Click;
				return;
			}
			this._contentLoaded = true;
		}

		private string error;

		internal Grid LayoutRoot;

		internal TextBlock txtTitle;

		internal Grid MasodikGrid;

		internal System.Windows.Controls.TextBox err;

		internal Button btCancel;

		private bool _contentLoaded;
	}
}
