/*
 * Fills a kontirsavdisplay row from the booking window's entry controls, taking voucher-level
 * values from the bizonylatdisplay passed alongside. KontirsaveControlbol first sets identity
 * fields, either from the ureskontirsav template when state is koKontModi or from the window's
 * iid, konyvtip and fiok. It then switches on konyvtip to read one control set: penztar, bank,
 * vsz, vegy or eszk. KontirsaveControlbolAlapadatokbeallitasa sets bizonylatid and kulcs,
 * re-applies voucher fields, and clears or recomputes VAT and currency amounts from values adat
 * already holds, such as s25, s30, s20 and afabais.
 */
using kontirdotnet.usercontrols;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TextBox;

namespace kontirdotnet.konyveles
{
    public partial class konyvel : Window
    {
        /// <summary>
        /// Each case reads only its own control set, so fields not named in that case keep whatever
        /// adat held on entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void KontirsaveControlbol(kontirsavdisplay adat, bizonylatdisplay badat)
        {
            // Both ids start at 0 so branches that never set them keep 0; case 6 sets neither, so
            // an eszk row always gets 0 for both.
            adat.partnerid = 0;
            adat.afatipid = 0;
            // When an existing row is modified, the identity fields come from ureskontirsav, so
            // the row keeps its period, book type, fiok, valos, programkod, row id and vegleges;
            // only kruserid and rogzdat are refreshed to the current user and time.
            if (state == kontirstate.koKontModi)
            {
                adat.idoszak_azonosito = ureskontirsav.idoszak_azonosito;
                adat.konyvtip = ureskontirsav.konyvtip;
                adat.kruserid = prgvar.Aktuseradat.kruserid;
                adat.fiokkod = ureskontirsav.fiokkod;
                adat.valos = ureskontirsav.valos;
                adat.programkod = ureskontirsav.programkod;
                adat.sorazonosito = ureskontirsav.sorazonosito;
                adat.vegleges = ureskontirsav.vegleges; // az Archívban módosított végleges sor végleges marad
                adat.rogzdat = DateTime.Now;
            }
            else
            {
                // In any other state the identity comes from the window's current iid, konyvtip
                // and fiok.
                adat.idoszak_azonosito = iid;
                adat.konyvtip = konyvtip;
                adat.kruserid = prgvar.Aktuseradat.kruserid;
                adat.fiokkod = fiok;
                adat.valos = fiok == 5 ? (short)1 : (short)1;
                // GetValueOrDefault keeps an existing programkod and turns a null into the type's
                // default, so the field is never left null; sorazonosito below works the same way.
                adat.programkod = adat.programkod.GetValueOrDefault();
                adat.sorazonosito = adat.sorazonosito.GetValueOrDefault();
                adat.rogzdat = DateTime.Now;
            }

            // There is no default branch: a konyvtip outside 1–7 leaves adat with only the
            // identity fields set above.
            switch (konyvtip)
            {
                case 1:
                    // s20 holds just the first character of the selected currency type's
                    // devrovnev.
                    adat.s20 = (penztars20.combo.SelectedItem as devizatip).devrovnev.Substring(0, 1);
                    adat.s25 = penztars25.Text;
                    adat.s27 = Penztar_Bank_Fsz;
                    adat.s30 = penztars30.Text;
                    adat.afagyujt = penztaragy.Text;
                    adat.pbiz = penztarpbiz.Text;
                    adat.s40 = penztars40.Text;
                    adat.s45 = penztars45.Text;
                    // s50 is cut to at most 40 characters: a 55-character text keeps its first 40,
                    // and a 12-character text stays whole. Math.Min keeps Substring in range for
                    // short text.
                    adat.s50 = penztars50.Text.Substring(0, Math.Min(penztars50.Text.Length, 40));
                    adat.arfolyam = Convert.ToDecimal(penztararfolyam.LastArfolyam);
                    adat.bankid = penztararfolyam.Bank;
                    adat.devarf = penztararfolyam.ArfolyamTipus;
                    // Voucher-level fields come from badat, not from controls, so every row of the
                    // voucher shares its sorszam, currency, dates, partner and number.
                    adat.sorszam = badat.sorszam;
                    adat.devrovnev = badat.devrovnev;
                    adat.s05 = badat.bizonylat_datuma;
                    adat.partnerid = badat.partnerid;
                    adat.s35 = badat.bizonylat_szama;
                    adat.afadat = badat.teljesites_datuma;
                    // For a currency cash desk the amounts go to devertek, devnetto and devafa;
                    // otherwise the same controls fill s60, s65 and s70. s55 and afatipid are set
                    // the same way in both branches.
                    if (Devpenztar_e)
                    {
                        adat.devertek = Convert.ToDecimal(penztars60.Value);
                        adat.s55 = Convert.ToDecimal(penztars55.LastAfa);
                        adat.afatipid = penztars55.LastAfatipid;
                        adat.devnetto = Convert.ToDecimal(penztars65.Value);
                        adat.devafa = Convert.ToDecimal(penztars70.Value);
                    }
                    else
                    {
                        adat.s60 = Convert.ToDecimal(penztars60.Value);
                        adat.s55 = Convert.ToDecimal(penztars55.LastAfa);
                        adat.afatipid = penztars55.LastAfatipid;
                        adat.s65 = Convert.ToDecimal(penztars65.Value);
                        adat.s70 = Convert.ToDecimal(penztars70.Value);
                    }
                    // IsChecked is a nullable bool, so an unset checkbox counts as false.
                    adat.fakell = forditottafakell.IsChecked.GetValueOrDefault();
                    break;

                case 2:
                    // A bank row takes its date from its own date picker rather than from badat,
                    // and afadat follows that date.
                    adat.s05 = banks05.datum.SelectedDate;
                    adat.afadat = adat.s05;
                    adat.s20 = (banks20.combo.SelectedItem as devizatip).devrovnev.Substring(0, 1);
                    adat.s25 = banks25.Text;
                    adat.s27 = Penztar_Bank_Fsz;
                    adat.s30 = banks30.Text;
                    adat.afagyujt = bankagy.Text;
                    adat.s40 = banks40.Text;
                    adat.s45 = banks45.Text;
                    adat.s50 = banks50.Text.Substring(0, Math.Min(banks50.Text.Length, 40));
                    adat.arfolyam = Convert.ToDecimal(bankarfolyam.LastArfolyam);
                    adat.bankid = bankarfolyam.Bank;
                    adat.devarf = bankarfolyam.ArfolyamTipus;
                    // Unlike cash rows, the bank partner comes from the bankpartnerid control.
                    adat.partnerid = bankpartnerid.LastPartner;
                    adat.devertek = Convert.ToDecimal(bankdevertek.Value);
                    // If nothing is selected in bankdevrovnev, the voucher's devrovnev is used
                    // instead.
                    adat.devrovnev = bankdevrovnev.combo.SelectedItem == null ? badat.devrovnev : (bankdevrovnev.combo.SelectedItem as devizatip).devrovnev;
                    adat.sorszam = badat.sorszam;
                    adat.s35 = badat.bizonylat_szama;
                    adat.afadat = adat.s05;
                    // In a currency bank, the devertek set from bankdevertek above is replaced by
                    // banks60; only the branch below puts bankdevertek back.
                    if (Devbank_e)
                    {
                        adat.devertek = Convert.ToDecimal(banks60.Value);
                        adat.s55 = Convert.ToDecimal(banks55.LastAfa);
                        adat.afatipid = banks55.LastAfatipid;
                        adat.devnetto = Convert.ToDecimal(banks65.Value);
                        adat.devafa = Convert.ToDecimal(banks70.Value);
                        // The differing-currency path applies only when VevoOrSzallito accepts
                        // s25, bankelterodeviza is non-blank, and its text differs both from the
                        // iAGT7PZUW(104692) string and from the voucher's currency.
                        if (VevoOrSzallito(adat.s25, string.Empty) && !string.IsNullOrWhiteSpace(bankelterodeviza.Text) && bankelterodeviza.Text != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) && bankelterodeviza.Text != badat.devrovnev)
                        {
                            adat.devertek = Convert.ToDecimal(bankdevertek.Value);
                            adat.devrovnev = bankelterodeviza.Text;
                            // kereszt is banks60 divided by bankdevertek, e.g. 400 / 1000 gives
                            // 0.4; a zero bankdevertek yields 1 instead of a division by zero.
                            adat.kereszt = bankdevertek.Value != 0 ? Convert.ToDecimal(banks60.Value / bankdevertek.Value) : 1;
                        }
                    }
                    else
                    {
                        adat.s60 = Convert.ToDecimal(banks60.Value);
                        adat.s55 = Convert.ToDecimal(banks55.LastAfa);
                        adat.afatipid = banks55.LastAfatipid;
                        adat.s65 = Convert.ToDecimal(banks65.Value);
                        adat.s70 = Convert.ToDecimal(banks70.Value);
                    }
                    break;

                // Cases 3, 4 and 7 share the vsz control set.
                case 3:
                case 4:
                case 7:
                    adat.s20 = (vszs20.combo.SelectedItem as devizatip).devrovnev.Substring(0, 1);
                    adat.s25 = vszs25.Text;
                    adat.s27 = vszs27.Text;
                    adat.s30 = vszs30.Text;
                    adat.afagyujt = vszagy.Text;
                    adat.s45 = vszs45.Text;
                    adat.devertek = Convert.ToDecimal(vszdevertek.Value);
                    adat.arfolyam = Convert.ToDecimal(vszarfolyam.LastArfolyam);
                    adat.bankid = vszarfolyam.Bank;
                    adat.devarf = vszarfolyam.ArfolyamTipus;
                    adat.sorszam = badat.sorszam;
                    adat.devrovnev = badat.devrovnev;
                    adat.s05 = badat.bizonylat_datuma;
                    adat.partnerid = badat.partnerid;
                    adat.s35 = badat.bizonylat_szama;
                    adat.afadat = badat.teljesites_datuma;
                    adat.s85 = badat.esedekesseg_kelte;
                    // s40 copies the voucher number that was just stored in s35.
                    adat.s40 = adat.s35;
                    // When the voucher currency differs from the iAGT7PZUW(104692) string, the VAT
                    // part of the gross currency amount is derived as rate / (100 + rate) × gross.
                    // For example, rate 27 and gross 127 give 27 before strproc.mker with 2, and
                    // devnetto = 127 − 27 = 100.
                    if (badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                    {
                        adat.s55 = Convert.ToDecimal(vszs55.LastAfa);
                        adat.afatipid = vszs55.LastAfatipid;
                        adat.devertek = Convert.ToDecimal(vszdevertek.Value);
                        adat.devafa = Convert.ToDecimal(strproc.mker((Convert.ToDouble(vszs55.LastAfa / (100 + vszs55.LastAfa))) * Convert.ToDouble(vszdevertek.Value), 2));
                        adat.devnetto = Convert.ToDecimal(adat.devertek - adat.devafa);
                        adat.s60 = Convert.ToDecimal(vszs60.Value);
                        adat.s65 = Convert.ToDecimal(vszs65.Value);
                        adat.s70 = Convert.ToDecimal(vszs70.Value);
                    }
                    else
                    {
                        adat.s60 = Convert.ToDecimal(vszs60.Value);
                        adat.s55 = Convert.ToDecimal(vszs55.LastAfa);
                        adat.afatipid = vszs55.LastAfatipid;
                        adat.s65 = Convert.ToDecimal(vszs65.Value);
                        adat.s70 = Convert.ToDecimal(vszs70.Value);
                    }
                    break;

                case 5:
                    adat.s20 = (vegys20.combo.SelectedItem as devizatip).devrovnev.Substring(0, 1);
                    adat.s25 = vegys25.Text;
                    adat.s27 = vegys27.Text;
                    // afabais follows combo index 0, 1 or 2; any other index, including -1 when
                    // nothing is selected, gets the same value as index 0.
                    switch (vegyafabais.combo.SelectedIndex)
                    {
                        case 0:
                            adat.afabais = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52822);
                            break;

                        case 1:
                            adat.afabais = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332540);
                            break;

                        case 2:
                            adat.afabais = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                            break;

                        default:
                            adat.afabais = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52822);
                            break;
                    }
                    adat.s30 = vegys30.Text;
                    adat.afagyujt = vegyagy.Text;
                    adat.afadat = vegyafadat.datum.SelectedDate;
                    adat.s55 = Convert.ToDecimal(vegys55.LastAfa);
                    adat.afatipid = vegys55.LastAfatipid;
                    adat.s40 = vegys40.Text;
                    adat.s45 = vegys45.Text;
                    adat.s50 = vegys50.Text;

                    // hivjell is set for index 0 or 1 only; any other index leaves it null.
                    switch (vegyhivjell.combo.SelectedIndex)
                    {
                        case 0:
                            adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128036);
                            break;

                        case 1:
                            adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(310772);
                            break;

                        default:
                            adat.hivjell = null;
                            break;
                    }
                    adat.sorszam = badat.sorszam;
                    // vegy rows always get the iAGT7PZUW(104692) currency string, whatever badat
                    // holds.
                    adat.devrovnev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692);
                    adat.s05 = badat.bizonylat_datuma;
                    adat.partnerid = badat.partnerid;
                    adat.s35 = badat.bizonylat_szama;
                    // The due date s85 is kept only when hivjell has the index-0 value; otherwise
                    // it is cleared.
                    if (adat.hivjell == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128036))
                        adat.s85 = badat.esedekesseg_kelte;
                    else
                        adat.s85 = null;

                    // s65 and s70 start at 0, and at most one of them receives s60: vegyafabais
                    // index 1 copies it to s65, index 2 to s70. For example, s60 = 5000 with index
                    // 2 gives s65 = 0 and s70 = 5000.
                    adat.s60 = Convert.ToDecimal(vegys60.Value);
                    adat.s65 = 0;
                    adat.s70 = 0;
                    if (adat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332540)) adat.s65 = adat.s60;
                    if (adat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382)) adat.s70 = adat.s60;
                    break;

                case 6:
                    adat.s25 = eszks25.Text;
                    adat.s27 = eszks27.Text;
                    adat.s90 = eszks90.Text;
                    adat.s45 = eszks45.Text;
                    adat.s50 = eszks50.Text;
                    // The six combo positions map to RECORDTYPE_S95 values in this order; any
                    // other index, including -1, falls back to BevET.
                    switch (eszks95.combo.SelectedIndex)
                    {
                        case 0:
                            adat.s95 = RECORDTYPE_S95.BevET;
                            break;

                        case 1:
                            adat.s95 = RECORDTYPE_S95.KiadET;
                            break;

                        case 2:
                            adat.s95 = RECORDTYPE_S95.BevECS;
                            break;

                        case 3:
                            adat.s95 = RECORDTYPE_S95.KiadECS;
                            break;

                        case 4:
                            adat.s95 = RECORDTYPE_S95.KiadFIN;
                            break;

                        case 5:
                            adat.s95 = RECORDTYPE_S95.BevFIN;
                            break;

                        default:
                            adat.s95 = RECORDTYPE_S95.BevET;
                            break;
                    }
                    adat.sorszam = badat.sorszam;
                    // eszk rows also get the iAGT7PZUW(104692) currency and fill only s60 among
                    // the amounts.
                    adat.devrovnev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692);
                    adat.s05 = badat.bizonylat_datuma;
                    adat.s35 = badat.bizonylat_szama;
                    adat.s60 = Convert.ToDecimal(eszks60.Value);
                    break;
            }
        }

        /// <summary>
        /// Reads s25, s27, s30, s20, afabais, devertek, devafa and arfolyam from adat, values
        /// KontirsaveControlbol writes from the controls, and per konyvtip clears or recomputes the
        /// VAT and amount fields from them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void KontirsaveControlbolAlapadatokbeallitasa(kontirsavdisplay adat, bizonylatdisplay badat)
        {
            adat.bizonylatid = badat.bizonylatid;
            // kulcs comes from the window's aktkulcs.
            adat.kulcs = aktkulcs;
            if (konyvtip == 1)
            {
                adat.sorszam = badat.sorszam;
                adat.devrovnev = badat.devrovnev;
                adat.s05 = badat.bizonylat_datuma;
                adat.partnerid = badat.partnerid;
                adat.s35 = badat.bizonylat_szama;
                adat.afadat = badat.teljesites_datuma;
                // VevoOrSzallito is called with s25 and an empty second value; its result decides
                // whether s30 is cleared below.
                bool e = VevoOrSzallito(adat.s25, string.Empty);
                // fiok 4 sets hivjell before the VevoOrSzallito branch, so the default below
                // applies only when fiok is not 4 and hivjell is still empty.
                if (fiok == 4) adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141614);
                if (e)
                {
                    // A true result empties s30, which in turn triggers the clearing of every VAT
                    // field below.
                    adat.s30 = null;
                    if (string.IsNullOrEmpty(adat.hivjell)) adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(310772);
                }
                // A null or empty s30 zeroes or nulls all VAT and currency-VAT fields, so a row
                // without s30 carries no VAT data.
                if (string.IsNullOrEmpty(adat.s30))
                {
                    adat.afagyujt = null;
                    adat.afadat = null;
                    adat.afatipid = 0;
                    adat.s55 = 0;
                    adat.s65 = 0;
                    adat.s70 = 0;
                    adat.devnetto = 0;
                    adat.devafa = 0;
                }
                // For a currency cash desk whose s20 equals the iAGT7PZUW(7160) string, s60 =
                // devertek × arfolyam through mker with devkerekit, s70 = devafa × arfolyam
                // through mker with 0, and s65 = s60 − s70. For example, devertek 100, devafa
                // 21.26 and arfolyam 400 give 40000 and 8504, so s65 = 31496 if mker leaves both
                // unchanged. After the clearing above, devafa is 0, so s65 equals s60.
                if (Devpenztar_e && adat.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160))
                {
                    adat.s60 = Convert.ToDecimal(strproc.mker(Convert.ToDouble(adat.devertek.GetValueOrDefault()) * Convert.ToDouble(adat.arfolyam.GetValueOrDefault()), devkerekit));
                    adat.s70 = Convert.ToDecimal(strproc.mker(Convert.ToDouble(adat.devafa.GetValueOrDefault()) * Convert.ToDouble(adat.arfolyam.GetValueOrDefault()), (ushort)0));
                    adat.s65 = adat.s60 - adat.s70;
                }
            }
            if (konyvtip == 2)
            {
                adat.sorszam = badat.sorszam;
                adat.s35 = badat.bizonylat_szama;
                // afadat follows the bank row's own date in s05.
                adat.afadat = adat.s05;

                bool e = VevoOrSzallito(adat.s25, string.Empty);
                if (fiok == 4) adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141614);
                if (e)
                {
                    adat.s30 = null;
                    if (string.IsNullOrEmpty(adat.hivjell)) adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(310772);
                }
                if (string.IsNullOrEmpty(adat.s30))
                {
                    adat.afagyujt = null;
                    adat.afadat = null;
                    adat.afatipid = 0;
                    adat.s55 = 0;
                    adat.s65 = 0;
                    adat.s70 = 0;
                    adat.devnetto = 0;
                    adat.devafa = 0;
                }
                // This is the same recomputation as for the cash desk, gated by Devbank_e.
                if (Devbank_e && adat.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160))
                {
                    adat.s60 = Convert.ToDecimal(strproc.mker(Convert.ToDouble(adat.devertek.GetValueOrDefault()) * Convert.ToDouble(adat.arfolyam.GetValueOrDefault()), devkerekit));
                    adat.s70 = Convert.ToDecimal(strproc.mker(Convert.ToDouble(adat.devafa.GetValueOrDefault()) * Convert.ToDouble(adat.arfolyam.GetValueOrDefault()), (ushort)0));
                    adat.s65 = adat.s60 - adat.s70;
                }
            }
            // Eleme_e with {3, 4, 7} selects the vsz book types.
            if (strproc.Eleme_e(konyvtip, new int[] { 3, 4, 7 }))
            {
                adat.sorszam = badat.sorszam;
                adat.devrovnev = badat.devrovnev;
                adat.s05 = badat.bizonylat_datuma;
                adat.partnerid = badat.partnerid;
                adat.s35 = badat.bizonylat_szama;
                adat.s40 = adat.s35;
                adat.afadat = badat.teljesites_datuma;
                adat.s85 = badat.esedekesseg_kelte;

                // vsz rows have no VevoOrSzallito step; only an empty s30 clears their VAT fields.
                if (string.IsNullOrEmpty(adat.s30))
                {
                    adat.afagyujt = null;
                    adat.afadat = null;
                    adat.afatipid = 0;
                    adat.s55 = 0;
                    adat.s65 = 0;
                    adat.s70 = 0;
                    adat.devnetto = 0;
                    adat.devafa = 0;
                }
            }
            if (konyvtip == 5)
            {
                adat.sorszam = badat.sorszam;
                adat.s05 = badat.bizonylat_datuma;
                adat.partnerid = badat.partnerid;
                adat.s35 = badat.bizonylat_szama;
                adat.afadat = badat.teljesites_datuma;
                // Here the second argument is s27, unlike the empty string used for cash and bank
                // rows.
                bool e = VevoOrSzallito(adat.s25, adat.s27);
                // A false result sets hivjell first, and fiok 4 then overrides it, so for fiok 4
                // hivjell always ends with the iAGT7PZUW(141614) value.
                if (!e)
                {
                    adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(150260);
                }
                if (fiok == 4) adat.hivjell = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141614);
                // Only the afabais value chosen by combo index 2 keeps VAT data; the other values
                // clear s30, afadat, afagyujt and every VAT amount.
                if (adat.afabais != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382))
                {
                    adat.s30 = null;
                    adat.afadat = null;
                    adat.afadat = null;
                    adat.afagyujt = null;
                    adat.afatipid = 0;
                    adat.s55 = 0;
                    adat.s65 = 0;
                    adat.s70 = 0;
                    adat.devnetto = 0;
                    adat.devafa = 0;
                }
            }
            // eszk rows take only sorszam, date and number from badat.
            if (konyvtip == 6)
            {
                adat.sorszam = badat.sorszam;
                adat.s05 = badat.bizonylat_datuma;
                adat.s35 = badat.bizonylat_szama;
            }
        }
    }
}
