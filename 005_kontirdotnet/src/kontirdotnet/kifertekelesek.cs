using System;

namespace kontirdotnet
{
    /// <summary>
    /// A rutin eredményének helye (kifertekelesek.Process): az elválasztó (csoportfej) sor, vagy az időszak paraméterei.
    /// </summary>
    public enum kivon_hova
    {
        mehova_elvalasztoknak,
        mehova_idoszaknak
    }

    /// <summary>
    /// A kiértékelő rutinjainak azonosítói: a sys_esemeny tábla rutin_azon értékei.
    /// </summary>
    public static class KifLib
    {
        public enum Getktgsorrutinok
        {
            Nav_all_peapja_ad12 = 12
        }
    }

    /// <summary>
    /// Egy rutin (sys_esemeny) képletének kiértékelése egy paramétersorra a kontír kiértékelővel (KontirKiertekelo).
    /// </summary>
    public static class kifertekelesek
    {
        /// <summary>
        /// Az eredmény a vseged.intvszapjaranyossz; mehova_idoszaknak esetén az időszak paraméterei közé (idoszak.hpparam)
        /// is beíródik a rutin oszlopneve és a sor neve alatt, amit a hívó SaveChanges-e ment.
        /// </summary>
        public static bool Process(string rutinnev, string formula, kontirdataEntities wkdc, apeh_ael sor, kivon_hova hova, ref ValtozoKiertekelesehezseged vseged, ref string hiba)
        {
            if (string.IsNullOrEmpty(formula))
            {
                hiba = "Nincs képlete a rutinnak! " + rutinnev;
                return false;
            }
            KontirKiertekelo kiertekelo = new KontirKiertekelo(vseged);
            kiertekelo.Evtol = vseged.datumtol.Year;
            kiertekelo.Evig = vseged.datumig.Year;
            kiertekelo.Hotol = vseged.datumtol.Month;
            kiertekelo.Hoig = vseged.datumig.Month;
            if (!kiertekelo.Kiertekeles(formula))
            {
                hiba = rutinnev + ": " + kiertekelo.KifErr;
                return false;
            }
            vseged.intvszapjaranyossz = (int)Math.Round(kiertekelo.doubleretek);
            if (hova == kivon_hova.mehova_idoszaknak)
            {
                idoszak aidoszak = wkdc.idoszak.Find(vseged.aktidoszak.idoszak_azonosito);
                string hpparam = aidoszak.hpparam;
                strproc.SetIntegerParam(ref hpparam, rutinnev + ":" + sor.NEV + ":" + sor.PARAMNEV, vseged.intvszapjaranyossz);
                aidoszak.hpparam = hpparam;
            }
            return true;
        }
    }
}
