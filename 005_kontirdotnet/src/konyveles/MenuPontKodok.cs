namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Jogkódok (ujogok.Jogok) a menüpontokhoz; a felbontás ablak munkaszám, költséghely, költségviselő felvitele
    /// törzsadat-felvitel, így a könyvelő ablak új partner, főkönyvi szám felvitelével együtt a Törzsek (20) jogához kötött
    /// </summary>
    public enum MenuPontKodok : short
    {
        EGYED_KONYVELESTETEL_BIZONYLATFELVITEL_ALADATOK_FELBONT = 20
    }
}
