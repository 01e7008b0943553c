using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 dataprovider.cs: the list rules that run without a database
    public class DataproviderTests
    {
        // Alaplista, formula column (table version 206 on): the item's formula goes through the evaluator with the
        // provider's FormulaCallBack naming the item's own fields; an unknown name leaves the formula text as it is
        [Fact]
        public void Alaplista_kepletoszlop_a_tetel_mezoivel_kiertekelve()
        {
            var provider = (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            var tetel = new akkpb { rendelesfej = 10, tipus = 3, formula = "RENDELESFEJ * 2 + tipus" };
            Assert.Equal("23", strproc.GetFormulaVariableString(tetel, null, provider.FormulaCallBack, null));

            tetel.formula = "nincsilyen + 1";
            Assert.Equal("nincsilyen + 1", strproc.GetFormulaVariableString(tetel, null, provider.FormulaCallBack, null));
        }

        // kontirdataprovider.Cegek.cs, company modify: the connection string read back (SQL login) is written again unchanged
        [Fact]
        public void Ceg_connection_string_sql_loginnal_visszaolvashato()
        {
            var provider = (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            var ceg = new CegadatokXmlbol { sqlserver = "srv", catalog = "kontir", userid = "konyvelo", paswword = "titok", IntegratedSecurity = false };
            var vissza = new CegadatokXmlbol { connectionString = provider.ConnStringCreate(ceg) };
            provider.Connectionstringszetszed(ref vissza);
            Assert.Equal(provider.ConnStringCreate(ceg), provider.ConnStringCreate(vissza));
        }

        // Időszak nyitás, old Kontír .kix (KixConvert): the tags come lowercased, and a currency field (dnem) of an
        // ADATLAP whose dnemarfolyam is not 1 turns from its DEV=..|.. text into a params element (NAV 2.0)
        [Fact]
        public void Kix_konverzio_a_devizanem_parametereit_xml_be_irja()
        {
            var provider = (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            string kix = Path.Combine(Path.GetTempPath(), "h43teszt.kix");
            File.WriteAllText(kix, "<NYOMTATVANY><ADATLAP><DNEMARFOLYAM>0</DNEMARFOLYAM><FEJLEC><DNEM>DEV=EUR|ARF=400</DNEM></FEJLEC></ADATLAP></NYOMTATVANY>");
            provider.KixConvert(kix);
            XNamespace api = "http://schemas.nav.gov.hu/OSA/1.0/api";
            XElement dnem = XElement.Load(kix + ".nav20").Descendants(api + "dnem").Single();
            File.Delete(kix);
            File.Delete(kix + ".nav20");
            Assert.Equal("EUR", dnem.Element(api + "params").Element(api + "dev").Value);
            Assert.Equal("400", dnem.Element(api + "params").Element(api + "arf").Value);
        }
    }
}
