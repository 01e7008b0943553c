/*
 * Keeps running totals of two amounts for each devrovnev key, in a list that holds one entry per
 * key as long as entries are added only through Add. Add sums into an entry that already exists,
 * or appends a new one. The balance is not stored but is computed on every read. Init empties the
 * list between runs.
 */
namespace kontirdotnet
{
    using System.Collections.Generic;

    public class FolyoEgyenlegDevnemenkent
    {
        public string devrovnev { get; set; }
        public decimal sumeloir;
        public decimal sumkiegy;
        public decimal sumegyenleg
        {
            get
            {
                // Computed on each read, so it always matches the current sums, and it can be
                // negative when sumkiegy exceeds sumeloir.
                return this.sumeloir - this.sumkiegy;
            }
        }
    }

    public class FolyoEgyenlegDevnemenkentLista
    {
        public List<FolyoEgyenlegDevnemenkent> lista;

        public void Add(string _devrovnev, decimal _sumeloir, decimal _sumkiegy)
        {
            // Keys are compared with exact, case-sensitive string equality, so "EUR" and "eur"
            // give separate entries. For example, Add("EUR",100,30) then Add("EUR",50,0) leaves
            // one entry of 150 and 30, with a balance of 120.
            FolyoEgyenlegDevnemenkent kit = this.lista.Find(
                x => x.devrovnev == _devrovnev);
            if (kit != null)
            {
                kit.sumeloir += _sumeloir;
                kit.sumkiegy += _sumkiegy;
            }
            else
            {
                kit = new FolyoEgyenlegDevnemenkent();
                kit.sumeloir = _sumeloir;
                kit.sumkiegy = _sumkiegy;
                kit.devrovnev = _devrovnev;
                this.lista.Add(kit);
            }
        }

        public void Init()
        {
            this.lista.Clear();
        }

        public FolyoEgyenlegDevnemenkentLista()
        {
            this.lista = new List<FolyoEgyenlegDevnemenkent>();
        }
    }
}
