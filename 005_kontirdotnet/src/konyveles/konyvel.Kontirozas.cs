/*
 * Handles EU purchase and sale VAT and reverse-charge follow-ups for a line, plus the buttons that
 * start, change and cancel booking edits. EUFAVamtarrifa asks for a VAT amount in the euandfa
 * dialog, clones the line into two konyvtip 5 rows and saves them together through
 * VegyesketsortKontirsavba, then may open Vamtarifaujmodi and FAFAreszletezoindit. The editing
 * buttons set State to a kontirstate value, fill the header and line controls through
 * BizonylatfejControlba and KontirsaveControlba, and move focus to the input grid for the current
 * konyvtip. btCancel_Click restores the line saved in ureskontirsav by btnkontmodi_Click.
 * Keresztszamol sets a line's currency and kereszt rate for bank lines.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using KifejezesKiertekeloLib;
using TextBox;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for konyvel.xaml
    /// </summary>
    public partial class konyvel
    {
        #region szallito, vevo

        /// <summary>
        /// Three independent steps. The purchase dialog appears for konyvtip 1 with fakell, or
        /// konyvtip 4 when s25 or s27 passes Vevovagyszallito_e (&amp;&amp; binds before ||). The
        /// sale dialog appears for konyvtip 3 with the same partner test. The last two checks use
        /// the window's konyvtip field, not kadat.konyvtip.
        /// </summary>
        private void EUFAVamtarrifa(kontirsavdisplay kadat, bizonylatdisplay badat)
        {
            if ((kadat.konyvtip == 1) && kadat.fakell
                || (kadat.konyvtip == 4) && (strproc.Vevovagyszallito_e(kadat.s25, "", iid, "") || strproc.Vevovagyszallito_e(kadat.s27, "", iid, "")))
            {
                //fa megallapitasa kell
                euandfa ef = new euandfa();
                ef.txtTitle.Text = "EU-s beszerzés FA megállapítása";
                ef.Owner = Application.Current.MainWindow;

                ef.bruttoosszeg = Convert.ToDouble(kadat.s60);
                // Without afagyujtokell the agy box is empty and disabled, so afagyujt on both new
                // rows ends up null.
                if (afagyujtokell)
                {
                    ef.agytext = "Adminisztratív zárolás áfa gyűjtő módban";
                }
                else
                {
                    ef.agytext = string.Empty;
                    ef.agy.IsEnabled = false;
                }
                // The account and VAT-type defaults come from Hpparam keys, falling back to an
                // empty string or 0.
                ef.bevafatext = strproc.FindStringParam(Hpparam, "kt_eufa", "");
                ef.kiadafatext = strproc.FindStringParam(Hpparam, "kt_eula", "");
                ef.techfsztext = strproc.FindStringParam(Hpparam, "kt_eutf", "");
                ef.afatipid = strproc.FindIntegerParam(Hpparam, "kt_euak", 0);
                ef.afadat = badat.teljesites_datuma ?? DateTime.Today;
                ef.ShowDialog();
                if (ef.DialogResult.HasValue && ef.DialogResult.Value)
                {
                    // Both rows start as copies of kadat. kulcs 0 marks them as new rows, and
                    // sorazonosito keeps the source line's kulcs. Both get the dialog amount in
                    // s60 and s70 with s65 zero; for example, an amount of 27000 gives s60 = s70 =
                    // 27000 on each row.
                    var k1 = new kontirsavdisplay();
                    var k2 = new kontirsavdisplay();
                    strproc.CloneObject(kadat, k1);
                    strproc.CloneObject(kadat, k2);
                    k2.kulcs = k1.kulcs = 0;
                    k2.konyvtip = k1.konyvtip = 5;
                    k2.programkod = k1.programkod = 503;
                    k2.sorazonosito = k1.sorazonosito = kadat.kulcs;
                    k2.s55 = k1.s55 = Convert.ToDecimal(ef.afakulcs.LastAfa);
                    k2.afatipid = k1.afatipid = ef.afakulcs.LastAfatipid;
                    k2.s60 = k1.s60 = Convert.ToDecimal(ef.osszeg.Value);
                    k2.s65 = k1.s65 = 0;
                    k2.s70 = k1.s70 = Convert.ToDecimal(ef.osszeg.Value);
                    k2.afabais = k1.afabais = "441";
                    k2.afagyujt = k1.afagyujt = string.IsNullOrEmpty(ef.agy.Text) ? null : ef.agy.Text;
                    // k1 and k2 book the same amount on opposite sides: techfsz is s25 on k1 and
                    // s27 on k2, paired with the bevafa and kiadafa accounts.
                    k1.s20 = "PC";
                    k1.s25 = ef.techfsz.LastSzamlaszam;
                    k1.s27 = ef.bevafa.LastSzamlaszam;
                    k1.s30 = ef.bevafa.LastSzamlaszam;
                    k1.afadat = ef.afadat;
                    k1.s45 = "EUFA-BEV";
                    k2.s20 = "SC";
                    k2.s25 = ef.kiadafa.LastSzamlaszam;
                    k2.s27 = ef.techfsz.LastSzamlaszam;
                    k2.s30 = ef.kiadafa.LastSzamlaszam;
                    k2.s45 = "EUFA-KIA";
                    k2.afadat = ef.afadat;
                    // Foreign-currency fields are reset to HUF with zero amounts and rate,
                    // whatever currency kadat carried.
                    k2.devrovnev = k1.devrovnev = "HUF";
                    k2.devnetto = k1.devnetto = 0;
                    k2.devafa = k1.devafa = 0;
                    k2.devertek = k1.devertek = 0;
                    k2.arfolyam = k1.arfolyam = 0;
                    var hiba = string.Empty;
                    // Both rows go in one call. Fiokszamok is refreshed whether or not the save
                    // succeeded.
                    var talalt = dbclient.VegyesketsortKontirsavba(k1, k2, ref hiba);
                    Fiokszamok();
                    if (!talalt)
                    {
                        MessageBox.Show("Rögzítési hiba!" + Environment.NewLine + hiba, "Hiba");
                    }
                    else
                    {
                        // s05 is copied from kadat and must have a value here, since .Value on a
                        // null date throws.
                        if (strproc.ForditottAfatetelek(k2.afagyujt, iid, k2.s05.Value.Year))
                        {
                            FAFAreszletezoindit(k2, true);
                        }
                    }
                }
            }
            // Same construction as the purchase block, but with the sale title and agytext, the
            // kt_fa* parameter keys and programkod 504, and with no reverse-charge follow-up after
            // saving.
            if ((kadat.konyvtip == 3) && (strproc.Vevovagyszallito_e(kadat.s25, "", iid, "") || strproc.Vevovagyszallito_e(kadat.s27, "", iid, "")))
            {
                //fa megallapitasa kell
                euandfa ef = new euandfa();
                ef.txtTitle.Text = "EU-s eladás FA megállapítása";
                ef.Owner = Application.Current.MainWindow;

                ef.bruttoosszeg = Convert.ToDouble(kadat.s60);

                if (afagyujtokell)
                {
                    ef.agytext = "Adminisztratív zárolás CS78";
                }
                else
                {
                    ef.agytext = string.Empty;
                    ef.agy.IsEnabled = false;
                }
                ef.bevafatext = strproc.FindStringParam(Hpparam, "kt_fafa", "");
                ef.kiadafatext = strproc.FindStringParam(Hpparam, "kt_fala", "");
                ef.techfsztext = strproc.FindStringParam(Hpparam, "kt_fatf", "");
                ef.afatipid = strproc.FindIntegerParam(Hpparam, "kt_faak", 0);

                ef.afadat = badat.teljesites_datuma ?? DateTime.Today;
                ef.ShowDialog();
                if (ef.DialogResult.HasValue && ef.DialogResult.Value)
                {
                    var k1 = new kontirsavdisplay();
                    var k2 = new kontirsavdisplay();

                    strproc.CloneObject(kadat, k1);
                    strproc.CloneObject(kadat, k2);
                    k2.kulcs = k1.kulcs = 0;
                    k2.konyvtip = k1.konyvtip = 5;
                    k2.programkod = k1.programkod = 504;
                    k2.sorazonosito = k1.sorazonosito = kadat.kulcs;
                    k2.s55 = k1.s55 = Convert.ToDecimal(ef.afakulcs.LastAfa);
                    k2.afatipid = k1.afatipid = ef.afakulcs.LastAfatipid;
                    k2.s60 = k1.s60 = Convert.ToDecimal(ef.osszeg.Value);
                    k2.s65 = k1.s65 = 0;
                    k2.s70 = k1.s70 = Convert.ToDecimal(ef.osszeg.Value);
                    k2.afabais = k1.afabais = "441";
                    k2.afagyujt = k1.afagyujt = string.IsNullOrEmpty(ef.agy.Text) ? null : ef.agy.Text;
                    k1.s20 = "PC";
                    k1.s25 = ef.techfsz.LastSzamlaszam;
                    k1.s27 = ef.bevafa.LastSzamlaszam;
                    k1.s30 = ef.bevafa.LastSzamlaszam;
                    k1.s45 = "EUFA-BEV";
                    k1.afadat = ef.afadat;
                    k2.s20 = "SC";
                    k2.s25 = ef.kiadafa.LastSzamlaszam;
                    k2.s27 = ef.techfsz.LastSzamlaszam;
                    k2.s30 = ef.kiadafa.LastSzamlaszam;
                    k2.s45 = "EUFA-KIA";
                    k2.afadat = ef.afadat;
                    k2.devrovnev = k1.devrovnev = "HUF";
                    k2.devnetto = k1.devnetto = 0;
                    k2.devafa = k1.devafa = 0;
                    k2.devertek = k1.devertek = 0;
                    k2.arfolyam = k1.arfolyam = 0;
                    var hiba = string.Empty;
                    var talalt = dbclient.VegyesketsortKontirsavba(k1, k2, ref hiba);
                    Fiokszamok();
                    if (!talalt)
                    {
                        MessageBox.Show("Rögzítési hiba!" + Environment.NewLine + hiba, "Hiba");
                    }
                }
            }

            // Eleme_e tests membership, so the customs dialog applies for window types 1, 2 and 5
            // when NemEUimport holds for the line's afagyujt in the s05 year.
            if (strproc.Eleme_e(konyvtip, new[] {1, 2, 5}) && strproc.NemEUimport(kadat.afagyujt, iid, kadat.s05.Value.Year))
            {
                Vamtarifaujmodi(kadat);
            }

            // The reverse-charge breakdown opens with true for types 1, 3 and 4.
            if (strproc.Eleme_e(konyvtip, new[] {1, 3, 4}) && strproc.ForditottAfatetelek(kadat.afagyujt, iid, kadat.s05.Value.Year))
            {
                FAFAreszletezoindit(kadat, true);
            }
        }
        /// <summary>
        /// Reruns the follow-ups for the selected saved line on demand. The type sets differ from
        /// EUFAVamtarrifa ({1,2} for customs, {1,3,4,5} for the breakdown), and the breakdown is
        /// opened with false.
        /// </summary>
        private void btnimport_Click(object sender, RoutedEventArgs e)
        {
            //fa megallapitasa kell
            var kadat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (kadat == null)
                return;
            if (strproc.Eleme_e(konyvtip, new[] {1, 2}) && strproc.NemEUimport(kadat.afagyujt, iid, kadat.s05.Value.Year))
            {
                Vamtarifaujmodi(kadat);
            }
            if (strproc.Eleme_e(konyvtip, new[] {1, 3, 4, 5}) && strproc.ForditottAfatetelek(kadat.afagyujt, iid, kadat.s05.Value.Year))
            {
                FAFAreszletezoindit(kadat, false);
            }
        }

        /// <summary>
        /// A kulcs of 0 on the loaded record means none is stored for this line yet, so the payable
        /// and paid tax default to the line's s60 and both dates to s05. On OK a new apeh_ias is
        /// built from the dialog controls, keyed by the line's kulcs, and passed with Tools to
        /// VamhatarozatrInsertModiRogzito.
        /// </summary>
        private void Vamtarifaujmodi(kontirsavdisplay kadat)
        {
            var vpop = new vpop();
            vpop.txtTitle.Text = "EU-s áru BEV ÁFA rögzítése";
            vpop.Owner = Application.Current.MainWindow;
            vpop.adat = dbclient.GetVamhatarozatrogzitobol(kadat.kulcs, Tools);
            if (vpop.adat.kulcs == 0)
            {
                vpop.adat.fizetendo_ado = kadat.s60;
                vpop.adat.fizetett_ado = kadat.s60;
                vpop.adat.hatarozat_datum = kadat.s05;
                vpop.adat.megfiz_dat = kadat.s05;
            }

            vpop.ShowDialog();
            if (vpop.DialogResult.HasValue && vpop.DialogResult.Value)
            {
                var aia = new apeh_ias();
                aia.bef_bizszam = vpop.bef_bizszam.Text;
                aia.fizetendo_ado = Convert.ToDecimal(vpop.fizetendo_ado.Value);
                aia.fizetett_ado = Convert.ToDecimal(vpop.fizetett_ado.Value);
                aia.hatarozat_datum = vpop.hatarozat_datum.SelectedDate;
                aia.hatarozat_szam = vpop.hatarozat_szam.Text;
                aia.kulcs = kadat.kulcs;
                aia.megfiz_dat = vpop.megfiz_dat.SelectedDate;

                var hiba = string.Empty;
                var talalt = dbclient.VamhatarozatrInsertModiRogzito(aia, ref hiba, Tools);
                if (!talalt)
                {
                    MessageBox.Show("Rögzítési hiba!" + Environment.NewLine + hiba, "Hiba");
                }
            }
        }
        #endregion

        #region Kontirozas
        /// <summary>
        /// The new voucher date reuses bizonylat_datuma.elozodat unless it is DateTime.MinValue, in
        /// which case today is used. Empty header and line objects are then loaded and focus goes
        /// to the header grid.
        /// </summary>
        private void btnujkonyveles_Click(object sender, RoutedEventArgs e)
        {
            State = kontirstate.koBizKontIns;
            uresbizonylat.bizonylat_datuma = bizonylat_datuma.elozodat != DateTime.MinValue ? bizonylat_datuma.elozodat : DateTime.Today;
            BizonylatfejControlba(uresbizonylat);
            KontirsaveControlba(new kontirsavdisplay(), new bizonylatdisplay());
            Alapadatokfelkinal(null, null);
            strproc.FocusKeres(gridfej);
        }
        /// <summary>
        /// A kulcs of 0 leaves the selection unchanged. A kulcs missing from dgItemssave falls back
        /// to the first row.
        /// </summary>
        private void AktKulcsraugrik(int kulcs)
        {
            if (kulcs != 0)
            {
                var kbiz = (dgItemssave.ItemsSource as List<kontirsavdisplay>).Find(x => x.kulcs == kulcs);
                if (kbiz != null)
                {
                    dgItemssave.SelectedItem = kbiz;
                    dgItemssave.UpdateLayout();
                    dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
                }
                else
                {
                    dgItemssave.SelectedIndex = 0;
                    dgItemssave.UpdateLayout();
                    dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
                }
            }
        }
        /// <summary>
        /// When line editing is cancelled, the selection returns to ureskontirsav.kulcs, the copy
        /// taken in btnkontmodi_Click, instead of aktkulcs. After the grid refresh the controls
        /// reload from the selected rows, or from empty objects when nothing is selected.
        /// </summary>
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            var kul = aktkulcs;
            if (State == kontirstate.koKontModi)
                kul = ureskontirsav.kulcs;
            State = kontirstate.koNorm;
            aktkulcs = kul;
            partnerid.tukor = partnerek;
            bankpartnerid.tukor = partnerek;
            BizonylatGridfrissit(false);
            AktKulcsraugrik(kul);
            var banfo = (bizonylatdisplay)dgItemsbiz.SelectedItem ?? new bizonylatdisplay();
            var konra = (kontirsavdisplay)dgItemssave.SelectedItem ?? new kontirsavdisplay();
            BizonylatfejControlba(banfo);
            KontirsaveControlba(konra, banfo);
        }

        /// <summary>
        /// Needs a selected line, and BizonylatModosithato decides whether the voucher may change,
        /// returning its reason in kdevhib. State is assigned again after the controls are filled,
        /// so it is koBizModi when the handler returns.
        /// </summary>
        private void btnkonyvelesmodi_Click(object sender, RoutedEventArgs e)
        {
            var banfo = (bizonylatdisplay)dgItemsbiz.SelectedItem;
            var konra = (kontirsavdisplay)dgItemssave.SelectedItem;
            if (konra != null)
            {
                var kdevhib = string.Empty;
                if (dbclient.BizonylatModosithato(banfo, Tools, ref kdevhib))
                {
                    aktbizonylatid = banfo.bizonylatid;
                    modikulcs = konra.kulcs;
                    State = kontirstate.koBizModi;
                    BizonylatfejControlba(banfo);
                    KontirsaveControlba(konra, banfo);
                    strproc.FocusKeres(gridfej);
                    State = kontirstate.koBizModi;
                }
                else
                {
                    MessageBox.Show(kdevhib);
                }
            }
        }

        /// <summary>
        /// A selected line with programkod 501 while Devpenztar_e is true blocks the new line
        /// without a message. A missing voucher selection also returns. Focus goes to the grid for
        /// the current konyvtip; values outside 1 to 7 move no focus.
        /// </summary>
        private void btnujkont_Click(object sender, RoutedEventArgs e)
        {
            var banfo = (bizonylatdisplay)dgItemsbiz.SelectedItem;
            var konra = new kontirsavdisplay();
            var utano = (kontirsavdisplay)dgItemssave.SelectedItem;
            if (utano != null && Devpenztar_e && utano.programkod == 501)
            {
                //ilyet nem lehet
            }
            else
            {
                if (banfo == null)
                    return;
                aktbizonylatid = banfo.bizonylatid;
                State = kontirstate.koKontIns;
                BizonylatfejControlba(banfo);
                KontirsaveControlba(konra, banfo);
                switch (konyvtip)
                {
                    case 1:
                        strproc.FocusKeres(gridpenztar);
                        break;
                    case 2:
                        strproc.FocusKeres(gridbank);
                        break;
                    case 3:
                    case 4:
                    case 7:
                        strproc.FocusKeres(gridvsz);
                        break;
                    case 5:
                        strproc.FocusKeres(gridvegyes);
                        break;
                    case 6:
                        strproc.FocusKeres(grideszkoz);
                        break;
                }
            }
        }

        /// <summary>
        /// The line is copied into ureskontirsav before KontirsavModosithato runs, for
        /// btCancel_Click to use. modikulcs is set only after the controls are filled.
        /// </summary>
        private void btnkontmodi_Click(object sender, RoutedEventArgs e)
        {
            var banfo = (bizonylatdisplay)dgItemsbiz.SelectedItem;
            var konra = (kontirsavdisplay)dgItemssave.SelectedItem;
            if (konra == null)
                return;
            strproc.CloneObject(konra, ureskontirsav);
            var kdevhib = string.Empty;
            if (dbclient.KontirsavModosithato(konra, Tools, ref kdevhib, banfo))
            {
                aktbizonylatid = banfo.bizonylatid;
                State = kontirstate.koKontModi;
                BizonylatfejControlba(banfo);
                KontirsaveControlba(konra, banfo);
                modikulcs = konra.kulcs;
                switch (konyvtip)
                {
                    case 1:
                        strproc.FocusKeres(gridpenztar);
                        break;
                    case 2:
                        strproc.FocusKeres(gridbank);
                        break;
                    case 3:
                    case 4:
                    case 7:
                        strproc.FocusKeres(gridvsz);
                        break;
                    case 5:
                        strproc.FocusKeres(gridvegyes);
                        break;
                    case 6:
                        strproc.FocusKeres(grideszkoz);
                        break;
                }
            }
            else
            {
                MessageBox.Show(kdevhib);
            }
        }
        /// <summary>
        /// Only konyvtip 2 lines whose s27 passes Penztarvagybank_e are changed; any other line is
        /// left as it is. The lookup takes the first kontirsav row with the same partnerid (null
        /// treated as 0) and s35 equal to this line's s40.
        /// </summary>
        private void Keresztszamol(bizonylat badat, ref kontirsavdisplay kadat)
        {
            if ((kadat.konyvtip == 2) && strproc.Penztarvagybank_e(kadat.s27, "", iid, ""))
            {
                //nem aplikalando devizanemekre nem kell
                var partn = VevoOrSzallito(kadat.s25, string.Empty);
                var fodev = badat.devrovnev;
                var ujdev = kadat.devrovnev;
                var talse = strproc.Vevovagyszallito_e(kadat.s25, "", iid, "");
                using (var db = new kontirdataEntities(dbclient.ConnString))
                {
                    var s40 = kadat.s40;
                    var kpartnerid = kadat.partnerid ?? 0;
                    var vevdoc = (from c in db.kontirsav
                        where c.partnerid == kpartnerid && c.s35 == s40
                        select c).FirstOrDefault();
                    // The currency branch needs a partner, a non-blank non-HUF line currency
                    // different from the header's, and a matching row. kereszt is banks60 /
                    // bankdevertek, for example 400000 / 1000 = 400, and 1 when bankdevertek is
                    // zero.
                    if ((partn && !string.IsNullOrWhiteSpace(ujdev) && ujdev != "HUF" && fodev != ujdev
                        && (vevdoc != null)))
                    {
                        //devizas kontírozás kell felvinni
                        kadat.devertek = Convert.ToDecimal(bankdevertek.Value);
                        kadat.devrovnev = vevdoc.devrovnev;
                        kadat.kereszt = bankdevertek.Value != 0 ? Convert.ToDecimal(banks60.Value / bankdevertek.Value) : decimal.One;
                    }
                    else
                    {
                        // Otherwise the line takes the header currency at rate 1.
                        kadat.devrovnev = badat.devrovnev;
                        kadat.kereszt = decimal.One;
                    }
                }
            }
        }
        #endregion
    }
}
