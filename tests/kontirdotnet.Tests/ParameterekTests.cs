/*
 * Checks the strproc parameter-sheet helpers and the old company-list import. The Set* calls take
 * an XML sheet string by ref and write the rewritten string back. The Find* calls read one element
 * by key and return the caller's default when it is missing or unusable. Each test builds its own
 * sheet or temporary INI file, so no state is shared between tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Paraméterek: the parameter sheets (idoszak.hpparam, krceg.profile) that the treeparam pages read and write through strproc
    public class ParameterekTests
    {
        [Fact]
        public void Parameterlap_a_lapok_mentese_utan_visszaolvashato()
        {
            // altparfokonyviszamok / altparvezerlo: load, set, save, load again, under the names the pages write
            string hpparam = "<params></params>";
            // Each setter adds or replaces one element named after the key, and hands the new text
            // back through the ref argument.
            strproc.SetStringParam(ref hpparam, "kt_fa_szall_fkszamok", "454");
            strproc.SetStringParam(ref hpparam, "kt_fafa", "466");
            strproc.SetIntegerParam(ref hpparam, "kt_faak", 27);
            strproc.SetBooleanParam(ref hpparam, "kerosiadovezerles2024_12", true);
            // Setting an existing key again must replace its value, not append a second element;
            // the single-match check on "<kt_fafa>" proves only one remains.
            strproc.SetStringParam(ref hpparam, "kt_fafa", "467");

            Assert.Equal("454", strproc.FindStringParam(hpparam, "kt_fa_szall_fkszamok", ""));
            Assert.Equal("467", strproc.FindStringParam(hpparam, "kt_fafa", ""));
            Assert.Single(Regex.Matches(hpparam, "<kt_fafa>"));
            Assert.Equal(27, strproc.FindIntegerParam(hpparam, "kt_faak", 0));
            Assert.True(strproc.FindBooleanParam(hpparam, "kerosiadovezerles2024_12", false));
            // A key that was never written yields the supplied default, here false.
            Assert.False(strproc.FindBooleanParam(hpparam, "kerosiadovezerles2025_1", false));
            Assert.Equal("", strproc.FindStringParam(hpparam, "kt_fala", ""));
        }

        [Fact]
        public void Ures_vagy_hibas_parameterlap_alapertekeket_ad_es_nem_serul()
        {
            string ures = null;
            // A null sheet gives back the default "x" instead of throwing.
            Assert.Equal("x", strproc.FindStringParam(ures, "adoszam", "x"));
            string hibas = "nem xml";
            strproc.SetStringParam(ref hibas, "adoszam", "12345678-2-42");
            // A sheet that is not XML is left untouched by a setter, so corrupt input is not
            // overwritten.
            Assert.Equal("nem xml", hibas);
            string lap = "<params><kt_faak>abc</kt_faak></params>";
            // The stored text "abc" is not an integer, so the default 5 comes back.
            Assert.Equal(5, strproc.FindIntegerParam(lap, "kt_faak", 5));
        }

        // Import (migral): the old Kontír's company list lists a local company whose section has no Protocol
        [Fact]
        public void Regi_ceglista_protokoll_nelkuli_ceggel_betoltheto()
        {
            string ini = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(ini, "[Section01]\r\nName=Beta Kft\r\nLocalFile=C:\\KONTIR\\BETA.FDB\r\n[Section02]\r\nName=Alfa Bt\r\nFTPSite=ftp.alfa.hu\r\nProtocol=1\r\n");
            // GetUninitializedObject creates the provider without running any constructor, so the
            // test can call GetAllKontirfbcegek on its own.
            var provider = (kontirdataprovider)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            var cegek = provider.GetAllKontirfbcegek(ini);
            System.IO.File.Delete(ini);
            // The expected order, Alfa before Beta, differs from the file order, so the result is
            // reordered by name. The section without Protocol still loads, and Protocol=1 maps to
            // "ftp".
            Assert.Equal(new[] { "Alfa Bt", "Beta Kft" }, cegek.ConvertAll(c => c.cegnev));
            Assert.Equal("ftp", cegek[0].protokoll);
        }
    }
}
