/*
 * Handles the toolbar and context-menu actions of the book-keeping editor window: deleting a
 * posting line, switching to an error-search view and back, moving a document's lines to another
 * account or book type, NAV online import and viewing, and row heights on resize. Most handlers
 * read the selected document from dgItemsbiz and its lines from dgItemssave. They then call
 * dbclient or a short-lived Entity Framework context, and refresh either through
 * BizonylatGridfrissit or by editing the grid's list in place. The shared fields aktbizonylatid
 * and aktkulcs are set before the refreshes done here, and the window's fiok and konyvtip decide
 * which lines change. Fiokszamok is called after changes that move lines between types or
 * accounts, so the combo box counts follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.konyveles
{
	/// <summary>
	/// A könyvelési szerkesztőablakot megvalósító osztály
	/// </summary>
	public partial	class konyvel : Window
	{
		/// <summary>
		/// A kijelölt kontírozási sor törlése, ha törölhető
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btndeltools_Click(object sender, RoutedEventArgs e)
		{
			// bizonylat is used only after a successful delete, as the id stored in
			// aktbizonylatid.
			bizonylatdisplay bizonylat=dgItemsbiz.SelectedItem as bizonylatdisplay;
			kontirsavdisplay item = dgItemssave.SelectedItem as kontirsavdisplay;

			// With no selected line the handler returns before any service call.
			if (item == null) return;
			strproc.CloneObject(item,ureskontirsav);
			string result = string.Empty;
			// KontirsavTorolheto decides whether the line can go and may fill result. On true, a
			// non-empty result replaces the default confirmation text; on false, it is shown as
			// the reason.
			if (dbclient.KontirsavTorolheto(item,Tools, ref result))
			{
				if (MessageBox.Show(string.IsNullOrEmpty(result)? "Törlés megerősítése?":result, "MEGERŐSÍTÉS",MessageBoxButton.OKCancel)==MessageBoxResult.OK)
				{
					if (dbclient.KontirsavTorol(item, ref result))
					{
						// The selected document's id and a zero line key are stored before
						// BizonylatGridfrissit(true) rebuilds the grids.
						aktbizonylatid = bizonylat.bizonylatid;
						aktkulcs = 0;
						BizonylatGridfrissit(true);
					}
					else
					{
						// Here result holds the text returned by KontirsavTorol, appended under
						// the fixed message.
						MessageBox.Show("Servicehívási hiba. A kontírozási sor törlése közben"+Environment.NewLine+result, "Hiba");
					}
				}
			}
			else	//nem törölhető
			{
				MessageBox.Show(result);
			}
		}
		/// <summary>
		/// A törlési napló ablak megnyitása
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btndelnaplo_Click(object sender, RoutedEventArgs e)
		{
			// Modal, and owned by this window so it stays above it.
			delnaplo abl = new delnaplo();
			abl.Owner = this;
			abl.ShowDialog();

		}
		/// <summary>
		/// A hibakeresési nézetet megjeleníti, ha nincs hiba, értesítést kap a felhasználó
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btnhibakereses_Click(object sender, RoutedEventArgs e)
		{
			// The error panel replaces the main layout before the query runs, so an empty result
			// has to switch back explicitly.
			LayoutRoot.Visibility = Visibility.Hidden;
			hibakeres.Visibility = Visibility.Visible;
			// The wait cursor covers only the Hibakeres call; disposing the override restores the
			// previous cursor.
			using (new StackedCursorOverride(Cursors.Wait))
			{
				dgItemshiba.ItemsSource = dbclient.Hibakeres();
			}
			// With rows, the first one is selected. With none, a message is shown and the return
			// handler is called directly with null arguments, which it does not read.
			if ((dgItemshiba.ItemsSource as List<kontirsavdisplay>).Count>0)
			{
				dgItemshiba.SelectedIndex = 0;
			}
			else 
			{
				MessageBox.Show("Nem találta a program kontírozási hiba!");
				btnvisszaakonyveleshezhiba_Click(null, null);
			}
		}
		/// <summary>
		/// Visszatérés a könyveléshez
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btnvisszaakonyveleshezhiba_Click(object sender, RoutedEventArgs e)
		{
			// Exact inverse of the first two steps of btnhibakereses_Click.
			LayoutRoot.Visibility = Visibility.Visible;
			hibakeres.Visibility = Visibility.Hidden;
		}
		/// <summary>
		/// Ugrik a szerkesztőablak adott elemére
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btnkonyveleshezugrikhiba_Click(object sender, RoutedEventArgs e)
		{
			kontirsavdisplay item = dgItemshiba.SelectedItem as kontirsavdisplay;
			if (item == null) return;
			// Konyveleshezugrik runs first, then the main layout is shown again. Only after that
			// are both main grids scrolled to whatever they now have selected, using their first
			// column.
			Konyveleshezugrik(item);
			btnvisszaakonyveleshezhiba_Click(btnvisszaakonyveleshezhiba, null);
			dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
			dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
			dgItemsbiz.UpdateLayout();
		}
		/// <summary>
		/// Indítja az ÁFA részletező ablakot
		/// </summary>
		/// <param name="kadat">Az adatok összessége, benne a kontírozási azonosítóval</param>
		/// <param name="rogzit">Ha <c>true</c> akkor az adatok rögzíthetők</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FAFAreszletezoindit(kontirsavdisplay kadat, bool rogzit)
		{
			fafareszletezo abl = new fafareszletezo();
			abl.Owner = this;
			abl.tools = Tools;
			abl.kulcs = kadat.kulcs;
			// Exactly one of the two assignments runs: a non-empty s30 takes the limit from s65,
			// while a null or empty s30 takes it from s60. Example: s30 "X" and s65 "1200" give
			// maxertek 1200.
			if (!string.IsNullOrEmpty(kadat.s30))
				abl.maxertek = Convert.ToDouble(kadat.s65);
			if (string.IsNullOrEmpty(kadat.s30))
				abl.maxertek = Convert.ToDouble(kadat.s60);
			abl.rogzit = rogzit;
			// A null partnerid becomes 0 through GetValueOrDefault before the tax number lookup.
			abl.adoszam = dbclient.GetAdoszam(kadat.partnerid.GetValueOrDefault());
			abl.ShowDialog();
		}
		/// <summary>
		/// A jelölőnégyzet állapotát a felhasználói paraméterek közé menti
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void kt_csakervenyes_Checked(object sender, RoutedEventArgs e)
		{
			// A null IsChecked is stored as false. The updated Userparam is then saved for the
			// current user through UserParamModi, so the setting persists at once.
			strproc.SetBooleanParam(ref Userparam, "KT_ONLYVALID", kt_csakervenyes.IsChecked.GetValueOrDefault());
			dbclient.UserParamModi(prgvar.Aktuseradat.kruserid, Userparam);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btn65mkieg_Click(object sender, RoutedEventArgs e)
		{
			// Nothing happens without a selected document.
			bizonylatdisplay bizonylat=dgItemsbiz.SelectedItem as bizonylatdisplay;
			if (bizonylat!=null)
			{
				// When the extra document data is missing (null), the dialog starts from the
				// document's own performance date; otherwise it starts from the stored original
				// date.
				bizonylat_egyeb be = dbclient.Getbizonylat_egyeb(bizonylat.bizonylatid);
				ujosszerendeles65m abl = new ujosszerendeles65m();
				abl.txtTitle.Text = "65 M teljesítési kiegészítése";
				// The owner is the application's main window, not this editor.
				abl.Owner = Application.Current.MainWindow;
				abl.bszTitle.Text = bizonylat.bizonylat_szama;
				abl.partnerid = bizonylat.partnerid.GetValueOrDefault();
				abl.bsz = bizonylat.bizonylat_szama;
				// The candidates offered for matching are loaded by the document's partner (0 when
				// null) and its number.
				abl.s35_1.tukor = dbclient.GetAllBizonylatOsszerendeleshez65m(bizonylat.partnerid.GetValueOrDefault(), bizonylat.bizonylat_szama);
				abl.eteljesites_datuma.SelectedDate = be==null ? bizonylat.teljesites_datuma : be.eredeti_teljesites_datuma;
				abl.bizonylatid = bizonylat.bizonylatid;
				abl.ShowDialog();
			}
		}

		/// <summary>
		/// NAV online számlaadatok lekérdezése a bekért dátummal
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btnnavonline_Click(object sender, RoutedEventArgs e)
		{
			// The context is used only to read the company data, and is disposed before the dialog
			// opens, also on the early return.
			using (kontirdataEntities deContext = new kontirdataEntities(dbclient.ConnString))
			{
				String cegadatok = dbclient.GetCegadatok(deContext);
				// A company-data parameter found by FindStringParam must pass penztarfokszam_e;
				// otherwise a message is shown and no date is asked for.
				if (!dbclient.penztarfokszam_e(strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259792), ""))) { MessageBox.Show(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(299500)); return; }
			}

			navdatumbeker dtm = new navdatumbeker();
			dtm.Owner = this;
			dtm.iid = iid;
			dtm.ShowDialog();
			// DialogResult is a nullable bool, and only an explicit true continues.
			if (dtm.DialogResult.HasValue && dtm.DialogResult.Value)
			{
				// If no date is picked, today's date is used.
				DateTime dt = dtm.datum.SelectedDate ?? DateTime.Today;
				string result = string.Empty;
				Mouse.OverrideCursor = Cursors.Wait;
				// dbclient receives the window's current account code before NavonlineDigest is
				// called.
				dbclient.fiokkod = fiok;
				if (!dbclient.NavonlineDigest(dt, ref result))
				{
					// The wait cursor is cleared in both branches before any message box appears.
					Mouse.OverrideCursor = null;
					MessageBox.Show(result);
				}
				else
				{
					Mouse.OverrideCursor = null;
					// After a successful import, a non-empty navwarn is shown as a warning.
					if (!String.IsNullOrEmpty(dbclient.navwarn))
					{
						MessageBox.Show(dbclient.navwarn);
					}
				}
				// The reload runs whether the import succeeded or not. Partners are reloaded into
				// both partner lookups, the current document and line are cleared, then the grid,
				// view settings and combo counts are rebuilt. FiokValtozik itself resets the two
				// fields and reloads the grid again.
				partnerek = dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, null);
				partnerid.tukor = partnerek;
				bankpartnerid.tukor = partnerek;
				aktbizonylatid = 0;
				aktkulcs = 0;
				BizonylatGridfrissit(true);
				FiokValtozik();
				Fiokszamok();
			}
		}
		/// <summary>
		/// A többfiókos rendszerben a kijelölt bizonylat fiókjának módosítása
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			bizonylatdisplay bizonylat = dgItemsbiz.SelectedItem as bizonylatdisplay;
			// dd is the target account, chosen by which menu item raised the event; a sender
			// matching none of them leaves it 0.
			short dd = 0;
			if (sender == MenuItem1) dd = 1;
			if (sender == MenuItem2) dd = 2;
			if (sender == MenuItem3) dd = 3;
			if (sender == MenuItem5) dd = 5;
			// With no selected document, or when the target is the account already shown, nothing
			// changes.
			if (bizonylat!=null && dd!=fiok)
			{
				using (kontirdataEntities kdContext = new kontirdataEntities(dbclient.ConnString))
				{
					// Each line listed in dgItemssave is looked up by kulcs and given the new
					// fiokkod. One SaveChanges writes them all together.
					foreach (var item in dgItemssave.ItemsSource as List<kontirsavdisplay>)
					{
						kontirsavr k = kdContext.kontirsavr.FirstOrDefault(p => p.kulcs == item.kulcs);
						k.fiokkod = dd;
						kdContext.Entry(k).State = System.Data.Entity.EntityState.Modified;
					}
					kdContext.SaveChanges();
				}

				#region "ujratoltes"
				// The handler is detached while the grid is cleared and attached again before the
				// list returns. Setting null therefore skips the selection logic, while selecting
				// newobj below runs it.
				dgItemsbiz.SelectionChanged -= new SelectionChangedEventHandler(dgItemsbiz_SelectionChanged);
				int cnt = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count;
				// newidx is the row to select afterwards: the row above, or the row below when the
				// first row is removed. Example: index 3 of 5 gives 2, and index 0 of 5 gives 1.
				// With a single row it is 0, the removed document itself, which the count check
				// below then skips.
				int aktidx = dgItemsbiz.SelectedIndex;
				int newidx = 0;
				if (aktidx == 0 && cnt > 1) { newidx = 1; }
				if (aktidx > 0) { newidx = aktidx - 1; }
				bizonylatdisplay newobj = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>)[newidx];
				List<bizonylatdisplay> aktlist = dgItemsbiz.ItemsSource as List<bizonylatdisplay>;
				// The document's lines now carry another account code, so the document is dropped
				// from the in-memory list without a database reload.
				aktlist.Remove(bizonylat);
				// List<T> raises no change notifications, so ItemsSource is set to null and back
				// to make the grid redraw.
				dgItemsbiz.ItemsSource = null;
				dgItemsbiz.SelectionChanged += new SelectionChangedEventHandler(dgItemsbiz_SelectionChanged);
				dgItemsbiz.ItemsSource = aktlist;
				dgItemsbiz.UpdateLayout();
				if ((dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count > 0 && newobj != null)
				{
					dgItemsbiz.SelectedItem = newobj;
					dgItemsbiz.UpdateLayout();
					dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
				}
				#endregion
				// cbfiok counts are recomputed after the lines have moved.
				Fiokszamok();
			}
		}
		/// <summary>
		/// Keresés a bizonylatlistában bizonylatszám vagy partnernév alapján
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void src_TextChanged(object sender, TextChangedEventArgs e)
		{
			string strToFind = src.Text;
			// A search starts at two characters; whitespace-only text is ignored.
			if (!String.IsNullOrWhiteSpace(strToFind) && strToFind.Length > 1)
			{
				// Both sides are upper-cased, so matching ignores case. The first document in list
				// order whose number or partner name contains the text is selected and scrolled
				// to, and the loop stops. Example: "ab" selects the first row containing "AB" in
				// either field.
				strToFind = strToFind.ToUpper();
				foreach (var item in dgItemsbiz.ItemsSource as List<bizonylatdisplay>)
				{
					if (item.bizonylat_szama.ToUpper().Contains(strToFind) || item.pnev.ToUpper().Contains(strToFind))
					{
						dgItemsbiz.SelectedItem = item;
						dgItemsbiz.UpdateLayout();
						dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
						return;
					}
				}
			}
		}
		/// <summary>
		/// A NAV online számla megjelenítése
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MenuItemView_Click(object sender, RoutedEventArgs e)
		{
			// The cursor reset at the end runs on every path, since the catch takes any exception.
			Mouse.OverrideCursor = Cursors.Wait;
			// The default stylesheet path lies under the program directory. A missing file, no
			// selected document or vannav false skips the view without a message.
			var xslmask = prgvar.AbsPath() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336048);
			bizonylatdisplay akt = dgItemsbiz.SelectedItem as bizonylatdisplay;
			if (akt != null && System.IO.File.Exists(xslmask) && akt.vannav)
			{
				try
				{
					navonlineszla szlaonline = null;
					using (kontirdataEntities deContext = new kontirdataEntities(dbclient.ConnString))
					{
						// The context is closed right after reading, before the XML work starts.
						szlaonline = deContext.navonlineszla.FirstOrDefault(c => c.bizonylatid == akt.bizonylatid);
					}
					if (szlaonline != null)
					{
						string xmlinvoice = szlaonline.invoicexml;
						// One stored version value selects a different stylesheet.
						if (szlaonline.version == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336084)) xslmask = prgvar.AbsPath() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336094);
						System.Xml.Xsl.XsltArgumentList xarg = new System.Xml.Xsl.XsltArgumentList();
						System.Xml.Xsl.XslCompiledTransform xslt = new System.Xml.Xsl.XslCompiledTransform();
						xslt.Load(xslmask);
						// The stored invoicexml text is parsed into an XPathDocument, which is the
						// transform input.
						System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlinvoice));
						System.Xml.XPath.XPathDocument doc = new System.Xml.XPath.XPathDocument(reader);
						// Output goes to the temp folder, named after the transaction id plus a
						// fixed suffix, and the file is then opened with CsvView.
						string dir = System.IO.Path.GetTempPath() + szlaonline.transactionid + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(273548);
						var writer = new System.Xml.XmlTextWriter(dir, System.Text.Encoding.UTF8);
						xslt.Transform(doc, xarg, writer, null);
						writer.Close();
						prgvar.CsvView(dir);
					}
				}
				catch (Exception)
				{
					MessageBox.Show(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336134));
				}
			}
			Mouse.OverrideCursor = null;
		}
		/// <summary>
		/// Készpénzes
		/// </summary>
		/// <param name="sender">Event paraméter</param>
		/// <param name="e">Event paraméter</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MenuItem2sz_Click(object sender, RoutedEventArgs e)
		{
			bizonylatdisplay bizonylat = dgItemsbiz.SelectedItem as bizonylatdisplay;
			// Only documents whose devrovnev equals one fixed value can be switched.
			if (bizonylat != null && bizonylat.devrovnev == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
			{
				using (kontirdataEntities kdContext = new kontirdataEntities(dbclient.ConnString))
				{
					string cegadatok = dbclient.GetCegadatok(kdContext);
					// This is the same company-data check as in the NAV import, and returning here
					// leaves the database unchanged.
					if (!dbclient.penztarfokszam_e(strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259792), ""))) { MessageBox.Show(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(299500)); return; }
					foreach (var item in dgItemssave.ItemsSource as List<kontirsavdisplay>)
					{
						kontirsavr k = kdContext.kontirsavr.FirstOrDefault(p => p.kulcs == item.kulcs);
						// konyvtip is the window's current type, not k.konyvtip, so after a line
						// is set to 4 the type-4 block below does not also run. Each call moves
						// lines in one direction only: from 1 to 4, or from 4 to 1.
						if (konyvtip == 1)
						{
							// From 1 to 4, s40 gets s35. Then, depending on s20, either only s27
							// is set from a company parameter, or the old s25 moves to s27 and s25
							// takes the parameter.
							k.konyvtip = 4;
							k.s40 = k.s35;
							if (k.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7154))
							{
								k.s27 = strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259846), "");
							}
							else
							{
								k.s27 = k.s25;
								k.s25 = strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259846), "");
							}
						}
						if (konyvtip == 4)
						{
							// From 4 to 1 the steps are reversed: s40 is cleared, s25 gets back
							// the value held in s27, and s27 takes the parameter checked by
							// penztarfokszam_e above.
							k.konyvtip = 1;
							k.s40 = null;
							if (k.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7154))
							{
								k.s27 = strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259792), "");
							}
							else
							{
								k.s25 = k.s27;
								k.s27 = strproc.FindStringParam(cegadatok, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(259792), "");
							}
						}
						kdContext.Entry(k).State = System.Data.Entity.EntityState.Modified;
					}
					kdContext.SaveChanges();

				}
				#region " ujratoltes "
				// This uses the same reselection arithmetic as MenuItem_Click, but the
				// SelectionChanged handler stays attached throughout.
				int cnt = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count;
				int aktidx = dgItemsbiz.SelectedIndex;
				int newidx = 0;
				if (aktidx == 0 && cnt > 1) { newidx = 1; }
				if (aktidx > 0) { newidx = aktidx - 1; }
				bizonylatdisplay newobj = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>)[newidx];
				List<bizonylatdisplay> aktlist = dgItemsbiz.ItemsSource as List<bizonylatdisplay>;
				aktlist.Remove(bizonylat);
				dgItemsbiz.ItemsSource = null;
				dgItemsbiz.ItemsSource = aktlist;
				dgItemsbiz.UpdateLayout();
				if ((dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count > 0 && newobj != null)
				{
					dgItemsbiz.SelectedItem = newobj;
					dgItemsbiz.UpdateLayout();
					dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
				}
				#endregion
				Fiokszamok();
				pbegyenlegszamol();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void MenuItemv_Click(object sender, RoutedEventArgs e)
		{
			bizonylatdisplay bizonylat = dgItemsbiz.SelectedItem as bizonylatdisplay;
			kontirsavdisplay kadat = dgItemssave.SelectedItem as kontirsavdisplay;
			// Both a selected document and a selected line are required.
			if (kadat == null || bizonylat == null) return;
			string result = string.Empty;
			// KontirsavModosithato also receives the document. On false, result carries the
			// message that is shown.
			if (dbclient.KontirsavModosithato(kadat, Tools, ref result, bizonylat))
			{
				EUFAVamtarrifa(kadat, bizonylat);
			}
			else
			{
				MessageBox.Show(result);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Window_StateChanged(object sender, EventArgs e)
		{
			// The heights switch only on a work area of at least 1920 by 1040. Smaller screens
			// keep their current heights, and a minimized window changes nothing.
			double wd = SystemParameters.WorkArea.Width;
			double ht = SystemParameters.WorkArea.Height;
			if (wd >= 1920 && ht >= 1040)
			{
				if (this.WindowState == WindowState.Maximized)
				{
					// Star heights are shares of the available space: 0.54 + 0.4 + 0.06 = 1.0
					// gives ggg 54%, iii 40% and ppp 6%.
					ggg.Height = new GridLength(0.54, GridUnitType.Star);
					iii.Height = new GridLength(0.4, GridUnitType.Star);
					ppp.Height = new GridLength(0.06, GridUnitType.Star);
					ggg1.Height = new GridLength(0.695, GridUnitType.Star);
					ggg2.Height = new GridLength(0.295, GridUnitType.Star);
				}
				if (this.WindowState == WindowState.Normal)
				{
					// The normal state splits ggg, iii and ppp as 0.33, 0.568 and 0.1, and gives
					// ggg1 and ggg2 equal shares.
					ggg.Height = new GridLength(0.33, GridUnitType.Star);
					iii.Height = new GridLength(0.568, GridUnitType.Star);
					ppp.Height = new GridLength(0.1, GridUnitType.Star);
					ggg1.Height = new GridLength(0.495, GridUnitType.Star);
					ggg2.Height = new GridLength(0.495, GridUnitType.Star);
					// dgItemssave's selection handler is off while dgItemsbiz scrolls, and is
					// attached again afterwards.
					dgItemssave.SelectionChanged -= new SelectionChangedEventHandler(dgItemssave_SelectionChanged);
					object actobj = dgItemsbiz.SelectedItem;
					if (actobj != null)
					{
						// Scrolling to the last row and then back to the selected one brings the
						// selected row in from below, so it lands at the top of the visible rows.
						dgItemsbiz.ScrollIntoView(dgItemsbiz.Items[dgItemsbiz.Items.Count - 1]);
						dgItemsbiz.UpdateLayout();
						dgItemsbiz.ScrollIntoView(actobj);
					}
					dgItemssave.SelectionChanged += new SelectionChangedEventHandler(dgItemssave_SelectionChanged);

				}
			}
		}
	}
}
