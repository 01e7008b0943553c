using System;
using System.IO;
using System.Linq;
using System.Text;
using banklib;
using Xunit;

namespace kontirdotnet.Tests
{
    // a lap Sberbank és Oberbank gombja: statocamsber / statocamober (852-es kódlap) camt-ot épít, ahogy a lap a cam2kivonat-nak adja
    public class BanklibTests : IDisposable
    {
        readonly string mappa = Path.Combine(Path.GetTempPath(), "banklibteszt_" + Guid.NewGuid().ToString("N"));

        public BanklibTests() { Directory.CreateDirectory(mappa); }
        public void Dispose() { Directory.Delete(mappa, true); }

        string Fajl(string nev, Encoding enc, params string[] sorok)
        {
            string f = Path.Combine(mappa, nev);
            File.WriteAllLines(f, sorok, enc);
            return f;
        }

        static object[] Tetel(ReportEntry2 n)
        {
            var t = n.NtryDtls[0].TxDtls[0];
            bool jov = n.CdtDbtInd == CreditDebitCode.CRDT;
            return new object[] { n.Amt.Value, n.CdtDbtInd, n.BookgDt.Item, jov ? t.RltdPties.Dbtr.Nm : t.RltdPties.Cdtr.Nm,
                jov ? t.RltdPties.DbtrAcct.Id.Item : t.RltdPties.CdtrAcct.Id.Item, t.RmtInf.Ustrd[0] };
        }

        [Fact]
        public void Sberbank_es_Oberbank_kivonat_camt_ba()
        {
            Encoding cp852 = Encoding.GetEncoding(852);
            var c = new banklibcommon();
            Assert.True(c.statocamsber(Fajl("sber1.stat", cp852,
                ":20:S1", ":25:40702810000000012345", ":28C:7/1", "86:PÉLDA KFT", ":60F:C240101HUF1000,00",
                ":61:C/A/B/240105/500,00", ":NS::32:ÁRVÍZTŰRŐ KFT", ":NS::38:11773016-11111111", ":NS::21:számla 12", "22:január",
                ":61:D/A/B/240106/200,50", ":NS::32:BETA BT", ":NS::34:jutalék",
                ":62F:C240131HUF1299,50")));
            var s = c.cam.BkToCstmrStmt.Stmt.Single();
            Assert.Equal(new object[] { "PÉLDA KFT", "40702810000000012345", "HUF", 1000m, 1299.5m, 500m, 200.5m },
                new object[] { c.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm, s.Acct.Id.Item, s.Acct.Ccy, s.Bal[0].Amt.Value, s.Bal[1].Amt.Value, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });
            Assert.Equal(new object[] { 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "ÁRVÍZTŰRŐ KFT", "11773016-11111111", "számla 12|január" }, Tetel(s.Ntry[0]));
            Assert.Equal(new object[] { 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6) }, Tetel(s.Ntry[1]).Take(3).ToArray());
            // a kivonat azonosítója a fájlé: a számla következő kivonata másik azonosítót kap (kivonatkeres nem utasítja el)
            string id1 = c.cam.BkToCstmrStmt.GrpHdr.MsgId;
            Assert.True(c.statocamsber(Fajl("sber2.stat", cp852,
                ":20:S2", ":25:40702810000000012345", ":28C:8/1", ":60F:C240201HUF1299,50", ":61:C/A/B/240205/1,00", ":62F:C240229HUF1300,50")));
            Assert.NotEqual(id1, c.cam.BkToCstmrStmt.GrpHdr.MsgId);
            Assert.DoesNotContain("40702810000000012345", id1);
            // hibás összeg: a konverter false-szal tér vissza
            Assert.False(new banklibcommon().statocamsber(Fajl("rossz.stat", cp852, ":60F:C240101HUF1000,00", ":61:C/A/B/240105/otszaz")));

            // Oberbank: a :61: C jelölése jóváírás, D terhelés; a tételek fordított sorrendben; hibás dátumú tétel értéknapja a mai nap; egyenleget a konverter nem visz át
            // funds code (R) nélküli tétel: az összeg első számjegye megmarad
            c = new banklibcommon();
            Assert.True(c.statocamober(Fajl("ober.sta", Encoding.ASCII,
                ":20:STARTUMS", ":25:10918001/00000012345678", ":28C:00012/001", ":60F:C240101HUF1000,00", ":61:2401040104C300,00NTRF", ":86:Befizetes",
                ":61:2401050105CR500,00NTRFNONREF", ":86:Jovairas", "/ORDP/ACME KFT", "/BENM/11773016-11111111", "/EREF/SZLA-12",
                ":61:2401060106DR200,50NTRFNONREF", ":86:Terheles", "/ORDP/BETA BT",
                ":61:2413991399DR1,00NTRF", ":86:rossz datum",
                ":62F:C240131HUF1298,50")));
            s = c.cam.BkToCstmrStmt.Stmt.Single();
            Assert.Equal(new object[] { "10918001/00000012345678", "00012/001", "HUF", 800m, 201.5m },
                new object[] { s.Acct.Id.Item, s.Id, s.Acct.Ccy, s.TxsSummry.TtlCdtNtries.Sum, s.TxsSummry.TtlDbtNtries.Sum });
            Assert.Equal(new object[] { 1m, CreditDebitCode.DBIT, DateTime.Today }, Tetel(s.Ntry[0]).Take(3).ToArray());
            Assert.Equal(new object[] { 200.5m, CreditDebitCode.DBIT, new DateTime(2024, 1, 6), "BETA BT" }, Tetel(s.Ntry[1]).Take(4).ToArray());
            Assert.Equal(new object[] { 500m, CreditDebitCode.CRDT, new DateTime(2024, 1, 5), "ACME KFT", "11773016-11111111", "SZLA-12" }, Tetel(s.Ntry[2]));
            Assert.Equal(new object[] { 300m, CreditDebitCode.CRDT, new DateTime(2024, 1, 4) }, Tetel(s.Ntry[3]).Take(3).ToArray());
        }
    }
}
