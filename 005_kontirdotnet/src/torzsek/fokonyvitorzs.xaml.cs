/*
 * Shows in a data grid the rows that dbclient returns for the entry chosen in comboBoxidoszak, and
 * lets the user search, move through, add, modify and delete them and produce a list output. Each
 * combo selection reloads the shared list save, which stays the unfiltered source; the filter mode
 * builds a filtered copy from it. The field f01 carries the key of the row to select after the
 * next reload: the popup sets it, and delete clears it. The reload handler is also called
 * directly, with null event arguments, after a dialog closes and after a delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.torzsek
{
	public partial class fokonyvitorzs : UserControl
	{
		kontirdataprovider dbclient = new kontirdataprovider();
		/// <summary>
		/// Full list for the current combo entry; the filter is rebuilt from it, and the range
		/// boxes take its first and last f01.
		/// </summary>
		List<fokonyvitorzsdisplay> save;
		/// <summary>
		/// Prefix of the row to select after the next reload; empty means the first row is
		/// selected.
		/// </summary>
		string f01;
		private short idoszak_azonosito;
		/// <summary>
		/// Reused across list runs; after Szamlatukorlista returns, its pdffilename is read by the
		/// completion handler.
		/// </summary>
		Listaparams par = new Listaparams();

		public fokonyvitorzs()
		{
			f01 = string.Empty;
			idoszak_azonosito = 0;
			InitializeComponent();
			this.Loaded += fokonyvitorzs_Loaded;
		}

		private void fokonyvitorzs_Loaded(object sender, RoutedEventArgs e)
		{
			// Setting SelectedIndex or SelectedItem below raises the combo's SelectionChanged,
			// which loads the grid; an empty list selects nothing, so the grid stays unbound.
			comboBoxidoszak.ItemsSource = prgvar.idoszakok;
			comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

			if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
			{
				// Aktidoszak_id 0 is treated as having no current entry; an id that is not found
				// also falls back to the first entry.
				if (prgvar.Aktidoszak_id == 0)
					comboBoxidoszak.SelectedIndex = 0;
				else
				{
					idoszakwidthparams curr = prgvar.idoszakok.Find(dsp => (dsp.idoszak_azonosito == prgvar.Aktidoszak_id));
					if (curr != null)
					{
						comboBoxidoszak.SelectedItem = curr;
					}
					else
					{
						comboBoxidoszak.SelectedIndex = 0;
					}
				}
			}
		}

		private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			dgItems.ItemsSource = null;
			// Also reached with null arguments from OnDialogClosed and the delete handler, and it
			// relies on a combo item being selected.
			idoszak_azonosito = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
			save = dbclient.GetAllSzamlatukorDisplay(idoszak_azonosito);
			dgItems.ItemsSource = save;
			if ((dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count > 0)
			{
				if (!string.IsNullOrEmpty(f01))
				{
					// Compares only the first f01.Length characters, ignoring case, and the first
					// match in list order wins: f01 "38" against rows "311", "381", "382" selects
					// "381".
					fokonyvitorzsdisplay curr = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Find(dsp => string.Compare(dsp.f01.ToUpper(), 0, f01, 0, f01.Length, true) == 0);
					if (curr != null)
					{
						dgItems.SelectedItem = curr;
						// Lets the grid lay out the new rows so that ScrollIntoView can reach the
						// selected one.
						dgItems.UpdateLayout();
						dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
					}
				}
				else
				{
					dgItems.SelectedIndex = 0;
					dgItems.UpdateLayout();
					dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
				}
				// Defaults the list-output range to the first and last f01 of the full list.
				tb_f01from.Text = save.First().f01;
				tb_f01to.Text = save.Last().f01;
			}
			tb_src.Focus();
		}

		private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			fokonyvitorzsdisplay curr = dgItems.SelectedItem as fokonyvitorzsdisplay;
			btn_modi.IsEnabled = (curr != null);
			// Modify needs only a selected row; delete also needs hasznalt to be 0.
			btn_del.IsEnabled = ((curr != null) && (curr.hasznalt == 0));
		}

		private void cb_order_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (dgItems.ItemsSource == null) return;

			fokonyvitorzsdisplay curr = dgItems.SelectedItem as fokonyvitorzsdisplay;
			if (cb_order.SelectedIndex == 1)
			{
				// Index 1 is filter mode: the search text is upper-cased, split on single spaces
				// and tested against the upper-cased f02 by ContainsAnyAnd. Any other index
				// restores the full list.
				string[] finds = tb_src.Text.ToUpper().Split(' ');
				dgItems.ItemsSource = save.Where(x => (x.f02.ToUpper().ContainsAnyAnd(finds))).ToList();
			}
			else
			{
				dgItems.ItemsSource = save;
			}
			// Keeps the previous row if it is still in the new list. The grid does not select an
			// item that is missing from it, so the next check falls back to the first row.
			if (curr == null)
			{
				if ((dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count > 0) curr = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).First();
			}
			dgItems.SelectedItem = curr;
			if (dgItems.SelectedItem == null)
			{
				if ((dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count > 0) curr = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).First();
			}
			if (curr != null)
			{
				dgItems.SelectedItem = curr;
				dgItems.UpdateLayout();
				dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
			}
			tb_src.Focus();
		}

		private void tb_src_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (dgItems.ItemsSource == null) return;
			// In filter mode each keystroke rebuilds the filter; otherwise it jumps to the first
			// row whose f01 begins with the typed text.
			if (cb_order.SelectedIndex == 1)
			{
				cb_order_SelectionChanged(cb_order, null);
			}
			else
			{
				string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
				// Empty text has length 0, so it matches the first row.
				fokonyvitorzsdisplay curr = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Find(dsp => string.Compare(dsp.f01.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
				if (curr != null)
				{
					dgItems.SelectedItem = curr;
					dgItems.UpdateLayout();
					dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
				}
			}
		}

		private void tb_name_KeyDown(object sender, KeyEventArgs e)
		{
			fokonyvitorzsdisplay curr = dgItems.SelectedItem as fokonyvitorzsdisplay;
			if (curr == null) return;
			// PageUp and PageDown move 5 rows, clamped to the list bounds. For example, index 3 in
			// 6 rows with PageDown gives 8, which is clamped to 5. Up and Down stop at the ends,
			// and other keys reapply the current row.
			int pagesize = 5;
			int ossz = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>).Count;
			if (ossz > 0)
			{
				int index = dgItems.SelectedIndex;
				switch (e.Key)
				{
					case Key.PageUp:
						index -= pagesize; if (index < 0) index = 0;
						break;
					case Key.PageDown:
						index += pagesize; if (index >= ossz) index = ossz - 1;
						break;
					case Key.Down:
						if (index < ossz - 1) index++;
						break;
					case Key.Up:
						if (index > 0) index--;
						break;
				}
				dgItems.SelectedIndex = index;
				dgItems.SelectedItem = (dgItems.ItemsSource as List<fokonyvitorzsdisplay>)[index];
				dgItems.UpdateLayout();
				dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
			}
		}

		private void btn_uj_Click(object sender, RoutedEventArgs e)
		{
			fokonyvitorzspopup dlg = new fokonyvitorzspopup();
			// A new entry gets an empty f01, hasznalt 0 and newormodi 0; modify passes the
			// selected f01 and newormodi 1.
			dlg.txtTitle.Text = "Saját számlaszám felvitele";
			dlg.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
			dlg.f01 = string.Empty;
			dlg.adat.hasznalt = 0;
			dlg.newormodi = 0;
			dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			// The grid reloads only when the dialog returns true.
			if (dlg.DialogResult.HasValue && dlg.DialogResult.Value) OnDialogClosed(dlg);
		}

		private void btn_modi_Click(object sender, RoutedEventArgs e)
		{
			fokonyvitorzsdisplay curr = dgItems.SelectedItem as fokonyvitorzsdisplay;
			if (curr == null) return;
			fokonyvitorzspopup dlg = new fokonyvitorzspopup();
			dlg.txtTitle.Text = "Saját számlaszám módosítása";
			dlg.idoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
			dlg.f01 = curr.f01;
			dlg.newormodi = 1;
			dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			if (dlg.DialogResult.HasValue && dlg.DialogResult.Value) OnDialogClosed(dlg);
		}

		private void btn_del_Click(object sender, RoutedEventArgs e)
		{
			fokonyvitorzsdisplay curr = dgItems.SelectedItem as fokonyvitorzsdisplay;
			if (curr == null) return;
			// The row is first checked with SzamlatukorTorolheto and then needs an OK
			// confirmation. Only f01 and idoszak_azonosito are sent, with code 2.
			if (!dbclient.SzamlatukorTorolheto(curr)) { MessageBox.Show("A számlaszám nem törölhető!"); return; }
			if (MessageBox.Show("Figyelem!", "Törlöd?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				szamlatukor adat = new szamlatukor();
				adat.f01 = curr.f01;
				adat.idoszak_azonosito = curr.idoszak_azonosito;
				if (dbclient.SzamlatukorMuv(adat, 2))
				{
					// Clearing f01 makes the reload select the first row.
					f01 = ""; comboBoxidoszak_SelectionChanged(comboBoxidoszak, null);
				}
			}
		}

		private bool OnDialogClosed(object sender)
		{
			fokonyvitorzspopup dlg = sender as fokonyvitorzspopup;
			// The reload then selects the first row whose f01 begins with the dialog's f01.
			f01 = dlg.f01;
			comboBoxidoszak_SelectionChanged(comboBoxidoszak, null);
			return true;
		}

		// csak szám bevitele
		private void tb_f01_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// A single non-digit marks the whole composition handled, so none of it is inserted.
			string input = e.Text;
			for (int i = 0; i < input.Length; i++)
			{
				char number = input[i];
				if (!char.IsDigit(number))
				{
					e.Handled = true;
				}
			}
		}

		private void Controlbol(ref Listaparams par)
		{
			// cbListatip's SelectedIndex is -1 when nothing is chosen, and it is cast to short.
			par.listakod = 101;
			par.output = (short)cbListatip.SelectedIndex;
			par.pdfoldaltip = cbOldaltip.SelectedIndex;
			par.pdffont = betutipcombo.SelectedIndex;
			par.fokonyviszamtol = tb_f01from.Text;
			par.fokonyviszamig = tb_f01to.Text;
			par.egyenlegis = cb_egyenleg.IsChecked.GetValueOrDefault();
			par.magyar = radioButton1.IsChecked.GetValueOrDefault();
			par.idoszak_azonosito = idoszak_azonosito;
			par.idoszak_nev = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_nev;
		}

		private void btnLista_Click(object sender, RoutedEventArgs e)
		{
			// par is filled before the controls are disabled. The call is synchronous, and its
			// result goes straight to the completion handler.
			Controlbol(ref par);

			strproc.Controlsenable(false, LayoutRoot);
			dbclient_AFAlistaCompleted(dbclient.Szamlatukorlista(ref par));
		}

		private void dbclient_AFAlistaCompleted(bool Result)
		{
			// The cursor and the controls are restored whatever the result, before the view or the
			// error message is shown.
			Mouse.OverrideCursor = null;
			strproc.Controlsenable(true, LayoutRoot);
			if (Result)
			{
				prgvar.ListaView(par.pdffilename, par.output);
			}
			else
			{
				MessageBox.Show("Hiba a lista készítés során!");
			}
		}
	}
}
