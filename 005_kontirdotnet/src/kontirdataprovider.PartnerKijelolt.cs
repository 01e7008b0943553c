/*
 * Builds a selectable partner list for one list code and saves the current user's choices from it.
 * The read method joins visible partners with the user's stored kivpartner rows to set each
 * entry's van flag. The save method writes back only the entries whose van is true. Both methods
 * key the stored rows by listakod and prgvar.Aktuseradat.kruserid, so a selection saved by one
 * user is never read back for another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;

namespace kontirdotnet
{
    public partial class kontirdataprovider 
    {
        /// <summary>
        /// Returns one PartnerDisplay per partner with megjelenik == 1. The entries are in
        /// partnerid order when ord is nonzero and in nev1-then-nev2 order when ord is zero.
        /// </summary>
        public List<PartnerDisplay> GetAllPartnerDisplayKijeloleshez(Int16 ord, int pcsid, int listakod)
        {
                kontirdataEntities kont = new kontirdataEntities(ConnString);
                List<PartnerDisplay> dki = new List<PartnerDisplay>();
                List<partner> p = new List<partner>();
                string cim = string.Empty;
                // A pcsid of 0 means no group filter. Any other value keeps only partners that
                // have a pcsop row with that pcstipid.
                if (pcsid == 0)
                {
                    if (ord != 0) p = kont.partner.Where(d => d.megjelenik == 1).OrderBy(u => u.partnerid).ToList(); else p = kont.partner.Where(d => d.megjelenik == 1).OrderBy(u => u.nev1).ThenBy(v=> v.nev2).ToList();
                }
                else
                {
                    // This branch queries through wkdc rather than the kont context created above.
                    // A partner listed several times in pcsop with the same pcstipid appears once
                    // per matching row.
                    if (ord != 0) p = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.megjelenik == 1 && q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(n => n.c.partnerid).Select(m => m.c).ToList(); else p = wkdc.partner.SelectMany(c => wkdc.pcsop, (c, pcsop) => new { c, pcsop }).Where(q => q.c.megjelenik == 1 && q.c.partnerid == q.pcsop.partnerid && q.pcsop.pcstipid == pcsid).OrderBy(n => n.c.nev1).ThenBy(n => n.c.nev2).Select(m => m.c).ToList();
                }

                // Reads the partners already selected by the current user for this list. It is
                // loaded once, so the loop below does not hit the database per partner.
                List<kivpartner> vanu = kont.kivpartner.Where(vn => vn.listakod == listakod && vn.kruserid == prgvar.Aktuseradat.kruserid).ToList();

                List<int> van = vanu.Select(vn => vn.partnerid).ToList();

                dki.Clear();
                PartnerDisplay pd = new PartnerDisplay();
                foreach (var item in p)
                {
                    pd = new PartnerDisplay();
                    // Null or empty name parts are concatenated as empty, and the trim drops the
                    // leftover space. For example, nev1 "A" with nev2 null gives "A".
                    pd.nev = item.nev1 + " " + item.nev2;
                    pd.nev = pd.nev.Trim();
                    pd.partnerid = item.partnerid;
                    pd.cim = string.IsNullOrEmpty(item.orszag) ? "" : item.orszag;
                    // Each present address part is prefixed with a space and empty ones are
                    // skipped. For example, empty orszag, irsz "1111" and telepules "T" build "
                    // 1111 T", which is trimmed to "1111 T".
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.irsz) ? "" : " " + item.irsz);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.telepules) ? "" : " " + item.telepules);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.utca) ? "" : " " + item.utca);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.hazszam) ? "" : " " + item.hazszam);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.epulet) ? "" : " " + item.epulet);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.lepcsohaz) ? "" : " " + item.lepcsohaz);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.emelet) ? "" : " " + item.emelet);
                    pd.cim = pd.cim + (string.IsNullOrEmpty(item.ajto) ? "" : " " + item.ajto);
                    pd.cim = pd.cim.Trim();
                    // Collects tax, bank and contact fields as labelled pairs, skipping the empty
                    // ones.
                    pd.egyeb = string.IsNullOrEmpty(item.adoszam) ? "" : "adoszam: " + item.adoszam;
                    pd.egyeb = pd.egyeb + (string.IsNullOrEmpty(item.euadoszam) ? "" : " euadoszam: " + item.euadoszam);
                    pd.egyeb = pd.egyeb + (string.IsNullOrEmpty(item.bankszam) ? "" : " bankszam: " + item.bankszam);
                    pd.egyeb = pd.egyeb + (string.IsNullOrEmpty(item.ugyintezo) ? "" : " ugyintezo: " + item.ugyintezo);
                    pd.egyeb = pd.egyeb + (string.IsNullOrEmpty(item.telefon) ? "" : " telefon: " + item.telefon);
                    pd.egyeb = pd.egyeb + (string.IsNullOrEmpty(item.fax) ? "" : " fax " + item.fax);
                    pd.egyeb = pd.egyeb.Trim();

                    // Find returns default(int), which is 0, when no id matches, so van is true
                    // only for a nonzero match.
                    int mehet = van.Find(c => c  == pd.partnerid);
                    pd.van = (mehet != default(int));

                    dki.Add(pd);
                }

                return dki;
        }

        /// <summary>
        /// Replaces the current user's whole stored selection for listakod with the entries whose
        /// van is true. It returns false instead of throwing on any failure.
        /// </summary>
        public bool PartnerKijeloltSave(List<PartnerDisplay> adatok, int listakod)
        {
            kontirdataEntities kont = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction dbTran = null;

            try
            {
                // The connection is opened explicitly so the transaction covers both the deletes
                // and the inserts. The finally block closes it.
                kont.Database.Connection.Open();
                dbTran = kont.Database.BeginTransaction();

                // Iterating this query only marks the rows as deleted. They are removed when
                // SaveChanges runs.
                IQueryable<kivpartner> kut = kont.kivpartner.Where(u => u.listakod == listakod && u.kruserid == prgvar.Aktuseradat.kruserid);
                kivpartner kp;
                foreach (var item in kut)
                {
                    kont.kivpartner.Remove(item);
                }

                // An empty or all-false list leaves the user with no saved selection for this list
                // code.
                foreach (var item in adatok)
                {
                    if (item.van)
                    {
                        kp = new kivpartner();
                        kp.kruserid = prgvar.Aktuseradat.kruserid;
                        kp.listakod = listakod;
                        kp.partnerid = item.partnerid;
                        kont.kivpartner.Add(kp);
                    }
                }
                // Deletes and inserts go out together inside the transaction, so the earlier
                // selection survives if this fails.
                kont.SaveChanges();
                dbTran.Commit();

                return true;
            }
            catch
            {
                // dbTran is null when opening the connection or starting the transaction failed,
                // so there is nothing to roll back.
                if (dbTran != null) dbTran.Rollback();
                return false;
            }
            finally
            {
                // Runs on success and on failure so the explicitly opened connection is not left
                // open.
                if (kont.Database.Connection.State == System.Data.ConnectionState.Open) kont.Database.Connection.Close();
            }
        }
    }
}
