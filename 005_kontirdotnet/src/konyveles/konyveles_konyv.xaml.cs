/*
 * Sets up a bookkeeping entry window. On load it hands the window's database client to the lookup
 * controls and reads user and period parameters. It then fills combo boxes and lookup lists from
 * the database and tells each account text box which sibling fields it fills. Torzsekfeltolt loads
 * cash desks and banks on every call, but partners, currencies, VAT types, collector codes and
 * assets only while Indulok is true; after that it reloads the account lists and registers
 * GetAllAkkTukor and GetAllSzamlaszamTukor as delegates so the text boxes can refresh them later.
 * The konyvtip field, derived from cbkonyvtip, decides which list akkvsz receives, and one
 * selection handler serves four combo boxes by checking the sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace kontirdotnet.konyveles
{
    public partial class konyvel : Window, IComponentConnector
    {
        /// <summary>
        /// Order matters here: iid must be set before Torzsekfeltolt runs its queries,
        /// afagyujtokell must be read before the akk boxes are wired, and the manual call to
        /// cbkonyvtip_SelectionChanged must come last so konyvtip is derived once every list and
        /// link exists.
        /// </summary>
        private void konyvel_Loaded(object sender, RoutedEventArgs e)
		{
			// Each of these lookup controls gets the window's client before any list is loaded
			// into it.
			this.partnerid.dbclient = dbclient;
			this.penztars50.dbclient = dbclient;
			this.bankpartnerid.dbclient = dbclient;
			this.banks50.dbclient = dbclient;
			this.penztararfolyam.dbclient = dbclient;
			this.bankarfolyam.dbclient = dbclient;
			this.vszarfolyam.dbclient = dbclient;
			this.penztars40.dbclient = dbclient;
			this.banks40.dbclient = dbclient;
			this.vegys40.dbclient = dbclient;
			this.dgItemsbiz.Sorting += new DataGridSortingEventHandler(this.dgItemsbiz_Sorting);
			this.LayoutRoot.Visibility = Visibility.Visible;
			this.reszleteskeres.Visibility = Visibility.Collapsed;
			this.iid = prgvar.Aktidoszak_id;
			this.Hpparam = prgvar.Aktidoszak.hpparam;
			this.Userparam = this.dbclient.UserParamKiolvas(null, prgvar.Aktuseradat.kruserid);
			this.kt_csakervenyes.IsChecked = new bool?(strproc.FindBooleanParam(this.Userparam, "KT_ONLYVALID", false));
			this.Title = "Könyvelés : " + prgvar.Cegnev;
			// In Tools mode the period picker and st1 are shown. Its selection follows the current
			// period: if Aktidoszak_id is 0 or matches no entry, the first period is selected.
			if (this.Tools)
			{
				this.Title = "Könyvelés tömeges bizonylatra : " + prgvar.Cegnev;
				this.comboBoxidoszak.ItemsSource = prgvar.idoszakok;
				this.comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
				// The period is selected, and kt_csakervenyes hidden, only when the list has
				// entries; st1 and the combo become visible even when it is empty.
				if ((this.comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
				{
					if (prgvar.Aktidoszak_id == 0)
					{
						this.comboBoxidoszak.SelectedIndex = 0;
					}
					else
					{
						idoszakwidthparams hp = prgvar.idoszakok.Find((idoszakwidthparams x) => x.idoszak_azonosito == prgvar.Aktidoszak_id);
						if (hp != null)
						{
							this.comboBoxidoszak.SelectedItem = hp;
						}
						else
						{
							this.comboBoxidoszak.SelectedIndex = 0;
						}
					}
					this.kt_csakervenyes.Visibility = Visibility.Collapsed;
				}
				this.st1.Visibility = Visibility.Visible;
				this.comboBoxidoszak.Visibility = Visibility.Visible;
			}
			this.Torzsekfeltolt();
			this.afagyujtokell = strproc.FindBooleanParam(this.Hpparam, "kt_afa_gyujto", true);
			this.sorszamkell = strproc.FindBooleanParam(this.Hpparam, "KT_HIVSZAMKELL", false);
			this.defbankid = strproc.FindIntegerParam(this.Hpparam, "KT_DEFBANKID", 1);
			// Math.Max clamps the bank id to at least 1: a stored 0 or -3 becomes 1, and 4 stays
			// 4.
			this.defbankid = Math.Max(this.defbankid, 1);
			// Breakdown is needed if any one of the three flags kt_mkell, kt_khkell or kt_kvkell
			// is set.
			this.felbontaskell = (strproc.FindBooleanParam(this.Hpparam, "kt_mkell", false) || strproc.FindBooleanParam(this.Hpparam, "kt_khkell", false) || strproc.FindBooleanParam(this.Hpparam, "kt_kvkell", false));
			// felbontasnetto is true when KT_UTOLAGFELBONT reads 0 (also the value passed as
			// default) and false for any other number, e.g. 1.
			this.felbontasnetto = (strproc.FindIntegerParam(this.Hpparam, "KT_UTOLAGFELBONT", 0) == 0);
			// devkerekit is 0 when KT_NEMKEREKIT is set and 2 otherwise.
			this.devkerekit = (strproc.FindBooleanParam(this.Hpparam, "KT_NEMKEREKIT", false) ? (ushort)0 : (ushort)2);
			// All four combo boxes share one handler, which tells them apart by the sender
			// argument.
			this.cbkonyvtip.SelectionChanged += this.cbkonyvtip_SelectionChanged;
			this.cbfiok.SelectionChanged += this.cbkonyvtip_SelectionChanged;
			this.cbpenztarak.SelectionChanged += this.cbkonyvtip_SelectionChanged;
			this.cbbankok.SelectionChanged += this.cbkonyvtip_SelectionChanged;
			this.dgItemsbiz.SelectionChanged += this.dgItemsbiz_SelectionChanged;
			this.dgItemssave.SelectionChanged += this.dgItemssave_SelectionChanged;
			// Alapadatokfelkinal runs whenever any of these fields loses focus.
			this.bizonylat_datuma.LostFocus += this.Alapadatokfelkinal;
			this.partnerid.LostFocus += this.Alapadatokfelkinal;
			this.sorszam.LostFocus += this.Alapadatokfelkinal;
			this.bizonylat_szama.LostFocus += this.Alapadatokfelkinal;
			this.teljesites_datuma.LostFocus += this.Alapadatokfelkinal;
			this.esedekesseg_kelte.LostFocus += this.Alapadatokfelkinal;
			this.osszeg1.LostFocus += this.Alapadatokfelkinal;
			this.osszeg2.LostFocus += this.Alapadatokfelkinal;
			this.devrovnev.LostFocus += this.Alapadatokfelkinal;
			this.penztars20.LostFocus += this.Alapadatokfelkinal;
			this.penztars25.LostFocus += this.Alapadatokfelkinal;
			this.penztars30.LostFocus += this.Alapadatokfelkinal;
			this.penztaragy.LostFocus += this.Alapadatokfelkinal;
			this.penztarpbiz.LostFocus += this.Alapadatokfelkinal;
			this.penztars40.LostFocus += this.Alapadatokfelkinal;
			this.penztars45.LostFocus += this.Alapadatokfelkinal;
			this.penztars50.LostFocus += this.Alapadatokfelkinal;
			this.penztararfolyam.LostFocus += this.Alapadatokfelkinal;
			this.penztars60.LostFocus += this.Alapadatokfelkinal;
			this.penztars55.LostFocus += this.Alapadatokfelkinal;
			this.penztars65.LostFocus += this.Alapadatokfelkinal;
			this.penztars70.LostFocus += this.Alapadatokfelkinal;
			this.banks05.LostFocus += this.Alapadatokfelkinal;
			this.banks20.LostFocus += this.Alapadatokfelkinal;
			this.banks25.LostFocus += this.Alapadatokfelkinal;
			this.banks30.LostFocus += this.Alapadatokfelkinal;
			this.bankagy.LostFocus += this.Alapadatokfelkinal;
			this.banks40.LostFocus += this.Alapadatokfelkinal;
			this.banks45.LostFocus += this.Alapadatokfelkinal;
			this.banks50.LostFocus += this.Alapadatokfelkinal;
			this.bankarfolyam.LostFocus += this.Alapadatokfelkinal;
			this.bankdevertek.LostFocus += this.Alapadatokfelkinal;
			this.bankdevrovnev.LostFocus += this.Alapadatokfelkinal;
			this.banks60.LostFocus += this.Alapadatokfelkinal;
			this.banks55.LostFocus += this.Alapadatokfelkinal;
			this.banks65.LostFocus += this.Alapadatokfelkinal;
			this.banks70.LostFocus += this.Alapadatokfelkinal;
			this.bankpartnerid.LostFocus += this.Alapadatokfelkinal;
			this.akkbank.LostFocus += this.Alapadatokfelkinal;
			this.vszs20.LostFocus += this.Alapadatokfelkinal;
			this.vszs25.LostFocus += this.Alapadatokfelkinal;
			this.vszs27.LostFocus += this.Alapadatokfelkinal;
			this.vszs30.LostFocus += this.Alapadatokfelkinal;
			this.vszagy.LostFocus += this.Alapadatokfelkinal;
			this.vszs45.LostFocus += this.Alapadatokfelkinal;
			this.vszdevertek.LostFocus += this.Alapadatokfelkinal;
			this.vszarfolyam.LostFocus += this.Alapadatokfelkinal;
			this.vszs60.LostFocus += this.Alapadatokfelkinal;
			this.vszs55.LostFocus += this.Alapadatokfelkinal;
			this.vszs65.LostFocus += this.Alapadatokfelkinal;
			this.vszs70.LostFocus += this.Alapadatokfelkinal;
			this.vegys20.LostFocus += this.Alapadatokfelkinal;
			this.vegys25.LostFocus += this.Alapadatokfelkinal;
			this.vegys27.LostFocus += this.Alapadatokfelkinal;
			this.vegyafabais.LostFocus += this.Alapadatokfelkinal;
			this.vegys30.LostFocus += this.Alapadatokfelkinal;
			this.vegyagy.LostFocus += this.Alapadatokfelkinal;
			this.vegyafadat.LostFocus += this.Alapadatokfelkinal;
			this.vegys55.LostFocus += this.Alapadatokfelkinal;
			this.vegys40.LostFocus += this.Alapadatokfelkinal;
			this.vegys45.LostFocus += this.Alapadatokfelkinal;
			this.vegys50.LostFocus += this.Alapadatokfelkinal;
			this.vegyhivjell.LostFocus += this.Alapadatokfelkinal;
			this.vegys60.LostFocus += this.Alapadatokfelkinal;
			// These two subscribe to the inner text box's TextChanged, so the handler fires on
			// each keystroke, not only on leaving the field.
			this.penztars25._textbox.TextChanged += this.fokonyviszam_textbox_TextChanged;
			this.banks25._textbox.TextChanged += this.fokonyviszam_textbox_TextChanged;
			this.banks20.LostFocus += this.Alapadatokfelkinal;
			// Each "20" combo gets its own GatAllJelleg result, shows devrovnev and starts on the
			// first entry; UpdateLayout forces the control to refresh with the new list.
			this.penztars20.combo.ItemsSource = this.dbclient.GatAllJelleg();
			this.penztars20.combo.DisplayMemberPath = "devrovnev";
			this.penztars20.combo.SelectedIndex = 0;
			this.penztars20.UpdateLayout();
			this.banks20.combo.ItemsSource = this.dbclient.GatAllJelleg();
			this.banks20.combo.DisplayMemberPath = "devrovnev";
			this.banks20.combo.SelectedIndex = 0;
			this.banks20.UpdateLayout();
			this.vszs20.combo.ItemsSource = this.dbclient.GatAllJelleg();
			this.vszs20.combo.DisplayMemberPath = "devrovnev";
			this.vszs20.combo.SelectedIndex = 0;
			this.vszs20.UpdateLayout();
			this.vegys20.combo.ItemsSource = this.dbclient.GatAllJelleg();
			this.vegys20.combo.DisplayMemberPath = "devrovnev";
			this.vegys20.combo.SelectedIndex = 0;
			this.vegys20.UpdateLayout();
			this.vegyafabais.combo.ItemsSource = this.dbclient.GatAllAfabais();
			this.vegyafabais.combo.DisplayMemberPath = "devrovnev";
			this.vegyafabais.combo.SelectedIndex = 0;
			this.vegyafabais.UpdateLayout();
			this.vegyhivjell.combo.ItemsSource = this.dbclient.GatAllHivJelleg();
			this.vegyhivjell.combo.DisplayMemberPath = "devrovnev";
			this.vegyhivjell.combo.SelectedIndex = 0;
			this.vegyhivjell.UpdateLayout();
			this.eszks95.combo.ItemsSource = this.dbclient.GatAllEszkmozgas();
			this.eszks95.combo.DisplayMemberPath = "devrovnev";
			this.eszks95.combo.SelectedIndex = 0;
			this.eszks95.UpdateLayout();
			// Each account text box is given references to the sibling controls it fills. The
			// collector field is linked only when afagyujtokell is true; with it off, gyujtokod is
			// never assigned on these boxes.
			this.akkpenztar.focuscontrol = this.penztarpbiz;
			this.akkpenztar.s20 = this.penztars20;
			this.akkpenztar.s25 = this.penztars25;
			this.akkpenztar.s30 = this.penztars30;
			if (this.afagyujtokell)
			{
				this.akkpenztar.gyujtokod = this.penztaragy;
			}
			this.akkpenztar.megjegyzes = this.penztars45;
			this.akkpenztar.megnevezes = this.penztars50._textbox;
			this.akkbank.focuscontrolbank = this.bankpartnerid;
			this.akkbank.s20 = this.banks20;
			this.akkbank.s25 = this.banks25;
			this.akkbank.s30 = this.banks30;
			if (this.afagyujtokell)
			{
				this.akkbank.gyujtokod = this.bankagy;
			}
			this.akkbank.megjegyzes = this.banks45;
			this.akkbank.megnevezes = this.banks50._textbox;
			this.akkvsz.focuscontrol = this.vszs45;
			this.akkvsz.s20 = this.vszs20;
			this.akkvsz.s25 = this.vszs25;
			this.akkvsz.s27 = this.vszs27;
			this.akkvsz.s30 = this.vszs30;
			if (this.afagyujtokell)
			{
				this.akkvsz.gyujtokod = this.vszagy;
			}
			this.akkvsz.megjegyzes = this.vszs45;
			this.akkvegy.focuscontrolvegyes = this.vegyafabais;
			this.akkvegy.s20 = this.vegys20;
			this.akkvegy.s25 = this.vegys25;
			this.akkvegy.s27 = this.vegys27;
			this.akkvegy.s30 = this.vegys30;
			if (this.afagyujtokell)
			{
				this.akkvegy.gyujtokod = this.vegyagy;
			}
			this.akkvegy.megjegyzes = this.vegys45;
			this.akkvegy.megnevezes = this.vegys50;
			this.akkeszk.focuscontroleszk = this.eszks90;
			this.akkeszk.s25 = this.eszks25;
			this.akkeszk.s27 = this.eszks27;
			this.akkeszk.megjegyzes = this.eszks45;
			this.akkeszk.megnevezes = this.eszks50;
			// The VAT account fields keep lists of controls that depend on them.
			// GetAllSzamlaszamTukor adds bankagy and vszagy to the bank and vsz lists again each
			// time it runs.
			this.penztars30.enabledcontrols.Add(this.penztaragy);
			this.penztars30.enabledcontrols.Add(this.penztars55);
			this.penztars30.enabledcontrols.Add(this.penztars65);
			this.penztars30.enabledcontrols.Add(this.penztars70);
			this.penztars30.afagyujtokell = this.afagyujtokell;
			this.banks30.enabledcontrols.Add(this.bankagy);
			this.banks30.enabledcontrols.Add(this.banks55);
			this.banks30.enabledcontrols.Add(this.banks65);
			this.banks30.enabledcontrols.Add(this.banks70);
			this.banks30.afagyujtokell = this.afagyujtokell;
			this.vszs30.enabledcontrols.Add(this.vszagy);
			this.vszs30.enabledcontrols.Add(this.vszs55);
			this.vszs30.enabledcontrols.Add(this.vszs65);
			this.vszs30.enabledcontrols.Add(this.vszs70);
			this.vszs30.afagyujtokell = this.afagyujtokell;
			// The cash desk s40 control is linked to s60 as its gross amount field.
			this.penztars40.brutto = this.penztars60;
			this.State = kontirstate.koNorm;
			// Calling the handler with cbkonyvtip as sender and null args runs the full
			// type-change path once: konyvtip is set from the current index, the account combo is
			// re-synced, and the balance and account refresh run.
			this.cbkonyvtip_SelectionChanged(this.cbkonyvtip, null);
			// akkvsz picks its list again on each focus, using the konyvtip current at that
			// moment.
			this.akkvsz.GotFocus += this.akkvsz_GotFocus;
			// A new empty document defaults its date to today.
			this.uresbizonylat.bizonylat_datuma = new DateTime?(DateTime.Today);
			this.vegyafabais.combo.SelectionChanged += this.Alapadatokfelkinal;
			this.Fiokszamok();
		}

		/// <summary>
		/// Sets the sort direction by comparing with the previous column: clicking A gives
		/// ascending, A again descending, and A a third time still descending, since the headers
		/// still match; clicking B then gives ascending. The result is only stored in sd and asc;
		/// the event is not marked handled, so the grid still runs its own sort.
		/// </summary>
		private void dgItemsbiz_Sorting(object sender, DataGridSortingEventArgs e)
		{
			this.sortHeader = e.Column.SortMemberPath.ToString();
			if (this.sortHeader == this.prevSortHeader)
			{
				this.sd = new SortDescription(this.sortHeader, ListSortDirection.Descending);
				this.asc = false;
			}
			else
			{
				this.sd = new SortDescription(this.sortHeader, ListSortDirection.Ascending);
				this.asc = true;
			}
			this.prevSortHeader = this.sortHeader;
		}

		/// <summary>
		/// Maps the document type to the akkvsz list: 3 gives Tipus 2 with akkvk, 4 gives Tipus 3
		/// with akkszk, 7 gives Tipus 2 with akknyitok. Any other type leaves akkvsz as it was. The
		/// same mapping ends GetAllAkkTukor, so a change to one must be made to both.
		/// </summary>
		private void akkvsz_GotFocus(object sender, RoutedEventArgs e)
		{
			int ktipus = (int)this.konyvtip;
			if (ktipus != 3)
			{
				if (ktipus != 4)
				{
					if (ktipus == 7)
					{
						this.akkvsz.Tipus = 2;
						this.akkvsz.tukor = this.akknyitok;
					}
				}
				else
				{
					this.akkvsz.Tipus = 3;
					this.akkvsz.tukor = this.akkszk;
				}
			}
			else
			{
				this.akkvsz.Tipus = 2;
				this.akkvsz.tukor = this.akkvk;
			}
		}

		/// <summary>
		/// Loads master data under a wait cursor, which the using block restores when it ends, even
		/// if a query throws.
		/// </summary>
		private void Torzsekfeltolt()
		{
			using (new StackedCursorOverride(Cursors.Wait))
			{
				// The boolean picks cash desks (true) or bank accounts (false). The first entry is
				// selected only if the list is non-empty, so an empty list leaves the combo
				// unselected.
				this.penztarak = this.dbclient.PenztarBankszamlaszamok(this.iid, true);
				this.cbpenztarak.ItemsSource = this.penztarak;
				if (this.penztarak.Count > 0)
				{
					this.cbpenztarak.SelectedIndex = 0;
				}
				this.bankok = this.dbclient.PenztarBankszamlaszamok(this.iid, false);
				this.cbbankok.ItemsSource = this.bankok;
				if (this.bankok.Count > 0)
				{
					this.cbbankok.SelectedIndex = 0;
				}
				// Everything in this block runs once: Indulok is cleared at its end, so later
				// calls reload only the account and ledger lists below.
				if (this.Indulok)
				{
					this.partnerek = this.dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, null);
					this.partnerid.tukor = this.partnerek;
					this.partnerid.NewPartnerEnable = ujogok.JogaVan((short)20);
					this.bankpartnerid.tukor = this.partnerek;
					this.bankpartnerid.NewPartnerEnable = ujogok.JogaVan((short)20);
					this.penztars50.tukor = this.partnerek;
					this.penztars50.enterrekivalaszt = false;
					this.banks50.tukor = this.partnerek;
					this.banks50.enterrekivalaszt = false;
					this.devizak = this.dbclient.GetAllDevizatip();
					devizatip dt = new devizatip();
					dt.devrovnev = "HUF";
					// A HUF entry with only devrovnev set is inserted at index 0 and selected by
					// default. Both currency combos share this one list, so the entry appears in
					// each.
					this.devizak.Insert(0, dt);
					this.devrovnev.combo.ItemsSource = this.devizak;
					this.devrovnev.combo.DisplayMemberPath = "devrovnev";
					this.devrovnev.combo.SelectedIndex = 0;
					this.devrovnev.UpdateLayout();
					this.bankdevrovnev.combo.ItemsSource = this.devizak;
					this.bankdevrovnev.combo.DisplayMemberPath = "devrovnev";
					this.bankdevrovnev.combo.SelectedIndex = 0;
					// VAT types are queried with today's date, not with the document date.
					this.afak = this.dbclient.GetAllAfatip(DateTime.Today);
					this.penztars55.tukor = this.afak;
					this.banks55.tukor = this.afak;
					this.vszs55.tukor = this.afak;
					this.vegys55.tukor = this.afak;
					this.afagyujtok = this.dbclient.GetAllAfagyujto();
					this.penztaragy.tukor = this.afagyujtok;
					this.bankagy.tukor = this.afagyujtok;
					this.vszagy.tukor = this.afagyujtok;
					this.vegyagy.tukor = this.afagyujtok;
					this.GetAllEszkozTukor();
					this.eszks90.NewEszkozEnable = ujogok.JogaVan((short)20);
					// The asset box receives GetAllEszkozTukor as a delegate so it can reload the
					// asset list itself.
					this.eszks90.Getalltukor = new TextBox.EszkozTextBox.GetAlltukor(this.GetAllEszkozTukor);
					this.Indulok = false;
				}
				// Account lists are reloaded on every call, then the delegate is handed to each
				// box so a box can trigger the same reload later.
				this.GetAllAkkTukor();
				this.akkpenztar.Getalltukor = new TextBox.AkkTextBox.GetAlltukor(this.GetAllAkkTukor);
				this.akkbank.Getalltukor = new TextBox.AkkTextBox.GetAlltukor(this.GetAllAkkTukor);
				this.akkvsz.Getalltukor = new TextBox.AkkTextBox.GetAlltukor(this.GetAllAkkTukor);
				this.akkvegy.Getalltukor = new TextBox.AkkTextBox.GetAlltukor(this.GetAllAkkTukor);
				this.akkeszk.Getalltukor = new TextBox.AkkTextBox.GetAlltukor(this.GetAllAkkTukor);
				// Permission 20 controls whether new partners, accounts and ledger numbers can be
				// created from these boxes.
				this.akkpenztar.NewAkkEnable = ujogok.JogaVan((short)20);
				this.akkbank.NewAkkEnable = ujogok.JogaVan((short)20);
				this.akkvsz.NewAkkEnable = ujogok.JogaVan((short)20);
				this.akkvegy.NewAkkEnable = ujogok.JogaVan((short)20);
				this.akkeszk.NewAkkEnable = ujogok.JogaVan((short)20);
				this.akkpenztar.afagyujtok = this.afagyujtok;
				this.akkbank.afagyujtok = this.afagyujtok;
				this.akkvsz.afagyujtok = this.afagyujtok;
				this.akkvegy.afagyujtok = this.afagyujtok;
				this.akkeszk.afagyujtok = this.afagyujtok;
				this.partnerid.NewPartnerEnable = ujogok.JogaVan((short)20);
				this.GetAllSzamlaszamTukor();
				this.penztars25.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.penztars30.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.banks25.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.banks30.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vszs25.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vszs27.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vszs30.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vegys25.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vegys27.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.vegys30.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.eszks25.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.eszks27.Getalltukor = new TextBox.SzamlaszamTextBox.GetAlltukor(this.GetAllSzamlaszamTukor);
				this.penztars25.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.penztars30.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.banks25.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.banks30.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vszs25.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vszs27.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vszs30.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vegys25.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vegys27.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.vegys30.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.eszks25.NewFokszamEnable = ujogok.JogaVan((short)20);
				this.eszks27.NewFokszamEnable = ujogok.JogaVan((short)20);
			}
		}

		/// <summary>
		/// Fetches two lists for the period: the full chart of accounts (second argument false) and
		/// the VAT accounts. Each "25" and "27" field gets the full list; each "30" field gets the
		/// VAT list. Being public, it is also called back through the text boxes' delegates.
		/// </summary>
		public void GetAllSzamlaszamTukor()
		{
			this.tukor = this.dbclient.GetAllSzamlatukor(this.iid, false);
			this.tukorAFA = this.dbclient.AFAszamlaszamok(this.iid, true);
			this.penztars25.tukor = this.tukor;
			this.penztars30.tukor = this.tukorAFA;
			this.banks25.tukor = this.tukor;
			this.banks30.tukor = this.tukorAFA;
			this.banks30.enabledcontrols.Add(this.bankagy);
			this.vszs25.tukor = this.tukor;
			this.vszs27.tukor = this.tukor;
			this.vszs30.tukor = this.tukorAFA;
			this.vszs30.enabledcontrols.Add(this.vszagy);
			this.vegys25.tukor = this.tukor;
			this.vegys27.tukor = this.tukor;
			this.vegys30.tukor = this.tukorAFA;
			this.eszks25.tukor = this.tukor;
			this.eszks27.tukor = this.tukor;
		}

		/// <summary>
		/// Loads one list per type, with the second argument running 0 to 5, plus a further list
		/// from arguments 2 and 3 used as akknyitok. Every box except akkvsz gets a fixed Tipus and
		/// list; akkvsz follows konyvtip as in akkvsz_GotFocus, and for types other than 3, 4 and 7
		/// it keeps its previous list.
		/// </summary>
		public void GetAllAkkTukor()
		{
			this.akkpk = this.dbclient.GetAllAkk(this.iid, 0, -1);
			this.akkbk = this.dbclient.GetAllAkk(this.iid, 1, -1);
			this.akkvk = this.dbclient.GetAllAkk(this.iid, 2, -1);
			this.akkszk = this.dbclient.GetAllAkk(this.iid, 3, -1);
			this.akkvegyk = this.dbclient.GetAllAkk(this.iid, 4, -1);
			this.akkeszkk = this.dbclient.GetAllAkk(this.iid, 5, -1);
			this.akknyitok = this.dbclient.GetAllAkk(this.iid, 2, 3);
			this.akkpenztar.Tipus = 0;
			this.akkpenztar.tukor = this.akkpk;
			this.akkbank.Tipus = 1;
			this.akkbank.tukor = this.akkbk;
			this.akkvegy.Tipus = 4;
			this.akkvegy.tukor = this.akkvegyk;
			this.akkeszk.Tipus = 5;
			this.akkeszk.tukor = this.akkeszkk;
			int ktipus = (int)this.konyvtip;
			if (ktipus != 3)
			{
				if (ktipus != 4)
				{
					if (ktipus == 7)
					{
						this.akkvsz.Tipus = 2;
						this.akkvsz.tukor = this.akknyitok;
					}
				}
				else
				{
					this.akkvsz.Tipus = 3;
					this.akkvsz.tukor = this.akkszk;
				}
			}
			else
			{
				this.akkvsz.Tipus = 2;
				this.akkvsz.tukor = this.akkvk;
			}
		}

		/// <summary>
		/// Queries assets with an empty filter string. It runs once from Torzsekfeltolt and later
		/// through the eszks90 delegate.
		/// </summary>
		public void GetAllEszkozTukor()
		{
			this.eszkozok = this.dbclient.GetAllEszkozmin(string.Empty);
			this.eszks90.tukor = this.eszkozok;
		}

		/// <summary>
		/// On close, focus goes back to the application's main window.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			Application.Current.MainWindow.Focus();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Fiokszamok runs first for every sender and FiokValtozik last. The cbkonyvtip branch sets
		/// the type and re-syncs the account combo. The cash desk and bank branch only recomputes
		/// the balance. A change on cbfiok runs just the two outer calls.
		/// </summary>
		private void cbkonyvtip_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.Fiokszamok();
			if (sender == this.cbkonyvtip)
			{
				// The type is the combo index plus one: index 0 gives 1, index 6 gives 7, and no
				// selection (-1) gives 0.
				this.konyvtip = Convert.ToInt16(this.cbkonyvtip.SelectedIndex + 1);
				// The handler is detached while cbfiok's index is set, so that change does not
				// re-enter this method, and reattached right after.
				this.cbfiok.SelectionChanged -= this.cbkonyvtip_SelectionChanged;
				// For types 1, 2 and 5 the fourth account label reads "Eszközökön"; for every
				// other type it reads "Vegyes".
				if (strproc.Eleme_e(this.konyvtip, new int[]
				{
					1,
					2,
					5
				}))
				{
					this.strfioktip[3] = "Eszközökön";
				}
				else
				{
					this.strfioktip[3] = "Vegyes";
				}
				this.cbfiok.UpdateLayout();
				// fiok is 1-based, so fiok 1 selects index 0.
				this.cbfiok.SelectedIndex = this.fiok - 1;
				this.cbfiok.SelectionChanged += this.cbkonyvtip_SelectionChanged;
				this.pbegyenlegszamol();
			}
			if (sender == this.cbpenztarak || sender == this.cbbankok)
			{
				this.pbegyenlegszamol();
			}
			this.FiokValtozik();
		}
	}
}
