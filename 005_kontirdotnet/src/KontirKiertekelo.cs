/*
 * Each check or evaluation loads its text into the single shared evaluator and stores the outcome
 * in KifErr and doubleretek. Those two properties therefore describe only the most recent call.
 * The period bounds and Eha are read and written through static members of KontirNevToken, so
 * setting them on one instance changes them for every evaluator in the process.
 * KontirFunkcioTokenErtelmezo maps a function name to the token that computes it, passing along
 * the shared ValtozoKiertekelesehezseged helper, and returns null for names it does not recognise.
 */
using System;
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
    /// <summary>
    /// A kontírdefiníciók és bevallások képleteinek kiértékelője: a KifejezesKiertekeloLib kiértékelője a kontír
    /// környezeti változóival (KulsoKontirNevErtelmezo) és függvényeivel (KontirFunkcioTokenErtelmezo).
    /// </summary>
    public class KontirKiertekelo
    {
        private readonly KifejezesKiertekelo kiertekelo;

        public string KifErr { get; private set; }
        public double doubleretek { get; private set; }

        /// <summary>
        /// Set these before calling Kiertekeles. Because they are static on KontirNevToken, another
        /// KontirKiertekelo that sets them in between changes the period this instance evaluates.
        /// </summary>
        public int Evtol { get { return KontirNevToken.Evtol; } set { KontirNevToken.Evtol = value; } }
        public int Evig { get { return KontirNevToken.Evig; } set { KontirNevToken.Evig = value; } }
        public int Hotol { get { return KontirNevToken.Hotol; } set { KontirNevToken.Hotol = value; } }
        public int Hoig { get { return KontirNevToken.Hoig; } set { KontirNevToken.Hoig = value; } }
        public double Eha { get { return KontirNevToken.Eha; } set { KontirNevToken.Eha = value; } }

        public KontirKiertekelo(ValtozoKiertekelesehezseged vseged)
        {
            kiertekelo = new KifejezesKiertekelo();
            kiertekelo.ErtelmezoRegisztralas(new KulsoKontirNevErtelmezo());
            kiertekelo.ErtelmezoRegisztralas(new KontirFunkcioTokenErtelmezo(vseged));
            KifErr = string.Empty;
        }

        public bool Szintaktikaiellenorzes(string kifejezes)
        {
            kiertekelo.Kifejezes = kifejezes;
            bool ok = kiertekelo.SzintaktikaEllenorzes();
            KifErr = ok ? string.Empty : kiertekelo.Hibauzenet;
            return ok;
        }

        public bool Kiertekeles(string kifejezes)
        {
            kiertekelo.Kifejezes = kifejezes;
            Ertek ertek = kiertekelo.Kiertekeles();
            // A null value means the evaluation failed. doubleretek is reset to 0 so that a result
            // left over from an earlier call cannot be mistaken for this one.
            if (ertek == null)
            {
                KifErr = kiertekelo.Hibauzenet;
                doubleretek = 0;
                return false;
            }
            KifErr = string.Empty;
            doubleretek = ertek.LebegopontosErtek;
            return true;
        }
    }

    /// <summary>
    /// A kontír függvények (főkönyvi szám forgalma, ÁFA gyűjtők összegei) tokenjei.
    /// </summary>
    class KontirFunkcioTokenErtelmezo : NevAlapuTokenErtelmezo
    {
        private readonly ValtozoKiertekelesehezseged vseged;

        public KontirFunkcioTokenErtelmezo(ValtozoKiertekelesehezseged _vseged)
        {
            vseged = _vseged;
        }

        public override int Prioritas
        {
            get { return 5; }
        }

        public override Token NevErtekeles(string Nev, int Kezdopozicio)
        {
            // The name is upper-cased first, so "aea" and "AEA" select the same token. Two names
            // obtained from the string helper select the sum token.
            string S = Nev.ToUpper();
            if (S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50208) || S == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50286))
                return new KontirSumFunkcioToken(Nev, Kezdopozicio, vseged);
            switch (S)
            {
                case "AEA":
                    return new KontirAEAFunkcioToken(Nev, Kezdopozicio, vseged);
                case "AEF":
                    return new KontirAEFFunkcioToken(Nev, Kezdopozicio, vseged);
                case "ABA":
                    return new KontirABAFunkcioToken(Nev, Kezdopozicio, vseged);
                default:
                    return null;
            }
        }
    }
}
