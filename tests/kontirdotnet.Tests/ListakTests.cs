/*
 * Checks the SQL that the kontirdataprovider list builders return, without a database. Each text
 * must parse as T-SQL, and every table and qualified column it names must appear in a CREATE TABLE
 * of database/kontir.sql, found by walking up from the test's base folder. ScriptDom parses each
 * text, the Nevek visitor gathers its names, and regular expressions build the schema map. The
 * other tests look for particular filter fragments in the built strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Listák (listaktree): the SQL the list providers build, and their rules that run without the database
    public class ListakTests
    {
        /// <summary>
        /// GetUninitializedObject skips the constructor, so the builders run with every provider
        /// field at its default.
        /// </summary>
        static kontirdataprovider Provider() => (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));

        /// <summary>
        /// Walks up one parent folder at a time until the schema file shows up. If it never does,
        /// GetDirectoryName returns null at the root and Path.Combine throws.
        /// </summary>
        static string Sema()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "005_kontirdotnet", "database", "kontir.sql"))) dir = Path.GetDirectoryName(dir);
            return File.ReadAllText(Path.Combine(dir, "005_kontirdotnet", "database", "kontir.sql"));
        }

        /// <summary>
        /// Accept calls these overrides for every matching node of the tree, subqueries included,
        /// collecting all table and column references and the CTE names.
        /// </summary>
        class Nevek : TSqlFragmentVisitor
        {
            public List<NamedTableReference> Tablak = new List<NamedTableReference>();
            public List<ColumnReferenceExpression> Oszlopok = new List<ColumnReferenceExpression>();
            public HashSet<string> Cte = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public override void Visit(NamedTableReference n) { Tablak.Add(n); }
            public override void Visit(ColumnReferenceExpression n) { Oszlopok.Add(n); }
            public override void Visit(CommonTableExpression n) { Cte.Add(n.ExpressionName.Value); }
        }

        // every list SQL parses as T-SQL and each table and alias.column it names is one kontir.sql creates
        [Fact]
        public void Listak_SQL_szovegei_a_kontir_sql_tablait_es_oszlopait_nevezik()
        {
            // Maps each dbo table to its column names. The lazy pattern ends a table at its own
            // line holding only ");", which is why CRLF is first turned into LF. A column is the
            // first word of each indented line of the body, matched in any letter case.
            var tablak = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(Sema().Replace("\r\n", "\n"), @"CREATE TABLE dbo\.(\w+) \((.*?)\n\);", RegexOptions.Singleline))
                tablak[m.Groups[1].Value] = new HashSet<string>(Regex.Matches(m.Groups[2].Value, @"^\s+(\w+)\s", RegexOptions.Multiline).Cast<Match>().Select(x => x.Groups[1].Value), StringComparer.OrdinalIgnoreCase);

            var p = Provider();
            // These values switch on the optional branches (the account list, partner group and
            // item type), so their SQL is checked too.
            var par = new Listaparams { fokonyviszamtol = "311,312", fokonyviszamig = "3819", vevok = true, partnerek = 2, pcsopid = 3, teteltipus = 1, tipus = 1 };
            // The method is not public, so it is reached through reflection.
            var korositott = typeof(kontirdataprovider).GetMethod("KorositottListasqlosszeallit", BindingFlags.NonPublic | BindingFlags.Instance);
            var sqlek = new Dictionary<string, string>
            {
                { "T004 karton", p.KartonlistaDetailsql(par, "311") },
                { "T005 folyószámla", p.Folyolistasqlmaster(par) },
                { "T005 folyószámla tételei", p.Folyolistasqldetail(par) },
                { "T009 szállítói analitika", p.afaanalListaSzallanalalsqlosszeallit(par) },
                { "T0101 nyilvántartási napló", p.EszknylmasterListasqlosszeallit(par) },
                { "T0101 mozgások", p.EszknyldetailListasqlosszeallit(par) },
                { "T0101 mozgások (terven felüli)", p.Eszknyldetail2Listasqlosszeallit(par) },
                { "T0102 megszűnési napló", p.EszkozmegszuntListasqlosszeallit(par) },
                { "T0103 leltár napló", p.EszkozleltariListasqlosszeallit(par) },
                { "T0104 selejtezési napló", p.EszkozselejtListasqlosszeallit(par) },
                { "T011 napló", p.NaploListasqlosszeallit(par) },
                { "T009 ÁFA analitika", p.afaanalListasqlosszeallit(par) },
                { "T009 szállításban összesítés", p.afaanalListaSzallanalfosqlosszeallit(par) },
                { "T013 VS ÁFA analitika", p.vsafaanallistasqlosszeallit(par) },
                { "T014 számlák", p.arfolyamnyeresegveszteseglistasqlosszeallit_master(par) },
                { "T014 kiegyenlítések", p.arfolyamnyeresegveszteseglistasqlosszeallit_detail(par) },
                { "T014 felbontás", p.arfolyamnyeresegveszteseglistasqlosszeallit_felbontas() },
                { "T015 VS karton", p.vskartonListasqlosszeallit(par) },
                { "T019 korosított", (string)korositott.Invoke(p, new object[] { par }) },
                { "T0201 készpénz", p.keszpenzListasqlosszeallit(par) },
                { "T0203 tagi kölcsön", p.tagikolcsonListasqlosszeallit(par) },
                { "T021 deviza bank", p.devpbanalListasqlosszeallit(par) },
            };
            var hibak = new List<string>();
            foreach (var sql in sqlek)
            {
                // Parse errors are collected under the list's name, and a text with errors is left
                // out of the name checks.
                TSqlFragment fa = new TSql160Parser(true).Parse(new StringReader(sql.Value), out IList<ParseError> hibalista);
                hibak.AddRange(hibalista.Select(h => sql.Key + ": " + h.Message));
                if (hibalista.Count > 0) continue;
                var n = new Nevek();
                fa.Accept(n);
                var alias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Each alias, or the table name where there is none, maps to its schema table.
                // References to the statement's own CTEs are skipped, since kontir.sql does not
                // create them.
                foreach (var t in n.Tablak)
                {
                    string tn = t.SchemaObject.BaseIdentifier.Value;
                    if (n.Cte.Contains(tn)) continue;
                    if (!tablak.ContainsKey(tn)) hibak.Add(sql.Key + ": no table " + tn);
                    alias[t.Alias?.Value ?? tn] = tn;
                }
                // Only qualified columns are checked: in k.s25 the part before last, k, is looked
                // up as an alias, and s25 is looked up in that table's columns. Unqualified names
                // and qualifiers that are no table alias are passed over.
                foreach (var ids in n.Oszlopok.Select(c => c.MultiPartIdentifier?.Identifiers).Where(i => i != null && i.Count >= 2))
                    if (alias.TryGetValue(ids[ids.Count - 2].Value, out string tn) && tablak.TryGetValue(tn, out var oszlopok) && !oszlopok.Contains(ids[ids.Count - 1].Value))
                        hibak.Add(sql.Key + ": no column " + tn + "." + ids[ids.Count - 1].Value);
            }
            // All problems across every list are reported at once.
            Assert.Empty(hibak);
        }

        // T015 VS karton, T019 korosított lista: the partner group filters only when "Partnercsoport" is chosen (partnerek 2)
        [Fact]
        public void Partnercsoport_csak_a_partnercsoport_valasztasnal_szur()
        {
            var p = Provider();
            var korositott = typeof(kontirdataprovider).GetMethod("KorositottListasqlosszeallit", BindingFlags.NonPublic | BindingFlags.Instance);
            // Partnerek 0 and 1 must leave pcsop out of both texts, even though pcsopid is set.
            foreach (short partnerek in new short[] { 0, 1, 2 })
            {
                var par = new Listaparams { fokonyviszamtol = "311", vevok = true, partnerek = partnerek, pcsopid = 3 };
                Assert.Equal(partnerek == 2, p.vskartonListasqlosszeallit(par).Contains("pcsop"));
                Assert.Equal(partnerek == 2, ((string)korositott.Invoke(p, new object[] { par })).Contains("pcsop"));
            }
        }

        // T011 Könyvelési napló: "Tartozik tételek" keep the rows whose debit account, "Követel tételek" whose credit account is in the range
        [Fact]
        public void Naplo_tartozik_es_kovetel_tetelei_a_szamla_oldala_szerint()
        {
            var p = Provider();
            var par = new Listaparams { fokonyviszamtol = "311", fokonyviszamig = "3819", nyitois = true, zarois = true };
            string osszes = p.NaploListasqlosszeallit(par);
            // teteltipus 0 adds no account filter, 1 filters the debit side s25 and 2 the credit
            // side s27 on the same range. The filtered texts carry no block comment.
            par.teteltipus = 1;
            string tartozik = p.NaploListasqlosszeallit(par);
            par.teteltipus = 2;
            string kovetel = p.NaploListasqlosszeallit(par);
            Assert.DoesNotContain("and k.s25 >= N'311' and k.s25 <= N'3819'", osszes);
            Assert.Contains("and k.s25 >= N'311' and k.s25 <= N'3819'", tartozik);
            Assert.Contains("and k.s27 >= N'311' and k.s27 <= N'3819'", kovetel);
            Assert.DoesNotContain("/*", tartozik + kovetel);
        }

        // T0201 Készpénz lista: the cash accounts are the range of the two fields
        [Fact]
        public void Keszpenz_lista_a_szamlatartomany_tetelei()
        {
            // Both sides get the inclusive string range, so with 3811..3819 an account 3815 on s25
            // or s27 is kept. No LIKE prefix pattern is used.
            string sql = Provider().keszpenzListasqlosszeallit(new Listaparams { fokonyviszamtol = "3811", fokonyviszamig = "3819" });
            Assert.Contains("(k.s25 >= N'3811' and k.s25 <= N'3819')", sql);
            Assert.Contains("(k.s27 >= N'3811' and k.s27 <= N'3819')", sql);
            Assert.DoesNotContain("like", sql);
        }
    }
}
