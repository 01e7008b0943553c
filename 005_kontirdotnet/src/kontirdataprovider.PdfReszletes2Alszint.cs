/*
 * Draws two detail sub-levels of a PDF report from a list of work-number line items. One method
 * totals debit and credit per general-ledger account within a chosen account range, then draws one
 * row per account with its name and balance. The other sets up a fifteen-column journal layout and
 * draws one row per item, followed by a signed total. Both write cell texts into a row template of
 * the passed TPDFReport and call TablazatSorRajzol to draw it. The level r only shifts indentation
 * by narrowing a wide column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using Ionic.Zip;
using FirebirdSql.Data.FirebirdClient;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Web;
using Newtonsoft.Json;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Adds each item's value to its debit account t and its credit account k, keeping only
        /// accounts within par.fokonyviszamtol..fokonyviszamig. It then draws one row per account,
        /// in ascending order, using row template r.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes2AlszintFokonyviszamok(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, List<munkaszamlistaclass> sorok, int r = 2)
        {
            // Column 0 indents and column 2 shrinks by the same amount, keeping the row width
            // constant: r=2 gives 0 and 38, r=3 gives 3 and 35.
            PR.r[r].szelesseg[0] = (r - 2) * 3;
            PR.r[r].szelesseg[2] = 38 - (r - 2) * 3;

            List<Kartonclass> szf = new List<Kartonclass>();

            foreach (munkaszamlistaclass item in sorok)
            {
                // The range test works by prefix: the account is cut to each bound's length before
                // comparing. Bounds "3" and "39" include "384" because "3" >= "3" and "38" <=
                // "39".
                if (string.Compare(par.fokonyviszamtol, item.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(item.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0)
                {
                    //tartozik rögzitese
                    Kartonclass kartf = szf.Find(cwc => cwc.szamla == item.t);
                    if (kartf == null)
                    {
                        kartf = new Kartonclass();
                        kartf.szamla = item.t;
                        kartf.tartozik = 0;
                        kartf.kovetel = 0;
                        szf.Add(kartf);
                    }
                    kartf.tartozik += item.ertek;
                }
                // The credit side is tested separately, so one item can add to the debit total of
                // one account and the credit total of another, or to both sides of the same
                // account.
                if (string.Compare(par.fokonyviszamtol, item.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(item.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0)
                {
                    Kartonclass kartf = szf.Find(cwd => cwd.szamla == item.k);
                    if (kartf == null)
                    {
                        kartf = new Kartonclass();
                        kartf.szamla = item.k;
                        kartf.tartozik = 0;
                        kartf.kovetel = 0;
                        szf.Add(kartf);
                    }
                    kartf.kovetel += item.ertek;
                }
            }
            szf = szf.OrderBy(c => c.szamla).ToList();
            foreach (Kartonclass item in szf)
            {
                PR.r[r].adat[1] = item.szamla;
                // The account name is the f02 field of the chart entry with the same f01 in the
                // report period; if there is no entry, the cell is left null.
                PR.r[r].adat[2] = _wkdc.szamlatukor.Where(u => u.idoszak_azonosito == par.idoszak_azonosito && u.f01 == item.szamla).Select(u => u.f02).FirstOrDefault();
                // Zero totals are printed as empty cells rather than as a formatted zero.
                PR.r[r].adat[3] = item.tartozik == 0 ? string.Empty : string.Format(prgvar.numformat, item.tartozik);
                PR.r[r].adat[4] = item.kovetel == 0 ? string.Empty : string.Format(prgvar.numformat, item.kovetel);
                // The net balance goes into column 5 when debit is at least credit, otherwise into
                // column 6; debit 100 and credit 250 prints 150 in column 6. Equal totals print a
                // formatted zero in column 5.
                if (item.tartozik >= item.kovetel)
                {
                    PR.r[r].adat[5] = string.Format(prgvar.numformat, item.tartozik - item.kovetel);
                    PR.r[r].adat[6] = string.Empty;
                }
                else
                {
                    PR.r[r].adat[5] = string.Empty;
                    PR.r[r].adat[6] = string.Format(prgvar.numformat, item.kovetel - item.tartozik);
                }
                PR.TablazatSorRajzol(r);
            }
        }


        /// <summary>
        /// Draws a journal listing with row template 6 regardless of r: one row per item in list
        /// order, then a closing row with the signed total.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes2AlszintNaplo(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, List<munkaszamlistaclass> sorok, int r = 2)
        {

            // The template is set up here for fifteen columns: odd columns carry fixed labels, and
            // the even column after each one holds its value.
            PR.r[6].fontsize = 8;
            PR.r[6].fejfontstyle = 2;
            PR.r[6].oszlopokszama = 15;
            PR.r[6].tablaszelesseg = 100;
            PR.r[6].szelesseg[1] = 4;
            PR.r[6].szelesseg[2] = 10;
            PR.r[6].szelesseg[3] = 1;
            PR.r[6].szelesseg[4] = 7;
            PR.r[6].szelesseg[5] = 1;
            PR.r[6].szelesseg[6] = 7;
            PR.r[6].szelesseg[7] = 4;
            PR.r[6].szelesseg[8] = 9;
            PR.r[6].szelesseg[9] = 3;
            PR.r[6].szelesseg[10] = 10;
            PR.r[6].szelesseg[11] = 4;
            PR.r[6].szelesseg[12] = 25;
            PR.r[6].szelesseg[13] = 12;
            PR.r[6].szelesseg[14] = 3;
            // Column 0 indents by (r-3)*3 and column 12 loses the same width, so r=4 gives 3 and
            // 22; this overrides the width set for column 12 above.
            PR.r[6].szelesseg[0] = (r - 3) * 3;
            PR.r[6].szelesseg[12] = 25 - (r - 3) * 3;

            PR.r[6].adat[1] = "Tétel";
            PR.r[6].adat[3] = "Tart.";
            PR.r[6].adat[5] = "Kov.";
            PR.r[6].adat[7] = "Bizonylat - BRK";
            PR.r[6].adat[9] = "DbSzám";
            PR.r[6].adat[11] = "Dátum";

            PR.r[6].cfontsstyle[1] = 2;
            PR.r[6].cfontsstyle[3] = 2;
            PR.r[6].cfontsstyle[5] = 2;
            PR.r[6].cfontsstyle[7] = 2;
            PR.r[6].cfontsstyle[9] = 2;
            PR.r[6].cfontsstyle[11] = 2;
            PR.r[6].igazitas[13] = 2;
            PR.r[6].fontstyle = 0;

            decimal sum = 0;
            foreach (munkaszamlistaclass item in sorok)
            {
                // s05 is converted with Convert.ToDateTime and printed as yyyy.MM.dd; a value that
                // does not convert throws out of the method.
                PR.r[6].adat[2] = Convert.ToDateTime(item.s05).ToString("yyyy.MM.dd");
                PR.r[6].adat[4] = item.t;
                PR.r[6].adat[6] = item.k;
                PR.r[6].adat[8] = item.bsz;
                PR.r[6].adat[10] = item.s45;
                // With partnerid 0 the text in s50 is shown. Otherwise the partner's nev1 and nev2
                // are shown joined by a comma, and a missing nev2 leaves nev1 followed by the
                // comma.
                PR.r[6].adat[12] = item.partnerid == 0 ? item.s50 : _wkdc.partner.Where(p => p.partnerid == item.partnerid).Select(p => (p.nev1 + "," + (p.nev2 != null ? p.nev2 : string.Empty)).Trim()).FirstOrDefault();
                PR.r[6].adat[13] = string.Format(prgvar.numformat, item.ertek);
                // The sign depends only on the first character of the credit account. A 5, 8 or 9
                // adds the value to the total and marks "+"; any other character subtracts it and
                // marks "-", and a null value counts as 0. For example, 100 on credit account 512
                // and 40 on credit account 311 total 60.
                if (item.k.First() == '5' || item.k.First() == '8' || item.k.First() == '9')
                {
                    PR.r[6].adat[14] = "+";//Tartozik";
                    sum += item.ertek.GetValueOrDefault();
                }
                else
                {
                    PR.r[6].adat[14] = "-";//Követel";
                    sum -= item.ertek.GetValueOrDefault();
                }
                PR.TablazatSorRajzol(6);
            }
            // All cells are cleared so that the total row shows only the sum, without the labels
            // or values of the last item.
            for (int i = 0; i < PR.r[6].oszlopokszama; i++)
            {
                PR.r[6].adat[i] = string.Empty;
            }
            PR.r[6].fontstyle = 2;
            PR.r[6].adat[13] = string.Format(prgvar.numformat, sum);
            // A line across the full width separates the items from the total row.
            PR.Vonalrajzol(0, 100);
            PR.TablazatSorRajzol(6);




        }




    }

}
