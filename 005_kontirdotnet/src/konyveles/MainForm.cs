/*
 * Moves accounting data between the konyvel window's controls and the bizonylatdisplay (document
 * header) and kontirsavdisplay (posting line) objects, and totals the amounts already posted to a
 * document. The form's konyvtip picks which group of controls is used. Values 1 and 2 take the
 * penztar and bank fields, 3, 4 and 7 share the vsz fields, 5 takes the vegy fields and 6 the eszk
 * fields. Devpenztar_e, Devbank_e and the shared Devrovnev property decide whether
 * foreign-currency (deviza/dev) or forint (s60/bizonylat) fields are read or written. The header
 * and line loaders each set Devrovnev first, and their later amount and currency-combo steps
 * depend on that value.
 */
namespace kontirdotnet.konyveles
{
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using kontirdotnet.usercontrols;

    public partial class konyvel : Window
    {

[MethodImpl(MethodImplOptions.NoInlining)]
#pragma warning disable IDE1006 // Naming Styles
private void fokonyviszam_textbox_TextChanged(object sender, TextChangedEventArgs e)
#pragma warning restore IDE1006 // Naming Styles
{
 // Editing the general-ledger number re-runs the base-data offer, passing the same sender and null
 // event args.
 Alapadatokfelkinal(sender, null);
}



/// <summary>
/// Sums the amounts of all lines already posted to a document, signed by konyvtip. The lines are
/// fetched even when bizonylatid is 0, but in that case they are ignored and 0 is returned. Example
/// for cash in HUF: lines "go" 1000 and "no" 300 give 1000 − 300 = 700.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private double Eddigkonyvelt(int bizonylatid, string jelleg, string devrovnev)
{
 double res = 0;
 List<kontirsavdisplay> ki = dbclient.GetAllKontirsavbizonylathoz(bizonylatid, konyvtip, jelleg);

 if (bizonylatid != 0)
 {
  foreach (kontirsavdisplay kd in ki)
  {
   // For cash, a line whose s20 is "go" adds and any other line subtracts. Devpenztar_e decides
   // whether devertek or s60 is summed.
   if (strproc.Eleme_e(konyvtip, 1))
   {
    if (kd.s20 == "go") res += (Devpenztar_e) ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
    else res -= (Devpenztar_e) ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   }
   // Bank lines always add, with no sign from s20.
   if (strproc.Eleme_e(konyvtip, 2)) res += (Devbank_e) ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   if (strproc.Eleme_e(konyvtip, 3))
   {
    // For type 3, a line adds when s25 is recognised as a VEVOKODOK code and subtracts otherwise.
    // Any currency other than "HUF" sums devertek.
    if (strproc.Vevovagyszallito_e(kd.s25, "VEVOKODOK", iid, "")) res += (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
    else res -= (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   }

   if (strproc.Eleme_e(konyvtip, 4))
   {
    // Type 4 follows the same rule as type 3, but checks s27 against SZALLITOKODOK.
    if (strproc.Vevovagyszallito_e(kd.s27, "SZALLITOKODOK", iid, "")) res += (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
    else res -= (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   }

   // Types 7, 5 and 6 always add, in the currency chosen by devrovnev.
   if (strproc.Eleme_e(konyvtip, 7)) res += (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   if (strproc.Eleme_e(konyvtip, 5)) res += (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
   if (strproc.Eleme_e(konyvtip, 6)) res += (devrovnev != "HUF") ? Convert.ToDouble(kd.devertek) : Convert.ToDouble(kd.s60);
  }
 }

 return res;
}



/// <summary>
/// Selects the combo item whose devrovnev matches dnev, and the last match wins. If nothing
/// matches, the current selection is left as it was. An empty or null name selects the first item.
/// ItemsSource must be a List&lt;devizatip&gt;, because the as-cast yields null otherwise and the
/// loop would throw.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void DevComboSelect(System.Windows.Controls.ComboBox c, string dnev)
{
 //valasztott devizanev
 if (!(string.IsNullOrEmpty(dnev)))
 {
  foreach (devizatip d in (c.ItemsSource as List<devizatip>))
  {
   if (d.devrovnev == dnev)
    c.SelectedItem = d;
  }
 }
 //nincs valasztott devizanev
 else
 { c.SelectedIndex = 0; }
}



/// <summary>
/// Same matching as DevComboSelect, applied here to the currency combo of a bank posting line.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void TetelDevComboSelect(System.Windows.Controls.ComboBox c, string dnev)
{
 //valasztott devizanev
 if (!(string.IsNullOrEmpty(dnev)))
 {
  foreach (devizatip d in (c.ItemsSource as List<devizatip>))
  {
   if (d.devrovnev == dnev)
    c.SelectedItem = d;
  }
 }
 //nincs valasztott devizanev
 else
 { c.SelectedIndex = 0; }
}




/// <summary>
/// Fills the header controls from a document. Devrovnev is set before the amount switch, because
/// the default branch and the final combo selection both read it.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void BizonylatfejControlba(bizonylatdisplay adat)
{
 bizonylat_egyedi_azonosito.Text = adat.bizonylat_egyedi_azonosito;
 bizonylatid.Text = adat.bizonylatid.ToString();
 sorszam.Text = adat.sorszam;
 // The null-conditional keeps a null document number null instead of throwing on ToUpper.
 bizonylat_szama.Text = adat.bizonylat_szama?.ToUpper();
 // A document with no partner loads as partner 0.
 partnerid.LastPartner = adat.partnerid ?? 0;
 bizonylat_datuma.datum.SelectedDate = adat.bizonylat_datuma;
 bizonylat_datuma.Warning = false;
 teljesites_datuma.datum.SelectedDate = adat.teljesites_datuma;
 esedekesseg_kelte.datum.SelectedDate = adat.esedekesseg_kelte;

 //ha penztar vagy bank
 if (konyvtip == 1 || konyvtip == 2)
 {
  // For cash or bank, the currency comes from the Hpparam parameter "dev_raszam_" plus the
  // register number, with an empty default. The document's own currency is not used here.
  Devrovnev = strproc.FindStringParam(Hpparam, "dev_raszam_" + Penztar_Bank_Fsz, string.Empty);
 }
 else
 {
  Devrovnev = adat.devrovnev;
 }
 switch (konyvtip)
 {
  case (1):
   if (Devpenztar_e) osszeg1.Value = Convert.ToDouble(adat.deviza_brutto);
   else osszeg1.Value = Convert.ToDouble(adat.bizonylat_brutto);
   break;
  // Bank shows two amounts, net in osszeg1 and gross in osszeg2. Every other type shows one gross
  // amount.
  case (2):
   if (Devbank_e)
   {
    osszeg1.Value = Convert.ToDouble(adat.deviza_netto);
    osszeg2.Value = Convert.ToDouble(adat.deviza_brutto);
   }
   else
   {
    osszeg1.Value = Convert.ToDouble(adat.bizonylat_netto);
    osszeg2.Value = Convert.ToDouble(adat.bizonylat_brutto);
   }
   break;
  default:
   if (Devrovnev != "HUF") osszeg1.Value = Convert.ToDouble(adat.deviza_brutto);
   else osszeg1.Value = Convert.ToDouble(adat.bizonylat_brutto);
   break;
 }
 DevComboSelect(devrovnev.combo, Devrovnev);
}




/// <summary>
/// Reverse of BizonylatfejControlba, writing control values back into adat. In each amount case
/// only the deviza field or the forint field is written, so the other keeps whatever adat already
/// held.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void BizonylatfejControlbol(bizonylatdisplay adat)
{
 adat.bizonylat_egyedi_azonosito = bizonylat_egyedi_azonosito.Text;
 // An empty id box becomes 0. Non-numeric text makes Convert.ToInt32 throw.
 adat.bizonylatid = Convert.ToInt32((!string.IsNullOrEmpty(bizonylatid.Text)) ? bizonylatid.Text : "0");
 adat.sorszam = sorszam.Text;
 adat.bizonylat_szama = bizonylat_szama.Text.ToUpper();
 adat.partnerid = partnerid.LastPartner;
 adat.pnev = partnerid.Text;
 adat.bizonylat_datuma = bizonylat_datuma.datum.SelectedDate;
 adat.teljesites_datuma = teljesites_datuma.datum.SelectedDate;
 adat.esedekesseg_kelte = esedekesseg_kelte.datum.SelectedDate;
 adat.devrovnev = devrovnev.combo.Text;
 switch (konyvtip)
 {
  case (1):
   if (Devpenztar_e) adat.deviza_brutto = Convert.ToDecimal(osszeg1.Value);
   else adat.bizonylat_brutto = Convert.ToDecimal(osszeg1.Value);
   break;
  case (2):
   if (Devbank_e)
   {
    adat.deviza_netto = Convert.ToDecimal(osszeg1.Value);
    adat.deviza_brutto = Convert.ToDecimal(osszeg2.Value);
   }
   else
   {
    adat.bizonylat_netto = Convert.ToDecimal(osszeg1.Value);
    adat.bizonylat_brutto = Convert.ToDecimal(osszeg2.Value);
   }
   break;
  default:
   // Uses the currency just read from the combo text, not the Devrovnev property.
   if (adat.devrovnev != "HUF") adat.deviza_brutto = Convert.ToDecimal(osszeg1.Value);
   else adat.bizonylat_brutto = Convert.ToDecimal(osszeg1.Value);
   break;
 }
}




/// <summary>
/// Maps s20 to the combo, with "no" giving index 0 and "go" giving index 1. Any other value leaves
/// the index alone before delegating to the control's own S20toCombo.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void S20toCombo(MComboBox combo, string s20)
{
 if (s20 == "no") combo.combo.SelectedIndex = 0;
 if (s20 == "go") combo.combo.SelectedIndex = 1;
 combo.S20toCombo(s20);
}

/// <summary>
/// Fills the posting-line controls for the active konyvtip, after setting Devrovnev and the
/// visibility of three buttons.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private void KontirsaveControlba(kontirsavdisplay adat, bizonylatdisplay badat)
{
 if (konyvtip == 1 || konyvtip == 2)
 { 
  Devrovnev = strproc.FindStringParam(Hpparam, "dev_raszam_" + Penztar_Bank_Fsz, string.Empty);
  // For cash or bank, the line's own currency is the fallback when the parameter is empty, which
  // the header loader does not do.
  if (string.IsNullOrEmpty(Devrovnev)) Devrovnev = adat.devrovnev;
 }
 else
 {
  Devrovnev = badat.devrovnev;
 }
 // Import is offered only for a saved line (kulcs not 0) of cash or bank, in normal state, when
 // NemEUimport accepts afagyujt for the year of s05. s05 must have a value whenever the earlier
 // conditions hold, since .Value is read after them.
 btnimport.Visibility = prgvar.BooleanToVisibility(adat.kulcs != 0 && strproc.Eleme_e(konyvtip, 1, 2) && State == kontirstate.koNorm && strproc.NemEUimport(adat.afagyujt, iid, adat.s05.Value.Year));

 // Reverse-VAT items need a saved line of type 1, 3, 4 or 5 in normal state with
 // ForditottAfatetelek true. A type-5 line with programkod 503 also needs s20 "no". afagyujt must
 // be "fa" or "vfa" for type 5, or "blk" or "bbl" otherwise.
 btnfatetelek.Visibility = prgvar.BooleanToVisibility(adat.kulcs != 0 && strproc.Eleme_e(konyvtip, 1, 3, 4, 5) && State == kontirstate.koNorm && strproc.ForditottAfatetelek(adat.afagyujt, iid, adat.s05.Value.Year) && (!(adat.konyvtip == 5 && adat.programkod == 503) || adat.s20 == "no") && ((adat.konyvtip == 5) ? (adat.afagyujt == "fa" || adat.afagyujt == "vfa") : (adat.afagyujt == "blk" || adat.afagyujt == "bbl")));
 // Shown for cash or supplier types when afagyujt is neither "blk" nor "bbl".
 btn65mkieg.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 4) && ((adat.afagyujt != "blk") && (adat.afagyujt != "bbl")));

 rogzitettdisplay(badat);
 switch (konyvtip)
 {
  case (1):
   S20toCombo(penztars20, adat.s20 ?? string.Empty);
   penztars25.Text = adat.s25 ?? string.Empty;
   penztars30.Text = adat.s30 ?? string.Empty;
   penztaragy.Text = adat.afagyujt ?? string.Empty;
   penztarpbiz.Text = adat.pbiz ?? string.Empty;
   penztars40.Text = adat.s40 ?? string.Empty;
   penztars45.Text = adat.s45 ?? string.Empty;
   penztars50.Text = adat.s50 ?? string.Empty;
   penztararfolyam.LastArfolyam = Convert.ToDouble(adat.arfolyam);
   if (Devpenztar_e)
   {
    penztars60.Value = Convert.ToDouble(adat.devertek);
    penztars55.LastAfa = Convert.ToDouble(adat.s55);
    penztars55.LastAfatipid = Convert.ToInt32(adat.afatipid);
    penztars65.Value = Convert.ToDouble(adat.devnetto);
    penztars70.Value = Convert.ToDouble(adat.devafa);
    penztararfolyam.Bank = adat.bankid ?? defbankid;
    penztararfolyam.ArfolyamTipus = adat.devarf;
    penztararfolyam.Devrovnev = Devrovnev;
    // With no fulfilment date, today's date is used for the exchange rate.
    penztararfolyam.Devdat = badat.teljesites_datuma ?? DateTime.Today;
    // The stored rate is assigned again after bank, rate type, currency and date, so it is the
    // last value set on the control.
    penztararfolyam.LastArfolyam = Convert.ToDouble(adat.arfolyam);
   }
   else
   {
    penztars60.Value = Convert.ToDouble(adat.s60);
    penztars55.LastAfa = Convert.ToDouble(adat.s55);
    penztars55.LastAfatipid = Convert.ToInt32(adat.afatipid);
    penztars65.Value = Convert.ToDouble(adat.s65);
    penztars70.Value = Convert.ToDouble(adat.s70);
   }
   // The helper input is cleared on every load, in both its wrapper and its inner text box.
   akkpenztar.Text = string.Empty;
   akkpenztar._textbox.Text = string.Empty;
   break;
  case (2):
   // Convert.ToDateTime of a null s05 gives DateTime.MinValue.
   banks05.datum.SelectedDate = Convert.ToDateTime(adat.s05);
   S20toCombo(banks20, adat.s20 ?? string.Empty);
   banks25.Text = adat.s25 ?? string.Empty;
   banks30.Text = adat.s30 ?? string.Empty;
   bankagy.Text = adat.afagyujt ?? string.Empty;
   banks40.Text = adat.s40 ?? string.Empty;
   bankelterodeviza.Text = adat.devrovnev;
   banks45.Text = adat.s45 ?? string.Empty;
   banks50.Text = adat.s50 ?? string.Empty;
   bankarfolyam.LastArfolyam = Convert.ToDouble(adat.arfolyam);
   bankdevertek.Value = Convert.ToDouble(adat.devertek);
   bankpartnerid.LastPartner = adat.partnerid ?? 0;
   TetelDevComboSelect(bankdevrovnev.combo, Devrovnev);
   if (Devbank_e)
   {
    banks60.Value = Convert.ToDouble(adat.devertek);
    banks55.LastAfa = Convert.ToDouble(adat.s55);
    banks55.LastAfatipid = Convert.ToInt32(adat.afatipid);
    banks65.Value = Convert.ToDouble(adat.devnetto);
    banks70.Value = Convert.ToDouble(adat.devafa);
    // Unlike cash and the vsz fields, a missing bank id falls back to 0 rather than defbankid.
    bankarfolyam.Bank = adat.bankid ?? 0;
    bankarfolyam.ArfolyamTipus = adat.devarf;
    bankarfolyam.Devrovnev = Devrovnev;
    bankarfolyam.Devdat = badat.teljesites_datuma ?? DateTime.Today;
    bankarfolyam.LastArfolyam = Convert.ToDouble(adat.arfolyam);
    //ha az állományban más deviza szerepel, forintosítás
    if (badat.devrovnev != adat.devrovnev)
    {
     // When the line currency differs from the document's, the line value is devertek × kereszt
     // passed through strproc.mker with 2. For example, 100 × 1.1 gives 110 before mker.
     banks60.Value = Convert.ToDouble(strproc.mker(adat.devertek * adat.kereszt, 2));
     bankelterodeviza.Text = adat.devrovnev;
    }
   }
   else
   {
    banks60.Value = Convert.ToDouble(adat.s60);
    banks55.LastAfa = Convert.ToDouble(adat.s55);
    banks55.LastAfatipid = Convert.ToInt32(adat.afatipid);
    banks65.Value = Convert.ToDouble(adat.s65);
    banks70.Value = Convert.ToDouble(adat.s70);
   }
   akkbank.Text = string.Empty;
   akkbank._textbox.Text = string.Empty;
   break;
  case (3):
  case (4):
  // Types 3, 4 and 7 share one control set and always load forint s60/s65/s70. The foreign value
  // is shown separately in vszdevertek.
  case (7):
   S20toCombo(vszs20, adat.s20 ?? string.Empty);
   vszs25.Text = adat.s25 ?? string.Empty;
   vszs27.Text = adat.s27 ?? string.Empty;
   vszs30.Text = adat.s30 ?? string.Empty;
   vszagy.Text = adat.afagyujt ?? string.Empty;
   vszs45.Text = adat.s45 ?? string.Empty;
   vszdevertek.Value = Convert.ToDouble(adat.devertek);
   vszarfolyam.Bank = adat.bankid ?? defbankid;
   vszarfolyam.ArfolyamTipus = adat.devarf;
   vszarfolyam.Devrovnev = Devrovnev;
   vszarfolyam.Devdat = badat.teljesites_datuma ?? DateTime.Today;
   vszarfolyam.LastArfolyam = Convert.ToDouble(adat.arfolyam);
   vszs60.Value = Convert.ToDouble(adat.s60);
   vszs55.LastAfa = Convert.ToDouble(adat.s55);
   vszs55.LastAfatipid = Convert.ToInt32(adat.afatipid);
   vszs65.Value = Convert.ToDouble(adat.s65);
   vszs70.Value = Convert.ToDouble(adat.s70);
   // Unlike the neighbouring fields, s40 is assigned without a null fallback.
   vszs40.Text = adat.s40;
   akkvsz._textbox.Text = string.Empty;
   akkvsz.Text = string.Empty;
   break;
  case (5):
   S20toCombo(vegys20, adat.s20 ?? string.Empty);
   vegys25.Text = adat.s25 ?? string.Empty;
   vegys27.Text = adat.s27 ?? string.Empty;
   // "nincs" and any unknown value select 0, "fordított volt" selects 1, and "1" or "saját hiba"
   // select 2.
   switch (adat.afabais)
   {
    case "nincs":
     vegyafabais.combo.SelectedIndex = 0;
     break;
    case "fordított volt":
     vegyafabais.combo.SelectedIndex = 1;
     break;
    case "1":
    case "saját hiba":
     vegyafabais.combo.SelectedIndex = 2;
     break;
    default:
     vegyafabais.combo.SelectedIndex = 0;
     break;
   }
   vegys30.Text = adat.s30 ?? string.Empty;
   vegyagy.Text = adat.afagyujt ?? string.Empty;
   vegyafadat.datum.SelectedDate = adat.afadat;
   vegys55.LastAfa = Convert.ToDouble(adat.s55);
   vegys55.LastAfatipid = Convert.ToInt32(adat.afatipid);
   vegys40.Text = adat.s40 ?? string.Empty;
   vegys45.Text = adat.s45 ?? string.Empty;
   vegys50.Text = adat.s50 ?? string.Empty;
   switch (adat.hivjell)
   {
    case "MECS-Hiv.lezárás":
    case "BE": // a KontirsaveControlbol 0. választása (iAGT7PZUW(128036))
     vegyhivjell.combo.SelectedIndex = 0;
     break;
    case "Napi lista":
     vegyhivjell.combo.SelectedIndex = 1;
     break;
    default:
     // An unrecognised hivjell sets index -1, which leaves the combo with no selection.
     vegyhivjell.combo.SelectedIndex = -1;
     break;
   }
   vegys60.Value = Convert.ToDouble(adat.s60);
   akkvegy._textbox.Text = string.Empty;
   akkvegy.Text = string.Empty;
   break;
  case (6):
   eszks25.Text = adat.s25 ?? string.Empty;
   eszks27.Text = adat.s27 ?? string.Empty;
   eszks90.Text = adat.s90;
   // Each index matches both a RECORDTYPE_S95 constant and a literal name. Unknown values, like
   // "nincs_felhasznalo", select 0.
   switch (adat.s95)
   {
    case "nincs_felhasznalo":
     eszks95.combo.SelectedIndex = 0;
     break;
    case RECORDTYPE_S95.KiadET:
    case "Altalanos_iroda":
     eszks95.combo.SelectedIndex = 1;
     break;
    case RECORDTYPE_S95.BevECS:
    case "Termeles":
     eszks95.combo.SelectedIndex = 2;
     break;
    case RECORDTYPE_S95.KiadECS:
    case "Szolgaltatas":
     eszks95.combo.SelectedIndex = 3;
     break;
    case RECORDTYPE_S95.KiadFIN:
    case "Kereskedelem":
     eszks95.combo.SelectedIndex = 4;
     break;
    case RECORDTYPE_S95.BevFIN:
    case "Vagyonkezeles":
     eszks95.combo.SelectedIndex = 5;
     break;
    default:
     eszks95.combo.SelectedIndex = 0;
     break;
   }
   eszks45.Text = adat.s45 ?? string.Empty;
   eszks50.Text = adat.s50 ?? string.Empty;
   eszks60.Value = Convert.ToDouble(adat.s60);
   akkeszk._textbox.Text = string.Empty;
   akkeszk.Text = string.Empty;
   break;
 }
}
}
}
