/*
 * Writes an accounting period's data as an audit XML file, building it by string concatenation, to
 * a path the user first picks with ExportFileOpen. Export writes the header, company and parameter
 * sections straight to the file. The ledger, account, partner, user and journal sections are
 * collected as text lines in xmlstrs2, and their entry counts in xmlcounts. Once every section is
 * built, the counts go out inside MasterFiles, the buffered lines follow, and the root is closed.
 * szamlatukor must run before FkBizonylatok, because fszamid maps transaction accounts to the
 * position-based IDs that szamlatukor assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Holds the export's shared state. The buffered output lists, the loaded account list and the
    /// selected period are filled during Export and read by later steps, so the steps of one Export
    /// call depend on each other's order.
    /// </summary>
    class auditexport
    {
        /// <summary>
        /// Data access object used for company data, accounts, partners, users, posting rows and
        /// VAT types.
        /// </summary>
        kontirdataprovider dbclient;
        /// <summary>
        /// Open only inside Export's using block. fileAdd writes through it, so the methods that
        /// write directly only work while Export runs.
        /// </summary>
        System.IO.StreamWriter outputFile;
        /// <summary>
        /// Body lines for ledgers, accounts, partners, users, journal and transactions, written
        /// after MasterFiles in the order they were added. Nothing here clears it, so it keeps
        /// lines added by earlier Export calls on the same instance.
        /// </summary>
        List<string> xmlstrs2;
        /// <summary>
        /// Count lines written between the MasterFiles tags; each buffering section adds its own
        /// after filling xmlstrs2.
        /// </summary>
        List<string> xmlcounts;


        /// <summary>
        /// Starts with empty buffers and an empty file name; ExportFileOpen must supply the name
        /// before Export can open a file.
        /// </summary>
        public auditexport()
        {
            dbclient = new kontirdataprovider();
            outputFile = null;
            xmlstrs2 = new List<string>();
            xmlcounts = new List<string>();
            tt = new List<string>();
            exportfilename = string.Empty;
        }

        /// <summary>
        /// Transaction entry lines, built alongside the journal in FkBizonylatok and appended to
        /// xmlstrs2 only after the journal is closed.
        /// </summary>
        private List<string> tt;
        /// <summary>
        /// Accounts of the period as loaded by szamlatukor; their list positions are the AccountID
        /// values that fszamid reproduces.
        /// </summary>
        private List<szamlatukor> fadats;
        /// <summary>
        /// Period selected by Export from prgvar.idoszakok; cegadatok and Parameterek read its
        /// dates and hpparam.
        /// </summary>
        idoszakwidthparams aktidoszak;
        string exportfilename;

        /// <summary>
        /// Asks the user for a target path with the WPF save dialog, suggesting Auditanyag.xml.
        /// Returns true and stores the path only when the dialog returns true; on cancel the
        /// previous exportfilename stays as it was.
        /// </summary>
        public bool ExportFileOpen()
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = ".xml";
            saveFileDialog.FileName = "Auditanyag";
            saveFileDialog.Filter = "xml Documents (.xml)|*.xml";

            // Display save file dialog by calling ShowDialog method 
            Nullable<bool> result = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as cancel.
            if (result == true)
            {
                // Save document 
                exportfilename = saveFileDialog.FileName;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Runs the whole export for period iid into exportfilename, returning false on any
        /// exception.
        /// </summary>
        public bool Export(int iid)
        {
            try
            {
                // Find returns null when no period has this id. The first dereference in cegadatok
                // then throws and Export returns false, with the header lines already written.
                aktidoszak = prgvar.idoszakok.Find(dsp => dsp.idoszak_azonosito == iid);
                // StreamWriter given only a path writes UTF-8 without a byte order mark, matching
                // the declaration below. Disposing it at the end of the block flushes and closes
                // the file, also when an exception leaves the block.
                using (outputFile = new System.IO.StreamWriter(exportfilename))
                {
                    fileAdd(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                    fileAdd(@"<TaxAuditFile xmlns=""http://schemas.nav.gov.hu/NTCA/1.0"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">");
                    // These calls must keep this order: the first three write directly and leave
                    // OutputFilters open, the rest only buffer, and FkBizonylatok needs fadats
                    // from szamlatukor.
                    xmladatok();
                    cegadatok();
                    Parameterek();
                    naplok();
                    szamlatukor(iid);
                    partnerek();
                    rogzitok();
                    FkBizonylatok(iid);
                    // Counts from all buffering sections go out first, then the buffered body, so
                    // the file order differs from the order in which the sections were built.
                    fileAdd(@"<MasterFiles>");
                    foreach (var zz in xmlcounts) { fileAdd(zz); }
                    fileAdd(@"</MasterFiles>");
                    foreach (var zz in xmlstrs2) { fileAdd(zz); }
                    fileAdd(@"</TaxAuditFile>");
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure lands here, whether an empty path, a missing period, or a database
                // or IO error; whatever was already written stays in the file.
                return false;
            }
        }

        /// <summary>
        /// Every line passes through here, including the buffered lines flushed at the end, so the
        /// replacements apply to the whole file.
        /// </summary>
        private void fileAdd(string s0)
        {
            // Swaps a typographic apostrophe surrounded by spaces, and an acute accent after a
            // space, for a plain apostrophe; other occurrences are written unchanged.
            s0 = s0.Replace(" ’ ", " '  "); s0 = s0.Replace(" ´", " ' ");
            outputFile.WriteLine(s0);
        }

        /// <summary>
        /// Writes the Header block with fixed version and country values, the program name and
        /// version, and the creation time from the local clock.
        /// </summary>
        private void xmladatok()
        {
            fileAdd(@"<Header>");
            fileAdd(@"<AuditFileVersion>1.0</AuditFileVersion>");
            fileAdd(@"<AuditFileCountry>HU</AuditFileCountry>");
            fileAdd(AuditString(@"SoftwareCompanyName", prgvar.programnev,true));
            fileAdd(AuditString(@"SoftwareVersion", prgvar.prgver,false));
            fileAdd(@"<SoftwareVersion>1.0</SoftwareVersion>");
            fileAdd(@"<AuditFileDateCreated>" + AuditDateTime(DateTime.Now) + @"</AuditFileDateCreated>");
            fileAdd(@"</Header>");
        }

        /// <summary>
        /// Writes the CompanyHeader block from the parameter string GetCegadatok returns, looking
        /// up each field by key with an empty default. RegistrationNumber and TaxPayerNumber take
        /// the period's start and end dates, with the end falling back to today when null. Two
        /// fields take fixed values.
        /// </summary>
        private void cegadatok()
        {
            string cegsad;
            cegsad = dbclient.GetCegadatok();

            fileAdd(@"<CompanyHeader>");
            fileAdd(AuditString(@"Name", strproc.FindStringParam(cegsad, @"uzletinev_c", string.Empty),true));
            fileAdd(AuditString(@"Adoazonosito", strproc.FindStringParam(cegsad, @"taxnumber_c", string.Empty), true));
            fileAdd(AuditString(@"RegistrationNumber", AuditDate(aktidoszak.idoszak_kezdete), true));
            fileAdd(AuditString(@"TaxPayerNumber", AuditDate(aktidoszak.idoszak_vege ?? DateTime.Today), true));
            fileAdd(AuditString(@"Statisztikaiszam", @"11111111-1111-1111-1111-111111111111", true));
            fileAdd(AuditString(@"EORI", @"HU 11111111", true));
            fileAdd(@"<RegisteredOffice>");
            fileAdd(AuditString(@"Country", strproc.FindStringParam(cegsad, @"cim_orszag_c", string.Empty),true));
            fileAdd(AuditString(@"Region", strproc.FindStringParam(cegsad, @"cim_megye_c", string.Empty), true));
            fileAdd(AuditString(@"City", strproc.FindStringParam(cegsad, @"cim_telepules_c", string.Empty),true));
            fileAdd(AuditString(@"Street", strproc.FindStringParam(cegsad, @"cim_iranyitoszam_c", string.Empty), true));
            fileAdd(AuditString(@"Number", strproc.FindStringParam(cegsad, @"cim_utca_c", string.Empty), true));
            // When cim_hsz_c is blank, a required Number holding "0" is written instead of an
            // empty element.
            if (!string.IsNullOrWhiteSpace(strproc.FindStringParam(cegsad, @"cim_hsz_c", string.Empty))) fileAdd(AuditString(@"Number", strproc.FindStringParam(cegsad, @"cim_hsz_c", string.Empty), true)); else fileAdd(AuditString(@"Number", @"0", true));
            // Optional parts of the address become self-closing elements when blank.
            fileAdd(AuditString(@"Building", strproc.FindStringParam(cegsad, @"cim_epuletresz_c", string.Empty), false));
            fileAdd(AuditString(@"Stairwell", strproc.FindStringParam(cegsad, @"cim_lepcsohaz_c", string.Empty), false));
            fileAdd(AuditString(@"Floor", strproc.FindStringParam(cegsad, @"cim_szint_c", string.Empty), false));
            fileAdd(AuditString(@"Doorway", strproc.FindStringParam(cegsad, @"cim_ajto_c", string.Empty), false));
            fileAdd(@"</RegisteredOffice>");
            fileAdd(AuditString(@"Email", strproc.FindStringParam(cegsad, @"email_c", string.Empty), false));
            fileAdd(AuditString(@"PhoneNumber", strproc.FindStringParam(cegsad, @"telefon_c", string.Empty), false));
            fileAdd(@"</CompanyHeader>");
        }

        /// <summary>
        /// Appends a comma so several parameter values can be joined into one comma-separated list.
        /// </summary>
        private string avegerevesszo(string s)
        {
            return s + ",";
        }

        /// <summary>
        /// Splits on commas, drops exact duplicates and blank items, and joins the rest with
        /// asterisks. Example: "a,b,,b," splits into a, b, "", b, "", and Distinct leaves a, b, "".
        /// The loop builds "a*b*" and the trailing asterisk is cut, giving "a*b". An all-blank
        /// input returns an empty string.
        /// </summary>
        private string vesszocserecsillag(string s)
        {
            string[] customerList = s.Split(new char[] { ',' });
            // Distinct compares whole strings exactly, so items that differ only by case or
            // surrounding spaces are both kept.
            var unique = customerList.Distinct().ToArray();
            string outs = string.Empty;
            foreach (string ss in unique)
            {
                if (!string.IsNullOrWhiteSpace(ss)) { outs = outs + ss + @"*"; }
            }
            // Each kept item adds at least two characters, so a non-empty result always ends in
            // one asterisk to remove.
            if (outs.Length > 1) { outs = outs.Substring(0, outs.Length - 1); }
            return outs;
        }

        /// <summary>
        /// Writes GeneralParameters from the period's hpparam string. Each element merges the
        /// comma-separated values of several keys into one deduplicated asterisk list. Some keys,
        /// such as szlaim_forward_partner and eva_c19, feed more than one element.
        /// </summary>
        private void Parameterek()
        {
            fileAdd(@"<GeneralParameters>");

            string outs = string.Empty;
            string aktparam = aktidoszak.hpparam;

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n3", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n4", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n5", string.Empty)));
            fileAdd(AuditString(@"visszairokEO", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n2", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n10", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n11", string.Empty)));
            fileAdd(AuditString(@"tovabbirok", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"eva_05", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_c19", string.Empty)));
            fileAdd(AuditString(@"szamlkorszorzo", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"szlaim_forward", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"szlaim_forward_partner", string.Empty)));
            fileAdd(AuditString(@"lstipbizrogz", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"szlaim_forward_partner", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_c19", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n4", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n5", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n10", string.Empty)) + avegerevesszo(strproc.FindStringParam(aktparam, @"eva_n11", string.Empty)));
            fileAdd(AuditString(@"lstmodosit", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"szlaim_forward_partner2", string.Empty)));
            fileAdd(AuditString(@"lstbovul", outs, false));

            outs = vesszocserecsillag(avegerevesszo(strproc.FindStringParam(aktparam, @"lib_bizrogz", string.Empty)));
            fileAdd(AuditString(@"bizrogzkov", outs, false));

            fileAdd(AuditString(@"eredetifilename", "", false));
            fileAdd(@"</GeneralParameters>");
            // OutputFilters is opened here but closed by a line that naplok buffers, so
            // MasterFiles and the ledger list end up inside it.
            fileAdd(@"<OutputFilters>");
        }

        /// <summary>
        /// Buffers a fixed list of eight ledgers with names and identifiers, then the closing
        /// OutputFilters tag, and adds fixed count lines to xmlcounts.
        /// </summary>
        private void naplok()
        {
            xmlstrs2.Add(@"<NTCALedger>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Általános napló", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"LCP", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Bejövő számlák", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"CLP", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Kimenő számlák", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"ILP", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Kimenő számlák (AA)", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"AA", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Kasszanapló", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"CPT", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Bankszámla napló", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"BPT", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Árváltozási napló", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"ARVNAP", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"<NTCALedgerEntry>");
            xmlstrs2.Add(AuditString(@"LedgerName", @"Irányár számlázási napló", false));
            xmlstrs2.Add(AuditString(@"LedgerIdentifier", @"IRANAP", false));
            xmlstrs2.Add(@"</NTCALedgerEntry>");
            xmlstrs2.Add(@"</NTCALedger>");
            xmlstrs2.Add(@"</OutputFilters>");
            xmlcounts.Add(@"<NTCALedger numEntries=""3"" />");
            xmlcounts.Add(@"<NTCAPartner numEntries=""");
        }

        /// <summary>
        /// Loads the period's accounts into fadats and buffers one entry for each, counting them
        /// for MasterFiles.
        /// </summary>
        private void szamlatukor(int iid)
        {
            int ccc = 0;
            xmlstrs2.Add(@"<NTCAAccount>");
            // fadats is kept for fszamid; calling FkBizonylatok without this step leaves it null.
            fadats = dbclient.GetAllSzamlatukor(iid, true);
            foreach(var dsp in fadats)
            {
                ccc++;
                xmlstrs2.Add(@"<NTCAAccountEntry>");
                // AccountID is the 1-based list position, the same number fszamid returns for an
                // account's f01 text, so transaction entries point at these entries.
                xmlstrs2.Add(AuditString(@"AccountID",(fadats.IndexOf(dsp)+1).ToString(), true));
                xmlstrs2.Add(AuditString(@"AccountDesc", dsp.f01, false));
                xmlstrs2.Add(AuditString(@"StandardAccountID", dsp.f02, true));
                xmlstrs2.Add(AuditString(@"GroupingCategory", "", false));
                xmlstrs2.Add(AuditString(@"ProprietaryAccountID", dsp.idegen, false));
                xmlstrs2.Add(@"</NTCAAccountEntry>");
            }
            xmlstrs2.Add(@"</NTCAAccount>");
            xmlcounts.Add(@"<NTCAAccount>" + ccc.ToString() + @"</NTCAAccount>");
        }

        /// <summary>
        /// Buffers every partner GetAllPartnerDisplay returns for these arguments, with its id and
        /// name, and adds the count to xmlcounts.
        /// </summary>
        private void partnerek()
        {
            int ccc = 0;
            xmlstrs2.Add(@"<NTCAPartner>");
            List<PartnerDisplay> masterRecords = dbclient.GetAllPartnerDisplay(0, (int)vevoszallito.mindketto, 0, null);
            foreach (var dsp in masterRecords)
            {
                ccc++;
                xmlstrs2.Add(@"<NTCAPartnerEntry>");
                xmlstrs2.Add(AuditString(@"PartnerID", dsp.partnerid.ToString(), true));
                xmlstrs2.Add(AuditString(@"CompanyName", "", false));
                xmlstrs2.Add(AuditString(@"PartnerName", dsp.nev, true));
                xmlstrs2.Add(@"</NTCAPartnerEntry>");
            }
            xmlstrs2.Add(@"</NTCAPartner>");
            xmlcounts.Add(@"<NTCAPartner>" + ccc.ToString() + @"</NTCAPartner>");

        }

        /// <summary>
        /// Buffers each user from GaetAllUser with its id, puts the name in RecordedByDesc, leaves
        /// RecordedByName empty, and adds the count.
        /// </summary>
        private void rogzitok()
        {
            int ccc = 0;
            xmlstrs2.Add(@"<NTCARecordedBy>");
            List<kruser> masterRecords = dbclient.GaetAllUser();
            foreach (var dsp in masterRecords)
            {
                ccc++;
                xmlstrs2.Add(@"<NTCARecordedByEntry>");
                xmlstrs2.Add(AuditString(@"RecordedByID", dsp.kruserid.ToString(), true));
                xmlstrs2.Add(AuditString(@"RecordedByName", "", false));
                xmlstrs2.Add(AuditString(@"RecordedByDesc", dsp.krusernev, true));
                xmlstrs2.Add(@"</NTCARecordedByEntry>");
            }
            xmlstrs2.Add(@"</NTCARecordedBy>");
            xmlcounts.Add(@"<NTCARecordedBy>" + ccc.ToString() + @"</NTCARecordedBy>");

        }

        /// <summary>
        /// Maps an account string to the AccountID written by szamlatukor. The first account whose
        /// f01 equals it gives its position plus one, and no match gives 0. Example: with f01
        /// values 311, 381 and 466, fszamid("381") is 2 and fszamid("999") is 0.
        /// </summary>
        int fszamid(string fszam)
        {
            int ii = 0;
            var zz = fadats.Find(dsp => dsp.f01 == fszam);
            if (zz != null) ii = fadats.IndexOf(zz) + 1;
            return ii;
        }

        /// <summary>
        /// Returns the VAT rate text. A non-zero percentage is formatted with n0, using the current
        /// culture's grouping and no decimals, so 27 gives "27". Otherwise it returns the afabiznev
        /// of VAT type afaid, read from the database and cut to at most 10 characters.
        /// </summary>
        string Afakulcs(int afaid, decimal afaszaz)
        {
            if (afaszaz!=0)
            {
                return string.Format("{0:n0}",afaszaz);
            } else
            {
                afatip zz = new afatip();
                dbclient.EgyAfatipadatkiolvas(null, afaid, ref zz);
                string outs = zz.afabiznev;
                if (outs.Length > 10) outs = outs.Substring(0, 10);
                return outs;
            }
        }

        /// <summary>
        /// Buffers one journal entry for each posting row whose konyvtip, with null taken as 0,
        /// passes Eleme_e with 1 through 6. Each such row also gets one or two transaction entries
        /// in tt, the second only when s30 is not blank. Example: three rows where only the second
        /// has s30 give a journal count of 3, TransactionIDs 1 to 4 and a transaction count of 4.
        /// </summary>
        private void FkBizonylatok(int iid)
        {


            tt.Add(@"<NTCATransaction>");
            // bisz counts journal entries. cccc and ccct both count transaction entries, and ccct
            // also serves as the running TransactionID across all rows.
            int bisz = 0;
            int cccc = 0;
            int ccct = 0;
            xmlstrs2.Add(@"<NTCAJournal>");
            // dafa is set only when the row has a currency name, and the second entry reads it
            // only under the same condition, so it always belongs to the current row.
            decimal dafa = 0;
            decimal dnett = 0;
            List<kontirsav> masterRecords = dbclient.GetAllKontirsav(iid);
            foreach (var dspkontsav in masterRecords)
            {
                if (strproc.Eleme_e(dspkontsav.konyvtip ?? 0, 1, 2, 3, 4, 5, 6))
                {
                    bisz = bisz + 1;
                    xmlstrs2.Add(@"<NTCAJournalEntry>");
                    xmlstrs2.Add(AuditString(@"EntryID", dspkontsav.kulcs.ToString(), true));
                    xmlstrs2.Add(AuditString(@"LedgerID", dspkontsav.konyvtip.ToString(), false));
                    xmlstrs2.Add(AuditString(@"EntryDocumentNumber", dspkontsav.s35, true));
                    xmlstrs2.Add(AuditString(@"EntryDocumentDate", AuditDate(dspkontsav.s05 ?? DateTime.Today), true));
                    xmlstrs2.Add(@"<NTCATransactionInternalNumber>0</NTCATransactionInternalNumber>");
                    xmlstrs2.Add(@"</NTCAJournalEntry>");
                    cccc = cccc + 1;
                    ccct = ccct + 1;


                    tt.Add(@"<NTCATransactionEntry>");
                    tt.Add(AuditString(@"EntryID", dspkontsav.kulcs.ToString(), true));
                    tt.Add(AuditString(@"TransactionID", ccct.ToString(), true));
                    // The partner text is s45 only when s50 is empty and partnerid is positive;
                    // otherwise s50 is used, even if empty.
                    tt.Add(AuditString(@"TransactionPartner", (string.IsNullOrEmpty(dspkontsav.s50) && dspkontsav.partnerid>0) ? dspkontsav.s45 : dspkontsav.s50, true));
                    string tkonto;
                    string tfele;
                    // For konyvtip 1 or 2, an s20 of "T" puts s25 on the positive side and s27 on
                    // the negative side, and any other s20 swaps them. Other types always use s25
                    // and s27.
                    if (strproc.Eleme_e(dspkontsav.konyvtip??0, 1, 2))
                    {
                        if (dspkontsav.s20 == @"T")
                        {
                            tkonto = dspkontsav.s25;
                            tfele = dspkontsav.s27;
                        } else
                        {
                            tkonto = dspkontsav.s27;
                            tfele = dspkontsav.s25;
                        }
                    } else
                    {
                        tkonto = dspkontsav.s25;
                        tfele = dspkontsav.s27;
                    } 

                    tt.Add(AuditString(@"TransactionAmountPosAccount", fszamid(tkonto).ToString(), true));
                    tt.Add(AuditString(@"TransactionAmountNegAccount", fszamid(tfele).ToString(), true));
                    // Rows with an s30 account split the amount: the first entry carries s65 and
                    // the second carries s70 on s30. Rows without it carry s60 in a single entry.
                    if (!string.IsNullOrWhiteSpace(dspkontsav.s30))
                    {
                        tt.Add(AuditString(@"TransactionAmountNetTotal", string.Format("{0:n0}", dspkontsav.s65), true));
                    } else
                    {
                        tt.Add(AuditString(@"TransactionAmountNetTotal", string.Format("{0:n0}", dspkontsav.s60), true));
                    }
                    if (!string.IsNullOrWhiteSpace(dspkontsav.devrovnev))
                    {
                        dafa = dspkontsav.devafa ?? 0;
                        dnett = dspkontsav.devnetto ?? 0;
                        // Only the foreign net amount is written here; the foreign VAT amount
                        // saved in dafa goes into the second entry.
                        tt.Add(AuditString(@"TransactionAmountCurrencyTotal", string.Format("{0:n0}", dnett), false));
                        tt.Add(AuditString(@"TransactionAmountCurrencyCode", dspkontsav.devrovnev, false));
                    }
                    else
                    {
                        tt.Add(AuditString(@"TransactionAmountCurrencyTotal", "", false));
                        tt.Add(AuditString(@"TransactionAmountCurrencyCode", "", false));
                    }
                    tt.Add(AuditString(@"TransactionAmountCurTotal", "", false));
                    tt.Add(AuditString(@"TransactionAmountCurType", "", false));
                    if (dspkontsav.partnerid != 0) tt.Add(AuditString(@"TransactionAmountPartner", dspkontsav.partnerid.ToString(), false)); else tt.Add(AuditString(@"TransactionAmountPartner", "", false));
                    tt.Add(AuditString(@"TransactionDescription", dspkontsav.s40, false));
                    if (dspkontsav.afadat.HasValue) tt.Add(AuditString(@"TransactionDueDate", AuditDate(dspkontsav.afadat ?? DateTime.Today), false)); else tt.Add(AuditString(@"TransactionDueDate", "", false));
                    if (dspkontsav.s85.HasValue) tt.Add(AuditString(@"TransactionExecutionDate", AuditDate(dspkontsav.s85 ?? DateTime.Today), false)); else tt.Add(AuditString(@"TransactionExecutionDate", "", false));
                    tt.Add(AuditString(@"PaymentMethod", "", false));
                    tt.Add(AuditString(@"PaymentTermDays", "", false));
                    // The element named TransactionLinesTotal carries the recording user's id.
                    tt.Add(AuditString(@"TransactionLinesTotal", dspkontsav.kruserid.ToString(), false));
                    // rogzdat falls back to the current local time when null.
                    tt.Add(AuditString(@"TransactionUpdateDateTime", AuditDateTime(dspkontsav.rogzdat ?? DateTime.Now), false));
                    tt.Add(@"</NTCATransactionEntry>");

                    // Second entry for the s30 account, with the next TransactionID and the same
                    // EntryID, so both entries refer to one journal entry.
                    if (!string.IsNullOrWhiteSpace(dspkontsav.s30))
                    {
                        ccct = ccct + 1;
                        cccc = cccc + 1;
                        tt.Add(@"<NTCATransactionEntry>");
                        tt.Add(AuditString(@"EntryID", dspkontsav.kulcs.ToString(), true));
                        tt.Add(AuditString(@"TransactionID", ccct.ToString(), true));
                        tt.Add(AuditString(@"TransactionPartner", dspkontsav.s50, true));
                        // The s30 account replaces one side. For types 1 and 2 it goes opposite
                        // s27, on the positive side when s20 is "T". For other types, an s20 of
                        // "T" gives s30 against s27, and otherwise s25 against s30.
                        if (strproc.Eleme_e(dspkontsav.konyvtip ?? 0, 1, 2))
                        {
                            if (dspkontsav.s20 == "T")
                            {
                                tkonto = dspkontsav.s30;
                                tfele = dspkontsav.s27;
                            }
                            else
                            {
                                tkonto = dspkontsav.s27;
                                tfele = dspkontsav.s30;
                            }
                        }
                        else
                        {
                            if (dspkontsav.s20 == "T")
                            {
                                tkonto = dspkontsav.s30;
                                tfele = dspkontsav.s27;
                            }
                            else
                            {
                                tkonto = dspkontsav.s25;
                                tfele = dspkontsav.s30;
                            }
                        }

                        tt.Add(AuditString(@"TransactionAmountPosAccount", fszamid(tkonto).ToString(), true));
                        tt.Add(AuditString(@"TransactionAmountNegAccount", fszamid(tfele).ToString(), true));
                        tt.Add(AuditString(@"TransactionAmountNetTotal", string.Format("{0:n0}", dspkontsav.s70), true));
                        if (!string.IsNullOrWhiteSpace(dspkontsav.devrovnev))
                        {
                            tt.Add(AuditString(@"TransactionAmountCurrencyTotal", string.Format("{0:n0}", dafa), false));
                            tt.Add(AuditString(@"TransactionAmountCurrencyCode", dspkontsav.devrovnev, false));
                        }
                        else
                        {
                            tt.Add(AuditString(@"TransactionAmountCurrencyTotal", "", false));
                            tt.Add(AuditString(@"TransactionAmountCurrencyCode", "", false));
                        }
                        // This entry also carries the s65 amount and the rate from Afakulcs, which
                        // uses s55 when non-zero and otherwise the name of VAT type afatipid.
                        tt.Add(AuditString(@"TransactionAmountCurTotal", string.Format("{0:n0}", dspkontsav.s65), false));
                        tt.Add(AuditString(@"TransactionAmountCurType", Afakulcs(dspkontsav.afatipid??0, dspkontsav.s55??0), false));
                        if (dspkontsav.partnerid != 0) tt.Add(AuditString(@"TransactionAmountPartner", dspkontsav.partnerid.ToString(), false)); else tt.Add(AuditString(@"TransactionAmountPartner", "", false));
                        tt.Add(AuditString(@"TransactionDescription", dspkontsav.s40, false));
                        if (dspkontsav.afadat.HasValue) tt.Add(AuditString(@"TransactionDueDate", AuditDate(dspkontsav.afadat ?? DateTime.Today), false)); else tt.Add(AuditString(@"TransactionDueDate", "", false));
                        if (dspkontsav.s85.HasValue) tt.Add(AuditString(@"TransactionExecutionDate", AuditDate(dspkontsav.s85 ?? DateTime.Today), false)); else tt.Add(AuditString(@"TransactionExecutionDate", "", false));
                        tt.Add(AuditString(@"PaymentMethod", "", false));
                        tt.Add(AuditString(@"PaymentTermDays", "", false));
                        tt.Add(AuditString(@"TransactionLinesTotal", dspkontsav.kruserid.ToString(), false));
                        tt.Add(AuditString(@"TransactionUpdateDateTime", AuditDateTime(dspkontsav.rogzdat ?? DateTime.Now), false));
                        tt.Add(@"</NTCATransactionEntry>");
                    }

                }
            }
            xmlstrs2.Add(@"</NTCAJournal>");
            xmlcounts.Add(@"<NTCAJournal>" + bisz.ToString() + @"</NTCAJournal>");
            xmlcounts.Add(@"<NTCATransaction>" + cccc.ToString() + @"</NTCATransaction>");

            // Transaction lines are appended only after the journal's closing tag, so the whole
            // transaction block follows the journal in the file.
            tt.Add("</NTCATransaction>");
            foreach (string dsp in tt)
            {
               xmlstrs2.Add(dsp);
            }
        }



        /// <summary>
        /// Formats local time as year-month-dayThour:minute:second, with strzero padding each part
        /// after the year to two digits and no time zone offset; month 3 becomes "03".
        /// </summary>
        private string AuditDateTime(DateTime d0)
        {
            return d0.Year.ToString() + @"-" + StringExtensions.strzero(d0.Month.ToString(), 2) + @"-" + StringExtensions.strzero(d0.Day.ToString(), 2) + @"T" +
                StringExtensions.strzero(d0.Hour.ToString(), 2) + @":" + StringExtensions.strzero(d0.Minute.ToString(), 2) + @":" + StringExtensions.strzero(d0.Second.ToString(), 2);
        }

        /// <summary>
        /// Same layout as AuditDateTime without the time part.
        /// </summary>
        private string AuditDate(DateTime d0)
        {
            return d0.Year.ToString() + @"-" + StringExtensions.strzero(d0.Month.ToString(), 2) + @"-" + StringExtensions.strzero(d0.Day.ToString(), 2);
        }

        /// <summary>
        /// Builds one element with the trimmed tag name. A null, empty or whitespace value gives an
        /// empty start-end pair when required and a self-closing element otherwise, so "Email" with
        /// "" and required false gives "&lt;Email/&gt;". Any other value goes through XmlKarCsere.
        /// </summary>
        private string AuditString(string tag, string s0, bool required)
        {
            if (string.IsNullOrWhiteSpace(s0))
            {
                if (required) return "<" + tag.Trim() + "></" + tag.Trim() + ">" ; else return "<" + tag.Trim() + @"/>";
            }
            else
            {
                return "<" + tag.Trim() + ">" + StringExtensions.XmlKarCsere(s0) + "</" + tag.Trim() + ">";
            }
        }
    }
}
