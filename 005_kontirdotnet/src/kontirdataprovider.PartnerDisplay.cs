/*
 * Loads partner rows from the data context, optionally restricted to visible partners and to one
 * partner group, ordered by id or by name. Each row becomes a PartnerDisplay with a joined name, a
 * one-line address and a labelled details line. The caller may pass a list to be refilled in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace kontirdotnet
{
  public partial class kontirdataprovider
  {
    /// <summary>
    /// szur == 1 keeps only rows whose megjelenik is exactly 1. A nonzero ord sorts by partnerid,
    /// zero sorts by nev1 then nev2. A nonzero pcsid keeps only partners that have a pcsop row
    /// whose pcstipid equals pcsid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<PartnerDisplay> GetAllPartnerDisplay(short szur, short ord, int pcsid, List<PartnerDisplay> res = null)
    {
      // A new context is built on every call from the provider's connection string.
      kontirdataEntities wkdcx = new kontirdataEntities(this.ConnString);
      List<PartnerDisplay> sourceList;
      // When res is given, that same instance is returned, so a caller holding a reference to it
      // sees the new rows.
      if (res == null)
        sourceList = new List<PartnerDisplay>();
      else
        sourceList = res;
      List<partner> list;
      // pcsid 0 means no group filter, so the plain partner table is queried.
      if (pcsid == 0)
      {
        if ((int) szur == 1)
        {
          if ((int) ord != 0)
          {
            list = wkdcx.partner.Where(p => p.megjelenik == 1).OrderBy(p => p.partnerid).ToList();
          }
          else
          {
            list = wkdcx.partner.Where(p => p.megjelenik == 1).OrderBy(p => p.nev1).ThenBy(p => p.nev2).ToList();
          }
        }
        else if ((int) ord != 0)
        {
          list = wkdcx.partner.OrderBy(p => p.partnerid).ToList();
        }
        else
        {
          list = wkdcx.partner.OrderBy(p => p.nev1).ThenBy(p => p.nev2).ToList();
        }
      }
      else if ((int) szur == 1)
      {
        if ((int) ord != 0)
        {
          // The join is written as two from clauses with the key match in where, so a partner with
          // several matching pcsop rows appears once per match.
          list = (from c in wkdcx.partner
                  from pcsop in wkdcx.pcsop
                  where c.megjelenik == 1 && c.partnerid == pcsop.partnerid && pcsop.pcstipid == pcsid
                  orderby c.partnerid
                  select c).ToList();
        }
        else
        {
          list = (from c in wkdcx.partner
                  from pcsop in wkdcx.pcsop
                  where c.megjelenik == 1 && c.partnerid == pcsop.partnerid && pcsop.pcstipid == pcsid
                  orderby c.nev1, c.nev2
                  select c).ToList();
        }
      }
      else if ((int) ord != 0)
      {
        list = (from c in wkdcx.partner
                from pcsop in wkdcx.pcsop
                where c.partnerid == pcsop.partnerid && pcsop.pcstipid == pcsid
                orderby c.partnerid
                select c).ToList();
      }
      else
      {
        list = (from c in wkdcx.partner
                from pcsop in wkdcx.pcsop
                where c.partnerid == pcsop.partnerid && pcsop.pcstipid == pcsid
                orderby c.nev1, c.nev2
                select c).ToList();
      }
      // Clearing comes after the query has run, so a failing query leaves the caller's list as it
      // was.
      sourceList.Clear();
      foreach (partner partner in list)
      {
        PartnerDisplay partnerDisplay = new PartnerDisplay();
        // Trim drops the separator when nev2 is null or empty: nev1 "Alpha" with nev2 null gives
        // "Alpha " and then "Alpha".
        partnerDisplay.nev = partner.nev1 + " " + partner.nev2;
        partnerDisplay.nev = partnerDisplay.nev.Trim();
        partnerDisplay.partnerid = partner.partnerid;
        // Address parts are joined with single spaces, and empty ones are skipped. With orszag
        // empty, irsz "1234" and telepules "X", this builds " 1234 X", which trims to "1234 X".
        partnerDisplay.cim = string.IsNullOrEmpty(partner.orszag) ? "" : partner.orszag;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.irsz) ? "" : " " + partner.irsz;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.telepules) ? "" : " " + partner.telepules;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.utca) ? "" : " " + partner.utca;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.hazszam) ? "" : " " + partner.hazszam;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.epulet) ? "" : " " + partner.epulet;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.lepcsohaz) ? "" : " " + partner.lepcsohaz;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.emelet) ? "" : " " + partner.emelet;
        partnerDisplay.cim += string.IsNullOrEmpty(partner.ajto) ? "" : " " + partner.ajto;
        partnerDisplay.cim = partnerDisplay.cim.Trim();
        // Each non-empty detail gets its label prefix and a space before it, and the final Trim
        // removes the leading space left when adoszam is empty.
        partnerDisplay.egyeb = string.IsNullOrEmpty(partner.adoszam) ? "" : "Ad\x00F3sz\x00E1m: " + partner.adoszam;
        partnerDisplay.egyeb += string.IsNullOrEmpty(partner.euadoszam) ? "" : " EuAd\x00F3sz\x00E1m: " + partner.euadoszam;
        partnerDisplay.egyeb += string.IsNullOrEmpty(partner.bankszam) ? "" : " Bankssz\x00E1mlasz\x00E1m: " + partner.bankszam;
        partnerDisplay.egyeb += string.IsNullOrEmpty(partner.ugyintezo) ? "" : " \x00DCgyint\x00E9z\x0151: " + partner.ugyintezo;
        partnerDisplay.egyeb += string.IsNullOrEmpty(partner.telefon) ? "" : " Telefon: " + partner.telefon;
        partnerDisplay.egyeb += string.IsNullOrEmpty(partner.fax) ? "" : " Fax: " + partner.fax;
        partnerDisplay.egyeb = partnerDisplay.egyeb.Trim();
        partnerDisplay.hasznalt = Convert.ToInt16(partner.hasznalt);
        // Any nonzero megjelenik counts as active, while the szur filter above keeps only the
        // value 1.
        partnerDisplay.aktiv = partner.megjelenik != 0;
        sourceList.Add(partnerDisplay);
      }
      return sourceList;
    }
  }
}
