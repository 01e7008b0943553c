/*
 * Reconfigures the editor when the book type or account changes, and keeps the two selector combo
 * boxes labelled with line counts. FiokValtozik takes konyvtip and fiok from the combo indexes. It
 * sets which panels, buttons and grid columns are visible and what headers and labels read, then
 * calls Statechanged, BizonylatGridfrissit(true) and cmenuvisibility in that order. Fiokszamok
 * rewrites the combo item texts from format strings: it fills in per-type and per-account counts
 * of kontirsavr rows in period iid, or drops the count in Tools mode. It then restores both
 * selections without firing their shared change handler.
 */
using KifejezesKiertekeloLib;
using Microsoft.Win32;
using System;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Data.OleDb;

namespace kontirdotnet.konyveles
{
    public partial class konyvel : Window
    {
        /// <summary>
        /// Clears the current document and line first, so BizonylatGridfrissit(true) at the end
        /// runs with both at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FiokValtozik()
        {
            aktbizonylatid = 0;
            aktkulcs = 0;
            // SelectedIndex is zero-based, while types and accounts start at 1: index 0 gives 1
            // and index 3 gives 4. No selection (-1) gives 0, which matches no case in the switch
            // below.
            konyvtip = Convert.ToInt16(cbkonyvtip.SelectedIndex + 1);
            fiok = Convert.ToInt16(cbfiok.SelectedIndex + 1);
            // Type 1 alone shows the cash register selector, and type 2 alone shows the bank
            // selector.
            cbpenztarak.Visibility = prgvar.BooleanToVisibility(konyvtip == 1);
            cbbankok.Visibility = prgvar.BooleanToVisibility(konyvtip == 2);
            tbxporb.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 1, 2));
            gridpenztar.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 1));
            gridbank.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 2));
            gridvsz.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 3, 4, 7));
            gridvegyes.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 5));
            grideszkoz.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 6));
            rogzo2.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 2));
            rogzo2txt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 2));
            // Tools mode hides the editing buttons and shows the maintenance ones: export, line
            // delete, delete log, error search and finder. Several buttons also depend on fiok;
            // for example, btnnavonline needs type 4 and an account other than 1, 4 and 6.
            btnatvezetes.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 5) && fiok < 4 && !Tools);
            btnhivatkozas.Visibility = prgvar.BooleanToVisibility(!strproc.Eleme_e((int)konyvtip, 3, 4, 7) || fiok == 5);
            // Besides type 1 and an account below 4, Devpenztar_e must also be true.
            btnvisszavetel.Visibility = prgvar.BooleanToVisibility(konyvtip == 1 && Devpenztar_e && fiok < 4 && !Tools);
            btnnavonline.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 4) && fiok != 1 && fiok != 4 && fiok != 6 && !Tools);
            btnujkont.Visibility = prgvar.BooleanToVisibility(!Tools);
            btnexport.Visibility = prgvar.BooleanToVisibility(Tools);
            btnellenorzes.Visibility = prgvar.BooleanToVisibility(!Tools);
            btnlist.Visibility = prgvar.BooleanToVisibility(!Tools);
            btnfinis.Visibility = prgvar.BooleanToVisibility(!Tools);
            dpbprint.Visibility = prgvar.BooleanToVisibility(!Tools);
            btndeltools.Visibility = prgvar.BooleanToVisibility(Tools);
            dpbdel.Visibility = prgvar.BooleanToVisibility(!Tools); // a Törlés menü a rögzítés alatti (kontirsavr) sorokat törli; az Archív végleges sorait a btndeltools
            btndelnaplo.Visibility = prgvar.BooleanToVisibility(Tools);
            btnhibakereses.Visibility = prgvar.BooleanToVisibility(Tools);
            btnkivezetés.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 6) && fiok < 6 && !Tools);
            btnamortizacio.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e((int)konyvtip, 6) && fiok < 6 && !Tools);
            // Outside Tools, account 6 shows btnbetolt instead of btnujkonyveles, and every other
            // account shows btnujkonyveles.
            btnujkonyveles.Visibility = prgvar.BooleanToVisibility(fiok != 6 && !Tools);
            btnbetolt.Visibility = prgvar.BooleanToVisibility(fiok == 6 && !Tools);
            btnkereso.Visibility = prgvar.BooleanToVisibility(Tools);
            // All four are hidden here for every type, and only case 2 below shows them again, so
            // leaving type 2 hides them.
            rogzo1txtx.Visibility = Visibility.Hidden;
            rogzo1x.Visibility = Visibility.Hidden;
            rogzo2txtx.Visibility = Visibility.Hidden;
            rogzo2x.Visibility = Visibility.Hidden;

            // Each case sets the same columns, headers and labels, so nothing from the previous
            // type stays on screen. Types 1 and 2 clear tbxporb and show pbegyenleg through
            // pbegyenleg2display; the other types hide it.
            switch (konyvtip)
            {
                case 1:
                    tbxporb.Text = "";
                    DataGrids27.Visibility = Visibility.Hidden;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Visible;
                    DataGridpnev.Visibility = Visibility.Visible;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Visible;
                    DataGridEseddat.Visibility = Visibility.Hidden;
                    DataGridPnev.Visibility = Visibility.Visible;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Előző";
                    DataGrids20.Header = "Befizet";
                    pbegyenleg.Visibility = Visibility.Visible;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    pbegyenleg2display();
                    break;
                // For bank statements the net column is visible, the performance date and partner
                // columns are hidden, and the gross column's header changes.
                case 2:
                    tbxporb.Text = "";
                    DataGrids27.Visibility = Visibility.Hidden;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Visible;
                    DataGridpnev.Visibility = Visibility.Visible;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Visible;
                    DataGridTeljdat.Visibility = Visibility.Hidden;
                    DataGridEseddat.Visibility = Visibility.Hidden;
                    DataGridPnev.Visibility = Visibility.Hidden;

                    DataGridBrutto.Header = "Jóváírás";
                    DataGrids25.Header = "Előző";
                    DataGrids20.Header = "Befizet";
                    pbegyenleg.Visibility = Visibility.Visible;

                    bizonylat_datumatxt.Text = "Számlakivonat dátuma";

                    osszeg1txt.Text = "Terheléssel";
                    osszeg2txt.Text = "Jóváírás";
                    rogzo1txt.Text = "Terheléssel";

                    rogzo1txtx.Visibility = Visibility.Visible;
                    rogzo1x.Visibility = Visibility.Visible;
                    rogzo2txtx.Visibility = Visibility.Visible;
                    rogzo2x.Visibility = Visibility.Visible;

                    pbegyenleg2display();
                    break;
                // Types 3, 4 and 7 set identical values, and type 5 differs only by showing
                // DataGrids50.
                case 3:
                    DataGrids27.Visibility = Visibility.Visible;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Hidden;
                    DataGridpnev.Visibility = Visibility.Hidden;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Visible;
                    DataGridEseddat.Visibility = Visibility.Visible;
                    DataGridPnev.Visibility = Visibility.Visible;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Érvényes";
                    DataGrids20.Header = "Lejár.nap";
                    pbegyenleg.Visibility = Visibility.Hidden;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    break;
                case 4:
                    DataGrids27.Visibility = Visibility.Visible;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Hidden;
                    DataGridpnev.Visibility = Visibility.Hidden;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Visible;
                    DataGridEseddat.Visibility = Visibility.Visible;
                    DataGridPnev.Visibility = Visibility.Visible;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Érvényes";
                    DataGrids20.Header = "Lejár.nap";
                    pbegyenleg.Visibility = Visibility.Hidden;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    break;
                case 5:
                    DataGrids27.Visibility = Visibility.Visible;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Visible;
                    DataGridpnev.Visibility = Visibility.Hidden;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Visible;
                    DataGridEseddat.Visibility = Visibility.Visible;
                    DataGridPnev.Visibility = Visibility.Visible;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Érvényes";
                    DataGrids20.Header = "Lejár.nap";
                    pbegyenleg.Visibility = Visibility.Hidden;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    break;
                // Type 6 hides the date columns and DataGrids20, and shows DataGrids90.
                case 6:
                    DataGrids27.Visibility = Visibility.Visible;
                    DataGrids20.Visibility = Visibility.Hidden;
                    DataGrids50.Visibility = Visibility.Visible;
                    DataGridpnev.Visibility = Visibility.Hidden;
                    DataGrids90.Visibility = Visibility.Visible;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Hidden;
                    DataGridEseddat.Visibility = Visibility.Hidden;
                    DataGridPnev.Visibility = Visibility.Hidden;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Érvényes";
                    DataGrids20.Header = "Lejár.nap";
                    pbegyenleg.Visibility = Visibility.Hidden;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    break;
                case 7:
                    DataGrids27.Visibility = Visibility.Visible;
                    DataGrids20.Visibility = Visibility.Visible;
                    DataGrids50.Visibility = Visibility.Hidden;
                    DataGridpnev.Visibility = Visibility.Hidden;
                    DataGrids90.Visibility = Visibility.Hidden;
                    DataGridNetto.Visibility = Visibility.Hidden;
                    DataGridTeljdat.Visibility = Visibility.Visible;
                    DataGridEseddat.Visibility = Visibility.Visible;
                    DataGridPnev.Visibility = Visibility.Visible;

                    DataGridBrutto.Header = "Bruttó";
                    DataGrids25.Header = "Érvényes";
                    DataGrids20.Header = "Lejár.nap";
                    pbegyenleg.Visibility = Visibility.Hidden;

                    bizonylat_datumatxt.Text = "Bizonylat dátuma";

                    osszeg1txt.Text = "Eredeti érték";
                    osszeg2txt.Text = "Költségek összértéke";
                    rogzo1txt.Text = "Rögzítő";
                    break;
            }
            // After the switch the steps run in order: Statechanged, grid reload, then context
            // menu visibility.
            Statechanged();
            BizonylatGridfrissit(true);
            cmenuvisibility();
        }

        /// <summary>
        /// Refreshes the count text in both combo boxes' items while keeping their selected
        /// indexes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Fiokszamok()
        {
            // Both combos share cbkonyvtip_SelectionChanged. Each -= removes at most one
            // subscription, so the repeated lines remove up to four per box, and the rewrites
            // below do not call the handler.
            cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbfiok.SelectionChanged -= cbkonyvtip_SelectionChanged;
            cbkonyvtip.SelectionChanged -= cbkonyvtip_SelectionChanged;
            // Replacing an entry of a ComboBox's Items can clear its selection, so both indexes
            // are saved here and set back afterwards.
            int ksave = cbkonyvtip.SelectedIndex;
            int fsave = cbfiok.SelectedIndex;

            if (Tools)
            {
                // The entries of strkonyvtip and strfioktip are format strings with a " ({0})"
                // count, which Tools mode removes to show plain names. Only the first 7 type
                // entries and 6 account entries are written.
                for (int i = 0; i < 7; i++)
                {
                    cbkonyvtip.Items[i] = strkonyvtip[i].Replace(" ({0})", "");
                }
                for (int i = 0; i < 6; i++)
                {
                    cbfiok.Items[i] = strfioktip[i].Replace(" ({0})", "");
                }
            }
            else
            {
                using (kontirdataEntities modell = new kontirdataEntities(dbclient.ConnString))
                {
                    // One query groups the period's kontirsavr rows by type and account, and
                    // counts each group.
                    var csoportok = modell.kontirsavr
                        .Where(h => h.idoszak_azonosito == iid)
                        .GroupBy(p => new { p.konyvtip, p.fiokkod })
                        .Select(pp => new { konyvtip = pp.Key.konyvtip, fiokkod = pp.Key.fiokkod, db = pp.Count() })
                        .OrderBy(l => l.konyvtip).ThenBy(l => l.fiokkod).ToList();
                    for (int i = 0; i < 7; i++)
                    {
                        // A type's count adds up its groups across all accounts, while an
                        // account's count uses only the group of the current konyvtip, or 0.
                        // Example: groups (1,1)=3, (1,2)=2 and (4,1)=5 with konyvtip 1 label types
                        // 1 and 4 with 5 each, and accounts 1 to 6 with 3, 2, 0, 0, 0, 0.
                        int db = csoportok.Where(l => l.konyvtip == i + 1).Sum(h => h.db);
                        cbkonyvtip.Items[i] = string.Format(strkonyvtip[i], db);
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        var tr = csoportok.FirstOrDefault(l => Convert.ToInt32(l.konyvtip) == konyvtip && Convert.ToInt32(l.fiokkod) == i + 1);
                        int db = tr == null ? 0 : tr.db;
                        cbfiok.Items[i] = string.Format(strfioktip[i], db);
                    }
                }
            }
            // The indexes are restored before the handler is attached once to each box again, so
            // restoring them does not trigger a reload.
            cbkonyvtip.SelectedIndex = ksave;
            cbfiok.SelectedIndex = fsave;
            cbfiok.SelectionChanged += cbkonyvtip_SelectionChanged;
            cbkonyvtip.SelectionChanged += cbkonyvtip_SelectionChanged;
        }
    }
}
