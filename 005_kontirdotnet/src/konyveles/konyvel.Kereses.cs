/*
 * Event handlers for the konyvel window that list, finalize, search and run batch jobs through
 * dbclient. The list and finalize buttons build a Listaparams from boolean flags in Hpparam plus
 * window state such as iid, konyvtip, fiok and the sort settings, then open the file named in
 * p.pdffilename. The search panel builds SQL text from its filter controls and passes it to
 * dbclient.Reszleteskeres. Konyveleshezugrik carries a found row back to the booking panel,
 * detaching the selection handlers while it sets the combos. Export, amortization and kivezetés
 * each run one dbclient call under a wait cursor and then refresh the voucher grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.konyveles


{
	/// <summary>
	/// Interaction logic for konyvel.xaml
	/// </summary>
	public partial class konyvel : Window
	{
		/// <summary>
		/// Reads three boolean flags from Hpparam (each false if missing) and copies the current
		/// period, cash-or-bank state and sort settings into p. It then calls Fioklista with mode 0
		/// and opens p.pdffilename only when that call returns true; p is passed by ref, so its
		/// file name is read after the call.
		/// </summary>
		private void btnlist_Click(object sender, RoutedEventArgs e)
		{


			Listaparams p = new Listaparams();
			p.kvkell = strproc.FindBooleanParam(Hpparam, "kt_kvkell", false);
			p.khkell = strproc.FindBooleanParam(Hpparam, "kt_khkell", false);
			p.mkell = strproc.FindBooleanParam(Hpparam, "kt_mkell", false);
			p.fokonyviszamtol = Penztar_Bank_Fsz;
			p.idoszak_azonosito = iid;
			p.devpenztare = Devpenztar_e;
			p.devbanke = Devbank_e;
			p.asc = asc;
			p.sorrendoszlop = sortHeader;
			p.sorszamis = sorszamkell;

			if (dbclient.Fioklista(konyvtip, fiok, 0, ref p))
				prgvar.PdfView(p.pdffilename, false);


		}

		/// <summary>
		/// Fills the same Listaparams fields as btnlist_Click, so both handlers must change
		/// together, but calls FioklistaExcel and opens the result through ListaView.
		/// </summary>
		private void btnlistexcel_Click(object sender, RoutedEventArgs e)
		{


			Listaparams p = new Listaparams();
			p.kvkell = strproc.FindBooleanParam(Hpparam, "kt_kvkell", false);
			p.khkell = strproc.FindBooleanParam(Hpparam, "kt_khkell", false);
			p.mkell = strproc.FindBooleanParam(Hpparam, "kt_mkell", false);
			p.fokonyviszamtol = Penztar_Bank_Fsz;
			p.idoszak_azonosito = iid;
			p.devpenztare = Devpenztar_e;
			p.devbanke = Devbank_e;
			p.asc = asc;
			p.sorrendoszlop = sortHeader;
			p.sorszamis = sorszamkell;
			if (dbclient.FioklistaExcel(konyvtip, fiok, 0, ref p))
				prgvar.ListaView(p.pdffilename, 1);


		}

		/// <summary>
		/// Osszescheck returning true means invalid cases were found, and the handler stops before
		/// any dialog. Otherwise the confirmation dialog gets a control total; on OK a mode-1 list
		/// is produced before veglegesitfiok runs, and the PDF is shown only after a successful
		/// finalization.
		/// </summary>
		private void btnfinis_Click(object sender, RoutedEventArgs e)
		{

			string err = string.Empty;
			bool ciak = Osszescheck(ref err);
			if (ciak)
			{
				errorPopup jform = new errorPopup(err, "Érvénytelen esetek miatt a könyvelt bizonylatban nincs mentés");
				jform.ShowDialog();
				return;
			}

			veglegesitdialog vform = new veglegesitdialog();
			vform.Owner = this;
			// && binds tighter than ||, so the flag is true for konyvtip 1 with Devpenztar_e or
			// konyvtip 2 with Devbank_e; for example, konyvtip 2 with only Devpenztar_e set gives
			// false.
			vform.o = dbclient.Ellenorzovegosszeg(konyvtip, fiok, Penztar_Bank_Fsz, (konyvtip == 1 && Devpenztar_e || (konyvtip == 2 && Devbank_e)));
			vform.ShowDialog();
			if (vform.DialogResult.HasValue && vform.DialogResult.Value)
			{

				// Unlike btnlist_Click, no asc, sort column or sorszamis values are set here.
				Listaparams p = new Listaparams();
				bool nyomtatas = false;
				p.kvkell = strproc.FindBooleanParam(Hpparam, "kt_kvkell", false);
				p.khkell = strproc.FindBooleanParam(Hpparam, "kt_khkell", false);
				p.mkell = strproc.FindBooleanParam(Hpparam, "kt_mkell", false);
				p.fokonyviszamtol = Penztar_Bank_Fsz;
				p.idoszak_azonosito = iid;
				p.devpenztare = Devpenztar_e;
				p.devbanke = Devbank_e;
				if (dbclient.Fioklista(konyvtip, fiok, 1, ref p))
					nyomtatas = true;



				// The list is shown only if Fioklista succeeded and the checkbox is ticked; an
				// indeterminate (null) checkbox counts as unticked.
				bool realnyomtatas = (nyomtatas && vform.listakell.IsChecked.GetValueOrDefault());


				err = string.Empty;
				bool jo = dbclient.veglegesitfiok(konyvtip, fiok, Penztar_Bank_Fsz, ref err, iid);
				if (!jo)
				{
					errorPopup jform = new errorPopup(err, "Végleges mentés nem történt meg, hiba jött!");
					jform.ShowDialog();
				}
				else
				{
					// Clearing aktbizonylatid before the refresh keeps BizonylatGridfrissit from
					// reselecting the finalized voucher.
					aktbizonylatid = 0;
					BizonylatGridfrissit(true);
					MessageBox.Show("Mentés véglegesült!");
					if (realnyomtatas)
						prgvar.PdfView(p.pdffilename, false);


				}


			}
		}

		/// <summary>
		/// Acts only when Tools is true. The period lists and the grid reload only when the
		/// selected id differs from iid, but the search date range is copied from the period on
		/// every selection. Konyveleshezugrik detaches this handler while it sets the selection
		/// itself.
		/// </summary>
		private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Tools)
			{
				if (comboBoxidoszak.SelectedItem != null)
				{
					if (iid != (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito)
					{

						iid = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
						Torzsekfeltolt();

						BizonylatGridfrissit(true);
					}

					s05from.SelectedDate = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_kezdete;
					s05to.SelectedDate = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_vege;
				}
			}
		}

		/// <summary>
		/// Swaps the main booking layout for the detailed search panel;
		/// btnvisszaakonyveleshez_Click reverses it.
		/// </summary>
		private void btnkereso_Click(object sender, RoutedEventArgs e)
		{

			LayoutRoot.Visibility = Visibility.Collapsed;
			reszleteskeres.Visibility = Visibility.Visible;
		}

		private void btnvisszaakonyveleshez_Click(object sender, RoutedEventArgs e)
		{

			LayoutRoot.Visibility = Visibility.Visible;
			reszleteskeres.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Doubles single quotes so the text can sit inside a '...' SQL literal, for example O'Neil
		/// becomes O''Neil. Calling Replace on null throws, so callers first check that the text is
		/// not empty.
		/// </summary>
		private static string Sqlszoveg(string szoveg)
		{
			return szoveg.Replace("'", "''");
		}

		/// <summary>
		/// The inner SELECT, aliased K, takes kontirsav when Tools is true and kontirsavr
		/// otherwise, joins partner and bizonylat, and adds display columns. WHERE 1 = 1 lets every
		/// later filter start with AND. A filter is added only when its checkbox is ticked and, for
		/// text filters, its box is not empty.
		/// </summary>
		private void btnvszur_Click(object sender, RoutedEventArgs e)
		{
			string stat = string.Empty;

			// a könyv sorai (Tools: végleges kontirsav, különben a rögzítés alatti kontirsavr) a kontirsavdisplay minden oszlopával (mint a NaploListasqlosszeallit)
			stat += "SELECT * FROM (SELECT k.*, CASE WHEN k.partnerid > 0 THEN LTRIM(RTRIM(ISNULL(p.nev1, N'') + N' ' + ISNULL(p.nev2, N''))) ELSE k.s50 END AS pnev, p.euadoszam, ISNULL(k.s65, 0) AS netto, ISNULL(k.s60, 0) AS brutto," + System.Environment.NewLine;
			stat += " CAST(k.vegleges AS nvarchar(10)) AS veglegesdispl, CAST(k.konyvtip AS nvarchar(10)) AS konyvtipdispl, k.bizonylatid AS bizonylatid_new, CAST(0 AS bit) AS fakell, CAST(0 AS smallint) AS srsz," + System.Environment.NewLine;
			stat += " k.s25 AS tart, k.s27 AS kov, k.hivjell AS jelleg, CAST(NULL AS nvarchar(10)) AS fvan, b.bizonylat_egyedi_azonosito, CAST('19000101' AS datetime2) AS deldat," + System.Environment.NewLine;
			stat += (Tools ? " (SELECT COUNT(*) FROM dbo.felbontas_kont f WHERE f.kulcs = k.kulcs) AS fc FROM dbo.kontirsav k" : " (SELECT COUNT(*) FROM dbo.felbontasr f WHERE f.kulcstype = 0 AND f.kulcs = k.kulcs) AS fc FROM dbo.kontirsavr k") + System.Environment.NewLine;
			stat += " LEFT OUTER JOIN dbo.partner p ON p.partnerid = k.partnerid LEFT OUTER JOIN dbo.bizonylat b ON b.bizonylatid = k.bizonylatid) K" + System.Environment.NewLine;
			stat += "WHERE 1 = 1" + System.Environment.NewLine;
			if (konyvtipkell.IsChecked == true)
			{
				// Collects the ticked types as a comma list, for example ticking 1 and 3 gives
				// "1,3," trimmed to "1,3". With nothing ticked, no IN clause is added, so the type
				// filter is skipped instead of matching no rows.
				string kvtipter = string.Empty;
				if (konyvtip1.IsChecked == true) kvtipter += "1,";
				if (konyvtip2.IsChecked == true) kvtipter += "2,";
				if (konyvtip3.IsChecked == true) kvtipter += "3,";
				if (konyvtip4.IsChecked == true) kvtipter += "4,";
				if (konyvtip5.IsChecked == true) kvtipter += "5,";
				if (konyvtip6.IsChecked == true) kvtipter += "6,";
				if (konyvtip7.IsChecked == true) kvtipter += "7,";
				if (kvtipter.Length > 0) kvtipter = kvtipter.Substring(0, kvtipter.Length - 1);
				if (!string.IsNullOrEmpty(kvtipter))
					stat += " AND KONYVTIP IN (" + kvtipter + ")" + System.Environment.NewLine;
			}
			if (s05kell.IsChecked == true)
			{
				// An unset date picker falls back to today. BETWEEN includes both end dates.
				stat += " AND S05 BETWEEN '" + (s05from.SelectedDate ?? DateTime.Today).ToString("yyyy-MM-dd") + "' AND '" + (s05to.SelectedDate ?? DateTime.Today).ToString("yyyy-MM-dd") + "'" + System.Environment.NewLine;
			}
			if (s35kell.IsChecked == true && !string.IsNullOrEmpty(s35szur.Text))
			{
				stat += " AND S35 LIKE '%" + Sqlszoveg(s35szur.Text) + "%'" + System.Environment.NewLine;

			}
			if (s40kell.IsChecked == true && !string.IsNullOrEmpty(s40szur.Text))
			{
				stat += " AND S40 LIKE '%" + Sqlszoveg(s40szur.Text) + "%'" + System.Environment.NewLine;

			}
			// Matches rows whose S25 is the vevofszam of any partner whose NEV1 or NEV2 contains
			// the text; the OR sits inside the subquery.
			if (s25kell.IsChecked == true && !string.IsNullOrEmpty(s25szur.Text))
			{
				stat += " AND (" + System.Environment.NewLine;
				stat += " S25 IN (SELECT vevofszam FROM dbo.partner WHERE NEV1 LIKE '%" + Sqlszoveg(s25szur.Text) + "%'" + System.Environment.NewLine;
				stat += " OR NEV2 LIKE '%" + Sqlszoveg(s25szur.Text) + "%')) " + System.Environment.NewLine;
			}
			// Same as the S25 filter, but through the partners' szallitofszam.
			if (s27kell.IsChecked == true && !string.IsNullOrEmpty(s27szur.Text))
			{
				stat += " AND (" + System.Environment.NewLine;
				stat += " S27 IN (SELECT szallitofszam FROM dbo.partner WHERE NEV1 LIKE '%" + Sqlszoveg(s27szur.Text) + "%'" + System.Environment.NewLine;
				stat += " OR NEV2 LIKE '%" + Sqlszoveg(s27szur.Text) + "%')) " + System.Environment.NewLine;
			}
			if (s30kell.IsChecked == true && !string.IsNullOrEmpty(s30szur.Text))
			{
				stat += " AND S30 LIKE '%" + Sqlszoveg(s30szur.Text) + "%'" + System.Environment.NewLine;

			}
			if (pnevkell.IsChecked == true && !string.IsNullOrEmpty(pnevszur.Text))
			{
				stat += " AND PNEV LIKE '%" + Sqlszoveg(pnevszur.Text) + "%'" + System.Environment.NewLine;

			}
			if (sorszamszurkell.IsChecked == true && !string.IsNullOrEmpty(sorszamszur.Text))
			{
				stat += " AND SORSZAM LIKE '%" + Sqlszoveg(sorszamszur.Text) + "%'" + System.Environment.NewLine;

			}
			if (s60kell.IsChecked == true)
			{
				// ToString follows the current culture, so a decimal comma is replaced with a dot
				// for SQL, for example 1234,5 becomes 1234.5.
				stat += " AND S60 BETWEEN " + nums60.Value.ToString().Replace(',', '.') + " AND " + nums60ig.Value.ToString().Replace(',', '.') + System.Environment.NewLine;

			}
			if (devbruttokell.IsChecked == true)
			{
				stat += " AND DEVERTEK BETWEEN " + numdevbrutto.Value.ToString().Replace(',', '.') + " AND " + numdevbruttoig.Value.ToString().Replace(',', '.') + System.Environment.NewLine;

			}
			// A fixed ordering is applied after all filters.
			stat += "ORDER BY S05, S35, KULCS" + System.Environment.NewLine;
			using (new StackedCursorOverride(Cursors.Wait))
			{
				dgItemskeres.ItemsSource = dbclient.Reszleteskeres(stat);
			}
			// The result is cast to List<kontirsavdisplay>, and the first row is selected only
			// when at least one row came back.
			if ((dgItemskeres.ItemsSource as List<kontirsavdisplay>).Count > 0)
			{
				dgItemskeres.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Does nothing without a selected search row. After the jump it switches panels by calling
		/// the back handler directly, then scrolls both booking grids to their selections.
		/// </summary>
		private void btnkonyveleshezugrik_Click(object sender, RoutedEventArgs e)
		{
			kontirsavdisplay akt = dgItemskeres.SelectedItem as kontirsavdisplay;
			if (akt == null) return;
			Konyveleshezugrik(akt);
			btnvisszaakonyveleshez_Click(btnvisszaakonyveleshez, null);
			dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
			dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
			dgItemsbiz.UpdateLayout();
		}

		/// <summary>
		/// Detaches cbkonyvtip_SelectionChanged from the four combos so setting them below triggers
		/// no reloads. It is called once explicitly after type and fiok are set, and is reattached
		/// at the end.
		/// </summary>
		private void Konyveleshezugrik(kontirsavdisplay akt)
		{
			cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbpenztarak.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbbankok.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbpenztarak.SelectionChanged -= cbkonyvtip_SelectionChanged;
			cbbankok.SelectionChanged -= cbkonyvtip_SelectionChanged;

			// Switches the period directly, with the combo handler detached, so that
			// Torzsekfeltolt runs here and the grid reloads only through the later explicit call.
			if (akt.idoszak_azonosito != iid)
			{
				foreach (idoszakwidthparams item in comboBoxidoszak.ItemsSource as List<idoszakwidthparams>)
				{
					if (item.idoszak_azonosito == akt.idoszak_azonosito)
					{
						comboBoxidoszak.SelectionChanged -= comboBoxidoszak_SelectionChanged;
						comboBoxidoszak.SelectedItem = item;
						iid = item.idoszak_azonosito;
						Torzsekfeltolt();
						comboBoxidoszak.SelectionChanged += comboBoxidoszak_SelectionChanged;
					}
				}
			}
			// A cash row matches on s27 or s25, while a bank row matches on s27 only. With no
			// match, the previous combo selection stays.
			if (akt.konyvtip == 1)
			{
				var x = (cbpenztarak.ItemsSource as List<szamlatukor>).Find(delegate (szamlatukor sz)
				{
					return sz.f01 == akt.s27 || sz.f01 == akt.s25; // a pénztár sor pénztár főkönyvi száma az s27 (KontirsaveControlbol)
				});
				if (x != null) cbpenztarak.SelectedItem = x;
			}
			if (akt.konyvtip == 2)
			{
				var x = (cbbankok.ItemsSource as List<szamlatukor>).Find(delegate (szamlatukor sz)
				{
					return sz.f01 == akt.s27;
				});
				if (x != null) cbbankok.SelectedItem = x;
			}
			// Combo indexes are zero-based, so type 5 selects index 4; a null type or fiok is
			// treated as 1, which gives index 0.
			cbkonyvtip.SelectedIndex = (akt.konyvtip ?? 1) - 1;
			cbfiok.SelectedIndex = (akt.fiokkod ?? 1) - 1;
			fiok = akt.fiokkod ?? 1;
			cbkonyvtip_SelectionChanged(cbkonyvtip, null);
			aktbizonylatid = akt.bizonylatid;
			aktkulcs = akt.kulcs;
			// The voucher must be in the refreshed dgItemsbiz list. Calling
			// dgItemsbiz_SelectionChanged directly fills dgItemssave, in which the line is then
			// looked up by kulcs.
			var x2 = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Find(delegate (bizonylatdisplay sz)
			{
				return sz.bizonylatid == akt.bizonylatid;
			});
			if (x2 != null)
			{

				dgItemsbiz.SelectedItem = x2;
				dgItemsbiz.UpdateLayout();
				dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
				dgItemsbiz_SelectionChanged(null, null);
				aktkulcs = akt.kulcs;
				var x3 = (dgItemssave.ItemsSource as List<kontirsavdisplay>).Find(delegate (kontirsavdisplay sz)
				{
					return sz.kulcs == akt.kulcs;
				});
				if (x3 != null)
				{

					dgItemssave.SelectedItem = x3;
					dgItemssave.UpdateLayout();
					dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
				}

			}


			cbkonyvtip.SelectionChanged += cbkonyvtip_SelectionChanged;
			cbfiok.SelectionChanged += cbkonyvtip_SelectionChanged;
			cbpenztarak.SelectionChanged += cbkonyvtip_SelectionChanged;
			cbbankok.SelectionChanged += cbkonyvtip_SelectionChanged;
		}

		/// <summary>
		/// Opens the split view for the selected search row with false as the first argument;
		/// without a selection nothing happens.
		/// </summary>
		private void btnfelbontkeres_Click(object sender, RoutedEventArgs e)
		{
			kontirsavdisplay akt = dgItemskeres.SelectedItem as kontirsavdisplay;
			if (akt == null) return;
			Felbontasindit(false, akt);
		}

		/// <summary>
		/// Runs only if ExportFileOpen returns true, and exports the current period iid under a
		/// wait cursor.
		/// </summary>
		private void btnexport_Click(object sender, RoutedEventArgs e)
		{
			auditexport aux = new auditexport();
			if (aux.ExportFileOpen())
			{
				bool ok = false;
				using (new StackedCursorOverride(Cursors.Wait))
				{
					ok = aux.Export(iid);
				}
				if (!ok)
				{
					MessageBox.Show("Export kész, de hiba történt átvitel közben, ezért a tábla létrehozása nem véglegesül!");
				}
				else
				{
					MessageBox.Show("Export véglegesítve.");
				}

			}
		}

		/// <summary>
		/// The dialog receives iid. On OK the date defaults to today. The linear routine runs only
		/// when cbkis is explicitly unticked, so a null (indeterminate) state takes the small-value
		/// routine. The new voucher id comes back by ref and is selected after the refresh.
		/// </summary>
		private void btnamortizacio_Click(object sender, RoutedEventArgs e)
		{
			amortizacio form = new amortizacio();
			form.Owner = this;
			form.iid = iid;

			form.ShowDialog();
			if (form.DialogResult ?? false)
			{
				DateTime Datum = form.datum.SelectedDate ?? DateTime.Today;

				string hibaszov = string.Empty;
				int aktbizid = 0;
				bool ok = false;
				using (new StackedCursorOverride(Cursors.Wait))
				{
					if (form.cbkis.IsChecked == false)
					{

						ok = dbclient.AmortizacioLinearis(Datum, ref hibaszov, fiok, ref aktbizid, form.cbakt.IsChecked == true);
					}
					else
					{
						ok = dbclient.AmortizacioKisosszegu(Datum, ref hibaszov, fiok, ref aktbizid, form.cbakt.IsChecked == true);
					}
				}
				if (!ok)
				{
					// An empty hibaszov gets a short message box; otherwise the error text is
					// shown in errorPopup.
					if (string.IsNullOrEmpty(hibaszov))
					{
						MessageBox.Show("Amortizáció nem volt elérhető");
					}
					else
					{
						errorPopup jform = new errorPopup(hibaszov, "Amortizáció nem volt elérhető!");
						jform.ShowDialog();
					}

				}
				else
				{
					MessageBox.Show("Amortizáció megtörtént.");
					aktbizonylatid = aktbizid;
					BizonylatGridfrissit(true);

				}




			}

		}

		/// <summary>
		/// Before removal, Amortizaciomarvan checks the date and the asset code in eszk; if it
		/// returns true, only a message is shown. Otherwise Kivezetes runs with the dialog's asset
		/// fields, and it is reported like amortization.
		/// </summary>
		private void btnkivezetés_Click(object sender, RoutedEventArgs e)
		{
			kivezetes form = new kivezetes();
			form.Owner = this;
			form.iid = iid;

			form.ShowDialog();
			if (form.DialogResult ?? false)
			{
				DateTime Datum = form.datum.SelectedDate ?? DateTime.Today;
				string hibaszov = string.Empty;
				int aktbizid = 0;
				bool ok = false;
				if (dbclient.Amortizaciomarvan(Datum, form.eszk.Text))
				{
					MessageBox.Show("Amortizáció már jött az eszközre!");
				}
				else
				{
					using (new StackedCursorOverride(Cursors.Wait))
					{
						ok = dbclient.Kivezetes(Datum, ref hibaszov, fiok, ref aktbizid, form.eszk.Text, form.akkeszkozkod, form.akkeszkoznev);
					}


					if (!ok)
					{
						if (string.IsNullOrEmpty(hibaszov))
						{
							MessageBox.Show("Kivezetés nem volt elérhető");
						}
						else
						{
							errorPopup jform = new errorPopup(hibaszov, "Kivezetés nem volt elérhető!");
							jform.ShowDialog();
						}

					}
					else
					{
						MessageBox.Show("Kivezetés megtörtént.");
						aktbizonylatid = aktbizid;
						BizonylatGridfrissit(true);

					}
				}
			}
		}
	}
}
