/*
 * Handles the button actions of the konyvel window: saving the edited header and row, deleting
 * rows, opening the felbontas dialog, loading an XML table file, editing the s40 reference,
 * running the atvezetes and valuta visszavetel loads, and validating documents. btOk_Click reads a
 * bizonylatdisplay and a kontirsavdisplay from the form controls and checks them against existing
 * documents through dbclient. It can redirect the save onto a chosen existing document by changing
 * a local mode, kasst, then validates, saves through KonyvelEgysortKontirsavba and refreshes the
 * grids. Most handlers set the shared fields aktbizonylatid and aktkulcs before calling
 * BizonylatGridfrissit(true). The three check handlers share EgySorCheck and FelbontasokCheck, and
 * the fields _m, _kh and _kv pass values between successive felbontas dialogs through a callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for konyvel.xaml
    /// </summary>
    public partial class konyvel : Window
    {
        /// <summary>
        /// The order matters: the header is read first because KontirsaveControlbol and its
        /// base-data step both take bizdata, and Keresztszamol runs last on the finished pair. The
        /// window state is not changed here until after a successful save; only the local kasst can
        /// differ from it.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            bizonylatdisplay bizdata = new bizonylatdisplay();
            kontirsavdisplay kadat = new kontirsavdisplay();
            BizonylatfejControlbol(bizdata);
            KontirsaveControlbol(kadat, bizdata);
            KontirsaveControlbolAlapadatokbeallitasa(kadat, bizdata);
            // kadat is passed by ref, so Keresztszamol may replace the instance, and every later
            // step works with the value it leaves behind.
            Keresztszamol(bizdata, ref kadat);
            // kasst is the mode that picks which checks run and how KonyvelEgysortKontirsavba
            // saves; it starts as the window state and changes only when the user chooses an
            // existing document below.
            kontirstate kasst = state;
            if ((state == kontirstate.koBizKontIns) || (state == kontirstate.koBizModi))
            {
                // The duplicate lookup runs only for the koBizKontIns and koBizModi states; a null
                // partnerid is sent as 0, and the current bizonylatid is passed along with the
                // partner and number.
                bool vanbiz = dbclient.Vanilyenbizonylat(bizdata.partnerid.GetValueOrDefault(), bizdata.bizonylat_szama, bizdata.bizonylatid);
                if (vanbiz)
                {
                    // The vanilyenbizonylat dialog gets the partner, name, number and id;
                    // afterwards its DialogResult, ret and kivalasztott decide the branch.
                    vanilyenbizonylat vanBiz = new vanilyenbizonylat();
                    vanBiz.Owner = this;
                    vanBiz.partnerid = bizdata.partnerid.GetValueOrDefault();
                    vanBiz.pnev = bizdata.pnev;
                    vanBiz.bszam = bizdata.bizonylat_szama;
                    vanBiz.bizonylatid = bizdata.bizonylatid;
                    vanBiz.ShowDialog();
                    // Any result other than true (false or null) abandons the save through
                    // btCancel_Click at the else branch.
                    if (vanBiz.DialogResult == true)
                    {
                        // Both accounting periods are looked up so the user can be warned when the
                        // chosen document lies in another period; a null date falls back to today.
                        idoszakwidthparams idma = dbclient.GetIdoszak(bizdata.bizonylat_datuma ?? DateTime.Today);
                        idoszakwidthparams idmi = dbclient.GetIdoszak(vanBiz.kivalasztott.bizonylat_datuma ?? DateTime.Today);
                        // ret 0 reuses the chosen document, ret 2 cancels the save, and any other
                        // ret value lets the save continue with the form's own data and kasst
                        // unchanged.
                        if (vanBiz.ret == 0)
                        {
                            bool tovabb = true;
                            if (idma.idoszak_azonosito != idmi.idoszak_azonosito)
                            {
                                // Cancel is the default button, so the copy happens only on an
                                // explicit OK; on Cancel nothing is copied and the save goes ahead
                                // with the form's data.
                                tovabb = (MessageBox.Show(strings.konyvel_333066, strings.cmnUzenet, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK);
                            }
                            if (tovabb)
                            {
                                // The header fields are copied from kivalasztott, but bizonylatid
                                // is not, so in the koBizModi case bizdata keeps its own id and
                                // the target goes into bizonylatid_new.
                                bizdata.bizonylat_brutto = vanBiz.kivalasztott.bizonylat_brutto;
                                bizdata.bizonylat_datuma = vanBiz.kivalasztott.bizonylat_datuma;
                                bizdata.bizonylat_egyedi_azonosito = vanBiz.kivalasztott.bizonylat_egyedi_azonosito;
                                bizdata.bizonylat_netto = vanBiz.kivalasztott.bizonylat_netto;
                                bizdata.bizonylat_szama = vanBiz.kivalasztott.bizonylat_szama;
                                bizdata.biztip = vanBiz.kivalasztott.biztip;
                                bizdata.brutto = vanBiz.kivalasztott.brutto;
                                bizdata.deviza_brutto = vanBiz.kivalasztott.deviza_brutto;
                                bizdata.deviza_netto = vanBiz.kivalasztott.deviza_netto;
                                bizdata.devrovnev = vanBiz.kivalasztott.devrovnev;
                                bizdata.esedekesseg_kelte = vanBiz.kivalasztott.esedekesseg_kelte;
                                bizdata.kruserid = vanBiz.kivalasztott.kruserid;
                                bizdata.netto = vanBiz.kivalasztott.netto;
                                bizdata.partnerid = vanBiz.kivalasztott.partnerid;
                                bizdata.pnev = vanBiz.kivalasztott.pnev;
                                bizdata.rogzdat = vanBiz.kivalasztott.rogzdat;
                                bizdata.sorszam = vanBiz.kivalasztott.sorszam;
                                bizdata.vege_e = vanBiz.kivalasztott.vege_e;
                                bizdata.vege_k = vanBiz.kivalasztott.vege_k;
                                bizdata.vege_p = vanBiz.kivalasztott.vege_p;
                                // Rerun after the copy so the row's base data follow the chosen
                                // document's header rather than the form's.
                                KontirsaveControlbolAlapadatokbeallitasa(kadat, bizdata);
                                if (state == kontirstate.koBizKontIns)
                                {
                                    // Switching to koKontIns makes the later checks skip the
                                    // header check and save only the row, under the chosen
                                    // document's id in both kadat and bizdata.
                                    kasst = kontirstate.koKontIns;
                                    kadat.bizonylatid = vanBiz.kivalasztott.bizonylatid;
                                    bizdata.bizonylatid = vanBiz.kivalasztott.bizonylatid;
                                    // itt csak a sort fogjuk atrakni a masik bizonylatra
                                }
                                if (state == kontirstate.koBizModi)
                                {
                                    // koBizCsere skips both the header and the row check below;
                                    // the target id travels in kadat.bizonylatid_new.
                                    kasst = kontirstate.koBizCsere;
                                    kadat.bizonylatid_new = vanBiz.kivalasztott.bizonylatid;
                                }
                            }
                        }
                        if (vanBiz.ret == 2)
                        {
                            btCancel_Click(null, null);
                            return;
                        }
                    }
                    else
                    {
                        btCancel_Click(null, null);
                        return;
                    }
                }
            }
            // The stored modikulcs key is consumed once: it is copied into the row and then reset
            // to 0.
            if (State == kontirstate.koKontModi)
            {
                kadat.kulcs = modikulcs;
                modikulcs = 0;
            }

            string err = string.Empty;
            // The header check runs only in the modes that write a header, so a row redirected to
            // koKontIns is not checked against the existing document's header.
            if ((kasst == kontirstate.koBizKontIns) || (kasst == kontirstate.koBizModi))
            {
                if (!dbclient.EgyBizfejCheck(bizdata, konyvtip, ref err))
                {
                    errorPopup errd = new errorPopup(err, strings.err);
                    errd.ShowDialog();
                    return;
                }
            }
            // The row check runs for every mode that writes a row, with bizdata as context;
            // koBizModi and koBizCsere skip it.
            if ((kasst == kontirstate.koBizKontIns) || (kasst == kontirstate.koKontIns) || (kasst == kontirstate.koKontModi))
            {
                if (!dbclient.EgySorCheck(kadat, ref err, bizdata))
                {
                    errorPopup errd = new errorPopup(err, strings.err);
                    errd.ShowDialog();
                    return;
                }
            }
            // err is cleared so that the failure message shows only what the save itself reports.
            err = string.Empty;
            bool sikeres = dbclient.KonyvelEgysortKontirsavba(kasst, bizdata, kadat, ref err, Tools);
            if (sikeres)
            {
                Fiokszamok();
                aktbizonylatid = bizdata.bizonylatid;
                aktkulcs = kadat.kulcs;
                BizonylatGridfrissit(true);
                pbegyenlegszamol();
                // EUFAVamtarrifa runs for new rows only: in Tools mode it runs just for koKontIns,
                // otherwise for both insert states. The test uses State, not kasst.
                if ((!Tools && State == kontirstate.koBizKontIns) || (State == kontirstate.koKontIns))
                {
                    EUFAVamtarrifa(kadat, bizdata);
                }
                // Automatic felbontas, started with rogzit true, happens only outside Tools mode,
                // when felbontaskell is set and the felbontast box is checked.
                if (!Tools)
                    if (this.felbontaskell)
                        if (felbontast.IsChecked == true)
                            Felbontasindit(true, kadat);
                // ujbiz decides between starting another row on the same document and clearing the
                // form for a new document; it starts true only for the insert states and becomes
                // false once the amount still to post reaches zero.
                bool ujbiz = (State == kontirstate.koBizKontIns) || (State == kontirstate.koKontIns);
                if ((State == kontirstate.koBizKontIns) || (State == kontirstate.koKontIns))
                {
                    // ered is what Eddigkonyvelt reports as already posted to the document,
                    // filtered by "07" when konyvtip is 2; erddiff is a second sum, filtered by
                    // "07.35", used only for konyvtip 2, otherwise 0.
                    double ered = Eddigkonyvelt(bizdata.bizonylatid, konyvtip == 2 ? "07" : string.Empty, bizdata.devrovnev);
                    double erddiff = konyvtip == 2 ? Eddigkonyvelt(bizdata.bizonylatid, "07.35", bizdata.devrovnev) : 0;
                    if (konyvtip == 2)
                    {
                        // For konyvtip 2, another row follows if either the gross minus erddiff or
                        // the net minus ered is non-zero; Devbank_e picks the deviza fields.
                        // Example: brutto 1000, erddiff 1000, netto 800, ered 800 gives 0 and 0,
                        // so the form moves to a new document.
                        ujbiz = ujbiz && ((Devbank_e ? Convert.ToDouble(bizdata.deviza_brutto) - erddiff : Convert.ToDouble(bizdata.bizonylat_brutto) - erddiff) != 0 || (Devbank_e ? Convert.ToDouble(bizdata.deviza_netto) - ered : Convert.ToDouble(bizdata.bizonylat_netto) - ered) != 0);
                    }
                    if (konyvtip == 1)
                    {
                        // For konyvtip 1 absolute values are compared, so the sign does not
                        // matter: a brutto of -500 against an ered of 500 gives 0 and ends the
                        // document.
                        ujbiz = ujbiz && ((Devpenztar_e ? Math.Abs(Convert.ToDouble(bizdata.deviza_brutto ?? 0)) - Math.Abs(ered) : Math.Abs(Convert.ToDouble(bizdata.bizonylat_brutto)) - Math.Abs(ered)) != 0);
                    }
                    // For types 3 to 7, the HUF gross is used when devrovnev is "HUF", otherwise
                    // the deviza gross. All these tests compare doubles exactly, so a leftover of
                    // 0.0001 keeps ujbiz true.
                    if (strproc.Eleme_e(konyvtip, 3, 4, 5, 6, 7))
                    {
                        if (bizdata.devrovnev == "HUF")
                            ujbiz = ujbiz && ((Convert.ToDouble(bizdata.bizonylat_brutto) - ered) != 0);
                        else
                            ujbiz = ujbiz && ((Convert.ToDouble(bizdata.deviza_brutto) - ered) != 0);
                    }
                }
                if ((State == kontirstate.koBizKontIns) || (State == kontirstate.koKontIns))
                {
                    if (ujbiz)
                    {
                        btnujkont_Click(btnujkont, null);
                    }
                    else
                    {
                        // When the document is fully posted, the form switches to a blank new
                        // document dated bizonylat_datuma.elozodat, or today when that is
                        // DateTime.MinValue, clears both control groups and focuses the header
                        // grid.
                        State = kontirstate.koBizKontIns;
                        uresbizonylat.bizonylat_datuma = bizonylat_datuma.elozodat != DateTime.MinValue ? bizonylat_datuma.elozodat : DateTime.Today;
                        BizonylatfejControlba(uresbizonylat);
                        KontirsaveControlba(new kontirsavdisplay(), new bizonylatdisplay());
                        Alapadatokfelkinal(null, null);
                        strproc.FocusKeres(gridfej);
                    }
                }
                else
                {
                    // Modify states return to koNorm and reselect the saved row by its key.
                    State = kontirstate.koNorm;
                    dgitemssave_select(kadat.kulcs);
                }
            }
            else
            {
                MessageBox.Show(strings.hibaUzenet + Environment.NewLine + err, strings.err);
            }
        }

        /// <summary>
        /// Serves several delete buttons; the sender picks datfor 0 for btndel1, 1 for btndel2, 2
        /// for btndel3 and 3 for any other sender. A row and its document must both be selected.
        /// </summary>
        private void btndel1_Click(object sender, RoutedEventArgs e)
        {
            bizonylatdisplay bizdat = dgItemsbiz.SelectedItem as bizonylatdisplay;
            kontirsavdisplay kadat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (bizdat == null || kadat == null) return;
            if (MessageBox.Show(strings.konyvel_333088, strings.cmnUzenet, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                bizonylatdisplay focuselemid = bizdat;
                // Any button other than btndel1 moves the focus to a neighbouring document: from
                // index 0 to index 1 when there are several, otherwise to the previous one.
                // Example: three documents with index 2 selected move to index 1; a single
                // document keeps index 0.
                if (sender != btndel1)
                {
                    int cnt = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>).Count;
                    int selinde = dgItemsbiz.SelectedIndex;
                    int ujfocuselemindex = 0;
                    if (selinde == 0 && cnt > 1)
                    {
                        ujfocuselemindex = 1;
                    }
                    else
                    {
                        if (selinde > 0)
                        {
                            ujfocuselemindex = selinde - 1;
                        }
                    }
                    focuselemid = (dgItemsbiz.ItemsSource as List<bizonylatdisplay>)[ujfocuselemindex];
                }
                string err = string.Empty;
                short datfor = sender == btndel1 ? (short)0 : sender == btndel2 ? (short)1 : sender == btndel3 ? (short)2 : (short)3;
                if (dbclient.KontirsavrTorol(kadat, datfor, ref err))
                {
                    // aktkulcs 0 means no row is preselected after the refresh.
                    aktbizonylatid = focuselemid != null ? focuselemid.bizonylatid : 0;
                    aktkulcs = 0;
                    BizonylatGridfrissit(true);
                    Fiokszamok();
                }
                else
                {
                    MessageBox.Show(strings.hibaUzenet + Environment.NewLine + err, strings.err);
                }
            }
        }

        /// <summary>
        /// Opens the felbontas dialog by hand for the selected row, with rogzit false, unlike the
        /// automatic start after a save.
        /// </summary>
        private void btnfelbont_Click(object sender, RoutedEventArgs e)
        {
            kontirsavdisplay kadat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (kadat == null) return;
            Felbontasindit(false, kadat);
        }

        /// <summary>
        /// Configures and shows the modal felbontas dialog. maxertek is set only for konyvtip 1 to
        /// 7; each group of three ifs is mutually exclusive, so exactly one applies. With
        /// felbontasnetto set and s30 filled the net-side field (devnetto or s65) is used;
        /// otherwise the devertek or s60 field is used.
        /// </summary>
        private void Felbontasindit(bool rogzit, kontirsavdisplay kadat)
        {
            felbontas felb = new felbontas();
            felb.Owner = this;
            felb.tools = Tools;
            // The three flags come from Hpparam and default to false when the parameter is
            // missing.
            felb.kvkell = strproc.FindBooleanParam(Hpparam, "kt_kvkell", false);
            felb.khkell = strproc.FindBooleanParam(Hpparam, "kt_khkell", false);
            felb.mkell = strproc.FindBooleanParam(Hpparam, "kt_mkell", false);
            felb.kulcs = kadat.kulcs;
            felb.rogzit = rogzit;
            switch (kadat.konyvtip)
            {
                case 1:
                    // Type 1 checks s27 with "S" and type 2 with "B" via Penztarvagybank_e; on a
                    // match the deviza fields are used and the currency comes from the parameter
                    // "dev_raszam_" plus s27, e.g. s27 "3811" reads "dev_raszam_3811".
                    if (strproc.Penztarvagybank_e(kadat.s27, "S", iid, ""))
                    {
                        if (felbontasnetto && !string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.devnetto);
                        if (felbontasnetto && string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.devertek);
                        if (!felbontasnetto) felb.maxertek = Convert.ToDouble(kadat.devertek);
                        // The rate is passed and kellszamolni set only when s20 is "07.35" or in
                        // Tools mode.
                        if (kadat.s20 == "07.35" || Tools)
                        {
                            felb.arfolyam = Convert.ToDouble(kadat.arfolyam);
                            felb.kellszamolni = true;
                        }
                        felb.devrovnev = strproc.FindStringParam(Hpparam, "dev_raszam_" + kadat.s27, string.Empty);
                    }
                    else
                    {
                        if (felbontasnetto && !string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s65);
                        if (felbontasnetto && string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s60);
                        if (!felbontasnetto) felb.maxertek = Convert.ToDouble(kadat.s60);
                    }
                    break;
                case 2:
                    if (strproc.Penztarvagybank_e(kadat.s27, "B", iid, ""))
                    {
                        if (felbontasnetto && !string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.devnetto);
                        if (felbontasnetto && string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.devertek);
                        if (!felbontasnetto) felb.maxertek = Convert.ToDouble(kadat.devertek);
                        if (kadat.s20 == "07.35" || Tools)
                        {
                            felb.arfolyam = Convert.ToDouble(kadat.arfolyam);
                            felb.kellszamolni = true;
                        }
                        felb.devrovnev = strproc.FindStringParam(Hpparam, "dev_raszam_" + kadat.s27, string.Empty);
                    }
                    else
                    {
                        if (felbontasnetto && !string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s65);
                        if (felbontasnetto && string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s60);
                        if (!felbontasnetto) felb.maxertek = Convert.ToDouble(kadat.s60);
                    }
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    if (felbontasnetto && !string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s65);
                    if (felbontasnetto && string.IsNullOrEmpty(kadat.s30)) felb.maxertek = Convert.ToDouble(kadat.s60);
                    if (!felbontasnetto) felb.maxertek = Convert.ToDouble(kadat.s60);
                    break;
            }
            // The callback lets the dialog hand back m, kh and kv; the previous values are passed
            // in, so each dialog opens with what the last one reported.
            felb.FelbontasElozoadatsave = new felbontas.Elozoadatsave(KonyvelFelbontasElozoadatsave);
            felb._m = _m;
            felb._kh = _kh;
            felb._kv = _kv;
            felb.ShowDialog();
        }

        public void KonyvelFelbontasElozoadatsave(string m, string kh, string kv)
        {
            _m = m;
            _kh = kh;
            _kv = kv;
        }

        /// <summary>
        /// Loads a table saved as XML: it warns when the file carries a "mikor" element, loads it
        /// through Betoltom, refreshes the partner lists and grid, then stamps "mikor" with today
        /// and writes the file back. Because of the stamp, a later load of the same file always
        /// shows the warning.
        /// </summary>
        private void btnbetolt_Click(Object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Set filter for file extension and default file extension
            dlg.DefaultExt = ".xml";
            dlg.Filter = "Biztábla fájl|*.xml";
            // The default file name comes from dbclient and is cleared there after a successful
            // load.
            string id = dbclient.GetTavrogzitesFileadat();
            // Default file name
            dlg.FileName = id;
            // Display OpenFileDialog by calling ShowDialog method
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string filename = dlg.FileName;
                try
                {
                    System.Xml.Linq.XElement t = System.Xml.Linq.XElement.Load(filename);
                    System.Xml.Linq.XElement nap = t.Element("mikor");
                    if (nap != null)
                    {
                        if (MessageBox.Show("Vigyázat! Tábla megnyitása, mégpedig " + nap.Value + "-én lett mentve. Folytatja?", strings.cmnUzenet, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        {
                            return;
                        }
                    }
                    string err = string.Empty;
                    bool sikeres = dbclient.Betoltom(t, iid, ref err);
                    // Fiokszamok runs even when the load failed, before the error is shown.
                    Fiokszamok();
                    if (!sikeres)
                    {
                        errorPopup errd = new errorPopup(err, strings.err);
                        errd.ShowDialog();
                        return;
                    }
                    // The reloaded partner list is given to both partner pickers, since the load
                    // may have added partners.
                    partnerek = dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, null);
                    partnerid.tukor = partnerek;
                    bankpartnerid.tukor = partnerek;
                    aktbizonylatid = 0;
                    aktkulcs = 0;
                    BizonylatGridfrissit(true);
                    dbclient.SetTavrogzitesFileadat(string.Empty);

                    System.Xml.Linq.XElement nap1 = t.Element("mikor");
                    // The stamp is written in the year, month, day format with dots that the
                    // warning message shows back.
                    string ss1 = DateTime.Now.ToString("yyyy. MM. dd.");
                    if (nap1 != null)
                    {
                        nap1.Value = ss1;
                    }
                    else
                    {
                        System.Xml.Linq.XElement tt = new System.Xml.Linq.XElement("mikor", ss1);
                        t.Add(tt);
                    }
                    // A failed write-back gets its own message; any other exception during load or
                    // processing falls to the outer catch and shows konyvel_333104.
                    try
                    {
                        t.Save(dlg.FileName);
                    }
                    catch
                    {
                        MessageBox.Show("File hozzáférési hiba, nem sikerült a mentés!");
                    }

                }
                catch (Exception)
                {
                    MessageBox.Show(strings.konyvel_333104);
                }
            }
        }

        /// <summary>
        /// Edits the s40 reference of the selected row in the hivatkozass40 dialog. The account
        /// passed is s25 when Vevovagyszallito_e accepts it with "V", otherwise s27.
        /// </summary>
        private void btnhivatkozas_Click(object sender, RoutedEventArgs e)
        {
            kontirsavdisplay kadat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (kadat == null) return;

            hivatkozass40 hiv = new hivatkozass40();
            hiv.Owner = this;
            hiv.tools = Tools;
            hiv.partnerid = kadat.partnerid.GetValueOrDefault();
            string fsz = strproc.Vevovagyszallito_e(kadat.s25, "V", iid, "") ? kadat.s25 : kadat.s27;
            hiv.fsz = fsz;
            hiv.iid = iid;
            hiv.s40 = kadat.s40;
            hiv.ShowDialog();
            if (hiv.DialogResult == true)
            {
                // Typed text is trimmed and upper-cased; when the box is empty, the row's s35 is
                // used instead.
                string hivs = !string.IsNullOrEmpty(hiv.hivs40.Text) ? hiv.hivs40.Text.Trim().ToUpper() : kadat.s35.ToUpper();
                // The update is keyed by bizonylatid and konyvtip, not by the row key; aktkulcs
                // keeps the row selected when the grids reload.
                if (dbclient.Kontirsavrmodis40(kadat.bizonylatid, konyvtip, hivs))
                {
                    aktkulcs = kadat.kulcs;
                    dgItemsbiz_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Asks for a date (today if none was picked) and lets Atvezetes create the document;
        /// Atvezetes fills the id of the empty bizonylat passed in, and that id is selected after
        /// the refresh.
        /// </summary>
        private void btnatvezetes_Click(object sender, RoutedEventArgs e)
        {
            egydatumbeker dat = new egydatumbeker();
            dat.Owner = this;
            dat.iid = iid;
            dat.ShowDialog();
            if (dat.DialogResult == true)
            {
                DateTime datum = dat.datum.SelectedDate ?? DateTime.Today;
                string err = string.Empty;
                bizonylat uresbiz = new bizonylat();
                if (!dbclient.Atvezetes(datum, iid, fiok, ref err, uresbiz))
                {
                    MessageBox.Show(strings.hibaUzenet + Environment.NewLine + err, strings.err);
                }
                else
                {
                    aktbizonylatid = uresbiz.bizonylatid;
                    BizonylatGridfrissit(true);
                }
            }
        }

        /// <summary>
        /// Same flow as the atvezetes button, with the partner account taken from a parameter and
        /// the key chosen in the dialog passed to ValutaVisszavetelBetolt.
        /// </summary>
        private void btnvisszavetel_Click(object sender, RoutedEventArgs e)
        {
            valutavisszavetel dat = new valutavisszavetel();
            dat.Owner = this;
            dat.fsz = strproc.FindStringParam(Hpparam, "VALUTAVISSZAVETELPARTNERFSZ", string.Empty);
            dat.penztar = Penztar_Bank_Fsz;
            dat.ShowDialog();
            if (dat.DialogResult == true)
            {
                DateTime datum = dat.datum.SelectedDate ?? DateTime.Today;
                string err = string.Empty;
                bizonylat uresbiz = new bizonylat();
                if (!dbclient.ValutaVisszavetelBetolt(datum, iid, fiok, ref err, uresbiz, dat.kulcs))
                {
                    MessageBox.Show(strings.hibaUzenet + Environment.NewLine + err, strings.err);
                }
                else
                {
                    aktbizonylatid = uresbiz.bizonylatid;
                    BizonylatGridfrissit(true);
                }
            }
        }

        /// <summary>
        /// Checks the selected row and its felbontas items; either failure shows the joined
        /// messages, otherwise konyvel_333128. The row check gets null instead of a header here.
        /// </summary>
        private void btncheck1_Click(object sender, RoutedEventArgs e)
        {
            kontirsavdisplay kadat = dgItemssave.SelectedItem as kontirsavdisplay;
            if (kadat == null) return;
            string err1 = string.Empty;
            bool errs1 = dbclient.EgySorCheck(kadat, ref err1, null);
            string err2 = string.Empty;
            bool errs2 = FelbontasokCheck(kadat, ref err2);
            if (!errs2)
            {
                err1 = err1 + err2;
                errs1 = false;
            }

            if (!errs1)
            {
                errorPopup errd = new errorPopup(err1, strings.err);
                errd.ShowDialog();
            }
            else
            {
                MessageBox.Show(strings.konyvel_333128);
            }
        }

        /// <summary>
        /// Checks the selected document: its header, then each row and its felbontas items. Errors
        /// are grouped under the document's identifier. A row failing both checks shows its "Sor:"
        /// heading twice, because FelbontasokCheck adds its own.
        /// </summary>
        private void btcheck2_Click(object sender, RoutedEventArgs e)
        {
            bool van = false;
            bizonylatdisplay bizdata = dgItemsbiz.SelectedItem as bizonylatdisplay;
            if (bizdata == null) return;
            List<kontirsavdisplay> kadatok = null;
            string head = string.Empty;
            string biz = string.Empty;
            if (!dbclient.EgyBizfejCheck(bizdata, konyvtip, ref biz))
            {
                head = head + bizdata.bizonylat_egyedi_azonosito + " hibái:" + Environment.NewLine;
                head = head + biz;
                van = true;
            }
            // Outside Tools the Kontirsavr loader is used, in Tools the Kontirsav loader, which
            // takes iid as int.
            if (!Tools) kadatok = dbclient.GetAllKontirsavrbizonylathoz(bizdata.bizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, iid, false);
            else kadatok = dbclient.GetAllKontirsavbizonylathoz(bizdata.bizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, (int)iid);
            string body = bizdata.bizonylat_egyedi_azonosito + " sorai:" + Environment.NewLine;
            string sorok = string.Empty;
            foreach (kontirsavdisplay kadat in kadatok)
            {
                biz = string.Empty;
                if (!dbclient.EgySorCheck(kadat, ref biz, bizdata))
                {
                    sorok = sorok + "Sor:" + kadat.srsz.ToString() + " hibái:" + Environment.NewLine;
                    sorok = sorok + biz;
                }
                string fels = string.Empty;
                if (!FelbontasokCheck(kadat, ref fels))
                {
                    sorok = sorok + fels;
                }
            }
            if (!string.IsNullOrEmpty(sorok))
            {
                head = head + body + Environment.NewLine;
                head = head + sorok + Environment.NewLine;
                van = true;
            }
            if (van)
            {
                errorPopup errd = new errorPopup(head, strings.err);
                errd.ShowDialog();
            }
            else
            {
                MessageBox.Show(strings.konyvel_333128);
            }
        }

        /// <summary>
        /// Runs the btcheck2 pass over every document, loaded by the Tools-dependent call. Unlike
        /// the other checks it returns true when any error was found, and errsum is reset at the
        /// start.
        /// </summary>
        private bool Osszescheck(ref string errsum)
        {
            bool van = false;
            errsum = string.Empty;
            List<bizonylatdisplay> bizonylatdatok = new List<bizonylatdisplay>();
            if (!Tools) bizonylatdatok = dbclient.GetAllBizonylatRogziteshez(konyvtip, fiok, Penztar_Bank_Fsz, iid);
            else bizonylatdatok = dbclient.GetAllBizonylatToolshoz(konyvtip, fiok, Penztar_Bank_Fsz, iid);
            foreach (bizonylatdisplay bizdata in bizonylatdatok)
            {
                List<kontirsavdisplay> kadatok = null;
                string biz = string.Empty;
                if (!dbclient.EgyBizfejCheck(bizdata, konyvtip, ref biz))
                {
                    errsum = errsum + bizdata.bizonylat_egyedi_azonosito + " hibái:" + Environment.NewLine;
                    errsum = errsum + biz;
                    van = true;
                }
                if (!Tools) kadatok = dbclient.GetAllKontirsavrbizonylathoz(bizdata.bizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, iid, false);
                else kadatok = dbclient.GetAllKontirsavbizonylathoz(bizdata.bizonylatid, konyvtip, fiok, Penztar_Bank_Fsz, (int)iid);
                string body = bizdata.bizonylat_egyedi_azonosito + " sorai:" + Environment.NewLine;
                string sorok = string.Empty;
                foreach (kontirsavdisplay kadat in kadatok)
                {
                    biz = string.Empty;
                    if (!dbclient.EgySorCheck(kadat, ref biz, bizdata))
                    {
                        sorok = sorok + "Sor:" + kadat.srsz.ToString() + " hibái:" + Environment.NewLine;
                        sorok = sorok + biz;
                    }
                    string fels = string.Empty;
                    if (!FelbontasokCheck(kadat, ref fels))
                    {
                        sorok = sorok + fels;
                    }
                }
                if (!string.IsNullOrEmpty(sorok))
                {
                    errsum = errsum + body + Environment.NewLine;
                    errsum = errsum + sorok + Environment.NewLine;
                    van = true;
                }
            }
            return van;
        }

        private void btcheck3_Click(object sender, RoutedEventArgs e)
        {
            string errsum = string.Empty;
            bool van = Osszescheck(ref errsum);
            if (van)
            {
                errorPopup errd = new errorPopup(errsum, strings.err);
                errd.ShowDialog();
            }
            else
            {
                MessageBox.Show(strings.konyvel_333128);
            }
        }

        /// <summary>
        /// Returns true when every felbontas item of the row passes, or when the row has none, and
        /// err stays empty. Otherwise err holds the row heading followed by the messages of the
        /// failing items only.
        /// </summary>
        private bool FelbontasokCheck(kontirsavdisplay kadat, ref string err)
        {
            bool errs = true;
            err = string.Empty;
            List<felbontasdisplay> felbontasok = dbclient.GetAllFelbontas(kadat.kulcs, Tools, 0);
            string kapsorok = "Sor:" + kadat.srsz.ToString() + " hibái:" + Environment.NewLine;
            string felbsor = string.Empty;
            string felbsorok = string.Empty;
            foreach (felbontasdisplay felb in felbontasok)
            {
                bool felbh = dbclient.EgySorFelbontasaCheck(kadat, felb, ref felbsor, Tools);
                if (!felbh)
                {
                    errs = false;
                    felbsorok += felbsor;
                }
                // felbsor is cleared after each item, so text left by a passing item is never
                // added to the next failure.
                felbsor = string.Empty;
            }
            if (!errs)
            {
                err = kapsorok + felbsorok;
            }
            return errs;
        }
    }
}
