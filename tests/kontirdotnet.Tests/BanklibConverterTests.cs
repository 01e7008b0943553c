/*
 * Checks that banklibcommon's converters turn CIB and MKB MT940 files, Citi CSV and Wise CSV files
 * into one camt.053 statement, and that a bank's own camt.053 XML is read and then turned by
 * cam2kivonat into statement headers and items. Each test writes its input with Fajl into its own
 * temporary folder, runs a converter that must return true, takes the single statement with
 * Kivonat, and checks balances with Egyenleg and entries with Tetel. xUnit builds a new instance
 * for each test, so the constructor creates that folder and Dispose deletes it around every test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using banklib;
using Xunit;

namespace kontirdotnet.Tests
{
    public class BanklibConverterTests : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits, so every instance gets a distinct folder; Dispose
        /// removes it recursively along with every file written into it.
        /// </summary>
        readonly string mappa = Path.Combine(Path.GetTempPath(), "banklibcamt_" + Guid.NewGuid().ToString("N"));

        public BanklibConverterTests() { Directory.CreateDirectory(mappa); }
        public void Dispose() { Directory.Delete(mappa, true); }

        /// <summary>
        /// Encoding.ASCII turns any non-ASCII character into '?', so inputs with accented text use
        /// the overload that takes a code page.
        /// </summary>
        string Fajl(string nev, params string[] sorok)
        {
            return Fajl(nev, Encoding.ASCII, sorok);
        }

        string Fajl(string nev, Encoding enc, params string[] sorok)
        {
            string f = Path.Combine(mappa, nev);
            File.WriteAllLines(f, sorok, enc);
            return f;
        }

        // a konverter camt-ja, ahogy a lap a cam2kivonat-nak adja
        static AccountStatement2 Kivonat(banklibcommon c)
        {
            // Single fails the test when the converter built no statement or more than one.
            return c.cam.BkToCstmrStmt.Stmt.Single();
        }

        /// <summary>
        /// Picks the opening (OPBD) and closing (CLBD) balance by casting the type choice; Single
        /// fails if either is missing or doubled. All six values go into one array comparison, so a
        /// failure shows them together; both totals are expected positive.
        /// </summary>
        static void Egyenleg(AccountStatement2 s, string szamla, string dnem, decimal nyito, DateTime nyitodat, decimal zaro, DateTime zarodat, decimal jovairas, decimal terheles)
        {
            Assert.Equal(szamla, s.Acct.Id.Item);
            Assert.Equal(dnem, s.Acct.Ccy);
            var ny = s.Bal.Single(b => (BalanceType12Code)b.Tp.CdOrPrtry.Item == BalanceType12Code.OPBD);
            var z = s.Bal.Single(b => (BalanceType12Code)b.Tp.CdOrPrtry.Item == BalanceType12Code.CLBD);
            Assert.Equal(new object[] { nyito, nyitodat, zaro, zarodat, jovairas, terheles },
                new object[] { ny.Amt.Value, ny.Dt.Item, z.Amt.Value, z.Dt.Item, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });
        }

        /// <summary>
        /// Checks only the first NtryDtls, TxDtls and unstructured line, and compares datum with
        /// both booking and value date. The counterparty is the debtor for a credit and the
        /// creditor for a debit.
        /// </summary>
        static void Tetel(ReportEntry2 n, decimal osszeg, CreditDebitCode cd, DateTime datum, string partner, string szamla, string kozlemeny)
        {
            var t = n.NtryDtls[0].TxDtls[0];
            bool jov = cd == CreditDebitCode.CRDT;
            Assert.Equal(new object[] { osszeg, cd, datum, datum, partner, szamla, kozlemeny },
                new object[] { n.Amt.Value, n.CdtDbtInd, n.BookgDt.Item, n.ValDt.Item,
                    jov ? t.RltdPties.Dbtr.Nm : t.RltdPties.Cdtr.Nm, jov ? t.RltdPties.DbtrAcct.Id.Item : t.RltdPties.CdtrAcct.Id.Item, t.RmtInf.Ustrd[0] });
        }

        // MT940: a :60F:/:62F: egyenleg és a :61: tétel C jele jóváírás (pozitív, CRDT), D jele terhelés (negatív, DBIT)
        [Fact]
        public void MT940_kivonatok_camt_ba()
        {
            // CIB (xml gomb, Cibkiv)
            var c = new banklibcommon();
            // Worked :86: case: BA and BB join into the account HU12 + 34 = HU1234, BX and BY into
            // the name "ACME " + "KFT", and CN is the remittance. Only the first :61: has an entry
            // date (0105). Closing 1299,50 = 1000 + 500 − 200,50.
            Assert.True(c.statocamcibkiv(Fajl("cib.sta",
                ":20:CIB", ":25:10700024-12345678-51100005", ":28C:3/1", ":60F:C240101HUF1000,00",
                ":61:2401050105C500,00NTRFNONREF", ":86:ATUTALAS/BAHU12/BB34/BXACME /BYKFT/CNSZLA-12",
                ":61:240106D200,50NTRF", ":86:DIJ/BA11773016/BXBETA BT/CNdij",
                ":62F:C240131HUF1299,50")));
            var s = Kivonat(c);
            Assert.Equal("3/1", s.Id);
            Egyenleg(s, "10700024-12345678-51100005", "HUF", 1000m, new DateTime(2024, 1, 1), 1299.5m, new DateTime(2024, 1, 31), 500m, 200.5m);
            Tetel(s.Ntry[0], 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "ACME KFT", "HU1234", "SZLA-12");
            Tetel(s.Ntry[1], 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "BETA BT", "11773016", "dij");
            // visszavont jóváírás (RC): terhelés
            c = new banklibcommon();
            // A minimal file with no :20: or :28C: still converts; the closing 900 is 1000 − 100.
            Assert.True(c.statocamcibkiv(Fajl("cibrc.sta", ":25:1", ":60F:C240101HUF1000,00", ":61:2401070107RC100,00NTRF", ":62F:C240131HUF900,00")));
            s = Kivonat(c);
            Assert.Equal(new object[] { 100m, CreditDebitCode.DBIT, 0m, 100m }, new object[] { s.Ntry[0].Amt.Value, s.Ntry[0].CdtDbtInd, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });

            // MKB PCBankár: 852-es kódlap
            c = new banklibcommon();
            // MKB layout: the account comes from :GMC01: without the trailing " HU", amounts use a
            // dot, the line after each :61: holds account\name, the first :86: line becomes
            // AddtlTxInf and the next line the remittance.
            Assert.True(c.statocammkb(Fajl("mkb.sta", Encoding.GetEncoding(852),
                ":20:OPERATIVE", ":GMC01:10300002-10111111-49020011 HU", ":28C:00005", ":60F:D240101HUF1000.00",
                ":61:2401050105CK500.00NTRF", "11773016-11111111\\ÁRVÍZTŰRŐ KFT", ":86:Átutalás", "SZLA-12",
                ":61:2401060106DK200.50NTRF", "11600006-22222222\\BETA BT", ":86:Kartyadij", "DIJ",
                ":62F:C240131HUF1299.50", "-"), 11));
            s = Kivonat(c);
            Assert.Equal("00005", s.Id);
            // D in :60F: makes the opening −1000. The closing 1299,50 is not −1000 + 500 − 200,50
            // = −700,50, so the balances come from :60F:/:62F: and are not recomputed from the
            // entries.
            Egyenleg(s, "10300002-10111111-49020011", "HUF", -1000m, new DateTime(2024, 1, 1), 1299.5m, new DateTime(2024, 1, 31), 500m, 200.5m);
            Tetel(s.Ntry[0], 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "ÁRVÍZTŰRŐ KFT", "11773016-11111111", "SZLA-12\\");
            Tetel(s.Ntry[1], 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "BETA BT", "11600006-22222222", "DIJ\\");
            Assert.Equal("Átutalás", s.Ntry[0].NtryDtls[0].TxDtls[0].AddtlTxInf);

            // CIB (b43 gomb, Cibtxt): a :61: típuskódja a tétel banki kódja
            c = new banklibcommon();
            // Here :86: holds only a name; the test checks that the type code after the amount
            // (NTRF, NCHG) becomes the entry's Domn code.
            Assert.True(c.statocamcib(Fajl("cib.txt",
                ":20:CIB", ":25:10700024-12345678-51100005", ":28C:3/1", ":60F:D240101HUF1000,00",
                ":61:2401050105C500,00NTRFNONREF", ":86:ACME KFT",
                ":61:240106D200,50NCHG", ":86:szamlavezetesi dij",
                ":62F:C240131HUF1299,50")));
            s = Kivonat(c);
            Assert.Equal(new[] { "CIB10700024-12345678-51100005", "3/1" }, new[] { c.cam.BkToCstmrStmt.GrpHdr.MsgId, s.Id });
            Egyenleg(s, "10700024-12345678-51100005", "HUF", -1000m, new DateTime(2024, 1, 1), 1299.5m, new DateTime(2024, 1, 31), 500m, 200.5m);
            Assert.Equal(new object[] { 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "NTRF", 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "NCHG" },
                new object[] { s.Ntry[0].Amt.Value, s.Ntry[0].CdtDbtInd, s.Ntry[0].BookgDt.Item, s.Ntry[0].BkTxCd.Domn.Cd,
                    s.Ntry[1].Amt.Value, s.Ntry[1].CdtDbtInd, s.Ntry[1].BookgDt.Item, s.Ntry[1].BkTxCd.Domn.Cd });

            // a kivonat fejei és tételei, ahogy a lap a cam2kivonat után mutatja: jóváírás 1, terhelés 0
            Assert.True(c.cam2kivonat(7));
            var fej = c.kivonat.kivonatfej.Single();
            Assert.Equal(new object[] { -1000m, 1299.5m, (short)1, 500m, (short)0, 200.5m },
                new object[] { fej.nyito, fej.zaro, fej.tetelek[0].creditdebit, fej.tetelek[0].ertek, fej.tetelek[1].creditdebit, fej.tetelek[1].ertek });

            // hibás összeg: a konverter saját catch-ága false-szal tér vissza; nem camt fájlt a DeSerialise nem olvas be
            Assert.False(new banklibcommon().statocamcibkiv(Fajl("rossz.sta", ":60F:C240101HUF1000,00", ":61:240105Cotszaz", ":62F:C240131HUF1000,00")));
            Assert.False(new banklibcommon().DeSerialise(Fajl("nemcamt.xml", "<Document><x/></Document>")));
        }

        [Fact]
        public void Citi_csv_camt_ba()
        {
            var c = new banklibcommon();
            // Worked STA2 fields (0-based): account = field 5 + field 4 (4070281099 + 0001),
            // amount 7, day-month-year date 13, STA0/STA1 in 14 for credit/debit, remittance =
            // trimmed field 15 + field 16, partner 23, and field 2 becomes AddtlTxInf. STA1 gives
            // account, Id, opening balance and currency; STA3 field 2 gives the closing balance.
            Assert.True(c.citistatocam(Fajl("citi.csv",
                "STA1,40817810000001234567,ACME OOO,01-02-2024,K-77,1000,x,RUB",
                "STA2,a,elso jovairas,c,0001,4070281099,x,500,x,x,x,x,x,05-01-2024,STA0,fizetes ,\"szla, 12\",,,x,x,x,x,PARTNER OOO",
                "STA2,a,dij,c,0002,4070281088,x,200,x,x,x,x,x,06-01-2024,STA1,jutalek,,,,x,x,x,x,BANK OOO",
                "STA3,x,1300,x,x,x,200,500")));
            var s = Kivonat(c);
            Assert.Equal("K-77", s.Id);
            // Both balance dates are those of the first and last entry (5 and 6 January), not the
            // 01-02-2024 in the STA1 row.
            Egyenleg(s, "40817810000001234567", "RUB", 1000m, new DateTime(2024, 1, 5), 1300m, new DateTime(2024, 1, 6), 500m, 200m);
            Tetel(s.Ntry[0], 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "PARTNER OOO", "40702810990001", "fizetesszla, 12");
            Tetel(s.Ntry[1], 200m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "BANK OOO", "40702810880002", "jutalek");
            Assert.Equal("elso jovairas", s.Ntry[0].NtryDtls[0].TxDtls[0].AddtlTxInf);
            // magyar gépen is: a tizedespontos egyenleg nem a gép kultúrájával olvasódik
            var kultura = CultureInfo.CurrentCulture;
            // hu-HU uses a decimal comma, so reading 1000.50 as 1000.5 shows that parsing uses a
            // fixed culture; the finally block restores the culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("hu-HU");
            try
            {
                c = new banklibcommon();
                Assert.True(c.citistatocam(Fajl("citi2.csv", "STA1,4081,ACME OOO,01-02-2024,K-78,1000.50,x,RUB", "STA3,x,1300.25")));
                s = Kivonat(c);
                Assert.Equal(new[] { 1000.5m, 1300.25m }, new[] { s.Bal[0].Amt.Value, s.Bal[1].Amt.Value });
            }
            finally { CultureInfo.CurrentCulture = kultura; }
        }

        [Fact]
        public void Wise_csv_camt_ba()
        {
            var c = new banklibcommon();
            // The header row is skipped, and dates are read as year.month.day. A positive Amount
            // is a credit, and a negative one is a debit at its absolute value. Reference becomes
            // the remittance and Description becomes AddtlTxInf.
            Assert.True(c.wisetocam(Fajl("wise.csv",
                "ID,Date,Amount,Currency,Description,Reference,a,b,c,d,Payer Name,Payee Name,Payee Account",
                "W1,2024.01.05,500.00,EUR,Befizetes,SZLA-12,x,x,x,x,ACME Ltd,,",
                "W2,2024.01.06,-200.50,EUR,Kifizetes,\"dij, januar\",x,x,x,x,,BETA GmbH,DE89370400440532013000")));
            var s = Kivonat(c);
            Assert.Equal("EUR", s.Acct.Ccy);
            // The file has no balances, so both are 0, dated by the first and last row.
            Assert.Equal(new object[] { 0m, new DateTime(2024, 1, 5), 0m, new DateTime(2024, 1, 6), 500m, 200.5m },
                new object[] { s.Bal[0].Amt.Value, s.Bal[0].Dt.Item, s.Bal[1].Amt.Value, s.Bal[1].Dt.Item, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });
            // a tételek fordított sorrendben; az idézőjeles mező vesszője megmarad
            Tetel(s.Ntry[0], 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "BETA GmbH", "DE89370400440532013000", "dij, januar");
            // With no payer account column, a credit uses Payer Name as both name and account,
            // while a debit uses Payee Name and Payee Account.
            Tetel(s.Ntry[1], 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "ACME Ltd", "ACME Ltd", "SZLA-12");
            Assert.Equal("Kifizetes", s.Ntry[0].NtryDtls[0].TxDtls[0].AddtlTxInf);
        }

        [Fact]
        public void Bank_camt053_beolvasas()
        {
            // Covers both forms of each choice: IBAN and Othr account ids, balances dated by Dt
            // and by DtTm, and a Domn and a proprietary transaction code.
            string xml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<Document xmlns=""urn:iso:std:iso:20022:tech:xsd:camt.053.001.02""><BkToCstmrStmt>
<GrpHdr><MsgId>MSG-1</MsgId><CreDtTm>2024-02-01T08:00:00</CreDtTm></GrpHdr>
<Stmt><Id>STM-1</Id><ElctrncSeqNb>1</ElctrncSeqNb><CreDtTm>2024-02-01T08:00:00</CreDtTm>
<FrToDt><FrDtTm>2024-01-01T00:00:00</FrDtTm><ToDtTm>2024-01-31T23:59:59</ToDtTm></FrToDt>
<Acct><Id><Othr><Id>11773016-11111111</Id></Othr></Id><Ccy>HUF</Ccy><Ownr><Nm>ACME KFT</Nm></Ownr></Acct>
<Bal><Tp><CdOrPrtry><Cd>OPBD</Cd></CdOrPrtry></Tp><Amt Ccy=""HUF"">1000.00</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2024-01-01</Dt></Dt></Bal>
<Bal><Tp><CdOrPrtry><Cd>CLBD</Cd></CdOrPrtry></Tp><Amt Ccy=""HUF"">1299.50</Amt><CdtDbtInd>CRDT</CdtDbtInd><Dt><DtTm>2024-01-31T23:59:59</DtTm></Dt></Bal>
<TxsSummry><TtlNtries><NbOfNtries>2</NbOfNtries></TtlNtries><TtlCdtNtries><NbOfNtries>1</NbOfNtries><Sum>500.00</Sum></TtlCdtNtries><TtlDbtNtries><NbOfNtries>1</NbOfNtries><Sum>200.50</Sum></TtlDbtNtries></TxsSummry>
<Ntry><NtryRef>1</NtryRef><Amt Ccy=""HUF"">500.00</Amt><CdtDbtInd>CRDT</CdtDbtInd><Sts>BOOK</Sts><BookgDt><Dt>2024-01-05</Dt></BookgDt><ValDt><Dt>2024-01-05</Dt></ValDt><AcctSvcrRef>X1</AcctSvcrRef>
<BkTxCd><Domn><Cd>PMNT</Cd><Fmly><Cd>RCDT</Cd><SubFmlyCd>DMCT</SubFmlyCd></Fmly></Domn></BkTxCd>
<NtryDtls><TxDtls><Refs><EndToEndId>E2E</EndToEndId></Refs><RltdPties><Dbtr><Nm>BETA BT</Nm></Dbtr><DbtrAcct><Id><IBAN>HU42117730161111101800000000</IBAN></Id></DbtrAcct></RltdPties><RmtInf><Ustrd>SZLA-12</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>
<Ntry><NtryRef>2</NtryRef><Amt Ccy=""HUF"">200.50</Amt><CdtDbtInd>DBIT</CdtDbtInd><Sts>BOOK</Sts><BookgDt><Dt>2024-01-06</Dt></BookgDt><ValDt><Dt>2024-01-07</Dt></ValDt>
<BkTxCd><Prtry><Cd>DIJ</Cd></Prtry></BkTxCd>
<NtryDtls><TxDtls><RltdPties><Cdtr><Nm>GAMMA ZRT</Nm></Cdtr><CdtrAcct><Id><Othr><Id>10700024-22222222</Id></Othr></Id></CdtrAcct></RltdPties><RmtInf><Ustrd>dij</Ustrd></RmtInf><AddtlTxInf>szamlavezetes</AddtlTxInf></TxDtls></NtryDtls></Ntry>
</Stmt></BkToCstmrStmt></Document>";
            var b = new banklibcommon();
            Assert.True(b.DeSerialiseString(xml));
            var s = b.cam.BkToCstmrStmt.Stmt.Single();
            // Othr ids come back as GenericAccountIdentification1, while an IBAN comes back as the
            // string itself, which Tetel compares directly.
            Assert.Equal(new object[] { "MSG-1", "STM-1", "11773016-11111111", "HUF", new DateTime(2024, 1, 31, 23, 59, 59) },
                new object[] { b.cam.BkToCstmrStmt.GrpHdr.MsgId, s.Id, ((GenericAccountIdentification1)s.Acct.Id.Item).Id, s.Acct.Ccy, s.FrToDt.ToDtTm });
            Assert.Equal(new object[] { BalanceType12Code.OPBD, 1000m, new DateTime(2024, 1, 1), BalanceType12Code.CLBD, 1299.5m, new DateTime(2024, 1, 31, 23, 59, 59), 500m, 200.5m },
                new object[] { s.Bal[0].Tp.CdOrPrtry.Item, s.Bal[0].Amt.Value, s.Bal[0].Dt.Item, s.Bal[1].Tp.CdOrPrtry.Item, s.Bal[1].Amt.Value, s.Bal[1].Dt.Item, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });
            Tetel(s.Ntry[0], 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "BETA BT", "HU42117730161111101800000000", "SZLA-12");
            var t = s.Ntry[1].NtryDtls[0].TxDtls[0];
            Assert.Equal(new object[] { 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 7), "DIJ", "GAMMA ZRT", "10700024-22222222", "szamlavezetes" },
                new object[] { s.Ntry[1].Amt.Value, s.Ntry[1].CdtDbtInd, s.Ntry[1].ValDt.Item, s.Ntry[1].BkTxCd.Prtry.Cd, t.RltdPties.Cdtr.Nm, ((GenericAccountIdentification1)t.RltdPties.CdtrAcct.Id.Item).Id, t.AddtlTxInf });
            // a kivonat a beolvasott camt-ból: fej és tételek, ahogy a lap könyvelésre kínálja
            Assert.True(b.cam2kivonat(7));
            var fej = b.kivonat.kivonatfej.Single();
            // kivdatum is the date part of ToDtTm (2024-01-31T23:59:59 gives 2024-01-31), and
            // kivbizszam is the statement Id.
            Assert.Equal(new object[] { "MSG-1", 7, "STM-1", "11773016-11111111", 1000m, 1299.5m, 500m, 200.5m, "HUF", new DateTime(2024, 1, 31) },
                new object[] { b.kivonat.msgid, b.kivonat.kruserid, fej.kivbizszam, fej.bankszam, fej.nyito, fej.zaro, fej.jovairas, fej.terheles, fej.dnem, fej.kivdatum });
            var k1 = fej.tetelek[0];
            var k2 = fej.tetelek[1];
            // sorszam is the one-based index padded to six digits, and erteknap is the value date.
            // banktrankod joins the domain, family and subfamily codes (PMNT+RCDT+DMCT), or takes
            // the proprietary code, as with DIJ below.
            Assert.Equal(new object[] { "000001", new DateTime(2024, 1, 5), "PMNTRCDTDMCT", "HU42117730161111101800000000", "BETA BT", "SZLA-12", 500m, (short)1 },
                new object[] { k1.sorszam, k1.erteknap, k1.banktrankod, k1.ellenszamla, k1.pnev, k1.kozlemeny, k1.ertek, k1.creditdebit });
            // erteknap is the 7th here although the entry was booked on the 6th, and bankmegj
            // takes AddtlTxInf.
            Assert.Equal(new object[] { "000002", new DateTime(2024, 1, 7), "DIJ", "szamlavezetes", "10700024-22222222", "GAMMA ZRT", "dij", 200.5m, (short)0 },
                new object[] { k2.sorszam, k2.erteknap, k2.banktrankod, k2.bankmegj, k2.ellenszamla, k2.pnev, k2.kozlemeny, k2.ertek, k2.creditdebit });
            // OTP: a számla devizanem nélkül jön, az egyenlegek devizaneme pótolja
            s.Acct.Ccy = null;
            b.OtpDeviza();
            Assert.Equal("HUF", s.Acct.Ccy);
            // A truncated document must make DeSerialiseString return false rather than throw.
            Assert.False(b.DeSerialiseString("<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:camt.053.001.02\"><BkToCstmrStmt>"));
        }
    }
}
