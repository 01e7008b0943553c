using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // Az excellista (excellistakieretekel) háttérmunkája: a folyamat sorainak (kexsor) képleteit kiértékeli, és az eredményt
        // a sablon munkafüzetének munkafuzet_id-edik lapjára, a range_name nevű vagy a range_col1+range_row1 cellába írja.
        // "="-vel kezdődő képlet: a KontirKiertekelo értéke (szám), más: a képlet szövege. range_type: 0 sor (a cellától jobbra
        // havonként a datumtol..datumig hónapjai), 1 oszlop (ugyanez lefelé), 2 cella (az egész időszak), 3 szövegbe illesztés
        // (a cella szövegében a {0} helyére). A kiértékelés hibái a par.err-be kerülnek. A felbontás-szűrők (ftip1..3)
        // a hívótól jönnek; a képletek a vseged-ben már szűrt főkönyvi értékekből számolnak.
        public void Print_ListaLista_churn(BackgroundWorker bw, ObservableCollection<kexsor> observable, short listakod, DateTime datumtol, DateTime datumig,
            bool reszletes, string ftip1, string ftip2, string ftip3, csvcreate exc, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo, Listaparams par)
        {
            int a = 0;
            int jx = observable.Count;
            foreach (kexsor ks in observable)
            {
                if (bw.CancellationPending) break;
                if (exc.SheetExsit(ks.munkafuzet_id)) exc.Sheetcsere(ks.munkafuzet_id);
                var cella = exc.oSheet.Range[string.IsNullOrEmpty(ks.range_name) ? ks.range_col1 + ks.range_row1 : ks.range_name];
                if (cella == null)
                {
                    par.err += ks.range_name + ks.range_col1 + ks.range_row1 + ": nincs ilyen cella" + Environment.NewLine;
                }
                else if (ks.range_type == 0 || ks.range_type == 1)
                {
                    int i = 0;
                    for (DateTime ho = new DateTime(datumtol.Year, datumtol.Month, 1); ho <= datumig; ho = ho.AddMonths(1), i++)
                    {
                        kiertekelo.Evtol = kiertekelo.Evig = ho.Year;
                        kiertekelo.Hotol = kiertekelo.Hoig = ho.Month;
                        Kexsorertekir(exc, cella.Row + (ks.range_type == 1 ? i : 0), cella.Column + (ks.range_type == 0 ? i : 0), ks, kiertekelo, par, null);
                    }
                    kiertekelo.Evtol = datumtol.Year;
                    kiertekelo.Evig = datumig.Year;
                    kiertekelo.Hotol = datumtol.Month;
                    kiertekelo.Hoig = datumig.Month;
                }
                else
                {
                    Kexsorertekir(exc, cella.Row, cella.Column, ks, kiertekelo, par, ks.range_type == 3 ? cella.Text : null);
                }
                a++;
                bw.ReportProgress(100 * a / jx, string.Format("{0}/{1} Munkafüzetek kiértékelése", a, jx));
            }
        }

        // egy kexsor képletének értéke a row, col cellába; szoveg: a szövegbe illesztés cellájának eredeti szövege
        private void Kexsorertekir(csvcreate exc, int row, int col, kexsor ks, KontirKiertekelo kiertekelo, Listaparams par, string szoveg)
        {
            string keplet = ks.range_keplet ?? string.Empty;
            string ertek = keplet;
            bool szam = keplet.StartsWith("=");
            if (szam)
            {
                if (kiertekelo.Kiertekeles(keplet.Substring(1)))
                    ertek = kiertekelo.doubleretek.ToString(); // a WriteCell a szál kultúrájával olvassa vissza
                else
                {
                    par.err += keplet + " hiba: " + kiertekelo.KifErr + Environment.NewLine;
                    return;
                }
            }
            if (szoveg != null)
                exc.WriteCell(row, col, string.IsNullOrEmpty(szoveg) ? ertek : szoveg.Replace("{0}", ertek), csvCellState.texString);
            else
                exc.WriteCell(row, col, ertek, szam ? csvCellState.texFloat : csvCellState.texString);
        }
    }
}
