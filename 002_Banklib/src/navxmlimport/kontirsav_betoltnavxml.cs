/*
 * Extends kontirsav_betolt with an eloleg flag and a list of vasvegas entries, the list created
 * empty by the constructor.
 */
namespace navxmlimport
{
    using System.Collections.Generic;
    using kontirdotnet;

    public class kontirsav_betoltnavxml : kontirsav_betolt
    {
        public List<vasvegas> vasvegas;
        public bool eloleg { get; set; }
        public kontirsav_betoltnavxml()
        {
            vasvegas = new List<vasvegas>();
        }
    }
}
