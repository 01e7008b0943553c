namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Interfész a nyomkövető osztályok számára.
    /// </summary>
    public interface IDebugger
    {
        /// <summary>
        /// A nyomkövető gyjtemény újabb bejegyzését készen umassa.
        /// </summary>
        void Soremeles();
        /// <summary>
        /// Bejegyzés a nyomkövetõbe.
        /// </summary>
        /// <param name="Szoveg">Üzenet.</param>
        void Uzenet(string Szoveg);
    }
}
