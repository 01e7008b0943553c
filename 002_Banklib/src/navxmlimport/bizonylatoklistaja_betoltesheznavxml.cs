/*
 * Holds a list of bizonylat_betoltnavxml objects, created empty in the constructor so items can be
 * added straight away.
 */
namespace navxmlimport
{
    using System.Collections.Generic;

    using kontirdotnet;

    public class bizonylatoklistaja_betoltesheznavxml
    {
        public List<bizonylat_betoltnavxml> bizonylatok;
        public bizonylatoklistaja_betoltesheznavxml()
        {
            bizonylatok = new List<bizonylat_betoltnavxml>();
        }

    }
}
