using System;

namespace kontirdotnet {
  // A kontirdataprovider.UjpartnerVtsz.cs (Ujpartnerlista) nyomtatási hívásai a TPdfReport.cs meglévő tagjain.
  public partial class TPDFReport {
    bool oldalvegevolt;
    int oldalvegeoldal;

    // Az utolsó oldalvege hívás által megkezdett oldal száma, 0 ha a hívás nem kezdett oldalt (1-nél a hívó a lista fejlécét nyomtatja).
    public int oldalszam { get { return oldalvegeoldal; } }

    // A sor előtti oldalvég-vizsgálat: az első hívás a konstruktor megnyitotta első oldalt kezdi meg,
    // a további oldalakat a sorrajzolás (TablazatSorRajzol) nyitja. Az egyetlen hívó nullákat ad át; a paraméterek jelentését nem tartja fájl.
    public void oldalvege(double p1,double p2,bool b1,bool b2,bool b3,bool b4,int i1) {
      oldalvegeoldal = oldalvegevolt ? 0 : AktualisOldalszam;
      oldalvegevolt = true;
    }

    // A lista főfejléce.
    public void nyomtat() {
      FoFejlecPrint();
    }

    // Egy szövegsor a teljes szélességben: igazítás (0 balra, 1 középre, 2 jobbra), félkövér, dőlt, betűméret (0: 8).
    public void nyomtat_4(string szoveg,int igazitas,bool felkover,bool dolt,int betumeret) {
      rf.oszlopokszama = 1;
      rf.tablaszelesseg = 100;
      rf.balmargo = 0;
      rf.fejlecalavonal = false;
      rf.szelesseg[0] = 100;
      rf.igazitas[0] = igazitas;
      rf.fejfontstyle = (felkover ? 1 : 0) + (dolt ? 2 : 0);
      rf.fejfontsize = betumeret > 0 ? betumeret : 8;
      rf.fejlecadat[0] = szoveg;
      rf.adat[0] = string.Empty;
      TablazatSorRajzol(0,true);
    }

    // Vízszintes vonal a teljes szélességben.
    public void vsor() {
      Vonalrajzol(0,100);
    }

    // A ts. sordefiníció fejléce.
    public void fejlec(int ts) {
      TablazatSorRajzol(ts,true);
    }

    // A ts. sordefiníció fejlecadat cellái adatsorként.
    public void nyomtat_3(int ts) {
      Array.Copy(r[ts].fejlecadat,r[ts].adat,r[ts].oszlopokszama);
      TablazatSorRajzol(ts);
    }
  }
}
