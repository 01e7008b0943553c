/*
 * A list screen for customer or supplier accounts, with a partner group, a partner option, a
 * detail flag and a partner selection dialog. On load it fills the partner groups, seeds the dates
 * and runs the start-date handler once. That handler loads the period, refreshes the account list
 * when the period changes, then rewrites the account text from the customer/supplier choice. The
 * button validates the dates and runs a pre-check with only the dates and accounts. If the check
 * returns true, the user must confirm with OK before the list is built and opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using kontirdotnet.usercontrols;

namespace kontirdotnet.listak
{
	public partial class vsafaanallista : UserControl
	{
		private kontirdataprovider dbclient;

		List<szamlatukor> tukor;
		Int16 iid;
		idoszakwidthparams idoszak;
	
		public vsafaanallista()
		{
			dbclient = new kontirdataprovider();
			iid = 0;
			InitializeComponent();
			Loaded += vsvsafaanallista_Loaded;
			// This can fire before idoszak is set; the handler then writes an empty account text.
			cbvevok.SelectionChanged += cbvevok_SelectionChanged;
		}

		private void vsvsafaanallista_Loaded(object sender, RoutedEventArgs e)
		{
			//Partnercsoport
			cb_csop.ItemsSource = dbclient.GetAllPartnercsoport();
			cb_csop.IsEnabled = true;
			cb_csop.DisplayMemberPath = "pcsnev";
			// The first group is selected when any exist; otherwise no selection, and Controlbol
			// sends pcsopid 0.
			cb_csop.SelectedIndex = (cb_csop.ItemsSource as List<pcsoptip>).Count() > 0 ? 0 : -1;
			//idoszaknál 
			datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
			datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
			datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
			datumtol_SelectedDateChanged(null, null);
		}

		/// <summary>
		/// Overwrites fokszamtol.Text on every call, so a hand-typed account text is lost when the
		/// selection or start date changes.
		/// </summary>
		private void cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			string old;
	
			old = "";
			// idoszak only gates the fill; the values themselves are read from prgvar.Aktidoszak,
			// not from the period of the start date.
			if (idoszak != null)
			{
				switch (cbvevok.SelectedIndex)
				{
					case 0:
						// Joins three hpparam values with commas in a fixed order; any index other
						// than 0 or 1 leaves the text empty.
						old += strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
						break;
					case 1:
						old += strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");
						break;
				}
			}
			fokszamtol.Text = old;
		}


		private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{

			idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
			TukorTolt(idoszak.idoszak_azonosito);
			// Re-derives the account text after each start-date change.
			cbvevok_SelectionChanged(null, null);

		}

		private void TukorTolt(Int16 _iid)
		{

			// There is no zero check here, so any new identifier, including 0, triggers a refetch.
			if (iid != _iid)
			{
				tukor = dbclient.GetAllSzamlatukor(_iid, true);
				iid = _iid;
				fokszamtol.tukor = tukor;
			}

		}




		private void Controlbol(ref Listaparams par)
		{
			// The same fixed code is given to partnerkijelol in btnpartkijelol_Click.
			par.listakod = 116;

			par.output = (short)cbListatip.SelectedIndex;
			par.pdfoldaltip = cbOldaltip.SelectedIndex;
			par.pdffont = betutipcombo.SelectedIndex;

			par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
			par.datumig = datumig.SelectedDate ?? DateTime.Today;

			par.idoszak_azonosito = idoszak.idoszak_azonosito;

			// True only for index 0; index 1 or no selection gives false.
			par.vevok = cbvevok.SelectedIndex == 0;
			par.fokonyviszamtol = fokszamtol.Text;
			par.partnerek = (Int16)cbpartnerek.SelectedIndex;
			par.pcsopid = cb_csop.SelectedItem == null ? 0 : Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid);
			par.reszletes = cbreszletes.IsChecked ?? false;

		}

		private void btnlista_Click(object sender, RoutedEventArgs e)
		{
			Listaparams par = new Listaparams();
			Controlbol(ref par);
			DateTime datumtol = this.datumtol.SelectedDate ?? DateTime.MinValue;

			if (datumtol == DateTime.MinValue)
			{
				MessageBox.Show("Formailag hibás a kezdő dátum!");
				return;
			}

			if (idoszak.idoszak_kezdete > datumtol || datumtol > (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
			{
				MessageBox.Show("Formailag hibás a kezdő dátum, a nyitott főkönyvi időszak felett!");
				return;
			}

			DateTime datumig = this.datumig.SelectedDate ?? DateTime.MinValue;

			if (datumig == DateTime.MinValue)
			{
				MessageBox.Show("Formailag hibás a befejező dátum!");
				return;
			}

			if (idoszak.idoszak_kezdete > datumig || datumig > (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
			{
				MessageBox.Show("Formailag hibás a befejező dátum, a nyitott főkönyvi időszak felett!");
				return;
			}

			bool ret = false;
			using (new StackedCursorOverride(Cursors.Wait))
			{
				// A fresh parameter object carries only the dates and the account text, so the
				// pre-check ignores the output, partner and detail settings.
				Listaparams par2 = new Listaparams();
				par2.datumtol = par.datumtol;
				par2.datumig = par.datumig;
				par2.fokonyviszamtol = par.fokonyviszamtol;
				par2.figyelmeztetess25 = false;

				ret = dbclient.FolyoszamlalistaVaneNincsSzamolt(par2);
			}

			if (ret)
			{
				// Any answer other than OK stops here without building the list.
				if (MessageBox.Show("A kiválasztott időszakban van eredménytelen ARFOLYAM SZÁMÍTÁSÚ SZÁMLA A LISTÁBAN!\nBiztos elkészítsem a listát?" , "Figyelmeztetés", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				{
					return;
				}
			}

			bool ret2 = false;
			using (new StackedCursorOverride(Cursors.Wait))
			{
				// par still holds every value from Controlbol; the provider fills pdffilename by
				// reference.
				ret2 = dbclient.vsafaanallista(ref par );
			}

			if (ret2)
			{
				prgvar.ListaView(par.pdffilename, par.output);
			}
			else
			{
				MessageBox.Show("Sikertelen lista készítés!");
			}


		}

		private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
		{
			partnerkijelol pk = new partnerkijelol();
			pk.Owner = Application.Current.MainWindow;
			pk.txtTitle.Text = "Partnerlista";
			pk.listakod = 116;
			// Modal; the dialog's result is not read here.
			pk.ShowDialog();
		}

	
	}
}
