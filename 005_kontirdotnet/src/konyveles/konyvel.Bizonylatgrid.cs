/*
 * Keeps the document grid dgItemsbiz, the posting-line grid dgItemssave and the edit form in step
 * with the database client. BizonylatGridfrissit reloads documents and restores the selection from
 * aktbizonylatid. When that selection changes, dgItemsbiz_SelectionChanged loads the lines for the
 * document and restores aktkulcs, and the line selection in turn fills the line controls. The
 * Tools flag, konyvtip and fiok pick which queries run and which menu items show. Statechanged
 * sets each panel's enabled and read-only state from State, and the balance methods compute and
 * print totals for konyvtip 1 and 2.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

using System.Windows.Documents;
using System.Runtime.CompilerServices;

namespace kontirdotnet.konyveles
{
    public partial class konyvel : Window
    {
        /// <summary>
        /// Reloads the document list when kell is true; with kell false it only reapplies the
        /// selection to the current ItemsSource. Selecting a row raises dgItemsbiz_SelectionChanged
        /// when the selection changes, so lines and header controls follow from here. The balance
        /// is recalculated at the end in every case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void BizonylatGridfrissit(bool kell = true)
        {
            // The wait cursor applies for the whole using block and is released when the block
            // ends, also if a query throws.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                if (kell)
                {
                    // Tools mode and recording mode use different database queries with the same
                    // four filter arguments.
                    if (!Tools)
                        dgItemsbiz.ItemsSource = dbclient.GetAllBizonylatRogziteshez(konyvtip, fiok, Penztar_Bank_Fsz, iid);
                    else
                        dgItemsbiz.ItemsSource = dbclient.GetAllBizonylatToolshoz(konyvtip, fiok, Penztar_Bank_Fsz, iid);
                }

                // The selection logic below treats ItemsSource as a List<bizonylatdisplay>, which
                // is what both queries above assign.
                if ((dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count > 0)
                {
                    if (aktbizonylatid != 0)
                    {
                        // Find returns the first document whose id matches, or null when that
                        // document is no longer in the list.
                        var idz = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Find(bz => bz.bizonylatid == aktbizonylatid);
                        if (idz != null)
                        {
                            dgItemsbiz.SelectedItem = idz;
                            // UpdateLayout forces the grid to lay out its rows so that
                            // ScrollIntoView can bring the chosen row into view.
                            dgItemsbiz.UpdateLayout();
                            dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
                        } else
                        {
                            // Falls back to the first row when the remembered document is gone,
                            // for example after a delete or a filter change.
                            dgItemsbiz.SelectedIndex = 0;
                            dgItemsbiz.UpdateLayout();
                            dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
                        }
                    }
                    else
                    {
                        // aktbizonylatid 0 means no document was remembered, so the first row is
                        // chosen.
                        dgItemsbiz.SelectedIndex = 0;
                        dgItemsbiz.UpdateLayout();
                        dgItemsbiz.ScrollIntoView(dgItemsbiz.SelectedItem, dgItemsbiz.Columns[0]);
                    }
                }
                else
                {
                    // With no documents the header and line controls are filled from fresh empty
                    // objects, so no stale values remain.
                    BizonylatfejControlba(new bizonylatdisplay());
                    KontirsaveControlba(new kontirsavdisplay(), new bizonylatdisplay());
                }

                // Runs even when kell is false, so the totals are refreshed on every call.
                pbegyenlegszamol();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void cmenuvisibility()
        {
            bool vanadat = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count > 0;
            cmenukont.Visibility = prgvar.BooleanToVisibility((!Tools && strproc.Eleme_e(konyvtip, 4) && strproc.Eleme_e(fiok, 1, 2, 3, 5, 6)) & vanadat);

            // MenuItem1, 2, 3 and 5 each leave their own number out of the fiok set: MenuItem1
            // uses 2,3,5,6 and MenuItem2 uses 1,3,5,6, and so on.
            MenuItem1.Visibility = prgvar.BooleanToVisibility((!Tools && strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 5, 6) && strproc.Eleme_e(fiok, 2, 3, 5, 6)) & vanadat);
            MenuItem2.Visibility = prgvar.BooleanToVisibility((!Tools && strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 5, 6) && strproc.Eleme_e(fiok, 1, 3, 5, 6)) & vanadat);
            MenuItem3.Visibility = prgvar.BooleanToVisibility((!Tools && strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 5, 6) && strproc.Eleme_e(fiok, 1, 2, 5, 6)) & vanadat);
            MenuItem5.Visibility = prgvar.BooleanToVisibility((!Tools && strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 5, 6) && strproc.Eleme_e(fiok, 1, 2, 3, 6)) & vanadat);

            // Unlike the items above, MenuItemv and cmenu do not depend on Tools.
            MenuItemv.Visibility = prgvar.BooleanToVisibility((strproc.Eleme_e(konyvtip, 4) && strproc.Eleme_e(fiok, 1, 2, 3, 5, 6)) & vanadat);
            // cmenu also needs MenuItemView visible, so callers must set MenuItemView before
            // calling this; dgItemsbiz_SelectionChanged does that just before its call.
            cmenu.Visibility = prgvar.BooleanToVisibility((strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 5, 6) && strproc.Eleme_e(fiok, 1, 2, 3, 5, 6)) & vanadat && (MenuItemView.Visibility == Visibility.Visible));

            // An empty object stands in when nothing is selected, so vannav reads its default
            // value instead of failing.
            bizonylatdisplay bizdat = dgItemsbiz.SelectedItem as bizonylatdisplay ?? new bizonylatdisplay();

            // MenuItem2sz applies only to konyvtip 1 and MenuItem2p only to konyvtip 4, and both
            // need vannav on the selected document.
            MenuItem2sz.Visibility = prgvar.BooleanToVisibility(!Tools && (bizdat.vannav && konyvtip == 1));
            MenuItem2p.Visibility = prgvar.BooleanToVisibility(!Tools && (bizdat.vannav && konyvtip == 4));
        }

        /// <summary>
        /// Handles document selection: it updates the header and menus, loads that document's lines
        /// and restores the remembered line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void dgItemsbiz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bizonylatdisplay? bizdat = dgItemsbiz.SelectedItem as bizonylatdisplay;
            // With no selection the view-related items are hidden and the header is cleared.
            // aktbizonylatid keeps its earlier value, and the line query below uses that value.
            if (bizdat is null)
            {
                MenuItemView.Visibility = prgvar.BooleanToVisibility(false);
                MenuItem2sz.Visibility = prgvar.BooleanToVisibility(false);
                MenuItem2p.Visibility = prgvar.BooleanToVisibility(false);
                BizonylatfejControlba(new bizonylatdisplay());
            }
            else
            {
                // Remembering the id lets a later BizonylatGridfrissit select this document again
                // after a reload.
                aktbizonylatid = bizdat.bizonylatid;
                BizonylatfejControlba(bizdat);
                MenuItemView.Visibility = prgvar.BooleanToVisibility(true);
                cmenuvisibility();
            }
            // Tools mode uses GetAllKontirsavbizonylathoz; recording mode uses the other query,
            // which takes an extra true argument.
            if (!Tools)
                dgItemssave.ItemsSource = dbclient.GetAllKontirsavrbizonylathoz(aktbizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, iid, true);
            else
                dgItemssave.ItemsSource = dbclient.GetAllKontirsavbizonylathoz(aktbizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, iid);

            dgItemssave.UpdateLayout();

            // Same restore pattern as the document grid: match aktkulcs, otherwise take the first
            // row, and do neither on an empty list.
            if ((dgItemssave.ItemsSource as List<kontirsavdisplay>).Count > 0)
            {
                if (aktkulcs != 0)
                {
                    var ksz = (dgItemssave.ItemsSource as List<kontirsavdisplay>).Find(kr => kr.kulcs == aktkulcs);
                    if (ksz != null)
                    {
                        dgItemssave.SelectedItem = ksz;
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
                else
                {
                    dgItemssave.SelectedIndex = 0;
                    dgItemssave.UpdateLayout();
                    dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
                }
            }
            else
            {
                // No lines exist, so the remembered key is cleared and the line controls are
                // reset, with the selected document or an empty one as context.
                aktkulcs = 0;
                KontirsaveControlba(new kontirsavdisplay(), bizdat ?? new bizonylatdisplay());
            }
        }
        /// <summary>
        /// Tracks the selected line in aktkulcs (0 when nothing is selected) and always passes
        /// non-null objects to KontirsaveControlba.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void dgItemssave_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bizonylatdisplay? bizdat = dgItemsbiz.SelectedItem as bizonylatdisplay;
            kontirsavdisplay? krdat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (krdat is null)
            {
                aktkulcs = 0;
            }
            else
            {
                aktkulcs = krdat.kulcs;
            }
            KontirsaveControlba(krdat ?? new kontirsavdisplay(), bizdat ?? new bizonylatdisplay());
        }
        /// <summary>
        /// Selects the line with the given kulcs, or the first row when kulcs is 0 or not found. An
        /// empty list is left untouched here, whereas the selection handler clears the controls in
        /// that case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void dgitemssave_select(int kulcs)
        {
            int idkrkulcs = kulcs;
            if ((dgItemssave.ItemsSource as List<kontirsavdisplay>).Count > 0)
            {
                if (idkrkulcs != 0)
                {
                    var krsz = (dgItemssave.ItemsSource as List<kontirsavdisplay>).Find(kr => kr.kulcs == idkrkulcs);
                    if (krsz != null)
                    {
                        dgItemssave.SelectedItem = krsz;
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
                else
                {
                    dgItemssave.SelectedIndex = 0;
                    dgItemssave.UpdateLayout();
                    dgItemssave.ScrollIntoView(dgItemssave.SelectedItem, dgItemssave.Columns[0]);
                }
            }
        }
        /// <summary>
        /// For konyvtip 1 it works on egyp and for konyvtip 2 on egyb. The Dev value is read from
        /// Hpparam with a key made of a fixed prefix followed by Penztar_Bank_Fsz, with "" when the
        /// key is absent. Any other konyvtip makes no database call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void pbegyenlegszamol()
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                if (konyvtip == 1)
                {
                    egyp.Dev = strproc.FindStringParam(Hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77038) + Penztar_Bank_Fsz, "");
                    // Both calculations run on the same object in this order, the recording-side
                    // one after the plain one.
                    dbclient.PBEgyenlegszamol(egyp, iid, Penztar_Bank_Fsz);
                    dbclient.PBEgyenlegszamol_rogzitobol(egyp, iid, Penztar_Bank_Fsz);
                }
                if (konyvtip == 2)
                {
                    egyb.Dev = strproc.FindStringParam(Hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77038) + Penztar_Bank_Fsz, ""); ;
                    dbclient.PBEgyenlegszamol(egyb, iid, Penztar_Bank_Fsz);
                    dbclient.PBEgyenlegszamol_rogzitobol(egyb, iid, Penztar_Bank_Fsz);
                }
                // Runs for every konyvtip, but it only writes labels for types 1 and 2.
                pbegyenleg2display();
            }
        }
        /// <summary>
        /// Prints T, K and E of the cash or bank balance with one shared format string. E turns red
        /// when negative, so E = -1500 is red and E = 0 is black. Other konyvtip values leave the
        /// labels as they were.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void pbegyenleg2display()
        {
            if (konyvtip == 1)
            {
                stT.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyp.T);
                stK.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyp.K);
                stE.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyp.E);
                if (egyp.E < 0)
                    stE.Foreground = Brushes.Red;
                else
                    stE.Foreground = Brushes.Black;
                stHuf.Text = egyp.Dev;
            }
            if (konyvtip == 2)
            {
                stT.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyb.T);
                stK.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyb.K);
                stE.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), egyb.E);
                if (egyb.E < 0)
                    stE.Foreground = Brushes.Red;
                else
                    stE.Foreground = Brushes.Black;
                stHuf.Text = egyb.Dev;
            }
        }
        /// <summary>
        /// Fills rogzitettegyenleg for the given document and shows its T and K totals, plus what
        /// remains of the entered amounts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void rogzitettdisplay(bizonylatdisplay badat)
        {
            // Types 1 and 2 take the Dev value from the Hpparam lookup, the same way as
            // pbegyenlegszamol; other types take it from the document's devrovnev.
            if (konyvtip == 1 || konyvtip == 2)
            {
                rogzitettegyenleg.Dev = strproc.FindStringParam(Hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77038) + Penztar_Bank_Fsz, String.Empty);
            }
            else
            {
                rogzitettegyenleg.Dev = badat.devrovnev!;
            }
            // The Tools flag picks the calculation, the reverse naming of the grid queries: Tools
            // uses the plain method and recording uses _rogzitobol.
            if (Tools)
                dbclient.RogzitettEgyenlegszamol(rogzitettegyenleg, konyvtip, badat.bizonylatid);
            else
                dbclient.RogzitettEgyenlegszamol_rogzitobol(rogzitettegyenleg, konyvtip, badat.bizonylatid);

            rogzo1.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), rogzitettegyenleg.T);
            rogzo2.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), rogzitettegyenleg.K);
            // The remaining amount is the entered amount minus what is already recorded: osszeg1
            // 10000 and T 7500 show 2500.
            rogzo1x.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), Convert.ToDecimal(osszeg1.Value) - rogzitettegyenleg.T);
            rogzo2x.Text = String.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52688), Convert.ToDecimal(osszeg2.Value) - rogzitettegyenleg.K);
        }
        /// <summary>
        /// First sets field visibility from konyvtip, then the enabled and read-only state of each
        /// panel from State. A State value not listed below leaves the panels as they were.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Statechanged()
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                sorszam.IsEnabled = sorszamkell;

                // The partner and completion-date fields show for types 1, 3, 4, 5 and 7; the due
                // date shows only for 3, 4, 5 and 7.
                partnertxt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 3, 4, 5, 7));
                partnerid.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 3, 4, 5, 7));
                teljesites_datumatxt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 3, 4, 5, 7));
                teljesites_datuma.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 3, 4, 5, 7));
                esedekesseg_kelte.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 3, 4, 5, 7));
                esedekesseg_keltetxt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 3, 4, 5, 7));

                // The second amount field exists only for konyvtip 2.
                osszeg2txt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 2));
                osszeg2.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 2));

                devrovnevtxt.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 7));
                devrovnev.Visibility = prgvar.BooleanToVisibility(strproc.Eleme_e(konyvtip, 1, 2, 3, 4, 7));

                // Browsing: the header and item panels are enabled but read-only, while the
                // buttons, type selector and document grid stay editable.
                if (State == kontirstate.koNorm)
                {
                    strproc.Controlsenable(true, gridfej);
                    strproc.Controlsenable(true, gridtetel);
                    strproc.Controlsenable(true, gridtetel2);

                    strproc.ControlsReadOnly(true, gridfej);
                    strproc.ControlsReadOnly(true, gridtetel);
                    strproc.ControlsReadOnly(true, gridtetel2);

                    strproc.ControlsReadOnly(false, gridGombok);
                    strproc.ControlsReadOnly(false, gridkonyvtip);
                    strproc.ControlsReadOnly(false, griddatagrid);
                }

                // New document with lines: the header and items are editable, and navigation is
                // locked until the edit ends.
                if (State == kontirstate.koBizKontIns)
                {
                    strproc.ControlsReadOnly(false, gridfej);
                    strproc.Controlsenable(true, gridfej);

                    strproc.ControlsReadOnly(false, gridtetel);
                    strproc.ControlsReadOnly(false, gridtetel2);

                    strproc.ControlsReadOnly(true, gridGombok);
                    strproc.ControlsReadOnly(true, gridkonyvtip);
                    strproc.ControlsReadOnly(true, griddatagrid);
                    sorszam.IsEnabled = sorszamkell;
                }

                // Header edit: only the header can be edited, the item panels are disabled as
                // well, and Ok/Cancel are enabled explicitly. The enabled state of gridfej is not
                // set here, so it keeps its previous value.
                if (State == kontirstate.koBizModi)
                {
                    strproc.ControlsReadOnly(false, gridfej);

                    strproc.ControlsReadOnly(true, gridtetel);
                    strproc.ControlsReadOnly(true, gridtetel2);

                    strproc.ControlsReadOnly(true, gridGombok);
                    strproc.ControlsReadOnly(true, gridkonyvtip);
                    strproc.ControlsReadOnly(true, griddatagrid);

                    strproc.Controlsenable(false, gridtetel);
                    strproc.Controlsenable(false, gridtetel2);

                    btOk.IsEnabled = true;
                    btCancel.IsEnabled = true;
                }

                // Line insert and line modify below set exactly the same states: the header is
                // locked and disabled, and the item panels are editable.
                if (State == kontirstate.koKontIns)
                {
                    strproc.ControlsReadOnly(true, gridfej);
                    strproc.Controlsenable(false, gridfej);

                    strproc.ControlsReadOnly(false, gridtetel);
                    strproc.ControlsReadOnly(false, gridtetel2);

                    strproc.ControlsReadOnly(true, gridGombok);
                    strproc.ControlsReadOnly(true, gridkonyvtip);
                    strproc.ControlsReadOnly(true, griddatagrid);
                }

                if (State == kontirstate.koKontModi)
                {
                    strproc.ControlsReadOnly(true, gridfej);
                    strproc.Controlsenable(false, gridfej);

                    strproc.ControlsReadOnly(false, gridtetel);
                    strproc.ControlsReadOnly(false, gridtetel2);

                    strproc.ControlsReadOnly(true, gridGombok);
                    strproc.ControlsReadOnly(true, gridkonyvtip);
                    strproc.ControlsReadOnly(true, griddatagrid);
                }

                //Eliminálom hogy a jobbszélső oszlop a gridben presentation eventtel forduljon csak meg
                Grid.SetColumn(devrovnevtxt, (osszeg2txt.Visibility == Visibility.Collapsed ? 2 : 4));
                // When osszeg2 is collapsed (every type but 2), the currency label and field move
                // to columns 2 and 3. For konyvtip 2 they sit in columns 4 and 5, after the second
                // amount.
                Grid.SetColumn(devrovnev, (osszeg2txt.Visibility == Visibility.Collapsed ? 3 : 5));

                // Splitting is available only when felbontaskell is set, konyvtip is not 7, and
                // the state is browsing, line insert or line modify, so it is off in both
                // document-edit states.
                felbontast.IsEnabled = felbontaskell && konyvtip != 7 && ((State == kontirstate.koNorm || State == kontirstate.koKontIns) || State == kontirstate.koKontModi);
            }
        }

        /// <summary>
        /// ORs the Vevovagyszallito_e check over up to two codes under one fixed key. Null or empty
        /// codes are skipped without a call, and s27 defaults to "", so a one-argument call checks
        /// s25 only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private bool VevoOrSzallito(string s25, string s27 = "")
        {
            bool rslt = false;
            rslt |= !String.IsNullOrEmpty(s25) && strproc.Vevovagyszallito_e(s25, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(137526), iid, "");
            rslt |= !String.IsNullOrEmpty(s27) && strproc.Vevovagyszallito_e(s27, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(137526), iid, "");

            return rslt;
        }
        /// <summary>
        /// Same two-code OR as VevoOrSzallito, but with a different fixed key passed to
        /// Vevovagyszallito_e.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private bool KulfoldiVevoOrSzallito(string s25, string s27 = "")
        {
            bool rslt = false;
            rslt |= !String.IsNullOrEmpty(s25) && strproc.Vevovagyszallito_e(s25, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263464), iid, "");
            rslt |= !String.IsNullOrEmpty(s27) && strproc.Vevovagyszallito_e(s27, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263464), iid, "");

            return rslt;
        }
    }
}
