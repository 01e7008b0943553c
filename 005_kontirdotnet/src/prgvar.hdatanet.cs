namespace kontirdotnet
{
    public partial class prgvar
    {
        // az adatbázis táblaverziója; a 206-os verziótól az alaplista képlet oszlopa a kiértékelt képlet (kontirdataprovider.Alaplista)
        public static int lasttableversion;
    }
}
