using System.Text;
using IniParser;
using IniParser.Model;

namespace Ini
{
    /// <summary>
    /// INI fájl olvasása (a régi Kontir cégnyilvántartás ini fájlja), az ini-parser csomagra bízva.
    /// </summary>
    public class IniFile
    {
        private readonly IniData data;

        public IniFile(string path)
        {
            FileIniDataParser parser = new FileIniDataParser();
            parser.Parser.Configuration.AllowDuplicateKeys = true;
            parser.Parser.Configuration.AllowDuplicateSections = true;
            parser.Parser.Configuration.SkipInvalidLines = true;
            data = parser.ReadFile(path, Encoding.Default);
        }

        public string IniReadValue(string section, string key)
        {
            return data.Sections[section]?[key] ?? string.Empty;
        }
    }
}
