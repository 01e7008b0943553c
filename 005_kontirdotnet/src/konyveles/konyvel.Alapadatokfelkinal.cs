/*
 * Refreshes the posting window after a field changes; the sender is the control that raised the
 * event. One pass reads the document header and the current kontír line from the screen into an
 * AlapadatMunkaadat, then decides which controls are enabled, fills empty dates and amounts,
 * fetches exchange rates and splits gross, net and ÁFA. The block that runs is chosen by konyvtip
 * (1, 2, 3/4/7, 5 or 6), and each block works on its own controls. Every block acts only while
 * State is 0, koKontIns or koKontModi. The lastafatipid field carries the last chosen ÁFA type
 * from an event on a key control to a later event on a gross field.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.konyveles
{
        /// <summary>
        /// Interaction logic for konyvel.xaml
        /// </summary>
        public partial class konyvel : Window
        {
                /// <summary>
                /// Branches compare sender with specific controls, so one call does different work
                /// depending on which field changed. The screen is read before anything else
                /// because every later rule uses the copies in alap rather than the controls.
                /// Changes made to alap, such as a defaulted date or a fetched rate, stay in that
                /// object unless a line writes them back to a control.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                private void Alapadatokfelkinal(Object sender, RoutedEventArgs e)
                {
                        // alap exists only for this call; its Ervenyes… methods serve later as
                        // filters over the afak list.
                        konyvel.AlapadatMunkaadat alap = new konyvel.AlapadatMunkaadat();
                        alap.badat = new bizonylatdisplay();
                        alap.kadat = new kontirsavdisplay();
                        // BizonylatfejControlbol fills badat first, because KontirsaveControlbol
                        // is given that filled header as its second argument.
                        BizonylatfejControlbol(alap.badat);
                        KontirsaveControlbol(alap.kadat, alap.badat);
                        // The state test !(State != 0 && State != koKontIns) || State ==
                        // koKontModi reduces to State being 0, koKontIns or koKontModi; the same
                        // test guards each konyvtip block below. Splitting is offered only when
                        // felbontaskell is set and konyvtip is not 7, and the box is unchecked
                        // whenever it is disabled.
                        felbontast.IsEnabled = felbontaskell && konyvtip != 7 && (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi);
                        if (!felbontast.IsEnabled) felbontast.IsChecked = false;
                        btnfelbont.Visibility = prgvar.BooleanToVisibility(felbontaskell);
                        btnfelbontkeres.Visibility = prgvar.BooleanToVisibility(felbontaskell);
                        // For konyvtip 3, 4 and 7 the currency name is editable only while State
                        // is koBizIns, koBizModi or 0. Every other type leaves it read-only. The
                        // first assignment covers the other types and the inner one overrides it
                        // for these three.
                        devrovnev.IsReadOnly = !(strproc.Eleme_e(konyvtip, 3, 4, 7));
                        if (strproc.Eleme_e(konyvtip, 3, 4, 7))
                        {
                                devrovnev.IsReadOnly = State != kontirstate.koBizIns && (int)State != 0 && State != kontirstate.koBizModi;
                        }
                        // Runs when the document date raised the event.
                        if ((sender == bizonylat_datuma))
                        {
                                // An empty or MinValue completion date takes the document date.
                                if (teljesites_datuma.datum.SelectedDate == null || teljesites_datuma.datum.SelectedDate == DateTime.MinValue) teljesites_datuma.datum.SelectedDate = bizonylat_datuma.datum.SelectedDate;
                                // For the bank type in koBizKontIns, the bank date follows the
                                // document date, or the previous bank date when the document date
                                // is MinValue. In koKontIns the previous bank date wins unless it
                                // is MinValue.
                                if (konyvtip == 2 && State == kontirstate.koBizKontIns) banks05.datum.SelectedDate = alap.badat.bizonylat_datuma == DateTime.MinValue ? banks05.elozodat : alap.badat.bizonylat_datuma;
                                if (konyvtip == 2 && State == kontirstate.koKontIns) banks05.datum.SelectedDate = banks05.elozodat == DateTime.MinValue ? alap.badat.bizonylat_datuma : banks05.elozodat;
                                if (konyvtip != 7)
                                {
                                        // The date gets a warning mark when FindBooleanParam,
                                        // given true as its last argument, returns false for a key
                                        // in the period's hpparam. The key is a fixed prefix, the
                                        // year, a fixed separator and the unpadded month of the
                                        // chosen date, or of today if none is chosen. konyvtip 7
                                        // never shows this warning.
                                        bizonylat_datuma.Warning = !strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(136452) + (bizonylat_datuma.datum.SelectedDate ?? DateTime.Today).Year.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(136478) + (bizonylat_datuma.datum.SelectedDate ?? DateTime.Today).Month.ToString(), true);
                                }
                                else
                                {
                                        bizonylat_datuma.Warning = false;
                                }
                        }
                        if ((sender == teljesites_datuma))
                        {
                                // When the completion date changed, an empty due date takes the
                                // document date, not the completion date.
                                if (esedekesseg_kelte.datum.SelectedDate == null || esedekesseg_kelte.datum.SelectedDate == DateTime.MinValue) esedekesseg_kelte.datum.SelectedDate = bizonylat_datuma.datum.SelectedDate;
                        }
                        // konyvtip 1 block: works on the penztar controls and filters keys with
                        // ErvenyesPenztarban.
                        if (konyvtip == 1)
                        {
                                arfolyam pokarf = new arfolyam();
                                if (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi)
                                {
                                        // pv tells whether the line's s25 account is a customer or
                                        // supplier account. It switches between the item picker
                                        // penztars40 and the counter-account field penztars30.
                                        bool pv = VevoOrSzallito(alap.kadat.s25);
                                        this.penztars40.partnerid = alap.badat.partnerid ?? 0;
                                        this.penztars40.fsz = alap.kadat.s25;
                                        // The item picker needs a partner and a customer or
                                        // supplier account. Here the nullable partnerid is
                                        // compared directly, and null does not equal 0, so a null
                                        // partnerid enables the picker when pv holds.
                                        this.penztars40.IsEnabled = !(alap.badat.partnerid == 0) & pv;
                                        this.penztars40.devizabiz = Devpenztar_e;
                                        this.penztars40.iid = iid;
                                        // fiok 4 disables the counter account regardless of pv.
                                        this.penztars30.IsEnabled = fiok != 4 && !pv;
                                        // The ÁFA collector is offered only when afagyujtokell is
                                        // set and the line has an ÁFA account in s30.
                                        this.penztaragy.IsEnabled = afagyujtokell && !string.IsNullOrEmpty(alap.kadat.s30);
                                        // The rate field applies only to a currency cash register
                                        // (Devpenztar_e), and only when s20 equals the value
                                        // looked up with 7160.
                                        this.penztararfolyam.IsEnabled = Devpenztar_e && alap.kadat.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160);
                                        // The free-text partner field is used only without a
                                        // partner; a partnerid other than 0 (null included) clears
                                        // its text.
                                        this.penztars50.IsEnabled = alap.badat.partnerid == 0;
                                        if (alap.badat.partnerid != 0) this.penztars50.Text = string.Empty;
                                        if (this.penztararfolyam.IsEnabled)
                                        {
                                                this.penztararfolyam.Devrovnev = alap.badat.devrovnev;
                                                // The rate lookup uses the line's bankid when it is
                                                // non-zero, and defbankid otherwise.
                                                this.penztararfolyam.Bank = (alap.kadat.bankid ?? 0) != 0 ? (int)alap.kadat.bankid : defbankid;
                                                this.penztararfolyam.ArfolyamTipus = alap.kadat.devarf;
                                                this.penztararfolyam.Devdat = alap.badat.teljesites_datuma ?? DateTime.Today;
                                                // A rate is fetched only when the line has none
                                                // (null or 0), the document currency differs from
                                                // the value looked up with 104692, and a completion
                                                // date exists. A rate already on the line is kept.
                                                if ((alap.kadat.arfolyam ?? 0) == 0 && alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) && alap.badat.teljesites_datuma != null)
                                                {
                                                        dbclient.GetAktualisArfolyam(dbclient.wkdc, penztararfolyam.Bank, alap.badat.devrovnev, penztararfolyam.Devdat, ref pokarf);
                                                        // devarf picks the rate column. Equal to the value
                                                        // looked up with 7160 gives devertk, equal to the
                                                        // one looked up with 7368 gives deverte, and
                                                        // anything else gives devertv.
                                                        alap.kadat.arfolyam = alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160) ? pokarf.devertk : (alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7368) ? pokarf.deverte : pokarf.devertv);
                                                }

                                                // LastArfolyam is cleared before the line's rate is
                                                // assigned, so it ends as that rate, or 0 when the
                                                // line has none.
                                                this.penztararfolyam.LastArfolyam = 0;
                                                this.penztararfolyam.LastArfolyam = Convert.ToDouble(alap.kadat.arfolyam ?? 0);
                                        }
                                        else
                                        {
                                                this.penztararfolyam.LastArfolyam = 0;
                                        }
                                        // Only the alap copy gets today's date. Left at MinValue,
                                        // the cash filter below would keep only keys whose start
                                        // is MinValue or earlier.
                                        if (alap.badat.teljesites_datuma == null || alap.badat.teljesites_datuma == DateTime.MinValue) alap.badat.teljesites_datuma = DateTime.Today;
                                        // IsChecked is bool?, so only an explicit false uses the
                                        // in-memory afak list filtered to keys started by the
                                        // completion date. True or null loads from the database
                                        // the keys valid on that date.
                                        if (kt_csakervenyes.IsChecked == false)
                                        {
                                                this.penztars55.tukor = afak.Where(alap.ErvenyesPenztarban).ToList<afatip>();
                                        }
                                        else
                                        {
                                                this.penztars55.tukor = dbclient.GetAllAfatipErvenyes(alap.badat.teljesites_datuma ?? DateTime.Today);
                                        }

                                        // Ha van kiválasztott ÁFA nem hagyjuk felül, ha nincs akkor a visszafelé számolt vagy tartozás beolvasása
                                        if (this.penztars60.Value == 0 && sender != this.penztars60)
                                        {
                                                // With no gross amount yet, and the gross field not
                                                // being the sender, the remaining amount is
                                                // proposed. It is the absolute document gross
                                                // (deviza_brutto for a currency register,
                                                // bizonylat_brutto otherwise) minus the absolute
                                                // amount booked so far. For example, a gross of
                                                // 10000 with 4000 already booked gives 6000; a gross
                                                // of −10000 also gives 6000.
                                                double eddig = Eddigkonyvelt(alap.badat.bizonylatid, string.Empty, string.Empty);
                                                this.penztars60.Value = Devpenztar_e ? Math.Abs(Convert.ToDouble(alap.badat.deviza_brutto)) - Math.Abs(eddig) : Math.Abs(Convert.ToDouble(alap.badat.bizonylat_brutto)) - Math.Abs(eddig);
                                        }
                                        // The key, net and ÁFA fields work only when the line has
                                        // an ÁFA account in s30.
                                        this.penztars55.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.penztars65.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.penztars70.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        // Choosing a key splits the gross: ÁFA = gross × rate /
                                        // (100 + rate), rounded to 2 decimals for a currency
                                        // register and to whole units otherwise, and net = gross −
                                        // ÁFA. For example, a gross of 12700 at 27 gives ÁFA 2700
                                        // and net 10000. The key's id is kept in lastafatipid.
                                        if (penztars55 == sender)
                                        {
                                                if (Devpenztar_e)
                                                {
                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        penztars70.Value = strproc.mker((penztars60.Value * (penztars55.LastAfa / (100 + penztars55.LastAfa))), 2);
                                                }
                                                else
                                                {
                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        penztars70.Value = strproc.mker((penztars60.Value * (penztars55.LastAfa / (100 + penztars55.LastAfa))), 0);
                                                }

                                                penztars65.Value = penztars60.Value - penztars70.Value;
                                                lastafatipid = penztars55.LastAfatipid;
                                        }
                                        // Entering a net amount while gross is 0 works forward:
                                        // ÁFA = net × rate / 100 with the same rounding, and gross
                                        // = net + ÁFA. For example, a net of 10000 at 27 gives ÁFA
                                        // 2700 and gross 12700. A non-zero gross leaves both
                                        // fields untouched.
                                        if (penztars65 == sender && penztars60.Value == 0)
                                        {
                                                if (Devpenztar_e)
                                                {
                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        penztars70.Value = strproc.mker(penztars65.Value * (penztars55.LastAfa / 100), 2);
                                                }
                                                else
                                                {
                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        penztars70.Value = strproc.mker(penztars65.Value * (penztars55.LastAfa / 100), 0);
                                                }

                                                penztars60.Value = penztars65.Value + penztars70.Value;
                                                lastafatipid = penztars55.LastAfatipid;
                                        }
                                        // When the gross field raised the event on a line with an
                                        // ÁFA account, in State 0 or koKontIns, the key chosen
                                        // earlier is put back into penztars55 from lastafatipid.
                                        // If gross is then 0, it is rebuilt from net as in the
                                        // branch above.
                                        if (penztars60 == sender && !string.IsNullOrEmpty(alap.kadat.s30))
                                        {
                                                if ((int)State == 0 || State == kontirstate.koKontIns)
                                                {
                                                        penztars55.LastAfatipid = lastafatipid;
                                                        if (penztars60.Value == 0)
                                                        {
                                                                if (Devpenztar_e)
                                                                {
                                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                                        penztars70.Value = strproc.mker(penztars65.Value * (penztars55.LastAfa / 100), 2);
                                                                }
                                                                else
                                                                {
                                                                        penztars70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                                        penztars70.Value = strproc.mker(penztars65.Value * (penztars55.LastAfa / 100), 0);
                                                                }

                                                                penztars60.Value = penztars65.Value + penztars70.Value;
                                                        }
                                                }
                                        }

                                        // Reverse-charge ÁFA is offered only when all of these
                                        // hold: the register is not a currency register, s20
                                        // equals the value looked up with 7154, the account is not
                                        // a customer or supplier account, and the line has no ÁFA
                                        // account. The box is unchecked on every pass through this
                                        // block, whatever was set before.
                                        this.forditottafakell.IsEnabled = alap.kadat.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7154) && !pv && string.IsNullOrEmpty(alap.kadat.s30) && !Devpenztar_e;
                                        this.forditottafakell.IsChecked = false;
                                }
                        }
                        // konyvtip 2 block: works on the bank controls and dates keys by s05
                        // through ErvenyesBankban.
                        if (konyvtip == 2)
                        {
                                arfolyam bankarf = new arfolyam();
                                if (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi)
                                {
                                        // bev tells whether s25 is a customer or supplier account.
                                        // bkbev is KulfoldiVevoOrSzallito on the same account, and
                                        // for a forint bank it decides the currency-amount fields.
                                        bool bev = VevoOrSzallito(alap.kadat.s25);
                                        bool bkbev = KulfoldiVevoOrSzallito(alap.kadat.s25);
                                        //Ha a dátum üres akkor az előző dátum, ennek hiányában a bizonylat dátuma
                                        if (banks05.datum.SelectedDate == null || banks05.datum.SelectedDate == DateTime.MinValue)
                                                banks05.datum.SelectedDate = banks05.elozodat == DateTime.MinValue ? alap.badat.bizonylat_datuma : banks05.elozodat;
                                        // When the partner picker raised the event, its
                                        // LastPartner is taken instead of the partnerid read into
                                        // the line copy. Otherwise the line's partnerid is used,
                                        // with null taken as 0.
                                        if (this.bankpartnerid != sender)
                                                this.banks40.partnerid = alap.kadat.partnerid ?? 0;
                                        else
                                                this.banks40.partnerid = bankpartnerid.LastPartner;
                                        this.banks40.fsz = alap.kadat.s25;
                                        this.banks40.IsEnabled = bev;
                                        this.banks40.devizabiz = Devbank_e;
                                        this.banks40.iid = iid;
                                        // Picking an open item fills amounts from it. For a forint
                                        // bank, the gross br goes to the amount, unless the
                                        // account is foreign; then the item's currency amount dbr
                                        // and its currency are filled instead. A currency bank
                                        // takes dbr as the amount.
                                        if (this.banks40 == sender)
                                        {
                                                if (!Devbank_e)
                                                {
                                                        if (!bkbev)
                                                        {
                                                                this.banks60.Value = Convert.ToDouble(this.banks40.aktadat.br);
                                                        }
                                                        else
                                                        {
                                                                this.bankdevertek.Value = Convert.ToDouble(this.banks40.aktadat.dbr);
                                                                DevComboSelect(this.bankdevrovnev.combo, this.banks40.aktadat.devrovnev);
                                                        }
                                                }
                                                else
                                                {
                                                        this.banks60.Value = Convert.ToDouble(this.banks40.aktadat.dbr);
                                                }
                                        }
                                        // Without Tools, the differing-currency box shows the
                                        // picked item's currency only when the item's bsz matches
                                        // the picker text and that currency is not the value
                                        // looked up with 104692. Otherwise it shows the document
                                        // currency. With Tools it shows the line's currency.
                                        if (!Tools) this.bankelterodeviza.Text = this.banks40.aktadat.bsz == this.banks40.Text ? (this.banks40.aktadat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) ? this.banks40.aktadat.devrovnev : alap.badat.devrovnev) : alap.badat.devrovnev;
                                        else
                                        {
                                                this.bankelterodeviza.Text = alap.kadat.devrovnev;
                                        }

                                        // fiok 4 or a customer or supplier account disables the
                                        // counter account. The ÁFA collector also needs the
                                        // counter account to be enabled.
                                        this.banks30.IsEnabled = fiok != 4 && !bev;
                                        this.bankagy.IsEnabled = afagyujtokell && !string.IsNullOrEmpty(alap.kadat.s30) && this.banks30.IsEnabled;
                                        // The partner picker and the free-text partner field
                                        // exclude each other: bev enables the first and disables
                                        // the second.
                                        this.bankpartnerid.IsEnabled = bev;
                                        this.banks50.IsEnabled = !bev;
                                        // A null partnerid does not equal 0, so it clears the
                                        // free-text partner too; only an explicit 0 keeps the
                                        // text.
                                        if (alap.kadat.partnerid != 0) this.banks50.Text = string.Empty;

                                        if (Devbank_e)
                                        {
                                                // For a currency bank, the currency-amount field is
                                                // enabled only when the shown currency is neither
                                                // the value looked up with 104692 nor the document
                                                // currency, and the account is a customer, supplier
                                                // or foreign account.
                                                this.bankdevertek.IsEnabled = bankelterodeviza.Text != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) && bankelterodeviza.Text != alap.badat.devrovnev && (bev | bkbev);
                                        }
                                        else
                                        {
                                                // Devbank_e is false in this branch, so the
                                                // expression is just bkbev.
                                                this.bankdevertek.IsEnabled = !Devbank_e & bkbev;
                                        }

                                        this.bankdevrovnev.IsEnabled = !Devbank_e & bkbev;
                                        // & binds tighter than &&, and || binds loosest. The test
                                        // therefore reads (currency bank and s20 equal to the 7160
                                        // value) or (forint bank and foreign account).
                                        this.bankarfolyam.IsEnabled = Devbank_e && alap.kadat.s20 == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160) || !Devbank_e & bkbev;
                                        if (this.bankarfolyam.IsEnabled)
                                        {
                                                // kf is the currency whose rate is needed: the
                                                // document currency for a currency bank, the line's
                                                // currency for a forint bank.
                                                string kf = string.Empty;
                                                if (Devbank_e)
                                                {
                                                        this.bankarfolyam.Devrovnev = alap.badat.devrovnev;
                                                        kf = alap.badat.devrovnev;
                                                }
                                                else
                                                {
                                                        this.bankarfolyam.Devrovnev = alap.kadat.devrovnev;
                                                        kf = alap.kadat.devrovnev;
                                                }

                                                this.bankarfolyam.Bank = (alap.kadat.bankid ?? 0) != 0 ? (int)alap.kadat.bankid : defbankid;
                                                this.bankarfolyam.ArfolyamTipus = alap.kadat.devarf;
                                                // The rate date is the bank date s05, or today when
                                                // s05 is empty.
                                                this.bankarfolyam.Devdat = alap.kadat.s05 ?? DateTime.Today;
                                                // Outside koKontModi, a rate is fetched when the
                                                // line's rate equals 0 or the bank date raised the
                                                // event, kf is not the value looked up with 104692,
                                                // and s05 exists. A null rate does not equal 0, so
                                                // in that case only a date change fetches a rate. A
                                                // date change refreshes the rate even when one
                                                // exists.
                                                if ((State != kontirstate.koKontModi && ((alap.kadat.arfolyam == 0) || sender == banks05) && kf != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692)) && alap.kadat.s05 != null)
                                                {
                                                        dbclient.GetAktualisArfolyam(dbclient.wkdc, bankarfolyam.Bank, kf, bankarfolyam.Devdat, ref bankarf);
                                                        // The rate column is chosen by devarf the same way
                                                        // as in the cash block.
                                                        alap.kadat.arfolyam = alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160) ? bankarf.devertk : (alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7368) ? bankarf.deverte : bankarf.devertv);
                                                }

                                                this.bankarfolyam.LastArfolyam = 0;
                                                this.bankarfolyam.LastArfolyam = Convert.ToDouble(alap.kadat.arfolyam ?? 0);
                                        }
                                        else
                                        {
                                                this.bankarfolyam.LastArfolyam = 0;
                                        }

                                        // A changed rate or currency amount recomputes the forint
                                        // amount for a forint bank with a foreign account in a
                                        // currency other than the 104692 value. The amount is rate
                                        // × currency amount, rounded to devkerekit places; for
                                        // example, a rate of 390.5 × 100 gives 39050.
                                        if (this.bankarfolyam == sender || this.bankdevertek == sender)
                                        {
                                                if (!Devbank_e & bkbev & alap.kadat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                                                {
                                                        this.banks60.Value = strproc.mker(this.bankarfolyam.LastArfolyam * this.bankdevertek.Value, devkerekit);
                                                }
                                        }

                                        // The key list is chosen the same way as in the cash
                                        // block, but dated by s05.
                                        if (kt_csakervenyes.IsChecked == false)
                                        {
                                                this.banks55.tukor = afak.Where(alap.ErvenyesBankban).ToList<afatip>();
                                        }
                                        else
                                        {
                                                this.banks55.tukor = dbclient.GetAllAfatipErvenyes(alap.kadat.s05 ?? DateTime.Today);
                                        }

                                        this.banks55.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.banks65.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.banks70.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        // Key, net and gross split exactly as in the cash block,
                                        // with Devbank_e choosing 2 or 0 decimals.
                                        if (banks55 == sender)
                                        {
                                                if (Devbank_e)
                                                {
                                                        banks70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        banks70.Value = strproc.mker((banks60.Value * (banks55.LastAfa / (100 + banks55.LastAfa))), 2);
                                                }
                                                else
                                                {
                                                        banks70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        banks70.Value = strproc.mker((banks60.Value * (banks55.LastAfa / (100 + banks55.LastAfa))), 0);
                                                }

                                                banks65.Value = banks60.Value - banks70.Value;
                                                lastafatipid = banks55.LastAfatipid;
                                        }
                                        if (banks65 == sender && banks60.Value == 0)
                                        {
                                                if (Devbank_e)
                                                {
                                                        banks70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        banks70.Value = strproc.mker(banks65.Value * (banks55.LastAfa / 100), 2);
                                                }
                                                else
                                                {
                                                        banks70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        banks70.Value = strproc.mker(banks65.Value * (banks55.LastAfa / 100), 0);
                                                }

                                                banks60.Value = banks65.Value + banks70.Value;
                                                lastafatipid = banks55.LastAfatipid;
                                        }
                                        // Unlike the cash block, a gross-field event here only
                                        // restores the remembered key and does not rebuild gross
                                        // from net.
                                        if (banks60 == sender && !string.IsNullOrEmpty(alap.kadat.s30))
                                        {
                                                if ((int)State == 0 || State == kontirstate.koKontIns)
                                                {
                                                        banks55.LastAfatipid = lastafatipid;
                                                }
                                        }
                                        // When the akkbank control raised the event and has a
                                        // selected item, its akkpbell account is tested with
                                        // Vevovagyszallito_e and a fixed code. The outcome picks
                                        // where akkbank sends focus next: the free-text partner if
                                        // the test fails, the partner picker if it passes.
                                        if (akkbank == sender)
                                        {
                                                akkpb akkbe = akkbank.aktadat;
                                                if (akkbe != null)
                                                {
                                                        bool nembe = strproc.Vevovagyszallito_e(akkbe.akkpbell, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(137526), iid);
                                                        if (!nembe)
                                                        {
                                                                akkbank.focuscontrolbank = banks50;
                                                        }
                                                        else
                                                        {
                                                                akkbank.focuscontrolbank = bankpartnerid;
                                                        }
                                                }
                                        }

                                }
                        }
                        // konyvtip 3, 4 and 7 share one block on the vsz controls, with accounts
                        // in s25 and s27, filtering keys through ErvenyesVevoSzallitoban.
                        if (strproc.Eleme_e(konyvtip, 3, 4, 7))
                        {
                                arfolyam rf = new arfolyam();
                                if (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi)
                                {
                                        // bev and vszbkbev look at both s25 and s27. zev holds
                                        // when either non-empty account passes Vevovagyszallito_e
                                        // with the code looked up with 7732.
                                        bool bev = VevoOrSzallito(alap.kadat.s25, alap.kadat.s27);
                                        bool zev = (!string.IsNullOrEmpty(alap.kadat.s25) && strproc.Vevovagyszallito_e(alap.kadat.s25, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7732), iid) || !string.IsNullOrEmpty(alap.kadat.s27) && strproc.Vevovagyszallito_e(alap.kadat.s27, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7732), iid));
                                        bool vszbkbev = KulfoldiVevoOrSzallito(alap.kadat.s25, alap.kadat.s27);
                                        // Changing the second account selects vszs20's second item
                                        // when zev holds, and its first item otherwise.
                                        if (vszs27 == sender)
                                        {
                                                if (zev)
                                                        this.vszs20.combo.SelectedIndex = 1;
                                                else
                                                        this.vszs20.combo.SelectedIndex = 0;
                                        }

                                        // vszs30.IsEnabled is not set in this method, so the
                                        // collector follows whatever state that control already
                                        // has.
                                        this.vszagy.IsEnabled = afagyujtokell && !string.IsNullOrEmpty(alap.kadat.s30) && this.vszs30.IsEnabled;
                                        // Both currency fields depend on the document currency
                                        // differing from the value looked up with 104692, not on
                                        // the line's currency.
                                        this.vszdevertek.IsEnabled = alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692);
                                        this.vszarfolyam.IsEnabled = alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692);
                                        if (vszarfolyam.IsEnabled)
                                        {
                                                // The rate control shows the line's currency, while
                                                // the fetch below uses the document currency.
                                                vszarfolyam.Devrovnev = alap.kadat.devrovnev;
                                                vszarfolyam.Bank = (alap.kadat.bankid ?? 0) != 0 ? (int)alap.kadat.bankid : defbankid;
                                                vszarfolyam.ArfolyamTipus = alap.kadat.devarf;
                                                // The rate date is the earlier of the completion and
                                                // document dates, with a missing one counted as
                                                // today. For example, completion on day 10 and
                                                // document on day 5 give day 5.
                                                vszarfolyam.Devdat = ((alap.badat.teljesites_datuma ?? DateTime.Today) > (alap.badat.bizonylat_datuma ?? DateTime.Today) ? alap.badat.bizonylat_datuma : alap.badat.teljesites_datuma) ?? DateTime.Today;
                                                // tlD repeats the choice with missing dates counted
                                                // as MinValue. When either date is missing, the pick
                                                // lands on the null one, so tlD becomes MinValue and
                                                // no rate is fetched. For example, with no
                                                // completion date but a document date, MinValue is
                                                // not later, so the null completion date is picked.
                                                DateTime tlD = ((alap.badat.teljesites_datuma ?? DateTime.MinValue) > (alap.badat.bizonylat_datuma ?? DateTime.MinValue) ? alap.badat.bizonylat_datuma : alap.badat.teljesites_datuma) ?? DateTime.MinValue;
                                                // A rate is fetched only when the line has none
                                                // (null or 0) and the document is in a currency
                                                // other than the 104692 value; devarf then picks the
                                                // column as in the cash block.
                                                if ((alap.kadat.arfolyam ?? 0) == 0 && alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) && tlD != DateTime.MinValue)
                                                {
                                                        dbclient.GetAktualisArfolyam(dbclient.wkdc, vszarfolyam.Bank, alap.badat.devrovnev, vszarfolyam.Devdat, ref rf);
                                                        alap.kadat.arfolyam = alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7160) ? rf.devertk : (alap.kadat.devarf == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7368) ? rf.deverte : rf.devertv);
                                                }

                                                this.vszarfolyam.LastArfolyam = 0;
                                                this.vszarfolyam.LastArfolyam = Convert.ToDouble(alap.kadat.arfolyam ?? 0);
                                        }
                                        // A line in a currency other than the 104692 value, with
                                        // no currency amount, gets the document's currency gross
                                        // minus what is already booked in that currency. No
                                        // absolute values are taken here.
                                        if (alap.kadat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692) && vszdevertek.Value == 0)
                                        {
                                                double ddg = Eddigkonyvelt(alap.badat.bizonylatid, string.Empty, alap.kadat.devrovnev);
                                                vszdevertek.Value = Convert.ToDouble(alap.badat.deviza_brutto) - ddg;
                                        }
                                        // A changed rate or currency amount recomputes the forint
                                        // gross as rate × currency amount, rounded to devkerekit
                                        // places, under the same currency condition.
                                        if (vszarfolyam == sender || vszdevertek == sender)
                                        {
                                                if (alap.kadat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                                                {
                                                        this.vszs60.Value = strproc.mker(this.vszarfolyam.LastArfolyam * this.vszdevertek.Value, devkerekit);
                                                }
                                        }
                                        if (kt_csakervenyes.IsChecked == false)
                                        {
                                                this.vszs55.tukor = afak.Where(alap.ErvenyesVevoSzallitoban).ToList<afatip>();
                                        }
                                        else
                                        {
                                                this.vszs55.tukor = dbclient.GetAllAfatipErvenyes(alap.kadat.s05 ?? DateTime.Today);
                                        }

                                        // Gross is proposed only when it is empty and the gross
                                        // field did not raise the event. The proposal is the
                                        // document gross minus the amount already booked in the
                                        // line's currency; for example, 12700 − 2700 gives 10000.
                                        if (this.vszs60.Value == 0 && sender != this.vszs60)
                                        {
                                                double eddig = Eddigkonyvelt(alap.badat.bizonylatid, string.Empty, alap.kadat.devrovnev);
                                                this.vszs60.Value = Convert.ToDouble(alap.badat.bizonylat_brutto) - eddig;
                                        }

                                        this.vszs55.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.vszs65.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        this.vszs70.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        // The key, net and gross split follows the cash block, but
                                        // 2 decimals are chosen when the document currency differs
                                        // from the 104692 value, instead of by a register flag.
                                        if (vszs55 == sender)
                                        {
                                                if (alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                                                {
                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        vszs70.Value = strproc.mker((vszs60.Value * (vszs55.LastAfa / (100 + vszs55.LastAfa))), 2);
                                                }
                                                else
                                                {
                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        vszs70.Value = strproc.mker((vszs60.Value * (vszs55.LastAfa / (100 + vszs55.LastAfa))), 0);
                                                }

                                                vszs65.Value = vszs60.Value - vszs70.Value;
                                                lastafatipid = vszs55.LastAfatipid;
                                        }
                                        if (vszs65 == sender && vszs60.Value == 0)
                                        {
                                                if (alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                                                {
                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                        vszs70.Value = strproc.mker(vszs65.Value * (vszs55.LastAfa / 100), 2);
                                                }
                                                else
                                                {
                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                        vszs70.Value = strproc.mker(vszs65.Value * (vszs55.LastAfa / 100), 0);
                                                }

                                                vszs60.Value = vszs65.Value + vszs70.Value;
                                                lastafatipid = vszs55.LastAfatipid;
                                        }
                                        // As in the cash block, a gross-field event restores the
                                        // remembered key and rebuilds an empty gross from net.
                                        if (vszs60 == sender && !string.IsNullOrEmpty(alap.kadat.s30))
                                        {
                                                if ((int)State == 0 || State == kontirstate.koKontIns)
                                                {
                                                        vszs55.LastAfatipid = lastafatipid;
                                                        if (vszs60.Value == 0)
                                                        {
                                                                if (alap.badat.devrovnev != fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692))
                                                                {
                                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332498);
                                                                        vszs70.Value = strproc.mker(vszs65.Value * (vszs55.LastAfa / 100), 2);
                                                                }
                                                                else
                                                                {
                                                                        vszs70.Mask = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(332514);
                                                                        vszs70.Value = strproc.mker(vszs65.Value * (vszs55.LastAfa / 100), 0);
                                                                }

                                                                vszs60.Value = vszs65.Value + vszs70.Value;
                                                        }
                                                }
                                        }
                                }
                        }
                        // konyvtip 5 block: works on the vegy controls and dates keys by s05
                        // through ErvenyesVegyesben.
                        if (konyvtip == 5)
                        {
                                if (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi)
                                {
                                        bool bev = VevoOrSzallito(alap.kadat.s25, alap.kadat.s27);
                                        // fiok 4 disables the ÁFA basis and the fields that follow
                                        // from it. The ÁFA account, collector, ÁFA date and key
                                        // also need afabais to equal the value looked up with
                                        // 100382.
                                        this.vegyafabais.IsEnabled = !(fiok == 4);
                                        this.vegys20.IsEnabled = fiok != 4 && alap.kadat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                                        this.vegys30.IsEnabled = fiok != 4 && alap.kadat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                                        this.vegyagy.IsEnabled = afagyujtokell && fiok != 4 && alap.kadat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                                        this.vegyafadat.IsEnabled = fiok != 4 && alap.kadat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                                        this.vegys55.IsEnabled = fiok != 4 && alap.kadat.afabais == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(100382);
                                        // An enabled ÁFA date that is empty or MinValue takes the
                                        // document date.
                                        if (vegyafadat.IsEnabled)
                                        {
                                                if (vegyafadat.datum.SelectedDate == null || vegyafadat.datum.SelectedDate == DateTime.MinValue) vegyafadat.datum.SelectedDate = bizonylat_datuma.datum.SelectedDate;
                                        }

                                        // The item picker's account is s25 if that is a customer
                                        // or supplier account, then s27 if that one is too, so s27
                                        // wins when both qualify. If neither qualifies, the
                                        // account stays empty.
                                        this.vegys40.partnerid = alap.badat.partnerid ?? 0;
                                        this.vegys40.fsz = string.Empty;
                                        if (VevoOrSzallito(alap.kadat.s25))
                                                this.vegys40.fsz = alap.kadat.s25;
                                        if (VevoOrSzallito(alap.kadat.s27))
                                                this.vegys40.fsz = alap.kadat.s27;
                                        // Read as (partner present and bev) and not fiok 4. A null
                                        // partnerid counts as present here, since it does not
                                        // equal 0.
                                        this.vegys40.IsEnabled = !(alap.badat.partnerid == 0) & bev && !(fiok == 4);
                                        this.vegys40.devizabiz = false;
                                        this.vegys40.iid = iid;
                                        if (this.vegys40 == sender)
                                        {
                                                // Picking an item copies its gross br to the amount.
                                                this.vegys60.Value = Convert.ToDouble(this.vegys40.aktadat.br);
                                        }

                                        this.vegyhivjell.IsEnabled = !(fiok == 4) & bev;
                                        // An enabled reference list with nothing selected defaults
                                        // to its first item.
                                        if (vegyhivjell.IsEnabled && vegyhivjell.combo.SelectedIndex < 0) vegyhivjell.combo.SelectedIndex = 0;
                                        this.vegys50.IsEnabled = alap.badat.partnerid == 0;
                                        if (kt_csakervenyes.IsChecked == false)
                                        {
                                                this.vegys55.tukor = afak.Where(alap.ErvenyesVegyesben).ToList<afatip>();
                                        }
                                        else
                                        {
                                                this.vegys55.tukor = dbclient.GetAllAfatipErvenyes(alap.kadat.s05 ?? DateTime.Today);
                                        }
                                        // Ha van kiválasztott ÁFA nem hagyjuk felül, ha nincs akkor a visszafelé számolt vagy tartozás beolvasása
                                        if (this.vegys60.Value == 0)
                                        {
                                                // An empty amount is refilled with the document
                                                // gross minus what is booked in the line's currency.
                                                // Unlike the other blocks, this also runs when the
                                                // amount field itself raised the event, so clearing
                                                // it to 0 brings the proposal back.
                                                double css = Eddigkonyvelt(alap.badat.bizonylatid, string.Empty, alap.kadat.devrovnev);
                                                this.vegys60.Value = Convert.ToDouble(alap.badat.bizonylat_brutto) - css;
                                        }
                                        // This overrides the afabais and fiok rule set for vegys55
                                        // above: the key ends up enabled whenever s30 is
                                        // non-empty.
                                        this.vegys55.IsEnabled = !string.IsNullOrEmpty(alap.kadat.s30);
                                        // Only the key's id is remembered here; this block
                                        // computes no net/ÁFA split.
                                        if (vegys55 == sender) lastafatipid = vegys55.LastAfatipid;
                                        // A gross-field event in State 0 or koKontIns puts the
                                        // remembered key back.
                                        if (vegys60 == sender && !string.IsNullOrEmpty(alap.kadat.s30))
                                        {
                                                if ((int)State == 0 || State == kontirstate.koKontIns)
                                                {
                                                        vegys55.LastAfatipid = lastafatipid;
                                                }
                                        }
                                }
                        }
                        // konyvtip 6 only proposes the amount: an empty eszks60 gets the document
                        // gross minus what is booked in the currency looked up with 104692.
                        if (konyvtip == 6)
                        {
                                if (!((int)State != 0 && State != kontirstate.koKontIns) || State == kontirstate.koKontModi)
                                {
                                        if (this.eszks60.Value == 0)
                                        {
                                                double dev = Eddigkonyvelt(alap.badat.bizonylatid, string.Empty, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104692));
                                                this.eszks60.Value = Convert.ToDouble(alap.badat.bizonylat_brutto) - dev;
                                        }
                                }
                        }
                }
        }
}
