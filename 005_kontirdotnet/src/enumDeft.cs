/*
 * Declares three enums of named constants: cell value kinds with many aliases, posting states
 * numbered zero to eight, and split types whose numbers follow stored type codes.
 */
namespace kontirdotnet
{
    public enum csvCellState
    {
        texNotUsed = 0,
        texInteger = 1,
        texFloat = 2,
        texString = 3,
        texBoolean = 4,
        texDateTime = 5,
        /// <summary>
        /// Each alias shares its number with a base kind, so a switch or comparison cannot tell
        /// them apart.
        /// </summary>
        texInt = texInteger,
        texDecimal = texFloat,
        number = texFloat,
        numString = texFloat,
        numberString = texFloat,
        dateString = texDateTime,
        datumString = texDateTime,
        logicalvalue = texBoolean,
        // a bankfájl feldolgozottság-jele (WriteCell a GrpHdr.MsgId-vel): szövegként íródik
        Kiir = texString,
        líbazöld = texString
    }

    public enum kontirstate
    {
        /// <summary>
        /// Explicit numbers keep each value fixed even if members are reordered.
        /// </summary>
        koBizKontIns = 0,
        koBizModi = 1,
        koBizCsere = 2,
        koKontIns = 3,
        koKontModi = 4,
        koFelbIns = 5,
        koFelbModi = 6,
        koNorm = 7,
        koBizIns = 8
    }

    // felbonttipkhp.fbonttip: 0 munkaszám (felbontas_kont.m01), 1 költséghely (kh_kod), 2 költségviselő / közvetítő (kv_kod)
    public enum felbontipk
    {
        projekt = 0,
        kohely = 1,
        kozvetitokod = 2
    }
}
