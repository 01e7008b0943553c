namespace kontirdotnet
{
    // Partner kulcs (partnerid, nev, adoszam, euadoszam, cim) a szállítói analitika csoportosításához
    public class bs<TPartnerid, TNev, TAdoszam, TEuadoszam, TCim>
    {
        public TPartnerid partnerid { get; set; }
    }
}
