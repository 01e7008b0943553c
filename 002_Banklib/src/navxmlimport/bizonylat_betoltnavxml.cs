/*
 * Extends bizonylat with a list of kontirsav_betoltnavxml rows and a partner object, both created
 * by the constructor so they are non-null right after construction.
 */
namespace navxmlimport
{
    using System.Collections.Generic;

    using kontirdotnet;

    public class bizonylat_betoltnavxml : bizonylat
    {
        public List<kontirsav_betoltnavxml> kontirsavok;
        public partner partner_bizfejben;

        public bizonylat_betoltnavxml()
        {
            kontirsavok = new List<kontirsav_betoltnavxml>();
            partner_bizfejben = new partner();
        }
    }
}
