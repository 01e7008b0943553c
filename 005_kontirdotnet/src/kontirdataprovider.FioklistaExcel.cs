/*
 * Exports account-book entries to a CSV file and provides two database helpers for the same entry
 * data. FioklistaExcel loads display rows through GetAllKontirsavr, writes a fixed 29-column
 * header, then one row per entry in the same column order, and returns the file path through the
 * ref parameter. Reszleteskeres runs caller-supplied SQL and builds display rows, filling in
 * derived fields along the way. Vanmarzaras checks whether any entry in a period carries the "INT"
 * marker. Each of the latter two opens and disposes its own kontirdataEntities context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool FioklistaExcel(short konyvtip, short fiok, short tip, ref Listaparams parx)
        {
            // Any exception in the export, whether from loading, file naming or writing, is
            // swallowed and reported only as false. By then parx.pdffilename may already hold the
            // path even though no file was saved.
            try
            {
                List<kontirsavdisplay> maxRecordDisplay = GetAllKontirsavr(konyvtip, fiok, parx.fokonyviszamtol, parx.idoszak_azonosito, false);
                string tnev = string.Empty;
                // tnev becomes the file-name prefix. A konyvtip matching none of these cases
                // leaves it empty, so the file is named from the user id alone.
                switch (konyvtip)
                {
                    case (short)kontirkonyvtipusok.bev:
                        tnev = "bevkonyv";
                        break;
                    case (short)kontirkonyvtipusok.kiad:
                        tnev = "kiadkonyv";
                        break;
                    case (short)kontirkonyvtipusok.penztar:
                        tnev = "penzkonyv";
                        break;
                    case (short)kontirkonyvtipusok.afa:
                        tnev = "afakonyv";
                        break;
                    case (short)kontirkonyvtipusok.szamlatukor:
                        tnev = "szamlatukor";
                        break;
                    case (short)kontirkonyvtipusok.fokonyv:
                        tnev = "fokonyv";
                        break;
                    case (short)kontirkonyvtipusok.foglalas:
                        tnev = "foglalas";
                        break;
                }

                csvcreate csv = new csvcreate()
                {
                    Listakod = parx.listakod
                };

                // For example, konyvtip bev and kruserid 12 give ExcelDir + "\bevkonyv12.csv".
                // Because the name depends only on book type and user, a later export by the same
                // user for the same book type targets the same path.
                parx.pdffilename = prgvar.ExcelDir + @"\" + tnev + prgvar.Aktuseradat.kruserid.ToString() + ".csv";
                csv.filename = parx.pdffilename;

                // Column indexes are 1-based, and i is post-incremented so every Cellamodi call
                // fills the next column. The data rows below rely on writing exactly the same
                // sequence of 29 columns as this header.
                short i = 1;
                csv.Cellamodi(i++, "Fiókkód", csvCellState.texString);
                csv.Cellamodi(i++, "Bizonylatkelte", csvCellState.texString);
                csv.Cellamodi(i++, "Afakelte", csvCellState.texString);
                csv.Cellamodi(i++, "Esedékesség", csvCellState.texString);
                csv.Cellamodi(i++, "Főkönyvi szám", csvCellState.texString);
                csv.Cellamodi(i++, "Ellenszámla", csvCellState.texString);
                csv.Cellamodi(i++, "Jelleg", csvCellState.texString);
                csv.Cellamodi(i++, "Áfa számla", csvCellState.texString);
                csv.Cellamodi(i++, "Bizonylatszám", csvCellState.texString);
                csv.Cellamodi(i++, "Partner bizonylatszám", csvCellState.texString);
                csv.Cellamodi(i++, "Hivatkozás", csvCellState.texString);
                csv.Cellamodi(i++, "Megnevezés", csvCellState.texString);
                csv.Cellamodi(i++, "Partnernév", csvCellState.texString);
                csv.Cellamodi(i++, "Megjegyzés", csvCellState.texString);
                csv.Cellamodi(i++, "Nettó", csvCellState.texString);
                csv.Cellamodi(i++, "Áfa %", csvCellState.texString);
                csv.Cellamodi(i++, "Áfa Gyűjt", csvCellState.texString);
                csv.Cellamodi(i++, "Áfa érték", csvCellState.texString);
                csv.Cellamodi(i++, "Összérték", csvCellState.texString);
                csv.Cellamodi(i++, "Devizanetto", csvCellState.texString);
                csv.Cellamodi(i++, "Deviza Áfa", csvCellState.texString);
                csv.Cellamodi(i++, "Devizaösszérték", csvCellState.texString);
                csv.Cellamodi(i++, "Devizanem", csvCellState.texString);
                csv.Cellamodi(i++, "Arfolyam", csvCellState.texString);
                csv.Cellamodi(i++, "Megjegyzés 1", csvCellState.texString);
                csv.Cellamodi(i++, "Megjegyzés 2", csvCellState.texString);
                csv.Cellamodi(i++, "Bizonylatjel", csvCellState.texString);
                csv.Cellamodi(i++, "Bizonylat egyedi azonosító", csvCellState.texString);
                csv.Cellamodi(i++, "Nem fizetett (van felbontás)", csvCellState.texString);

                // Write(true) emits the cells set so far as one line. The header therefore has to
                // be written before the loop reuses the same cell positions for each record.
                csv.Write(true);

                foreach (kontirsavdisplay item in maxRecordDisplay)
                {
                    // Resetting i per record makes every row start again at column 1. Without the
                    // reset, cells would continue past the header's 29 columns.
                    i = 1;
                    csv.Cellamodi(i++, item.fiokkod);
                    csv.Cellamodi(i++, item.s05);
                    csv.Cellamodi(i++, item.afadat);
                    csv.Cellamodi(i++, item.s85);
                    // For bev or kiad entries whose s20 equals kozos.gk, s27 goes under the
                    // "Főkönyvi szám" header and s25 under "Ellenszámla". Every other entry uses
                    // the reverse order. A null konyvtip is treated as 0 for this test.
                    if (strproc.Eleme_e(item.konyvtip ?? 0, new int[] { (int)kontirkonyvtipusok.bev, (int)kontirkonyvtipusok.kiad })
                        && item.s20 == kozos.gk)
                    {
                        csv.Cellamodi(i++, item.s27, csvCellState.texString);
                        csv.Cellamodi(i++, item.s25, csvCellState.texString);
                    }
                    else
                    {
                        csv.Cellamodi(i++, item.s25, csvCellState.texString);
                        csv.Cellamodi(i++, item.s27, csvCellState.texString);
                    }
                    csv.Cellamodi(i++, item.s20, csvCellState.texString);
                    csv.Cellamodi(i++, item.s30, csvCellState.texString);
                    csv.Cellamodi(i++, item.s35, csvCellState.texString);
                    csv.Cellamodi(i++, item.pbiz, csvCellState.texString);
                    csv.Cellamodi(i++, item.s40, csvCellState.texString);
                    csv.Cellamodi(i++, item.s50, csvCellState.texString);
                    csv.Cellamodi(i++, item.pnev, csvCellState.texString);
                    csv.Cellamodi(i++, item.s45, csvCellState.texString);
                    // Values in this and the following amount and rate columns are passed without
                    // the texString state, unlike the descriptive columns around them.
                    csv.Cellamodi(i++, item.s65);
                    csv.Cellamodi(i++, item.s55);
                    csv.Cellamodi(i++, item.afagyujt, csvCellState.texString);
                    csv.Cellamodi(i++, item.s70);
                    csv.Cellamodi(i++, item.s60);
                    csv.Cellamodi(i++, item.devnetto);
                    csv.Cellamodi(i++, item.devafa);
                    csv.Cellamodi(i++, item.devertek);
                    csv.Cellamodi(i++, item.devrovnev, csvCellState.texString);
                    csv.Cellamodi(i++, item.arfolyam);
                    csv.Cellamodi(i++, item.s90, csvCellState.texString);
                    csv.Cellamodi(i++, item.s95, csvCellState.texString);
                    csv.Cellamodi(i++, item.hivjell, csvCellState.texString);
                    csv.Cellamodi(i++, item.bizonylat_egyedi_azonosito, csvCellState.texString);
                    // wkdc.felbontasr is searched linearly once per exported row for an entry with
                    // the same kulcs. The last column then reads "Van" when a match exists and
                    // "Nem" otherwise.
                    var felbontas = wkdc.felbontasr.FirstOrDefault(x => x.kulcs == item.kulcs);
                    if (felbontas != null)
                    {
                        csv.Cellamodi(i++, "Van", csvCellState.texString);
                    }
                    else
                    {
                        csv.Cellamodi(i++, "Nem", csvCellState.texString);
                    }
                    csv.Write(true);
                }
                // Save is reached only after every row has been written. If an exception occurs
                // earlier, no save happens and the method returns false.
                csv.Save();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kontirsavdisplay> Reszleteskeres(string sql) //bizonylatok listázásához
        {
            // The context is disposed when this block ends. The raw query is enumerated by the
            // foreach below, so all rows must be copied into the list before returning.
            using (kontirdataEntities wkdc = new kontirdataEntities(ConnString))
            {
                // SqlQuery maps result columns to kontirsavdisplay properties by name, so the
                // caller's SQL must return columns named like those properties. Nothing is
                // executed until the result is enumerated.
                System.Data.Entity.Infrastructure.DbRawSqlQuery<kontirsavdisplay> trc = wkdc.Database.SqlQuery<kontirsavdisplay>(sql);
                List<kontirsavdisplay> maxRecordDisplay = new List<kontirsavdisplay>();
                foreach (kontirsavdisplay item in trc)
                {
                    // Most fields are copied as they are. The exceptions are pnev, s40, s35,
                    // netto, brutto, konyvtipdispl and fvan, which are derived from other values
                    // in the same row.
                    var rrd = new kontirsavdisplay
                    {
                        afagyujt = item.afagyujt,
                        afatipid = item.afatipid,
                        devrovnev = item.devrovnev,
                        bankid = item.bankid,
                        rogzdat = item.rogzdat,
                        vegleges = item.vegleges,
                        bizonylatid = item.bizonylatid,
                        kipontoz = item.kipontoz,
                        sorszam = item.sorszam,
                        kruserid = item.kruserid,
                        valos = item.valos,
                        hivjell = item.hivjell,
                        afabais = item.afabais,
                        pbiz = item.pbiz,
                        fdat = item.fdat,
                        devarf = item.devarf,
                        arfolyam = item.arfolyam,
                        afadat = item.afadat,
                        kerekit = item.kerekit,
                        devnetto = item.devnetto,
                        devafa = item.devafa,
                        devertek = item.devertek,
                        s95 = item.s95,
                        s90 = item.s90,
                        s85 = item.s85,
                        partnerid = item.partnerid,
                        pnev = item.partnerid == 0 ? item.s50 : item.pnev,
                        s70 = item.s70,
                        s65 = item.s65,
                        s60 = item.s60,
                        s55 = item.s55,
                        s50 = item.s50,
                        s45 = item.s45,
                        s40 = (item.s40 ?? string.Empty).Trim(),
                        s35 = (item.s35 ?? string.Empty).Trim(),
                        s30 = item.s30,
                        s27 = item.s27,
                        s25 = item.s25,
                        s20 = item.s20,
                        s05 = item.s05,
                        sorazonosito = item.sorazonosito,
                        programkod = item.programkod,
                        fiokkod = item.fiokkod,
                        konyvtip = item.konyvtip,
                        kulcs = item.kulcs,
                        idoszak_azonosito = item.idoszak_azonosito,
                        netto = item.devrovnev == devkod.ft ? Convert.ToDecimal(item.s65) : Convert.ToDecimal(item.devnetto),
                        brutto = item.devrovnev == devkod.ft ? Convert.ToDecimal(item.s60) : Convert.ToDecimal(item.devertek),
                        konyvtipdispl = strproc.KonyvtipToString(item.konyvtip ?? 0),
                        tart = item.tart,
                        kov = item.kov,
                        jelleg = item.jelleg,
                        fvan = item.fc == 0 ? "Nem" : "Van"
                    };
                    // The list is fully built inside the using block, so callers receive plain
                    // objects that do not depend on the disposed context.
                    maxRecordDisplay.Add(rrd);
                }
                return maxRecordDisplay;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Vanmarzaras(short iid)
        {
            using (kontirdataEntities wkdc = new kontirdataEntities(ConnString))
            {
                // Only matching rows are counted; the projection to idoszak_azonosito does not
                // change the count. Any single row with hivjell "INT" in period iid makes the
                // method return true.
                int db = wkdc.kontirsav.Where(x => x.idoszak_azonosito == iid && x.hivjell == "INT").Select(x => x.idoszak_azonosito).Count();
                return db > 0;
            }
        }

    }
}
