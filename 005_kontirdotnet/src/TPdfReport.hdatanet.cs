using System;
using System.Collections.Generic;

namespace kontirdotnet {
  // A lista egy cellája: igazítás (mint TPdfRowDef.igazitas: 0 balra, 1 középre, 2 jobbra) és szöveg.
  public class PdfDataValue {
    public int igazitas;
    public string ertek;

    public PdfDataValue(int igazitas,string ertek) {
      this.igazitas = igazitas;
      this.ertek = ertek;
    }
  }

  // A lista egy sora: cellái oszlopsorrendben.
  public class PdfDataGridRow : List<PdfDataValue> {
  }

  // Soronként töltött lista (hívó: kontirdataprovider.Alaplista): a sorok az 1. sordefinícióval rajzolódnak.
  public partial class TPDFReport {
    public List<PdfDataGridRow> data; // az aktuális oldalra írt sorok

    // A sorok listáját előkészíti a következő sor előtt.
    public void Sortoltoltdata(ref List<PdfDataGridRow> data) {
      if(data == null) data = new List<PdfDataGridRow>();
    }

    // A sort a listához adja és kirajzolja; az oszlopok, amelyeknek a hívó nem adott szélességet, egyenlő szélesek.
    public void Plusszoltoltdata(ref List<PdfDataGridRow> data,PdfDataGridRow sor) {
      Sortoltoltdata(ref data);
      data.Add(sor);
      TPdfRowDef Se = r[1];
      Se.oszlopokszama = sor.Count;
      for(int i = 0 ; i < sor.Count ; i++) {
        Se.adat[i] = sor[i].ertek;
        Se.igazitas[i] = sor[i].igazitas;
        if(Se.szelesseg[i] == 0) Se.szelesseg[i] = 100.0 / sor.Count;
      }
      TablazatSorRajzol(1);
    }

    // Oldaltörés, ha az oldalon már sorok sor van: új oldal, a sorok listája ürül. Az oldalra írt sorok számát adja.
    // datum: a hívó oldalanként léptetett dátuma, az oldalra nem kerül.
    public int Pdfoldalvalaszt(int sorok,DateTime datum) {
      int n = data == null ? 0 : data.Count;
      if(n >= sorok) {
        Ujoldal();
        FontSelect(mf);
        data.Clear();
      }
      return n;
    }
  }
}
