namespace kontirdotnet
{
    // A listák tételszűrőjének (Listaparams.teteltipus, a cbtetelek indexe: 0 összes, 1 könyvelt, 2 nem könyvelt) értékei;
    // hívó: kontirdataprovider.Kartonlista CSV-je
    public static class BizonylattipustervezoItem
    {
        public const short csakanyilvan = 2;
    }
}
