namespace kontirdotnet
{
    // A kontirdataprovider.UjpartnerVtsz.cs számkódjai névvel (más fájl ezeket szám szerint írja).

    // Listakódok (Listaparams.listakod): a 101-129 kódokat a többi lista használja.
    public enum xlistakodok
    {
        ukNewPartner = 130
    }

    // Oldaltípus (Listaparams.pdfoldaltip): a 0-s oldalra a listák 8-as betűt tesznek, a többire 9-eset.
    public enum xoldaltipus
    {
        otNyomtato = 0
    }

    // Cellaigazítás (TPdfRowDef.igazitas, PDF.SetTextAlign): 2 = jobbra, ahogy a listák szám-oszlopai.
    public enum align
    {
        visszatores = 2
    }

    // A fordított áfás tétel kontírsávjának könyve (kontirsav.konyvtip, kontirkonyvtipusok): szállító, vevő, vegyes.
    public enum xkonyvelestipus
    {
        ktdij = 4,
        ktstornodij = 3,
        ktkovetelesnovekmeny = 5
    }
}
