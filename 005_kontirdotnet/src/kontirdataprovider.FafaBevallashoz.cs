using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    // az akkpb-sorok feldolgozásának hibalistája (kontirdataprovider.cs, crt): a sorai csak a lista típusát adják
    public class kkhiba
    {
    }

    // a dátummezők üres értéke az SQL Serverben (datetime 0 = 1900-01-01): GettAllFokonyvitorzsertek ezt alakítja NULL-lá
    public static class globals
    {
        public static readonly DateTime sqldatezero = new DateTime(1900, 1, 1);
    }

    // A kontirdataprovider tagjai, amelyeket a darabok hívnak, de egyik darab sem tartalmazott (második kör).
    public partial class kontirdataprovider
    {
        // a fordított adózás részletező tételei (fafaadatok) a kontírsáv soraikkal, az áfa dátuma szerint az időszakban
        List<bevallas65A08beszerzes> FAFAtetelekBevallashoz(kontirdataEntities _wkdc, DateTime datumtol, DateTime datumig, string gyujtoparam)
        {
            List<string> gyujtokodok = strproc.FindStringParam(GetIdoszak(datumtol).hpparam ?? "", gyujtoparam + datumtol.Year.ToString(), "")
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var sorok = (from k in _wkdc.kontirsav
                         join f in _wkdc.fafaadatok on k.kulcs equals f.kulcs
                         where k.afadat >= datumtol && k.afadat <= datumig && k.valos == 1
                         select new { k.partnerid, k.afadat, k.afagyujt, f.vtsz, f.mennyiseg, f.osszeg }).ToList();
            var tarifak = _wkdc.fafavamtarifa.ToList();
            return sorok.Select(x => new bevallas65A08beszerzes
            {
                partnerid = x.partnerid ?? 0,
                beszadosz = (_wkdc.partner.FirstOrDefault(p => p.partnerid == x.partnerid) ?? new partner()).adoszam?.Replace("-", string.Empty) ?? string.Empty,
                beszalap = x.osszeg ?? 0,
                beszmegn = (tarifak.FirstOrDefault(t => t.vtsz == x.vtsz) ?? new fafavamtarifa()).cikknev,
                beszmenny = x.mennyiseg ?? 0,
                besztelj = x.afadat ?? DateTime.MinValue,
                beszvtsz = x.vtsz,
                gyk = x.afagyujt
            }).Where(x => gyujtokodok.IndexOf(x.gyk) > -1).OrderBy(x => x.besztelj).ToList();
        }

        // 65A07: fordított adózású értékesítés (gyűjtőkódjai: fordafaberj_kod<év>)
        public List<bevallas65A07ertekesites> GetAllFAFAErtekesitBevallashoz(kontirdataEntities _wkdc, DateTime datumtol, DateTime datumig)
        {
            return FAFAtetelekBevallashoz(_wkdc, datumtol, datumig, "fordafaberj_kod").Select(x => new bevallas65A07ertekesites
            {
                partnerid = x.partnerid, ertadosz = x.beszadosz, ertalap = x.beszalap, ertmegn = x.beszmegn, ertmenny = x.beszmenny, erttelj = x.besztelj, ertvtsz = x.beszvtsz, gyk = x.gyk
            }).ToList();
        }

        // 65A08: fordított adózású beszerzés (gyűjtőkódjai: fordafaszj_kod<év>, a szállítói kódok)
        public List<bevallas65A08beszerzes> GetAllFAFABeszerzesBevallashoz(kontirdataEntities _wkdc, DateTime datumtol, DateTime datumig)
        {
            return FAFAtetelekBevallashoz(_wkdc, datumtol, datumig, "fordafaszj_kod");
        }
    }
}
