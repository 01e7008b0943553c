/*
 * Writes two detailed CSV listings from rows already loaded as munkaszamlistaclass. The first
 * gives per-account debit and credit totals with net balances; the second is a journal with one
 * CSV row per booking. Both methods write header cells starting at column oszie. Each data row is
 * filled with Cellamodi from oszie, emitted with Write(false), and the counter is then reset;
 * Clear(oszie) is called at the end. Account and partner names are looked up through the passed
 * entity context, one query per output row where needed.
 */
#pragma warning disable CS0219,CS0168,CS0169,CS0612,CS0414

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.Entity;
using Ionic.Zip;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;
using MessageBox = System.Windows.Forms.MessageBox;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Builds the per-account summary. Each source row adds its ertek to the debit total of its
        /// t account and the credit total of its k account, as long as that account falls in the
        /// requested range. Accounts are then sorted and written with their name and net balance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes2AlszintFokonyviszamok(kontirdataEntities _wkdc, csvcreate csv, Listaparams par, List<munkaszamlistaclass> sorok, int oszie)
        {
            int i = oszie;

            csv.WriteCell(1, i++, "Főkönyvi számlaszám", csvCellState.texString);
            csv.WriteCell(1, i++, "Megnevezés", csvCellState.texString);
            csv.WriteCell(1, i++, "Tartozik", csvCellState.texString);
            csv.WriteCell(1, i++, "Követel", csvCellState.texString);
            csv.WriteCell(1, i++, "Tartozik egyenleg", csvCellState.texString);
            csv.WriteCell(1, i++, "Követel egyenleg", csvCellState.texString);
            // Resetting to oszie makes the data rows start in the same column as the headers.
            i = oszie;

            List<Kartonclass> kartons = new List<Kartonclass>();
            foreach (var item in sorok)
            {
                // The range test compares only as many leading characters as each bound has.
                // Example: with bounds "31" and "38", account "3115" has prefix "31", which is not
                // below "31" and not above "38", so it is included. Account "3900" gives "39",
                // which is above "38", so it is skipped.
                if (String.Compare(par.fokonyviszamtol, item.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && String.Compare(item.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0)
                {
                    // The lookup is linear, so each account gets exactly one entry. A row whose t
                    // and k are both in range updates two entries, or the same entry twice if t
                    // equals k.
                    Kartonclass elozo = kartons.Find(d => d.szamla == item.t);
                    if (elozo == null)
                    {
                        elozo = new Kartonclass();
                        elozo.szamla = item.t;
                        elozo.tartozik = 0;
                        elozo.kovetel = 0;
                        kartons.Add(elozo);
                    }
                    elozo.tartozik += item.ertek;
                }

                if (String.Compare(par.fokonyviszamtol, item.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && String.Compare(item.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0)
                {
                    Kartonclass elozo = kartons.Find(d => d.szamla == item.k);
                    if (elozo == null)
                    {
                        elozo = new Kartonclass();
                        elozo.szamla = item.k;
                        elozo.tartozik = 0;
                        elozo.kovetel = 0;
                        kartons.Add(elozo);
                    }
                    elozo.kovetel += item.ertek;
                }
            }

            // Sorting happens after aggregation, so the output is ordered by account regardless of
            // the order of sorok.
            kartons = kartons.OrderBy(d => d.szamla).ToList();

            foreach (var item in kartons)
            {
                csv.Cellamodi(i++, item.szamla, csvCellState.texString);
                // The name comes from the chart of accounts of the selected period; with no match,
                // FirstOrDefault puts null in the cell.
                csv.Cellamodi(i++, _wkdc.szamlatukor.Where(d => d.idoszak_azonosito == par.idoszak_azonosito && d.f01 == item.szamla).Select(d => d.f02).FirstOrDefault(), csvCellState.texString);
                csv.Cellamodi(i++, item.tartozik == 0 ? 0 : item.tartozik);
                csv.Cellamodi(i++, item.kovetel == 0 ? 0 : item.kovetel);
                // Only the net amount appears, in one of the two balance columns. Example: debit
                // 500 and credit 200 give 300 and 0; debit 200 and credit 500 give 0 and 300.
                // Equal totals take this branch and give 0 and 0.
                if (item.tartozik >= item.kovetel)
                {
                    csv.Cellamodi(i++, item.tartozik - item.kovetel);
                    csv.Cellamodi(i++, 0m);
                }
                else
                {
                    csv.Cellamodi(i++, 0m);
                    csv.Cellamodi(i++, item.kovetel - item.tartozik);
                }

                // Write emits the filled row; the counter goes back to oszie so the next account
                // starts in the first column again.
                csv.Write(false);
                i = oszie;
            }

            csv.Clear(oszie);
        }

        /// <summary>
        /// Writes the journal: one output row per source row, in the given order, with no filtering
        /// or sorting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes2AlszintNaplo(kontirdataEntities _wkdc, csvcreate csv, Listaparams par, List<munkaszamlistaclass> sorok, int oszie)
        {
            int i = oszie;
            csv.WriteCell(1, i++, "Időszak", csvCellState.texString);
            csv.WriteCell(1, i++, "Terhelendő számlaszám", csvCellState.texString);
            csv.WriteCell(1, i++, "Jóváírandó számlaszám", csvCellState.texString);
            csv.WriteCell(1, i++, "Bizonylat szám", csvCellState.texString);
            csv.WriteCell(1, i++, "Bizonylat dátuma", csvCellState.texString);
            csv.WriteCell(1, i++, "Vevő/Szállító neve", csvCellState.texString);
            csv.WriteCell(1, i++, "Összeg", csvCellState.texString);
            csv.WriteCell(1, i++, "Tartozik/Követel", csvCellState.texString);
            csv.WriteCell(1, i++, "ÁFA adat", csvCellState.texString);
            csv.WriteCell(1, i++, "Bizonylat sorszáma", csvCellState.texString);

            i = oszie;
            decimal stdate = 0;
            foreach (var item in sorok)
            {
                // The period column shows the s05 date as yyyy-MM-dd whatever the culture.
                csv.Cellamodi(i++, Convert.ToDateTime(item.s05).ToString("yyyy-MM-dd"), csvCellState.texString);
                csv.Cellamodi(i++, item.t, csvCellState.texString);
                csv.Cellamodi(i++, item.k, csvCellState.texString);
                csv.Cellamodi(i++, item.bsz, csvCellState.texString);
                csv.Cellamodi(i++, item.s45, csvCellState.texString);
                // When partnerid is set, the name is read from the partner table, joining nev1 and
                // nev2 and trimming the space left when nev2 is missing. With partnerid 0 the
                // free-text s50 is used.
                csv.Cellamodi(i++, item.partnerid == 0 ? item.s50 : _wkdc.partner.Where(d => d.partnerid == item.partnerid).Select(d => (d.nev1 + " " + (d.nev2 != null ? d.nev2 : string.Empty)).Trim()).FirstOrDefault(), csvCellState.texString);
                csv.Cellamodi(i++, item.ertek);
                // The side label depends only on the first character of the credit account k: 5, 8
                // or 9 yields Tartozik, anything else Követel.
                if (item.k.First() == '5' || item.k.First() == '8' || item.k.First() == '9')
                {
                    csv.Cellamodi(i++, "Tartozik", csvCellState.texString);
                    // stdate keeps a signed running total, with null values counting as 0.
                    // Example: 100 labelled Tartozik followed by 30 labelled Követel leaves 70.
                    stdate += item.ertek ?? 0;
                }
                else
                {
                    csv.Cellamodi(i++, "Követel", csvCellState.texString);
                    stdate -= item.ertek ?? 0;
                }
                csv.Cellamodi(i++, item.afadat);
                csv.Cellamodi(i++, item.sorszam, csvCellState.texString);
                csv.Write(false);
                i = oszie;
            }

            csv.Clear(oszie);
        }


    }
}
