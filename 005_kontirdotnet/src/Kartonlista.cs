/*
 * Builds the SQL text for the ledger-card detail rows of one account or an account range, and
 * writes an account's net balance into a PDF report row. KartonlistaDetailsql combines debit-side
 * and credit-side postings in one query with {0} and {1} placeholders, then fills them from
 * par.tipus. TartKovEgyenlegir puts the difference of tartozik and kovetel into cell 10 or 11 of
 * report row 2.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Data.Common;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
public string KartonlistaDetailsql(Listaparams par,string fszam)
        {
            // a karton sorai a kontirsav könyveléseiből: a tartozik oldal (s25 a számla, s27 az ellenszámla) és a követel oldal
            // (s27 a számla, s25 az ellenszámla), az időszak @datumig előtti tételei (a @datumtol előttiek a nyitó egyenleghez)
            string teteltip = string.Empty;
            // A teteltipus of 1 keeps only rows with a non-zero vegleges flag, and 2 keeps only
            // rows where it is zero or null. Any other value adds no filter.
            if (par.teteltipus == 1)
                teteltip = " and isnull(k.vegleges, 0) <> 0";
            if (par.teteltipus == 2)
                teteltip = " and isnull(k.vegleges, 0) = 0";
            // When partnerid > 0, the name comes from the partner's two name parts, joined by a
            // space and trimmed. Otherwise it comes from s50.
            string megnev = "case when k.partnerid > 0 then ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N''))) else k.s50 end";
            string from = "from dbo.kontirsav k left outer join dbo.bizonylat b on b.bizonylatid = k.bizonylatid left outer join dbo.partner p on p.partnerid = k.partnerid\r\n";
            string str = string.Empty;
            // evho is year*100+month, so month 7 of year Y gives Y*100+7. A null s05 gives 0.
            str += "select isnull(year(k.s05) * 100 + month(k.s05), 0) as evho, k.s05, k.s35, k.pbiz, k.kulcs, cast(null as nvarchar(max)) as sorrend,\r\n";
            str += "k.s25 as szamla, k.s25 as s16, k.s27 as szamla1, k.s27 as ellenszamla, k.s60 as tartozik, cast(0 as decimal(19, 6)) as kovetel,\r\n";
            str += "cast(null as decimal(19, 6)) as tartozike, cast(null as decimal(19, 6)) as kovetele, k.s45, " + megnev + " as megnev, k.sorszam, k.bizonylatid, b.bizonylat_egyedi_azonosito\r\n";
            str += from;
            str += "where k.idoszak_azonosito = @idoszak_azonosito and k.s05 <= @datumig and {0}" + teteltip + "\r\n";
            // With union all, a posting whose s25 and s27 both match appears once on each side.
            str += "union all\r\n";
            str += "select isnull(year(k.s05) * 100 + month(k.s05), 0), k.s05, k.s35, k.pbiz, k.kulcs, null,\r\n";
            // The columns take the names set in the first select. Here the account and
            // counter-account swap places, and s60 moves to kovetel.
            str += "k.s27, k.s27, k.s25, k.s25, cast(0 as decimal(19, 6)), k.s60,\r\n";
            str += "null, null, k.s45, " + megnev + ", k.sorszam, k.bizonylatid, b.bizonylat_egyedi_azonosito\r\n";
            str += from;
            str += "where k.idoszak_azonosito = @idoszak_azonosito and k.s05 <= @datumig and {1}" + teteltip + "\r\n";
            // The order by sorts the whole union.
            if (par.sorrend == 1)
                str += "order by s05, s16, szamla1, s35, kulcs\r\n";
            else
                str += "order by s05, s35, s16, szamla1, kulcs\r\n";
            if (par.tipus == 0)
            {
                // Each single quote is doubled so the account number stays inside the N'...'
                // literal.
                string fszamsql = (fszam ?? string.Empty).Replace("'", "''");
                str = string.Format(str, "k.s25 = N'" + fszamsql + "'", "k.s27 = N'" + fszamsql + "'");
            }
            if (par.tipus == 1)
            {
                str = string.Format(str, Fokonyviszamok2like(par.fokonyviszamtol, "k.s25"), Fokonyviszamok2like(par.fokonyviszamtol, "k.s27"));
            }
            return str;
        }
                [MethodImpl(MethodImplOptions.NoInlining)]
private void TartKovEgyenlegir(TPDFReport PDFReport,Kartonclass adat)
        {            
            PDFReport.r[2].adat[10] = string.Empty;
            PDFReport.r[2].adat[11] = string.Empty;
            // Exactly one branch applies. For example, tartozik 150 and kovetel 100 puts 50 in
            // cell 10, and equal amounts put 0 there.
            if(adat.tartozik >= adat.kovetel)
            {
                PDFReport.r[2].adat[10] = string.Format(prgvar.numformat, adat.tartozik-adat.kovetel);
                PDFReport.r[2].adat[11] = string.Empty;
            }
            if (adat.kovetel > adat.tartozik)
            {
                PDFReport.r[2].adat[10] = string.Empty;
                PDFReport.r[2].adat[11] =string.Format( prgvar.numformat, adat.kovetel - adat.tartozik);
            }
        }
    }
}
