/*
 * Records a new pairing (kapcsf) for a partner's invoice. The caller sets partnerid, bizonylatid
 * and bsz before showing the window. OK builds a kapcsf from the fields and the chosen row kind,
 * refuses it when OsszerendelesVan reports an existing one, and otherwise saves it with
 * UjOsszerendeles. A separate button stores the chosen original completion date in bizonylat_egyeb
 * for bizonylatid, independently of the pairing.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using kontirdotnet.usercontrols;

namespace kontirdotnet
{
	public partial class ujosszerendeles65m : Window, System.Windows.Markup.IComponentConnector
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
			// Hands the window's data provider to the s35_1 control once the control exists, then
			// focuses its text box.
			this.s35_1.dbclient = this.dbclient;
			this.s35_1._textbox.Focus();
		}

		private void btOk_Click(object sender, RoutedEventArgs e)
		{
			// The same handler serves Cancel, which closes the window with false before any check
			// runs.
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
			// Index 0 of the row-kind combo gives "S"; any other index gives "M".
			kapcsf.mgj = ((this.combosorfajta.SelectedIndex == 0) ? "S" : "M");
			kapcsf.partnerid = this.partnerid;
			kapcsf.s35_1 = this.bsz;
			kapcsf.s35 = this.s35_1.Text;
			kapcsf.alap = (decimal)this.alap.Value;
			kapcsf.afa = (decimal)this.afa.Value;
			// When a pairing already exists, a message is shown and the window stays open for
			// correction.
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
			// The window stays open whether or not the date is saved; only the message differs.
			if (this.dbclient.Setbizonylat_egyeb(bizonylat_egyeb))
			{
				MessageBox.Show("Dátum rögzítése a számlaadatok között megtörtént");
				return;
			}
			MessageBox.Show("Nem sikerült a rekord mentése");
		}

		private kontirdataprovider dbclient;

		public int partnerid;

		public int bizonylatid;

		public string bsz;

	}
}
