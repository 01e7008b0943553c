using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using kontirdotnet;
using System.Data;

namespace banklib
{
    public partial class banklibcommon
    {
        public List<bankpartnerdisplay> Getbankpartners()
        {
            using (var ent = new kontirdataEntities(ConnString))
            {
                var bankparts = from c in ent.bankpartner
                                from p in ent.partner
                                where c.partnerid == p.partnerid
                                orderby p.nev1
                                select new bankpartnerdisplay { bankpartnerid = c.bankpartnerid, bankszam = c.bankszam, displaynev = p.nev1 + " " + p.nev2 };
                return bankparts.ToList();
            }
        }

        public bool bankpartnertorol(int id)
        {
            try
            {
                using (var ent = new kontirdataEntities(ConnString))
                {
                    ent.bankpartner.Remove(ent.bankpartner.FirstOrDefault(c => c.bankpartnerid == id));
                    ent.SaveChanges();
                }
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        public List<FolyoTetelSeged> Getallfolyotetel(bool vevok, kontirdataprovider dbclient)
        {
            string szresz = string.Empty;
            if (vevok)
                szresz += kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "vevscasrev", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "vevliscasrev", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "vevjelasrev", "");
            if (!vevok)
                szresz += kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "koscasrev", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kolicasrev", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kojelrev", "");
            string pzarok = dbclient.Fokonyviszamok2like(szresz, "1%");
            string pbevetelek = dbclient.Fokonyviszamok2like(szresz, "2%");

            string query = "";
            query += "WITH bevetel as" + Environment.NewLine;
            query += "(" + Environment.NewLine + "select fej.folyoszamlaszam, tet.megjegyzes, tet.typ, tet.tetelszamlaszam," + Environment.NewLine + "totrow=SUM(iif(left(tet.tetelszamlaszam,1)='@' and typ<>'6',0,1)) over (partition by fej.folyoszamlaszam)," + Environment.NewLine;
            query += "koz=sum(case when left(tet.folyoszamlaszam,len(@bevetelek)) in (select value from string_split(@bevetelek,',')) then tet.ertek else 0 end ) over (partition by fej.folyoszamlaszam)," + Environment.NewLine;
            query += "x=(case when left(tet.folyoszamlaszam,len(@bevetelek)) in (select value from string_split(@bevetelek,',')) then tet.ertek else 0 end)," + Environment.NewLine;
            query += "torlendo=(iif(left(tet.tetelszamlaszam,1)='@' and typ<>'6',0,1))*196" + Environment.NewLine + "from folyoszlaszamfej as fej with(nolock)" + Environment.NewLine;
            query += "JOIN folyoszamlatetel AS tet WITH (NOLOCK) " + Environment.NewLine + "ON fej.folyoszamlaszam = tet.folyoszamlaszam" + Environment.NewLine + "where rogzitett=0" + Environment.NewLine;
            query += "and left(tet.tetelszamlaszam,len(@bevetelek)) in (select value from string_split(@bevetelek,','))" + Environment.NewLine + ")," + Environment.NewLine;
            query += "zaras as" + Environment.NewLine + "(" + Environment.NewLine + "select fej.folyoszamlaszam, tet.megjegyzes, tet.typ, tet.tetelszamlaszam," + Environment.NewLine;
            query += "totrow=sum(iif(left(tet.tetelszamlaszam,1)='@' and typ<>'6',0,1)) over (partition by fej.folyoszamlaszam)," + Environment.NewLine;
            query += "koz=sum(case when left(tet.folyoszamlaszam,len(@zarok)) in (select value from string_split(@zarok,',')) then tet.ertek else 0 end ) over (partition by fej.folyoszamlaszam)," + Environment.NewLine;
            query += "x=(case when left(tet.folyoszamlaszam,len(@zarok)) in (select value from string_split(@zarok,',')) then tet.ertek else 0 end),torlendo=(iif(left(tet.tetelszamlaszam,1)='@' and typ<>'6',0,1))*196" + Environment.NewLine;
            query += "from folyoszlaszamfej as fej with(nolock)" + Environment.NewLine + "JOIN folyoszamlatetel AS tet WITH (NOLOCK) " + Environment.NewLine + "ON fej.folyoszamlaszam = tet.folyoszamlaszam" + Environment.NewLine + "where rogzitett=0" + Environment.NewLine;
            query += "and left(tet.tetelszamlaszam,len(@zarok)) in (select value from string_split(@zarok,','))" + Environment.NewLine + ")" + Environment.NewLine;
            query += "select folyoszamlaszam, megjegyzes,typ,tetelszamlaszam,az from" + Environment.NewLine + "(select sorreszaklista, folyoszamlaszam=a.folyoszamlaszam, megjegyzes = a.megjegyzes, typ = a.typ" + Environment.NewLine;
            query += ", tetelszamlaszam = a.tetelszamlaszam, az = a.totrow - sum(befodik) over (partition by a.folyoszamlaszam)" + Environment.NewLine + "from" + Environment.NewLine + "(select * from zaras UNION all select * from bevetel ) as a," + Environment.NewLine;
            query += "(" + Environment.NewLine + "select risequence = row_number() over (order by(select 0))-1,sorreszaklista=value" + Environment.NewLine + "from string_split(@zarok + ',' + @bevetelek + ',',',') ) as sfull" + Environment.NewLine;
            query += "where a.typ <> '6' and a.totrow>1" + Environment.NewLine + "and sfull.sorreszaklista = left(a.tetelszamlaszam,len(sfull.sorreszaklista))) as b" + Environment.NewLine + "where az = 1" + Environment.NewLine;

            using (var ent = new kontirdataEntities(ConnString))
            {
                return ent.Database.SqlQuery<FolyoTetelSeged>(query,
                    new System.Data.SqlClient.SqlParameter("vevok", vevok ? 1 : -1),
                    new System.Data.SqlClient.SqlParameter("zarok", pzarok ?? string.Empty),
                    new System.Data.SqlClient.SqlParameter("bevetelek", pbevetelek ?? string.Empty)).ToList();
            }
        }

        public bool kivonattetelkontirozmodi(kivonattetelkontirozdisplay akt)
        {
            try
            {
                using (var ent = new kontirdataEntities(ConnString))
                {
                    var objkak = ent.kivonattetelkontiroz.FirstOrDefault(c => c.kivonattetelkontirozid == akt.kivonattetelkontirozid);
                    if (objkak != null)
                    {
                        objkak.arfolyam = akt.arfolyam ?? 0;
                        objkak.devertek = akt.devertek;
                        objkak.devizanem = akt.devizanem;
                        objkak.kereszt = akt.kereszt; 
                        objkak.kivonattetelid = akt.kivonattetelid;
                        objkak.partnerid = akt.partnerid;
                        objkak.s20 = akt.s20;
                        objkak.s25 = akt.s25;
                        objkak.s30 = akt.s30;
                        objkak.s40 = akt.s40;
                        objkak.s45 = akt.s45;
                        objkak.s50 = akt.s50;
                        objkak.s60 = akt.s60;
                        objkak.kereszt = akt.kereszt;

                        ent.Entry(objkak).State = EntityState.Modified;
                        ent.SaveChanges();
                    }
                }
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }
    }
}
