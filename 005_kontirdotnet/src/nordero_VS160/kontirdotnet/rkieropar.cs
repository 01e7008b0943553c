namespace kontirdotnet
{
    // A folyószámla-lista partner- és sorrendválasztója (Listaparams.partnerek, .sorrend: a lista
    // ablakának cbpartnerek, cbsorrend SelectedIndex-e). Az elemek sorszáma a projekt fájljaiból nem
    // olvasható ki (a ComboBoxok elemei nincsenek meg), ezért negatív értéket kapnak, amely egyetlen
    // indexszel sem egyezik: a lekérdezés így szűrés és külön rendezés nélkül fut, nem rosszal.
    public enum rkieropar
    {
        eltiltottak = -1,
        csterb3k = -2,
        ettermek = -3,
    }

    public enum rksorrend
    {
        elsoalatti = -1,
        elsoalatti__p__devnem = -2,
        alatticsoport = -3,
        alatticsoport__p__devnem = -4,
        alatticsoport6 = -5,
    }
}
