/*
 * Builds the SQL for the customer/supplier card list and fills the balance cells of the card PDF.
 * One select template is formatted twice and joined with union all: once with s25 as the account
 * and s60 as the debit, once with s27 as the account and s60 as the credit. Partner filters and
 * the ordering follow. TartKovEgyenlegirvskarton turns a debit and credit total into one net
 * amount in the matching balance column.
 */
using System;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    public string vskartonListasqlosszeallit(Listaparams par)
        {
            // Each half gets its own account condition for placeholder {4}, built on the column
            // that half treats as the account.
            string szamla2like38 = Fokonyviszamok2like(par.fokonyviszamtol, "k.s25");
            string szamla2like39 = Fokonyviszamok2like(par.fokonyviszamtol, "k.s27");
            string imSql40 = string.Empty;
            // partnerenként a vevő/szállító számlák tételei a két dátum között: a tartozik oldali (s25) és a követel oldali (s27) sorok;
            // @idoszak_azonosito néven a hívó a partnercsoportot (par.pcsopid) adja át, @nem a listakód, @userid a felhasználó (kivpartner)
            string sor = "select k.partnerid, p.nev1 as nev, {0} as fokonyvszam, {0} as nfokonyvszam, k.partnerid as elsamsarzon, k.s05, k.s35, k.s45, k.sorszam, {0} as szamla, {1} as ellenszamla," + Environment.NewLine
                + "  b.bizonylat_egyedi_azonosito, k.s35 as bizonylatszam, isnull(b.bizonylat_datuma, isnull(k.s05, @datumtol)) as bizonylatkelte, p.nev1 as partnerneve, k.s45 as megjegyzes," + Environment.NewLine
                + "  cast(null as nvarchar(max)) as munkaszam, cast(null as nvarchar(max)) as cikkszam, {2} as tartozik, {3} as kovetel" + Environment.NewLine
                + "from kontirsav k inner join partner p on p.partnerid = k.partnerid left outer join bizonylat b on b.bizonylatid = k.bizonylatid" + Environment.NewLine
                + "where k.idoszak_azonosito = (select top 1 i.idoszak_azonosito from idoszak i where @datumig between i.idoszak_kezdete and i.idoszak_vege)" + Environment.NewLine
                + "  and k.s05 >= @datumtol and k.s05 <= @datumig and {4}" + Environment.NewLine;
            imSql40 += "select * from (" + Environment.NewLine;
            // Debit half: s25 is the account, s27 the counter-account, s60 goes to tartozik and a
            // typed zero to kovetel, so both halves have matching column types for union all.
            imSql40 += string.Format(sor, "k.s25", "k.s27", "k.s60", "cast(0 as decimal(19, 6))", szamla2like38);
            imSql40 += "union all" + Environment.NewLine;
            imSql40 += string.Format(sor, "k.s27", "k.s25", "cast(0 as decimal(19, 6))", "k.s60", szamla2like39);
            // The 1 = 1 lets each optional partner filter start with "and".
            imSql40 += ") v where 1 = 1" + Environment.NewLine;
            // partnerek 2 keeps partners of the group, 1 keeps the partners picked for this list
            // code and user, and any other value adds no partner filter.
            if (par.partnerek == 2) imSql40 += "  and exists (select 1 from pcsop pc where pc.partnerid = v.partnerid and pc.pcstipid = @idoszak_azonosito)" + Environment.NewLine;
            if (par.partnerek == 1) imSql40 += "  and exists (select 1 from kivpartner kp where kp.listakod = @nem and kp.kruserid = @userid and kp.partnerid = v.partnerid)" + Environment.NewLine;
            imSql40 += "order by v.nev, v.fokonyvszam, v.s05" + Environment.NewLine;
            return imSql40;
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private void TartKovEgyenlegirvskarton(TPDFReport PDFReport, vsKartonclass adat, int r)
        {
            // Row 1 keeps its balance in columns 3 and 4, any other row in 9 and 10. Both cells
            // are cleared first, so a null total leaves them empty.
            PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Empty;
            PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Empty;
            // Debit wins ties: tartozik 1500 and kovetel 400 put 1100 in the debit cell, and equal
            // totals put 0 there.
            if (adat.tartozik >= adat.kovetel && adat.tartozik != null && adat.kovetel != null)
            {
                PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Format(prgvar.numformat, adat.tartozik - adat.kovetel);
                PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Empty;
            }
            // Only a strictly larger credit goes to the credit cell: kovetel 900 and tartozik 200
            // put 700 there.
            if (adat.kovetel > adat.tartozik && adat.kovetel != null && adat.tartozik != null)
            {
                PDFReport.r[r].adat[r == 1 ? 3 : 9] = string.Empty;
                PDFReport.r[r].adat[r == 1 ? 4 : 10] = string.Format(prgvar.numformat, adat.kovetel - adat.tartozik);
            }
        }

    }
}
