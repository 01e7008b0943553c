namespace kontirdotnet {
  // A TPDFReport hívóinak tagjai, amelyek a TPdfReport.cs-ből hiányoznak (hívó: kontirdataprovider.Akkpblista).
  public partial class TPDFReport {
    public int oldalonkent; // az aktuális oldalra Kiir-ral írt sorok száma
    int kiiroldal;
    // Az éppen írt oldal száma és a lista oldalkorlátja (amíg senki nem állítja be, nincs korlát); hívó: kontirdataprovider.Felbonttip.cs felbontástípus-lista.
    public int lapszam { get { return oldal; } }
    public int maxlap = int.MaxValue;

    // Az 1. sordefiníció oszlop-edik cellájának szövege (mint csvcreate.Cellamodi).
    public void Celloszlopmodi(int oszlop,string adat) {
      r[1].adat[oszlop] = adat;
    }

    // A ts. sordefiníció sorát rajzolja (fejlec: a fejléccel együtt), és számolja az oldalon lévő sorokat.
    public void Kiir(bool fejlec,int ts = 1) {
      TablazatSorRajzol(ts,fejlec);
      if(kiiroldal != outoldal) {
        kiiroldal = outoldal;
        oldalonkent = 0;
      }
      oldalonkent++;
    }
  }
}
