/*
 * Strips a fixed set of known phrases from a text: the input is upper-cased and trimmed, each
 * phrase in the list is deleted wherever it occurs, and the trimmed remainder is returned.
 */
using System;
using System.Runtime.CompilerServices;

namespace kontirdotnetplugin
{
    public static class pnevcsere
    {
        /// <summary>
        /// Entries are removed one after another in this order, so longer phrases listed before
        /// their shorter prefixes are deleted whole first; reordering changes results.
        /// </summary>
        public static string[] pnevchange = new string[] {
    @"070",
@"1- PÉNZTÁRI KEZELÉSI KÖLTSÉG",
@"1- BANKSZÁMLA VEZETÉSI DÍJ",
@"1- ÉVES MEGÚJÍTÁSI KÖLTSÉG",
@"1- BANKSZÁMLA VEZETÉSI KÖLTSÉG",
@"1-ANYAGOK KIGYÚJTÁSA DÍJ",
@"1-EGYÉB DÍJAK",
@"1-ÉVES DÍJ",
@"1-UTÓFIZETETT BANKKÖLTSÉG",
@"1-HITELKÁRTYAA DÍJ",
@"2- FELÁRFIZETÉS BANKKÖLTSÉG",
@"2-RENDSZERKÖLTSÉG",
@"BANKSZÁMLA BECÉSSZÁMLA",
@"BANKSZÁMLA RENDËSZERKÖLTSÉGE",
@"BANKSZÁMLA BECSÉSZÁMLA",
@"BANKSZÁMLA BECÉSSZÁMLA",
@"BANKSZÁMLA DEVIZASZÁMLA PP",
@"BANKSZÁMLA DEVIZASZÁMLA","KÁRTYA PÉNZFELVÉTEL",
@"BANKSZÁMLA FORINTSZÁMLA PP",
@"BANKSZÁMLA FORINTSZÁMLA",
@"DEVIZASZÁMLA","PÉNZFELVÉTEL DEVIZASZÁMLA BÓL",
@"FORINTSZÁMLA","ATMDIJ RENDSZERKOLTSEG",
@"FORINTSZÁMLA","PÉNZFELVÉTEL FORINTSZÁMLÁBÓL",
@"HITELKÁRTYA","BANKJA",
@"HITELKÁRTYA","SZÁMLA",
@"INTERNET",
@"KEZDŐ EGYENLEG",
@"KÁRTYADÍJ","KÁRTYA TRANZAKCIÓ",
@"KÁRTYADÍJ",
@"LAKOSSÁGI BANKSZÁMLA",
@"PÉNZANYAGOK KEZELÉSI KÖLÉT",
@"PÉNZANYAG-KEZELÉSI KÖLTSÉG",
@"PÉNZTÁRI BEVÉTEL KIFIZETÉS",
@"RENDSZERDIJAK",
@"RENDSZERKÖLTSÉG",
@"SZÁMLA 1",
@"SZÁMLA 2",
@"SZÁMLAVEZETÉSI DÍJ",
@"VÁLTÓKEZELÉSI KÖLTSÉG",
@"WWW",
    
};

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Pnevcsere(string mirol)
        {
            // Null input becomes empty, so the method returns an empty string rather than
            // throwing.
            string rel = (mirol ?? string.Empty).ToUpper().Trim();
            foreach (var pnev in pnevchange)
            {
                // Example: "bankszámla forintszámla pp xyz " becomes "BANKSZÁMLA FORINTSZÁMLA PP
                // XYZ", loses the "PP" phrase, leaving " XYZ".
                rel = rel.Replace(pnev,string.Empty);
            }
            
            
            // Removals leave surrounding spaces behind, hence the second trim, giving "XYZ".
            return rel.Trim();
        }

        


    }
}
