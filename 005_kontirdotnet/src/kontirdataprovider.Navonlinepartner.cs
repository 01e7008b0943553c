/*
 * Finds or creates the supplier partner for an invoice read from online invoice data, in two
 * schema versions. Matching uses the first eight characters of the tax number, and a partner is
 * inserted only when no visible match exists. The new row is saved at once so its partnerid can be
 * returned. The file also holds three database helpers: finding the cash account for a currency,
 * handing out the next filing number per year, month, journal and letter, and creating a date
 * index on kontirsav.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using System.Data.OleDb;
using System.Data;
using System.Windows.Controls;
using System.Data.Entity;
using System.ServiceModel;
using System.Xml.Serialization;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns the partnerid for the supplier of the first element of invoiceMain.Items, and 0
        /// when no usable tax number is present.
        /// </summary>
        public int Navonlinepartner(kontirdataEntities ent, navonline.InvoiceData on)
        {
            int partnerid = 0;
            navonline.InvoiceType invoice = on.invoiceMain.Items[0] as navonline.InvoiceType;

            navonline.SupplierInfoType suppl = invoice.invoiceHead.supplierInfo;

            // The eight-character prefix of the tax number is the lookup key. A group member's own
            // number, when given, takes precedence over the group's supplierTaxNumber.
            string vos = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId.SafeSubstring(0, 8);
            if (suppl.groupMemberTaxNumber != null && !String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId))
            {
                vos = suppl.groupMemberTaxNumber.taxpayerId.SafeSubstring(0, 8);
            }

            if (!String.IsNullOrWhiteSpace(vos))
            {
                // Matches by prefix against the stored adoszam, so a stored "12345678-2-41"
                // matches the key "12345678". Partners whose megjelenik is not 1 are ignored, and
                // when several match, the first one returned is used.
                partner p = ent.partner.FirstOrDefault(x => x.adoszam.StartsWith(vos.Trim()) && x.megjelenik == 1);
                if (p != null && !String.IsNullOrWhiteSpace(p.adoszam))
                    partnerid = p.partnerid;
                else
                {
                    p = new partner();
                    p.nev1 = suppl.supplierName.SafeSubstring(0, 40);
                    // The stored number is taxpayerId plus "-vatCode-countyCode", but only when
                    // both codes are non-blank. For example, 12345678 with codes 2 and 41 gives
                    // 12345678-2-41; otherwise the bare taxpayerId is stored.
                    if (suppl.groupMemberTaxNumber == null || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId))
                        p.adoszam = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.vatCode)) ? "-" + suppl.supplierTaxNumber.vatCode + "-" + suppl.supplierTaxNumber.countyCode : String.Empty);
                    else
                        p.adoszam = suppl.groupMemberTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.vatCode)) ? "-" + suppl.groupMemberTaxNumber.vatCode + "-" + suppl.groupMemberTaxNumber.countyCode : String.Empty);

                    // csopadoszam holds the group's number, in the same format, only when the
                    // member number was used. Otherwise it stays null.
                    if (suppl.groupMemberTaxNumber == null || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId)) p.csopadoszam = null;
                    else p.csopadoszam = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.vatCode)) ? "-" + suppl.supplierTaxNumber.vatCode + "-" + suppl.supplierTaxNumber.countyCode : String.Empty);
                    p.euadoszam = suppl.communityVatNumber;
                    p.bankszam = suppl.supplierBankAccountNumber;
                    // The address variant is chosen by runtime type name. Each field is cut with
                    // SafeSubstring to the partner column lengths of 8, 30, 10 and 5 characters.
                    if (suppl.supplierAddress.Item.GetType().Name == "DetailedAddressType")
                    {
                        navonline.DetailedAddressType a = suppl.supplierAddress.Item as navonline.DetailedAddressType;
                        p.irsz = a.postalCode.SafeSubstring(0, 8);
                        p.telepules = a.city.SafeSubstring(0, 30);
                        p.utca = a.streetName.SafeSubstring(0, 30);
                        p.kozterjell = a.publicPlaceCategory.SafeSubstring(0, 10);
                        p.hazszam = a.number.SafeSubstring(0, 5);
                        p.epulet = a.building.SafeSubstring(0, 5);
                        p.lepcsohaz = a.staircase.SafeSubstring(0, 5);
                        p.emelet = a.floor.SafeSubstring(0, 5);
                        p.ajto = a.door.SafeSubstring(0, 5);
                    }

                    // A simple address fills only postal code and city, and puts its free-text
                    // detail into utca.
                    if (suppl.supplierAddress.Item.GetType().Name == "SimpleAddressType")
                    {
                        navonline.SimpleAddressType a = suppl.supplierAddress.Item as navonline.SimpleAddressType;
                        p.irsz = a.postalCode.SafeSubstring(0, 8);
                        p.telepules = a.city.SafeSubstring(0, 30);
                        p.utca = a.additionalAddressDetail.SafeSubstring(0, 30);

                    }
                    // New partners record the current user and get megjelenik = 1, so later
                    // lookups by this method find them.
                    p.kruserid = prgvar.Aktuseradat.kruserid;
                    p.megjelenik = 1;
                    ent.partner.Add(p);
                    // SaveChanges runs before partnerid is read, so the key assigned on insert is
                    // the value returned.
                    ent.SaveChanges();
                    partnerid = p.partnerid;
                }
            }

            return partnerid;
        }

        /// <summary>
        /// Does the same lookup and insert for the navonline30 schema. It also null-checks the
        /// simple address cast and sets hasznalt to 0 on new partners.
        /// </summary>
        public int Navonlinepartner30(kontirdataEntities ent, navonline30.InvoiceData on)
        {
            int partnerid = 0;
            navonline30.InvoiceType invoice = on.invoiceMain.Items[0] as navonline30.InvoiceType;

            navonline30.SupplierInfoType suppl = invoice.invoiceHead.supplierInfo;

            string vos = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId.SafeSubstring(0, 8);
            if (suppl.groupMemberTaxNumber != null && !String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId))
            {
                vos = suppl.groupMemberTaxNumber.taxpayerId.SafeSubstring(0, 8);
            }

            if (!String.IsNullOrWhiteSpace(vos))
            {
                partner p = ent.partner.FirstOrDefault(x => x.adoszam.StartsWith(vos.Trim()) && x.megjelenik == 1);
                if (p != null && !String.IsNullOrWhiteSpace(p.adoszam))
                    partnerid = p.partnerid;
                else
                {
                    p = new partner();
                    p.nev1 = suppl.supplierName.SafeSubstring(0, 40);
                    if (suppl.groupMemberTaxNumber == null || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId))
                        p.adoszam = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.vatCode)) ? "-" + suppl.supplierTaxNumber.vatCode + "-" + suppl.supplierTaxNumber.countyCode : String.Empty);
                    else
                        p.adoszam = suppl.groupMemberTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.vatCode)) ? "-" + suppl.groupMemberTaxNumber.vatCode + "-" + suppl.groupMemberTaxNumber.countyCode : String.Empty);

                    if (suppl.groupMemberTaxNumber == null || String.IsNullOrWhiteSpace(suppl.groupMemberTaxNumber.taxpayerId)) p.csopadoszam = null;
                    else p.csopadoszam = invoice.invoiceHead.supplierInfo.supplierTaxNumber.taxpayerId + (!(String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.countyCode) || String.IsNullOrWhiteSpace(suppl.supplierTaxNumber.vatCode)) ? "-" + suppl.supplierTaxNumber.vatCode + "-" + suppl.supplierTaxNumber.countyCode : String.Empty);
                    p.euadoszam = suppl.communityVatNumber;
                    p.bankszam = suppl.supplierBankAccountNumber;
                    if (suppl.supplierAddress.Item.GetType().Name == "DetailedAddressType")
                    {
                        navonline30.DetailedAddressType a = suppl.supplierAddress.Item as navonline30.DetailedAddressType;
                        p.irsz = a.postalCode.SafeSubstring(0, 8);
                        p.telepules = a.city.SafeSubstring(0, 30);
                        p.utca = a.streetName.SafeSubstring(0, 30);
                        p.kozterjell = a.publicPlaceCategory.SafeSubstring(0, 10);
                        p.hazszam = a.number.SafeSubstring(0, 5);
                        p.epulet = a.building.SafeSubstring(0, 5);
                        p.lepcsohaz = a.staircase.SafeSubstring(0, 5);
                        p.emelet = a.floor.SafeSubstring(0, 5);
                        p.ajto = a.door.SafeSubstring(0, 5);
                    }

                    if (suppl.supplierAddress.Item.GetType().Name == "SimpleAddressType")
                    {
                        navonline30.SimpleAddressType a = suppl.supplierAddress.Item as navonline30.SimpleAddressType;
                        if (a != null)
                        {
                            p.irsz = a.postalCode.SafeSubstring(0, 8);
                            p.telepules = a.city.SafeSubstring(0, 30);
                            p.utca = a.additionalAddressDetail.SafeSubstring(0, 30);
                        }
                    }
                    p.kruserid = prgvar.Aktuseradat.kruserid;
                    p.megjelenik = 1;
                    p.hasznalt = 0;
                    ent.partner.Add(p);
                    ent.SaveChanges();
                    partnerid = p.partnerid;
                }
            }

            return partnerid;
        }

        /// <summary>
        /// Returns the account number (f01) of the cash account whose currency parameter equals
        /// valutaiso, in the period containing d0. Returns an empty string if no account matches.
        /// </summary>
        public string getvalutapenztar(kontirdataEntities ent, string valutaiso, DateTime d0)
        {
            string s0 = string.Empty;

            string s = string.Empty;

            // Database.SqlQuery fills {0} as a parameter with the period id. The account condition
            // from Fokonyviszamok2like is appended inside the parentheses.
            s += "SELECT szamlatukor.* FROM szamlatukor where szamlatukor.idoszak_azonosito = {0} and(";

            // GetIdoszak supplies both the period id for the filter and the parameter sheet
            // (hpparam) used for the currency lookup below.
            idoszakwidthparams widthpar = GetIdoszak(d0);

            // a pénztárak (forint és deviza) főkönyvi számai és számlánként a devizanem, ahogy a paraméterlap (altparfokonyviszamok) írja
            string s1 = strproc.FindStringParam(widthpar.hpparam, "kt_penz_fkszamok", "") + "," + strproc.FindStringParam(widthpar.hpparam, "kt_deviza_fkszamok", "");
            s += Fokonyviszamok2like(s1);


            s += ")";

            var s2 = ent.Database.SqlQuery<szamlatukor>(s, widthpar.idoszak_azonosito);

            foreach (szamlatukor o in s2)
            {
                // Each account's currency comes from the hpparam entry "dev_raszam_" + account.
                // When several accounts match, the last one enumerated wins.
                if (strproc.FindStringParam(widthpar.hpparam, "dev_raszam_" + o.f01, String.Empty) == valutaiso) s0 = o.f01;
            }


            return s0;

        }

        /// <summary>
        /// Hands out the next sequence number for the key (ev, ho, konyvtip, betu) and persists it
        /// before returning.
        /// </summary>
        public int Getiktatoszam(kontirdataEntities ent, short ev, short ho, short konyvtip, string betu)
        {
            int iktatoszam = 0;

            iktat ot = ent.iktat.FirstOrDefault(x => x.iktatev == ev && x.iktatho == ho && x.iktatnaplo == konyvtip && x.iktatbetu == betu);
            if (ot != null)
            {
                // For an existing counter, a stored 41 becomes 42, is written back, and 42 is
                // returned.
                iktatoszam = ot.iktatsorszam + 1;
                ot.iktatsorszam = iktatoszam;
                ent.Entry(ot).State = System.Data.Entity.EntityState.Modified;
            }
            else
            {
                // A key seen for the first time gets number 1, stored in the new row.
                ot = new iktat { iktatbetu = betu, iktatev = ev, iktatho = ho, iktatnaplo = konyvtip, iktatsorszam = 1 };
                ent.iktat.Add(ot);
                iktatoszam = 1;
            }
            // This single SaveChanges saves every pending change tracked by the caller's context,
            // not only the counter.
            ent.SaveChanges();

            return iktatoszam;

        }

        /// <summary>
        /// Runs one DDL batch over its own SqlConnection opened on ConnString, independent of any
        /// EF context.
        /// </summary>
        public void indexel_idx_kontirsav_datum()
        {
            using (SqlConnection cn = new SqlConnection(ConnString))
            {
                cn.Open();

                // a tételek dátumindexe (kontir.sql kontirsav: s05 dátum, kulcs, konyvtip, devrovnev, devertek); egyszer jön létre
                string ss = @"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'idx_kontirsav_datum' AND object_id = OBJECT_ID(N'dbo.kontirsav'))
                    CREATE NONCLUSTERED INDEX idx_kontirsav_datum
                    ON [dbo].[kontirsav] ([s05])
                    INCLUDE ([kulcs],[idoszak_azonosito],[konyvtip],[devrovnev],[devertek]); ";

                SqlCommand cmd = new SqlCommand(ss, cn);
                int iLo1 = cmd.ExecuteNonQuery();
                cn.Close();
            }

        }

    }
}
