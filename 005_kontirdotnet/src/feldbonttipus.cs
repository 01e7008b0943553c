namespace kontirdotnet
{
    // felbonttipkhp.fbonttip: a felbontás típusa (0: munkaszám, 1: költséghely, 2: költségviselő)
    public enum feldbonttipus : short { előírt = 0, plusz = 1, műszakiellenőrzés = 2 }

    public static class ListHasznalt
    {
        // a ...Muv metódusok newormodi paramétere
        public enum ListMuveletek : short { Uj = 0, Modositas = 1, Torles = 2 }
    }
}
