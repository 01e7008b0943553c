/*
 * Matches one selected item of partner A against any chosen items of partner B and books the match
 * as a voucher. On load, bank accounts and a shared partner list are fetched. A query fills the
 * data grid with A's items and builds one grid row per B item: a checkbox, the number, the date,
 * an editable amount, the currency and a hidden label. szamol keeps a running balance: the
 * selected A amount minus the checked B amounts. Saving writes a voucher, one ledger line per
 * checked row and one counter line in a single transaction, then queries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TextBox;


namespace kontirdotnet.muveletek
{
	public partial class kipontoz : UserControl
	{
		/// <summary>
		/// One provider instance serves the whole control, including both partner pickers, which
		/// get it on load.
		/// </summary>
		kontirdataprovider dbclient;
		List<szamlatukor> bankok;
		/// <summary>
		/// B-side items from the last query; fokszam and bsz look up row values here by srsz, so it
		/// must match the rows built in fogrid.
		/// </summary>
		List<kipontozdisplay> tulf;
		int maxsrsz;

		public kipontoz()
		{
			dbclient = new kontirdataprovider();
			tulf = new List<kipontozdisplay>();
			maxsrsz = 0;
			InitializeComponent();
			this.Loaded += Kipontoz_Loaded;
		}

		private void Kipontoz_Loaded(object sender, RoutedEventArgs e)
		{
			// The boolean argument and the active period id are passed as the provider expects;
			// the result also feeds the combo's ItemsSource.
			bankok = dbclient.PenztarBankszamlaszamokHUF(prgvar.Aktidoszak_id, false);
			string kk = dbclient.GetListaParam(133);
			cbbankok.ItemsSource = bankok;
			if (bankok.Count>0)
			{
				// List parameter 133 is a stored string. Its SZBANK entry holds the account number
				// saved after the last successful booking, and the first account is the fallback.
				// If no account has that number, the combo is left without a selection.
				string defb = strproc.FindStringParam(kk, "SZBANK", bankok.FirstOrDefault().f01);
				cbbankok.SelectedItem = bankok.FirstOrDefault(x => x.f01 == defb);
			}
			// Both pickers share one partner list object and cannot create new partners from here.
			partneridA.dbclient = dbclient; partneridB.dbclient = dbclient;
			List<PartnerDisplay> panner = dbclient.GetAllPartnerDisplayKontirozashoz(1);
			partneridA.tukor = panner; partneridA.NewPartnerEnable = false;
			partneridB.tukor = panner; partneridB.NewPartnerEnable = false;
		}

		private void btnQurey_Click(object sender, RoutedEventArgs e)
		{
			// A-side query: the partner from picker A, the selected indexes of the
			// customer/supplier and currency combos, and -1 as the fourth argument. The first row
			// is preselected, which also triggers szamol through SelectionChanged.
			List<kipontozdisplay> ownsav = dbclient.Getkipontozlista(partneridA.LastPartner, "", (short)cbvevok.SelectedIndex, -1, (short)cbdeviza.SelectedIndex);

			dgItems.ItemsSource = ownsav;
			if (ownsav.Count() > 0) { dgItems.SelectedIndex = 0; }
			// B-side query uses the same filters but 1 as the fourth argument. The rows are
			// rebuilt from scratch, so old checkboxes cannot linger.
			tulf = dbclient.Getkipontozlista(partneridB.LastPartner, "", (short)cbvevok.SelectedIndex, 1, (short)cbdeviza.SelectedIndex);
			int m = 0;
			fogrid.Children.Clear(); fogrid.RowDefinitions.Clear();
			foreach (kipontozdisplay k in tulf)
			{
				fogrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

				// Controls in a row are paired only by the srsz suffix in their names and the
				// checkbox Tag. szamol and btnSave_Click find a row's amount, currency and date by
				// rebuilding these names, so each srsz must be unique.
				CheckBox checker = new CheckBox();
				checker.Name = "kt_csakervenyes_" + k.srsz.ToString();
				checker.Tag = k.srsz;
				checker.Click += kt_csakervenyes_Click;
				Grid.SetRow(checker, m); Grid.SetColumn(checker, 0);
				fogrid.Children.Add(checker);

				TextBlock bsz1 = new TextBlock();
				bsz1.Style = seged.Style;
				bsz1.Text = k.bsz; bsz1.TextWrapping = TextWrapping.Wrap;
				Grid.SetRow(bsz1, m); Grid.SetColumn(bsz1, 1);
				fogrid.Children.Add(bsz1);

				TextBlock datum1 = new TextBlock(); datum1.Style = seged.Style;
				datum1.Text = Convert.ToDateTime(k.dat).ToString("yyyy.MM.dd"); datum1.TextWrapping = TextWrapping.Wrap;
				datum1.Name = "kt_datum_" + k.srsz.ToString();
				Grid.SetRow(datum1, m); Grid.SetColumn(datum1, 2);
				fogrid.Children.Add(datum1);

				// The amount starts at the item's full value but can be edited for a partial
				// match. Each KeyUp in the inner textbox recalculates the balance.
				NumericTextBox tdev = new NumericTextBox();
				tdev.HorizontalAlignment = HorizontalAlignment.Stretch; tdev._textbox.KeyUp += osszeg1_KeyDown;
				Grid.SetRow(tdev, m); Grid.SetColumn(tdev, 3);
				tdev.Value = (double)k.osszeg;
				tdev.Name = "kt_tdevtext_" + k.srsz.ToString();
				fogrid.Children.Add(tdev);

				TextBlock tdevt = new TextBlock(); tdevt.Style = seged.Style; tdevt.Text = k.devrovnev; tdevt.TextWrapping = TextWrapping.Wrap;
				tdevt.Margin= new Thickness(5,0,0,0);
				tdevt.Name = "kt_tdevt_" + k.srsz.ToString();
				Grid.SetRow(tdevt, m); Grid.SetColumn(tdevt, 4);
				fogrid.Children.Add(tdevt);

				// The hidden label shares column 4 with the currency text. Saving reads the
				// account code through fokszam(srsz) instead of this label.
				TextBlock fokszamcimke = new TextBlock(); fokszamcimke.Style = seged.Style; fokszamcimke.Text = k.fksz; 
				fokszamcimke.TextWrapping = TextWrapping.Wrap;
				fokszamcimke.Name = "kt_fokszam_" + k.srsz.ToString();
				fokszamcimke.Visibility = Visibility.Hidden;
				Grid.SetRow(fokszamcimke, m); Grid.SetColumn(fokszamcimke, 4);
				fogrid.Children.Add(fokszamcimke);

				maxsrsz = k.srsz;
				m++;
			}
			// Locks the filters and swaps to the new-query button, so the rows built above stay
			// consistent with the filters they came from.
			enable(false);
		}

		/// <summary>
		/// Resets to an empty state and unlocks the filters. enable runs szamol, so the balance
		/// shows 0.
		/// </summary>
		private void btnQureyuj_Click(object sender, RoutedEventArgs e)
		{
			enable(true);
			fogrid.Children.Clear(); fogrid.RowDefinitions.Clear();
			dgItems.ItemsSource = new List<kipontozdisplay>();
			maxsrsz = 0;
		}

		private void enable(bool r)
		{
			cbbankok.IsEnabled = r; cbvevok.IsEnabled = r; cbdeviza.IsEnabled = r;
			partneridA.IsEnabled = r; partneridB.IsEnabled = r;
			// Exactly one of the two query buttons is visible at any time.
			btnQurey.Visibility = (r == false) ? Visibility.Collapsed : Visibility.Visible;
			btnQureyuj.Visibility= (r == true) ? Visibility.Collapsed : Visibility.Visible;
			szamol();
		}

		/// <summary>
		/// Balance = selected A amount minus each checked row's typed amount. Example: selected
		/// 1000, checked rows of 600 and 300 give 100. Checking another row of 200 gives -100,
		/// which saving rejects. Text that fails to parse counts as 0.
		/// </summary>
		private double szamol()
		{
			double l = 0;
			if (dgItems.SelectedItem != null)
			{
				kipontozdisplay kti = dgItems.SelectedItem as kipontozdisplay;
				l = l + (double)kti.osszeg;
			}
			IEnumerable<CheckBox> items = fogrid.Children.OfType<CheckBox>();
			IEnumerable<NumericTextBox> items2 = fogrid.Children.OfType<NumericTextBox>();
			foreach (CheckBox k in items)
			{
				if (k.IsChecked == true)
				{
					// For each checked box, every NumericTextBox is scanned for the matching name.
					// The cost is quadratic in the number of rows.
					int m = (int)k.Tag;
					foreach (NumericTextBox t in items2)
					{
						if (t.Name == "kt_tdevtext_" + m.ToString())
						{
							double f = 0;
							double.TryParse(t._textbox.Text,out f);
							l = l - f;
						}
					}
				}
			}
			segedo.Text = string.Format(prgvar.numformat, l);
			return l;
		}

		private void kt_csakervenyes_Click(object sender, RoutedEventArgs e)
		{
			szamol();
		}

		private void osszeg1_KeyDown(object sender, KeyEventArgs e)
		{
			szamol();
		}

		private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			szamol();
		}

		/// <summary>
		/// Returns the account code of the last tulf item with this srsz, or empty when none
		/// matches. bsz below works the same way for the number.
		/// </summary>
		private string fokszam(int srsz)
		{
			string f = string.Empty; 
			foreach(kipontozdisplay k in tulf)
			{
				if (k.srsz == srsz) f = k.fksz;
			}
			return f;
		}

		private string bsz(int srsz)
		{
			string f = string.Empty;
			foreach (kipontozdisplay k in tulf)
			{
				if (k.srsz == srsz) f = k.bsz;
			}
			return f;
		}
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			kipontozdisplay kti = dgItems.SelectedItem as kipontozdisplay;

			IEnumerable<CheckBox> items = fogrid.Children.OfType<CheckBox>();
			IEnumerable<NumericTextBox> items2 = fogrid.Children.OfType<NumericTextBox>();
			IEnumerable<TextBlock> items3 = fogrid.Children.OfType<TextBlock>();
			// The voucher date starts from the selected item's date, or DateTime.MinValue if it
			// has no DateTime. Later it is raised to the latest checked row date.
			DateTime maxdat = (kti != null && kti.dat is DateTime d ? d : DateTime.MinValue);

			if (kti != null)
			{
				double osszeg3 = szamol();
				// A negative balance means more was checked than the selected item covers, so
				// nothing is saved. Zero and positive balances are allowed.
				if (osszeg3 < 0)
				{
					MessageBox.Show("Gondolkodj, agyalj, pontozd helyesen!");
				}
				else
				{
					bool ujdevoss = false;
					// Dates are parsed back from the "yyyy.MM.dd" text shown in the grid. Any
					// checked row whose currency text differs from the selected item's currency
					// blocks the save.
					foreach (CheckBox cb in items)
					{
						if (cb.IsChecked == true)
						{
							foreach (TextBlock tb in items3)
							{
								int ci = (int)cb.Tag;
								if (tb.Name == "kt_tdevt_" + ci.ToString()) { if (tb.Text != kti.devrovnev) ujdevoss = true; }
								if (tb.Name == "kt_datum_" + ci.ToString())
								{
									DateTime d1 = Convert.ToDateTime(tb.Text);
									if (d1 > maxdat) maxdat = d1;
								}
							}
						}
					}

					if (ujdevoss)
					{
						MessageBox.Show("A kipontozandó tételek deviza nemei nem azonosak! Válassz ki azonos devizanemű tételeket a kipontozáshoz!");
					}
					else
					{
						// Foreign-currency items need a non-zero rate because the HUF amounts
						// below are computed from it.
						if (kti.devrovnev != "HUF" && kti.arfolyam == 0)
						{
							MessageBox.Show("Devizanem tranzakció eseténkötelező az árfolyam megadása!");

						}
						else
						{
							{
								if (MessageBox.Show("Rögzítjük a kipontozást?", "Ügyes vagyok ? ", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
								{
									// Manual connection open plus an explicit transaction, so the
									// voucher saves made through the provider and the ledger lines
									// share one commit or rollback.
									kontirdataEntities ctx = new kontirdataEntities(dbclient.ConnString);
									System.Data.Entity.DbContextTransaction transaction = null;
									bool rogzitve = false;
									try
									{

										ctx.Database.Connection.Open();
										transaction = ctx.Database.BeginTransaction();

										// The booking period is chosen by the voucher date maxdat.
										idoszakwidthparams idtam = dbclient.GetIdoszak(maxdat);
										double osszegkipka = 0; double osszegkipkb = 0;
										bizonylat b1 = new bizonylat();
										b1.bizonylat_szama = "Kipontozas:" + Convert.ToDateTime(maxdat).ToString("yyyy.MM.dd"); b1.bizonylat_brutto = 0;
										b1.bizonylat_datuma = maxdat; b1.teljesites_datuma = maxdat; b1.esedekesseg_kelte = maxdat;
										b1.bizonylat_netto = 0; b1.deviza_brutto = 0; b1.deviza_netto = 0;
										b1.devrovnev = kti.devrovnev;
										b1.kruserid = prgvar.Aktuseradat.kruserid; b1.partnerid = 0; b1.rogzdat = DateTime.Now;
										// Saved twice: the first save (mode 0) assigns
										// bizonylatid, which is then appended to the number and
										// saved again with mode 1. Example:
										// "Kipontozas:2024.03.31" becomes
										// "Kipontozas:2024.03.31-<id>".
										dbclient.BizonylatUjModi(ctx, b1, 0);
										b1.bizonylat_szama = b1.bizonylat_szama + "-"+b1.bizonylatid.ToString();
										dbclient.BizonylatUjModi(ctx, b1, 1);

										foreach (CheckBox cb in items)
										{
											if (cb.IsChecked == true)
											{
												foreach (NumericTextBox tdev in items2)
												{
													int cbi = (int)cb.Tag;
													if (tdev.Name == "kt_tdevtext_" + cbi.ToString())
													{
														double f = 0;
														double.TryParse(tdev._textbox.Text, out f);

														kontirsav ke = new kontirsav();
														ke.idoszak_azonosito =
															idtam.idoszak_azonosito;
														ke.fiokkod = 1;
														ke.konyvtip = 2;
														ke.programkod = 0;
														ke.sorazonosito = 0;
														ke.s05 = maxdat;
														// Checked rows get "T" when the first
														// customer/supplier option is selected and "K"
														// otherwise. The counter line uses the opposite
														// letter, and each row is booked to partner B.
														ke.s20 = cbvevok.SelectedIndex == 0 ? "T" : "K";
														ke.s25 = fokszam(cbi);
														ke.s27 = (cbbankok.SelectedItem as szamlatukor).f01;
														ke.s35 = b1.bizonylat_szama;
														ke.s40 = bsz(cbi);
														ke.s45 = "Kipontozas";
														ke.s55 = 0;
														if (kti.devrovnev == "HUF")
														{
															ke.s60 = (decimal)f; ke.devertek = 0; osszegkipka = osszegkipka + (double)ke.s60; ke.arfolyam = 0;
														}
														else
														{
															// In a foreign currency, s60 is strproc.mker applied
															// to amount times rate with 0. For example, 100 at
															// rate 380 passes 38000. The typed amount goes to
															// devertek, and both totals accumulate for the
															// counter line.
															ke.s60 = strproc.mker(((decimal)f * kti.arfolyam), 0);
															osszegkipka = osszegkipka + (double)ke.s60;

															ke.devertek = (decimal)f; osszegkipkb = osszegkipkb + (double)ke.devertek;
															ke.arfolyam = kti.arfolyam;
														}
														ke.s65 = 0; ke.s70 = 0; ke.partnerid = partneridB.LastPartner;
														ke.devnetto = 0; ke.devafa = 0; ke.kerekit = 0;
														ke.afabais = "@OSAV"; ke.hivjell = "KP";
														ke.valos = 1; ke.kruserid = b1.kruserid; ke.sorszam = "";
														ke.kipontoz = 0; ke.bizonylatid = b1.bizonylatid;
														ke.vegleges = 0; ke.rogzdat = DateTime.Now;
														ke.bankid = 0;
														ke.devrovnev = kti.devrovnev;
														ke.afatipid = 0; ke.kereszt = 1;
														ctx.kontirsav.Add(ke);
													}
												}
											}
										}

										// The single counter line for the selected A item carries
										// the summed s60 and, for foreign currency, the summed
										// devertek. It is booked to partner A.
										kontirsav ke1 = new kontirsav();
										ke1.idoszak_azonosito =
											idtam.idoszak_azonosito;
										ke1.fiokkod = 1;
										ke1.konyvtip = 2;
										ke1.programkod = 0;
										ke1.sorazonosito = 0;
										ke1.s05 = maxdat;
										ke1.s20 = cbvevok.SelectedIndex == 0 ? "K" : "T";
										ke1.s25 = kti.fksz;
										ke1.s27 = (cbbankok.SelectedItem as szamlatukor).f01;
										ke1.s35 = b1.bizonylat_szama;
										ke1.s40 = kti.bsz;
										ke1.s45 = "Kipontozas";

										ke1.s55 = 0;
										if (kti.devrovnev == "HUF")
										{
											ke1.s60 = (decimal)osszegkipka;
											ke1.devertek = 0;
											ke1.arfolyam = 0;
										}
										else
										{
											ke1.s60 = (decimal)osszegkipka;
											ke1.devertek = (decimal)osszegkipkb;
											ke1.arfolyam = kti.arfolyam;
										}
										ke1.s65 = 0;
										ke1.s70 = 0; ke1.partnerid = partneridA.LastPartner;
										ke1.devnetto = 0; ke1.devafa = 0; ke1.kerekit = 0;
										ke1.afabais = "@OSAV"; ke1.hivjell = "KP";
										ke1.valos = 1; ke1.kruserid = b1.kruserid; ke1.sorszam = "";
										ke1.kipontoz = 0; ke1.bizonylatid = b1.bizonylatid;
										ke1.vegleges = 0; ke1.rogzdat = DateTime.Now;
										ke1.bankid = 0;
										ke1.devrovnev = kti.devrovnev;
										ke1.afatipid = 0; ke1.kereszt = 1;
										ctx.kontirsav.Add(ke1);

										// The checked lines and the counter line are written only
										// here, inside the same transaction as the voucher.
										ctx.SaveChanges();
										transaction.Commit();
										rogzitve = true;
									}
									catch (Exception)
									{
										// Any exception rolls back everything, including the
										// voucher saves, and shows a failure message.
										if (transaction != null) transaction.Rollback();
										Mouse.OverrideCursor = null;
										MessageBox.Show("Az adatok rögzítése sikertelen.");
									}
									finally
									{
										// The finally block always closes the connection if it is
										// still open, whether the save succeeded or failed.
										if (ctx.Database.Connection.State == System.Data.ConnectionState.Open)
											ctx.Database.Connection.Close();

										if (rogzitve)
										{
											MessageBox.Show("Adatok rögzítve.");
											// Only after success, the used bank account is stored
											// as SZBANK in list parameter 133 so the next load
											// preselects it. The query is then rerun with the same
											// filters.
											string ks = dbclient.GetListaParam(133);
											strproc.SetStringParam(ref ks, "SZBANK", (cbbankok.SelectedItem as szamlatukor).f01);
											dbclient.SetListaParam(133, ks);

											btnQurey_Click(null, null);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
