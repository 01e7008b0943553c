/*
 * Lists, for one group's rows, the ledger accounts with their postings into a PDF, and writes the
 * nested group breakdown for CSV output. The PDF routine first collects the distinct accounts of
 * the rows that fall into the requested account range. It then prints each account's postings in
 * s05 order with a per-account total, ends with a grand total, and adds that total to the caller's
 * sums through ref parameters. The CSV routine writes one line per code of a given grouping
 * dimension, starting at a given column. It then recurses one level deeper or hands the subset to
 * a per-type detail writer, resetting the column after each line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
  public partial class kontirdataprovider
  {
    /// <summary>
    /// Row definition 7 is used for posting lines and row definition 8 for account headers and
    /// total lines.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PdfReszletes2AlszintKarton(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, List<munkaszamlistaclass> sorok, ref decimal msumt, ref decimal msumk, int r = 2)
    {
      var karton = new List<Kartonclass>();
      // An account enters the list when its number, cut to each bound's length, lies between
      // fokonyviszamtol and fokonyviszamig. The t and k sides are checked separately, so one row
      // can add two accounts.
      foreach (var item in sorok)
      {
        if (string.Compare(par.fokonyviszamtol, item.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(par.fokonyviszamig, item.t.SafeSubstring(0, par.fokonyviszamig.Length)) >= 0)
        {
          // Find keeps each account only once; tartozik accumulates ertek of the rows where that
          // account is on the t side.
          var kimenlevo = karton.Find(x => x.szamla == item.t);
          if (kimenlevo == null)
          {
            kimenlevo = new Kartonclass();
            kimenlevo.szamla = item.t;
            karton.Add(kimenlevo);
          }
          kimenlevo.tartozik += item.ertek;
        }

        // Accounts that appear only on the k side are added with no amount.
        if (string.Compare(par.fokonyviszamtol, item.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(par.fokonyviszamig, item.k.SafeSubstring(0, par.fokonyviszamig.Length)) >= 0)
        {
          var bemenlevo = karton.Find(x => x.szamla == item.k);
          if (bemenlevo == null)
          {
            bemenlevo = new Kartonclass();
            bemenlevo.szamla = item.k;
            karton.Add(bemenlevo);
          }
        }
      }
      // Accounts are ordered as strings, so "10" comes before "9".
      karton = karton.OrderBy(x => x.szamla).ToList();

      decimal tsumt = 0, tsumk = 0;
      // Row 7 is drawn once with all cells empty before the first account.
      for (int i = 0; i < PR.r[7].oszlopokszama; i++)
        PR.r[7].adat[i] = string.Empty;
      PR.TablazatSorRajzol(7);

      foreach (var item in karton)
      {
        // The account name is read from szamlatukor for the listing's period. If nothing matches
        // it is null and only the number is printed.
        var kname = _wkdc.szamlatukor.Where(s => s.idoszak_azonosito == par.idoszak_azonosito && s.f01 == item.szamla).Select(s => s.f02).FirstOrDefault();

        PR.r[8].fontstyle = 2;
        PR.r[8].fontsize = 8;
        PR.r[8].adat[0] = item.szamla + " " + kname;
        PR.r[8].adat[1] = string.Empty;
        PR.r[8].adat[2] = string.Empty;
        PR.r[8].adat[3] = string.Empty;
        PR.r[8].adat[4] = string.Empty;
        PR.TablazatSorRajzol(8, false);

        // All rows that post to this account on either side are listed in s05 order; the range
        // filter is not applied again here.
        var karoninditas = sorok.FindAll(x => x.t == item.szamla || x.k == item.szamla).OrderBy(s => s.s05).ToList();
        decimal szsumt = 0, szsumk = 0;
        foreach (var ditem in karoninditas)
        {
          PR.r[7].adat[0] = Convert.ToDateTime(ditem.s05).ToString(prgvar.dateformat);
          PR.r[7].adat[2] = ditem.bsz;
          // The partner name comes from the partner table when partnerid is set, otherwise from
          // the row's s50.
          PR.r[7].adat[3] = ditem.partnerid != 0 ? _wkdc.partner.Where(p => p.partnerid == ditem.partnerid).Select(p => (p.nev1 + " " + (p.nev2 != null ? p.nev2 : string.Empty)).Trim()).FirstOrDefault() : ditem.s50;
          // When the account is on the t side, the other side k is shown, the amount goes into
          // columns 4 and 6, and it is added to the debit sums. The k case mirrors this into
          // columns 5 and 7 and the credit sums. A row with the same account on both sides runs
          // both branches and counts on both sides.
          if (ditem.t == item.szamla)
          {
            PR.r[7].adat[1] = ditem.k;
            PR.r[7].adat[4] = ditem.ertek == 0 ? string.Empty : string.Format(prgvar.numformat, ditem.ertek);
            PR.r[7].adat[5] = string.Empty;
            PR.r[7].adat[6] = ditem.ertek == 0 ? string.Empty : string.Format(prgvar.numformat, ditem.ertek);
            PR.r[7].adat[7] = string.Empty;
            szsumt += ditem.ertek.GetValueOrDefault();
            tsumt += ditem.ertek.GetValueOrDefault();
          }
          if (ditem.k == item.szamla)
          {
            PR.r[7].adat[1] = ditem.t;
            PR.r[7].adat[5] = ditem.ertek == 0 ? string.Empty : string.Format(prgvar.numformat, ditem.ertek);
            PR.r[7].adat[4] = string.Empty;
            PR.r[7].adat[7] = ditem.ertek == 0 ? string.Empty : string.Format(prgvar.numformat, ditem.ertek);
            PR.r[7].adat[6] = string.Empty;
            szsumk += ditem.ertek.GetValueOrDefault();
            tsumk += ditem.ertek.GetValueOrDefault();
          }
          PR.TablazatSorRajzol(7, false);
        }//foreach szamla

        // The account total row reuses row 8: the debit and credit sums, then the balance on the
        // larger side, with zeros printed as empty. For example, 500 debit and 800 credit leave
        // column 3 empty and put 300 in column 4.
        PR.r[8].adat[0] = item.szamla + " " + kname + " Ö S S Z E S E N";
        PR.r[8].adat[1] = szsumt == 0 ? string.Empty : string.Format(prgvar.numformat, szsumt);
        PR.r[8].adat[2] = szsumk == 0 ? string.Empty : string.Format(prgvar.numformat, szsumk);
        if (szsumt >= szsumk)
        {
          PR.r[8].adat[3] = (szsumt - szsumk) != 0 ? string.Format(prgvar.numformat, (szsumt - szsumk)) : string.Empty;
          PR.r[8].adat[4] = string.Empty;
        }
        else
        {
          PR.r[8].adat[3] = string.Empty;
          PR.r[8].adat[4] = (szsumk - szsumt) != 0 ? string.Format(prgvar.numformat, (szsumk - szsumt)) : string.Empty;
        }
        PR.TablazatSorRajzol(8, false);
      }//foreach karton

      // The grand total over all accounts follows a separating line and uses the same balance
      // rule.
      PR.Vonalrajzol(0, 100);
      PR.r[8].adat[0] = "M I N D Ö S S Z E S E N";
      PR.r[8].adat[1] = tsumt == 0 ? string.Empty : string.Format(prgvar.numformat, tsumt);
      PR.r[8].adat[2] = tsumk == 0 ? string.Empty : string.Format(prgvar.numformat, tsumk);
      if (tsumt >= tsumk)
      {
        PR.r[8].adat[3] = (tsumt - tsumk) != 0 ? string.Format(prgvar.numformat, (tsumt - tsumk)) : string.Empty;
        PR.r[8].adat[4] = string.Empty;
      }
      else
      {
        PR.r[8].adat[3] = string.Empty;
        PR.r[8].adat[4] = (tsumk - tsumt) != 0 ? string.Format(prgvar.numformat, (tsumk - tsumt)) : string.Empty;
      }
      PR.TablazatSorRajzol(8, false);
      // The grand totals are added to the caller's running totals through the ref parameters.
      msumt += tsumt;
      msumk += tsumk;
    }

    /// <summary>
    /// mi names the grouping dimension of this level, oszie is the first column it writes to, and
    /// szint is the nesting depth, 1 or 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CsvReszletes2Alszint(kontirdataEntities _wkdc, csvcreate csv, Listaparams par, List<munkaszamlistaclass> sorok, string mi, int oszie, int szint = 1)
    {
      int kr = oszie;
      List<int> megjelkod = null;
      List<munkaszamlistaclass> filtered = null;
      // The level header is written at oszie with the dimension name capitalized.
      CsvReszletesFejlec(csv, oszie, mi.UppercaseFirst());
      // One line is made per distinct code. If mi matches none of MN, HN and VN, megjelkod stays
      // null and only the header and the final Clear happen.
      if (mi == MN) megjelkod = sorok.Select(x => x.m01).Distinct().ToList();
      if (mi == HN) megjelkod = sorok.Select(x => x.kh_kod).Distinct().ToList();
      if (mi == VN) megjelkod = sorok.Select(x => x.kv_kod).Distinct().ToList();

      if (megjelkod != null)
        foreach (var item in megjelkod)
        {
          if (mi == MN) filtered = sorok.Where(x => x.m01 == item).ToList();
          if (mi == HN) filtered = sorok.Where(x => x.kh_kod == item).ToList();
          if (mi == VN) filtered = sorok.Where(x => x.kv_kod == item).ToList();

          // The totals follow the same tipus 2 and 3 rules as the caller's header lines, with the
          // description cut to 30 characters.
          decimal k1 = 0, k2 = 0;
          var first = filtered.First();
          string s1 = string.Empty, s2 = string.Empty;
          if (first != null)
          {
            s1 = mi == MN ? first.mnev : mi == HN ? first.khnev : first.kvnev;
            s2 = mi == MN ? first.mleiras : mi == HN ? first.khleiras : first.kvleiras;
          }
          csv.Cellamodi(kr++, s1, csvCellState.texString);
          csv.Cellamodi(kr++, s2 != null ? s2.Substring(0, Math.Min(30, s2.Length)) : string.Empty, csvCellState.texString);
          if (strproc.Eleme_e(par.tipus, 2, 3))
          {
            if (par.tipus == 2)
            {
              k1 = filtered.Where(x => x.k != null && string.Compare(par.fokonyviszamtol, x.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(x.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(x => x.ertek) ?? 0;
              k2 = filtered.Where(x => x.t != null && string.Compare(par.fokonyviszamtol, x.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(x.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(x => x.ertek) ?? 0;
            }
            else
            { 
              k1 = filtered.Sum(x => x.ertek) ?? 0;
              k2 = k1;
            }
            csv.Cellamodi(kr++, k1);
            csv.Cellamodi(kr++, k2);
            // Here the empty balance side is written as the integer 0.
            if (k1 >= k2)
            {
              csv.Cellamodi(kr++, k1 - k2);
              csv.Cellamodi(kr++, 0);
            }
            else
            {
              csv.Cellamodi(kr++, 0);
              csv.Cellamodi(kr++, k2 - k1);
            }
          }

          // The grouping display string is split on '-', and a third part names the next
          // dimension. For example, "A - B - C" gives three parts, and rrdb[2].Trim() is "C". Only
          // level 1 recurses, so nesting stops at level 2.
          var rrdb = par.csoportszempont.display.Split('-');
          if (rrdb.Count() > 2 && szint == 1)
          {
            CsvReszletes2Alszint(_wkdc, csv, par, filtered, rrdb[2].Trim(), kr, 2);
            // kr goes back to oszie after every line, so the next code starts in the same column.
            kr = oszie;
          }
          else
          {
            // Types 2 and 4 append detail rows; any other type writes the line as it stands.
            if (strproc.Eleme_e(par.tipus, 2, 4))
            {
              if (par.tipus == 2)
              {
                CsvReszletes2AlszintFokonyviszamok(_wkdc, csv, par, filtered, kr);
                kr = oszie;
              }
              if (par.tipus == 4)
              {
                CsvReszletes2AlszintNaplo(_wkdc, csv, par, filtered, kr);
                kr = oszie;
              }
            }
            else
            {
              csv.Write();
              kr = oszie;
            }
          }
        }
      // Clear receives this level's starting column once all codes are written.
      csv.Clear(oszie);
    }
  }
}
