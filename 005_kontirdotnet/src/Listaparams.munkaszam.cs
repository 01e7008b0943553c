namespace kontirdotnet
{
    public partial class Listaparams
    {
        // a munkaszámlista (Munkaszamlista1) belső lekérdezéseinek beállításai
        public string rendezes_tipusa;
        public bool komplex_idoszak;
        public bool soriras;
        public bool tartalomjegyzék;
        // a kihagyandó főkönyvi számtípusok (f00: K, C, S, L, F, X)
        public bool nemtf00;
        public bool nemtg00;
        public bool nems00;
        public bool neml00;
        public bool nemf00;
        public bool nemkf00;
    }
}
