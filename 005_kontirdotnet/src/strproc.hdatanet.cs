using System;
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
    public partial class strproc
    {
        /// <summary>
        /// Az akkpb tétel képletét (formula) kiértékeli; a képlet változóinak értékét a valtozo hívás adja.
        /// Ha a képlet nem értékelhető ki, a képlet szövegét adja vissza.
        /// </summary>
        public static string GetFormulaVariableString(akkpb tetel, INITriggerParams trgparam, Func<object, AkkpbFormulaVarValue> valtozo, FormulaEvalData adat)
        {
            if (string.IsNullOrWhiteSpace(tetel.formula)) return string.Empty;
            KifejezesKiertekelo kiertekelo = new KifejezesKiertekelo();
            kiertekelo.ErtelmezoRegisztralas(new AkkpbValtozoErtelmezo(tetel, valtozo, adat));
            kiertekelo.Kifejezes = tetel.formula;
            Ertek ertek = kiertekelo.Kiertekeles();
            return ertek == null ? tetel.formula : ertek.ToString();
        }
    }

    /// <summary>
    /// Az akkpb képletének változónevei: a név értéke a valtozo hívás eredménye, ha szám vagy szöveg.
    /// </summary>
    class AkkpbValtozoErtelmezo : NevAlapuTokenErtelmezo
    {
        private readonly akkpb tetel;
        private readonly Func<object, AkkpbFormulaVarValue> valtozo;
        private readonly FormulaEvalData adat;

        public AkkpbValtozoErtelmezo(akkpb _tetel, Func<object, AkkpbFormulaVarValue> _valtozo, FormulaEvalData _adat)
        {
            tetel = _tetel;
            valtozo = _valtozo;
            adat = _adat;
        }

        public override int Prioritas
        {
            get { return 5; }
        }

        public override Token NevErtekeles(string Nev, int Kezdopozicio)
        {
            object ertek = valtozo(new AkkpbFormulaVarValue() { tetel = tetel, adat = adat, nev = Nev }).ertek;
            if (ertek is string) return new ErtekToken(Nev, Kezdopozicio, Ertek.UjSzovegErtek((string)ertek));
            TypeCode tc = Convert.GetTypeCode(ertek);
            if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal) return new ErtekToken(Nev, Kezdopozicio, Ertek.UjLebegopontosErtek(Convert.ToDouble(ertek)));
            return null;
        }
    }
}
