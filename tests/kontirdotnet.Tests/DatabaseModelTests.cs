using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 database: the EF model of kontirdataEntities (embedded kontirdata.csdl/.ssdl/.msl) and the company database
    // script that the build writes beside the program (Accessdbs/kontir.xls). No SQL Server here: nothing connects.
    public class DatabaseModelTests
    {
        // as kontirdataEntities(string) names it in its EntityConnection; a context itself cannot be made under Mono
        // (EF looks for a DbConfiguration among all types of kontirdotnet.dll, whose WPF types Mono cannot load)
        static MetadataWorkspace Modell() => new MetadataWorkspace(
            new[] { "res://*/kontirdata.csdl", "res://*/kontirdata.ssdl", "res://*/kontirdata.msl" }, new[] { typeof(kontirdataEntities).Assembly });

        // the entity sets whose classes have members
        static IEnumerable<Type> Entitasok() => typeof(kontirdataEntities).GetProperties()
            .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
            .Select(p => p.PropertyType.GetGenericArguments()[0]).Where(t => t.GetProperties().Length > 0);

        [Fact]
        public void Model_maps_every_entity_set_and_function_import_of_the_context()
        {
            MetadataWorkspace ws = Modell();
            var hibak = new List<EdmSchemaError>();
            ((StorageMappingItemCollection)ws.GetItemCollection(DataSpace.CSSpace)).GenerateViews(hibak);
            Assert.Empty(hibak.Select(h => h.Message));

            // every property of the classes is in the model with its type (EF leaves a property that the model lacks unread and unsaved)
            EntityContainer kontener = ws.GetEntityContainer("kontirdataEntities", DataSpace.CSpace);
            Assert.Equal(Entitasok().Select(t => t.Name).OrderBy(n => n), kontener.EntitySets.Select(e => e.ElementType.Name).OrderBy(n => n));
            foreach (Type t in Entitasok().Concat(new[] { typeof(adotorv_Result), typeof(afa_aktualis_Result), typeof(arfolyam_ertek_Result) }))
            {
                var st = ws.GetItem<StructuralType>("kontirdataModel." + t.Name, DataSpace.CSpace);
                foreach (var p in t.GetProperties())
                {
                    Assert.True(st.Members.Contains(p.Name), t.Name + "." + p.Name);
                    var tu = st.Members[p.Name].TypeUsage;
                    Assert.Equal(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType, ((PrimitiveType)tu.EdmType).ClrEquivalentType);
                    Assert.True(!tu.Facets["Nullable"].Value.Equals(true) || !p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null, t.Name + "." + p.Name);
                }
            }

            // the function imports take the parameters the context's methods pass (ExecuteFunction finds them by name)
            var importok = kontener.FunctionImports;
            Assert.Equal(9, importok.Count);
            foreach (var f in importok)
                Assert.Equal(typeof(kontirdataEntities).GetMethod(f.Name).GetParameters().Select(p => p.Name), f.Parameters.Select(p => p.Name));
        }

        [Fact]
        public void Obr_parameter_import_keeps_one_element_row_a_name_whose_version_it_may_change()
        {
            // ObrnetBetolt finds an element by elem_nev alone and raises its elem_verzio: EF refuses a change to a key member
            MetadataWorkspace ws = Modell();
            foreach (DataSpace ter in new[] { DataSpace.CSpace, DataSpace.SSpace })
                Assert.Equal(new[] { "elem_nev" }, ws.GetItems<EntityType>(ter).Single(t => t.Name == "imelemek").KeyMembers.Select(k => k.Name));
        }

        [Fact]
        public void Company_script_decodes_as_the_program_reads_it_and_creates_the_storage_side()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Accessdbs", "kontir.xls");
            string sql = strproc.File2Base64String(path, true);

            MetadataWorkspace ws = Modell();
            var tablak = ws.GetItems<EntityType>(DataSpace.SSpace);
            Assert.Equal(Entitasok().Count(), tablak.Count);
            foreach (EntityType tabla in tablak)
            {
                // guarded, so that DatabaseUpdate can run the script again on an existing database
                Match m = Regex.Match(sql, @"\nIF OBJECT_ID\(N'dbo\." + tabla.Name + @"', N'U'\) IS NULL\nCREATE TABLE dbo\." + tabla.Name + @" \(\n(.*?)\n\);\nGO\n", RegexOptions.Singleline);
                Assert.True(m.Success, tabla.Name);
                foreach (EdmProperty p in tabla.Properties)
                    Assert.Matches(new Regex("^    " + p.Name + " " + Regex.Escape(p.TypeName) + @"(\(\d+(, \d+)?\))?" + (p.IsStoreGeneratedIdentity ? @" IDENTITY\(1, 1\)" : "")
                        + (p.Nullable ? " NULL," : " NOT NULL,") + "$", RegexOptions.Multiline), m.Groups[1].Value);
                Assert.Contains("PRIMARY KEY (" + string.Join(", ", tabla.KeyMembers.Select(k => k.Name)) + ")", m.Groups[1].Value);
            }
            foreach (EdmFunction f in ws.GetItems<EdmFunction>(DataSpace.SSpace).Where(f => f.NamespaceName == "kontirdataModel.Store"))
            {
                Match m = Regex.Match(sql, @"\nIF OBJECT_ID\(N'dbo\." + f.Name + @"'\) IS NOT NULL DROP (FUNCTION|PROCEDURE) dbo\." + f.Name + @";\nGO\nCREATE \1 dbo\." + f.Name + @" ([^\n]*)");
                Assert.True(m.Success && m.Groups[1].Value == (f.IsComposableAttribute ? "FUNCTION" : "PROCEDURE"), f.Name);
                Assert.Equal(f.Parameters.Select(p => "@" + p.Name), Regex.Matches(m.Groups[2].Value, @"@\w+").Cast<Match>().Select(x => x.Value));
            }
        }
    }
}
