/*
 * A list screen that takes a date range, output options and an account number, checks both dates
 * against the accounting period that holds the start date, then asks the data provider to build
 * the list and opens the resulting file. The Loaded handler seeds the dates from the current
 * period and runs the start-date handler once. That handler looks up the period and reloads the
 * account list for the account field only when the period changes. The button copies the controls
 * into a Listaparams through Controlbol, validates the dates, and calls the provider under a wait
 * cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using kontirdotnet.usercontrols;

namespace kontirdotnet.listak
{
	public partial class tagikolcsonlista : UserControl
	{
		/// <summary>
		/// Account list for the period in iid, kept between date changes so it is refetched only
		/// when the period identifier changes.
		/// </summary>
		List<szamlatukor> tukor;
		private kontirdataprovider dbclient;
		public Int16 listakod;
		/// <summary>
		/// Identifier of the period whose tukor is loaded; it starts at 0, so the first non-zero
		/// period always triggers a load.
		/// </summary>
		Int16 iid;
		idoszakwidthparams idoszak;

		public tagikolcsonlista()
		{
			dbclient = new kontirdataprovider();
			listakod = 129;
			iid = 0;
			InitializeComponent();
			Loaded += vstagikolcsonlista_Loaded;
		}

		private void vstagikolcsonlista_Loaded(object sender, RoutedEventArgs e)
		{
			datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
			datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
			datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
			// Running the handler once here fills idoszak before the user can press the button,
			// since Controlbol and the date checks read idoszak.
			datumtol_SelectedDateChanged(null, null);
		}
		private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{

			// With no start date, the period is looked up for today's date.
			idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
			TukorTolt(idoszak.idoszak_azonosito);
		}
	
		private void TukorTolt(Int16 _iid)
		{
			// A zero identifier leaves the previous tukor and iid untouched.
			if (_iid == 0) return;

			// Moving the start date within the same period gives the same identifier, so no
			// refetch happens.
			if (iid != _iid)
			{
				tukor = dbclient.GetAllSzamlatukor(_iid, true);
				iid = _iid;
				fokszamtol.tukor = tukor;
			}

		}

		private void Controlbol(ref Listaparams par)
		{
			par.listakod = this.listakod;

			par.output = (short)cbListatip.SelectedIndex;
			par.pdfoldaltip = cbOldaltip.SelectedIndex;
			par.pdffont = betutipcombo.SelectedIndex;

			// These today defaults never reach the provider from btnlista_Click, which returns on
			// a missing date before calling it.
			par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
			par.datumig = datumig.SelectedDate ?? DateTime.Today;

			

			par.idoszak_azonosito = idoszak.idoszak_azonosito;
			par.fokonyviszamtol = fokszamtol.Text;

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

			// Each date must fall inside idoszak; a period with no end date accepts dates up to
			// one year after today.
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
				// The provider fills par by reference, including pdffilename, which is opened
				// below.
				ret = dbclient.tagikolcsonlista(ref par);
			}

			if (ret)
			{
				prgvar.ListaView(par.pdffilename, par.output);
			}
			else
			{
				MessageBox.Show("Sikertelen lista készítés!");
			}


		}


	}
}
