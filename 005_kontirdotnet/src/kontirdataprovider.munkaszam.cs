using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Munkaszámlista PDF: a főkönyvi szám fejléce (típus, szám, megnevezés) az oszlopfejléccel, a bontása előtt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletesFejlec(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, string f00, string f01, string f02)
        {
            PR.r[1].adat[0] = f00;
            PR.r[1].adat[1] = f01;
            PR.r[1].adat[2] = f02;
            for (int i = 3; i < PR.r[1].oszlopokszama; i++)
                PR.r[1].adat[i] = string.Empty;
            PR.TablazatSorRajzol(1, true);
        }

        /// <summary>
        /// Munkaszámlista PDF: egy bontott főkönyvi szám összegsora (tartozik, követel és az egyenleg oldala).
        /// A szoveg a hívók helyőrzője, a sor nem írja ki; a vonalas a fejlécet is rajzolja.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletesSummaSor(kontirdataEntities _wkdc, string szoveg, TPDFReport PR, string f01, string f02, bool vonalas, decimal? tartozik, decimal? kovetel)
        {
            decimal t = tartozik ?? 0;
            decimal k = kovetel ?? 0;
            PR.r[1].adat[0] = string.Empty;
            PR.r[1].adat[1] = f01;
            PR.r[1].adat[2] = f02;
            PR.r[1].adat[3] = t != 0 ? string.Format(prgvar.numformat, t) : string.Empty;
            PR.r[1].adat[4] = k != 0 ? string.Format(prgvar.numformat, k) : string.Empty;
            if (t >= k)
            {
                PR.r[1].adat[5] = string.Format(prgvar.numformat, t - k);
                PR.r[1].adat[6] = string.Empty;
            }
            else
            {
                PR.r[1].adat[5] = string.Empty;
                PR.r[1].adat[6] = string.Format(prgvar.numformat, k - t);
            }
            PR.TablazatSorRajzol(1, vonalas);
        }
    }
}
