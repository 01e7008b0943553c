using System;
using System.Xml.Linq;

namespace kontirdotnet
{
    // A Betoltom (XML bizonylatbetöltés) egy bizonylatának rögzítése a megnyitott tranzakcióban.
    // Visszatérés: 0 rendben, 9 a bizonylat hibás (a többi megy tovább), 4 a betöltés leáll.
    public class kieg
    {
        public short idoszak_azonosito;
        public short kontirkonyvtip;
        private kontirdataprovider dbclient = new kontirdataprovider();

        // A bizonylat fejét (BizonylatUjModi), majd a kontírsorait (KontirsavUjmodi) új rekordként rögzíti az időszakba.
        public int XmlDokumentumBetolt(kontirdataEntities _wkdc, bizonylat_betolt bl, out string szoveg, bool uj, XElement doc)
        {
            szoveg = string.Empty;
            try
            {
                if (!dbclient.BizonylatUjModi(_wkdc, bl, 0)) return 9;
                foreach (kontirsav_betolt k in bl.kontirsavok)
                {
                    k.idoszak_azonosito = idoszak_azonosito;
                    k.konyvtip = k.konyvtip ?? kontirkonyvtip;
                    k.bizonylatid = bl.bizonylatid;
                    if (!dbclient.KontirsavUjmodi(_wkdc, k, 0)) return 9;
                }
                return 0;
            }
            catch (Exception ex)
            {
                szoveg = ex.Message;
                return 9;
            }
        }

        // A nyitó (konyvtip 7) bizonylatnál a hívó nem adja át a bizonylatot, így nincs mit rögzíteni:
        // a bizonylat hibásként jelölődik, és a betöltés visszagörgetődik.
        public int PenztarbizonylatRogzit(kontirdataEntities _wkdc, short konyvtip, out string szoveg, bool b1, bool b2, bool b3)
        {
            szoveg = "A nyitó bizonylat nem tölthető be";
            return 9;
        }
    }
}
