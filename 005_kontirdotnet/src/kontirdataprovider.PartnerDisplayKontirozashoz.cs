/*
 * Builds a flat list of PartnerDisplay rows from the partner table. One query picks and orders
 * partners according to a visibility filter, a sort flag and an optional group id. Each partner is
 * then turned into a display name, a one-line address and a line of tax and fax data. The query
 * runs on a new kontirdataEntities built from ConnString, and the caller can pass in a list to be
 * cleared and refilled instead of receiving a new one.
 */
namespace kontirdotnet
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.Data.Entity.Infrastructure;
    using System.Windows.Forms;
#endregion

    public partial class kontirdataprovider
    {

        /// <summary>
        /// Partnerek betöltése kontírozáshoz 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PartnerDisplay> GetAllPartnerDisplayKontirozashoz(short szur = 1, short ord = 0, int pcsid = 0, List<PartnerDisplay> res = null)
        {
            // A new context is created per call, so the rows reflect the database at call time
            // rather than entities already cached in wkdc.
            var entity = new kontirdataEntities(ConnString);
            IEnumerable<partner> partnerek;

            List<PartnerDisplay> pdr = null;
            // When res is given, that same list object is cleared below and returned, so
            // references the caller already holds see the new rows.
            if (res == null) pdr = new List<PartnerDisplay>();
            else pdr = res;
            // szur == 1 keeps only partners with megjelenik == 1; ord != 0 sorts by partnerid, and
            // ord == 0 sorts by nev1 then nev2.
            if (pcsid == 0)
            {
                if (szur == 1) { if (ord != 0) { partnerek = entity.partner.Where(m => m.megjelenik == 1).OrderBy(m => m.partnerid).ToList(); } else { partnerek = entity.partner.Where(m => m.megjelenik == 1).OrderBy(m => m.nev1).ThenBy(m => m.nev2).ToList(); } }
                else { if (ord != 0) { partnerek = entity.partner.OrderBy(m => m.partnerid).ToList(); } else { partnerek = entity.partner.OrderBy(m => m.nev1).ThenBy(m => m.nev2).ToList(); } }
            }
            else
            {
                // With a group id, the cross join of partner and pcsop keeps the pairs where the
                // pcsop row belongs to the partner and has pcstipid == pcsid, so a partner appears
                // once for each such pcsop row.
                if (szur == 1)
                {
                    if (ord != 0)
                    {
                        partnerek = entity.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop })
                        .Where(tmp => (tmp.c.megjelenik == 1) && (tmp.c.partnerid == tmp.pcsop.partnerid) && (tmp.pcsop.pcstipid == pcsid)).OrderBy(tmp => tmp.c.partnerid).Select(tmp => tmp.c).ToList();
                    }
                    else
                    {
                        partnerek = entity.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop })
                       .Where(tmp => (tmp.c.megjelenik == 1) && (tmp.c.partnerid == tmp.pcsop.partnerid) && (tmp.pcsop.pcstipid == pcsid)).OrderBy(tmp => tmp.c.nev1).ThenBy(tmp => tmp.c.nev2).Select(tmp => tmp.c).ToList();
                    }

                }
                else
                {
                    if (ord != 0)
                    {
                        partnerek = entity.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop })
                      .Where(tmp => (tmp.c.partnerid == tmp.pcsop.partnerid) && (tmp.pcsop.pcstipid == pcsid)).OrderBy(tmp => tmp.c.partnerid).Select(tmp => tmp.c).ToList();
                    }
                    else
                    {
                        partnerek = entity.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop })
                       .Where(tmp => (tmp.c.partnerid == tmp.pcsop.partnerid) && (tmp.pcsop.pcstipid == pcsid)).OrderBy(tmp => tmp.c.nev1).ThenBy(tmp => tmp.c.nev2).Select(tmp => tmp.c).ToList();
                    }
                }
            }
            pdr.Clear();
            foreach (var partner in partnerek)
            {
                var p = new PartnerDisplay();
                // nev2 is appended after a space and the result is trimmed, so a null or empty
                // nev2 leaves just nev1.
                p.nev = partner.nev1 + " " + partner.nev2;
                p.nev = p.nev.Trim();
                p.partnerid = partner.partnerid;

                // Address parts get a leading space only when they are non-empty. For example,
                // orszag "HU", irsz "1111", telepules "Budapest" and all other parts empty give
                // "HU 1111 Budapest". kozterjell is not part of the address.
                p.cim = (string.IsNullOrEmpty(partner.orszag) ? "" : partner.orszag);
                p.cim += (string.IsNullOrEmpty(partner.irsz) ? "" : " " + partner.irsz);
                p.cim += (string.IsNullOrEmpty(partner.telepules) ? "" : " " + partner.telepules);
                p.cim += (string.IsNullOrEmpty(partner.utca) ? "" : " " + partner.utca);
                p.cim += (string.IsNullOrEmpty(partner.hazszam) ? "" : " " + partner.hazszam);
                p.cim += (string.IsNullOrEmpty(partner.epulet) ? "" : " " + partner.epulet);
                p.cim += (string.IsNullOrEmpty(partner.lepcsohaz) ? "" : " " + partner.lepcsohaz);
                p.cim += (string.IsNullOrEmpty(partner.emelet) ? "" : " " + partner.emelet);
                p.cim += (string.IsNullOrEmpty(partner.ajto) ? "" : " " + partner.ajto);
                p.cim = p.cim.Trim();
                // egyeb labels the tax numbers and the fax; with only a fax present, the trim
                // removes the leading space and leaves "Fax: ...".
                p.egyeb = (string.IsNullOrEmpty(partner.adoszam) ? "" : "Adószám: " + partner.adoszam);
                p.egyeb += (string.IsNullOrEmpty(partner.euadoszam) ? "" : " EU Adószám: " + partner.euadoszam);
                p.egyeb += (string.IsNullOrEmpty(partner.fax) ? "" : " Fax: " + partner.fax);
                p.egyeb = p.egyeb.Trim();
                p.hasznalt = Convert.ToInt16(partner.hasznalt);
                pdr.Add(p);
            }
            return pdr;
        }
    }
}
