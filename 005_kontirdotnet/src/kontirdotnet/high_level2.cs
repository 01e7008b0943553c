using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using kontirdotnet.usercontrols;

namespace kontirdotnet
{
	public class ujosszerendeles65m : Window, System.Windows.Markup.IComponentConnector
	{
		public ujosszerendeles65m()
		{
			this.dbclient = new kontirdataprovider();
			this.partnerid = 0;
			this.bizonylatid = 0;
			this.bsz = string.Empty;
			this.InitializeComponent();
			base.Loaded += this.ujosszerendeles_Loaded;
		}

		private void ujosszerendeles_Loaded(object sender, RoutedEventArgs e)
		{
			this.s35_1.dbclient = this.dbclient;
			this.s35_1._textbox.Focus();
		}

		private void btOk_Click(object sender, RoutedEventArgs e)
		{
			if (sender == this.btCancel)
			{
				base.DialogResult = new bool?(false);
				return;
			}
			if (string.IsNullOrEmpty(this.s35_1.Text))
			{
				MessageBox.Show("Egyedi hivatkozási szám megadása kötelező!");
				return;
			}
			kapcsf kapcsf = new kapcsf();
			kapcsf.mgj = ((this.combosorfajta.SelectedIndex == 0) ? "S" : "M");
			kapcsf.partnerid = this.partnerid;
			kapcsf.s35_1 = this.bsz;
			kapcsf.s35 = this.s35_1.Text;
			kapcsf.alap = (decimal)this.alap.Value;
			kapcsf.afa = (decimal)this.afa.Value;
			if (this.dbclient.OsszerendelesVan(kapcsf))
			{
				MessageBox.Show("Megadott számlaszánú számlához már meg van adva összerendelés japcsolat!");
				return;
			}
			if (this.dbclient.UjOsszerendeles(kapcsf))
			{
				base.DialogResult = new bool?(true);
				return;
			}
			MessageBox.Show("Nem sikerült a rekord mentése");
		}

		private void btOkd_Click(object sender, RoutedEventArgs e)
		{
			bizonylat_egyeb bizonylat_egyeb = new bizonylat_egyeb();
			bizonylat_egyeb.bizonylatid = this.bizonylatid;
			bizonylat_egyeb.eredeti_teljesites_datuma = this.eteljesites_datuma.SelectedDate;
			if (this.dbclient.Setbizonylat_egyeb(bizonylat_egyeb))
			{
				MessageBox.Show("Dátum rögzítése a számlaadatok között megtörtént");
				return;
			}
			MessageBox.Show("Nem sikerült a rekord mentése");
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
			Application.LoadComponent(this, new Uri("ossrendeles65/ujosszerendeles65m.xaml", UriKind.Relative));
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal Delegate _CreateDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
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
				this.bszTitle = (TextBlock)target;
				return;
			case 5:
				this.s35_1 = (TextBox.HivTextBox)target;
				return;
			case 6:
				this.combosorfajta = (System.Windows.Controls.ComboBox)target;
				return;
			case 7:
				this.alap = (TextBox.NumericTextBox)target;
				return;
			case 8:
				this.afa = (TextBox.NumericTextBox)target;
				return;
			case 9:
				this.eteljesites_datuma = (MDatePicker)target;
				return;
			case 10:
				this.btOkd = (Button)target;
				this.btOkd.Click += this.btOkd_Click;
				return;
			case 11:
				this.btOk = (Button)target;
				this.btOk.Click += this.btOk_Click;
				return;
			case 12:
				this.btCancel = (Button)target;
				this.btCancel.Click += this.btOk_Click;
				return;
			}
			this._contentLoaded = true;
		}

		private kontirdataprovider dbclient;

		public int partnerid;

		public int bizonylatid;

		public string bsz;

		internal Grid LayoutRoot;

		internal TextBlock txtTitle;

		internal Grid MasodikGrid;

		internal TextBlock bszTitle;

		internal TextBox.HivTextBox s35_1;

		internal System.Windows.Controls.ComboBox combosorfajta;

		internal TextBox.NumericTextBox alap;

		internal TextBox.NumericTextBox afa;

		internal MDatePicker eteljesites_datuma;

		internal Button btOkd;

		internal Button btOk;

		internal Button btCancel;

		private bool _contentLoaded;
	}
}
