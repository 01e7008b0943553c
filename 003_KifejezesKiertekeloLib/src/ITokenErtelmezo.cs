using
System.Collections.Generic;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Interfész az egyes műveleteket, operátorokat végrehajtó osztályok számára.
    /// </summary>
    public interface ITokenErtelmezo
    {
        /// <summary>
        /// A művelet, operátor végrehajtásának sorrendje.
        /// </summary>
        int Prioritas { get; }

        /// <summary>
        /// Egy adott műveletet végrehajtó metódus.
        /// </summary>
        /// <param name="Kifejezes">A vizbsgált kifejezés.</param>
        /// <param name="Kezdopozicio">A kezdő pozíció a kifejezésen belül.</param>
        /// <param name="OperandusKell">T, ha a feldolgozott tokennek operandusnak kell lennie a kifejezésben.</param>
        /// <returns>A feldolgozott Token, vagy null.</returns>
        Token Ertelmezes(string Kifejezes, ref int Kezdopozicio, bool OperandusKell);
    }
}
