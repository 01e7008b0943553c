using System.Collections.Generic;

namespace kontirdotnet
{
    // A szigorú ÁFA-átvezetés lista (szigoruprogressz) számlatípus-kérdései: a kulcsok a strproc.Penztarvagybank_e /
    // Vevovagyszallito_e mirevagykivancsi-értékeit adják. Egyik sem olvasható ki máshonnan, a használatukból valók:
    // 10000125 az ellenszámla pénzeszköz-vizsgálata, 10000012 a vevőértesítés, 10000296 a devizás (usd: devertek) partnerszámla kérdése:
    // a külföldi és EU vevők, szállítók számlái (kamatvevo); a belföldi (forintos) sorok s60-at adnak.
    internal static class kifejezeseksor871
    {
        internal static readonly Dictionary<string, string> Table = new Dictionary<string, string>
        {
            { "10000125", "penzeszkoz" },
            { "10000012", "vevo" },
            { "10000296", "kamatvevo" },
        };
    }
}
