/*
 * Manages the data provider's shared entity context, user login and profile data, and the rights
 * list. Login methods look up a kruser by account name and password, check the user group's and
 * the user's own validity dates, and mark failure with kruserid set to 0. UserAdatKiolvasUj writes
 * into the global prgvar.Aktuseradat, while UserAdatKiolvas returns a UserParams. Rights come from
 * the static ujogok.Jogok table and are switched on by group rights and then by user rights. The
 * current period id is stored in an aktidoszak element of the user's XML profile.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data;
using System.Data.Entity;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Shared context used by UserAdatKiolvas(int), UserParamsKiolvas, UserParamWrite and
        /// UserJogokKiolvas. UserAdatKiolvas(string, string) replaces it, so later calls use the
        /// new instance.
        /// </summary>
        public kontirdataEntities wkdc;

        public string ConnString;

        public String MN;
        public string HN;
        public string VN;
        public string DL;
        public string z;
        public short fiokkod;
        public string navwarn;
        private int alanyimentes;

        public kontirdataprovider()
        {
            wkdc = null;

            ConnString = prgvar.EFConnectionString;
            // a munkaszámlista csoportosítási szempontjai (a lap ezekből rakja össze, a lista '-' mentén bontja és a fejlécbe írja)
            MN = "munkaszám";
            HN = "költséghely";
            VN = "költségviselő";
            DL = " - ";
            z = "; ";
            fiokkod = 0;
            navwarn = string.Empty;
            alanyimentes = 0;

            // A null EF connection string is passed on as an empty string.
            if (wkdc == null) wkdc = new kontirdataEntities(!String.IsNullOrEmpty(prgvar.EFConnectionString) ? prgvar.EFConnectionString : string.Empty);
        }

        #region segédfüggvények

        /// <summary>
        /// Blank or whitespace-only text becomes null; anything else is returned unchanged.
        /// </summary>
        public string IsNull(string s) { return (!String.IsNullOrWhiteSpace(s) ? s : null); }

        /// <summary>
        /// Both null and DateTime.MinValue map to null.
        /// </summary>
        public DateTime? IsNull(DateTime? s) { return s != DateTime.MinValue && s != null ? s : null; }

        /// <summary>
        /// DateTime.MinValue stands for no date and becomes today's date.
        /// </summary>
        public DateTime IsNull(DateTime s) { return s == DateTime.MinValue ? DateTime.Today : s; }

        #endregion

        #region adatkiolvasó fügvények

        private List<string> GetTablabanattributumkiveveegy(kontirdataEntities _wkdc, string attr, string kiveve) // Csoportosítás fhhez listát ad vissza amiben benne van, hogy minden tolawkrow kiveszi!
        {
            // A null context argument falls back to the shared wkdc field.
            var wkdc = _wkdc ?? this.wkdc;
            var sqlstr = String.Empty;
            // The column name is bracketed with any closing bracket doubled, so a]b becomes
            // [a]]b]. kiveve goes in as the {0} parameter. Because of the <> comparison, NULL
            // column values never appear in the result.
            var oszlop = "[" + attr.Replace("]", "]]") + "]";
            sqlstr = "select distinct " + oszlop + " from tolawkrow where " + oszlop + "<>{0}";
            return wkdc.Database.SqlQuery<string>(sqlstr, kiveve).ToList();
        }

        private bool TableExist(kontirdataEntities _wkdc, string tablename)
        {
            // Counts user tables with this name; the result is true only for exactly one. No
            // fallback applies, so _wkdc must be non-null.
            int CntR = _wkdc.Database.SqlQuery<int>("select count(*) from sys.objects where(type_desc = 'USER_TABLE' and name = {0})", tablename).SingleOrDefault();
            return (CntR == 1);
        }

        public UserParams UserAdatKiolvas(int uid, bool aktjogok)
        {
            UserParams Up = new UserParams();

            List<kruser> wwmyUserlist = new List<kruser>();
            wwmyUserlist = wkdc.kruser.Where(p => p.kruserid == uid).ToList();

            if (wwmyUserlist.Count > 0)
            {
                Up.User = wwmyUserlist[0];
                // Rights are read only when aktjogok is true, and then only currently valid user
                // rights count.
                if (aktjogok) Up.userjogok = UserJogokKiolvas(Up.User.kruserid, Up.User.krusergroupid, aktjogok);
            }
            else
            {
                Up.User.kruserid = 0;
            }

            // An empty profile is replaced with an empty root element so later XElement.Parse
            // calls on it succeed.
            if (string.IsNullOrEmpty(Up.User.userprofile)) Up.User.userprofile = "<vezérlő></vezérlő>";

            return Up;
        }

        public void prgvar_altpar_feltolt()
        {
        }

        public void UserParamsKiolvas()
        {
            // If several rows matched, the last profile read wins.
            var wwservices = wkdc.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid).Select(d => d.userprofile);
            foreach (var dat in wwservices)
            {
                prgvar.Aktuseradat.userprofile = dat;
            }
            if (string.IsNullOrEmpty(prgvar.Aktuseradat.userprofile)) prgvar.Aktuseradat.userprofile = "<vezérlő></vezérlő>";

            XElement xhelp = XElement.Parse(prgvar.Aktuseradat.userprofile);
            // A missing or empty aktidoszak element gives period 0. A non-numeric value makes
            // Convert.ToInt16 throw.
            if (xhelp.Element("aktidoszak") != null && !string.IsNullOrEmpty(xhelp.Element("aktidoszak").Value)) prgvar.Aktidoszak_id = Convert.ToInt16(xhelp.Element("aktidoszak").Value);
            else prgvar.Aktidoszak_id = 0;
        }

        /// <summary>
        /// For each matching user row, updates or adds the aktidoszak element in the profile and
        /// saves. An empty profile becomes, for example, a root holding aktidoszak with the current
        /// Aktidoszak_id.
        /// </summary>
        public void UserParamWrite()
        {
            string aktback = string.Empty;
            var wwservices = wkdc.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid);
            foreach (var dat in wwservices)
            {
                aktback = dat.userprofile;
                if (string.IsNullOrEmpty(aktback)) aktback = "<vezérlő></vezérlő>";

                XElement xhelp = XElement.Parse(aktback);
                XElement ww = xhelp.Element("aktidoszak");
                if (ww == null)
                {
                    ww = new XElement("aktidoszak");
                    xhelp.Add(ww);
                }

                ww.Value = prgvar.Aktidoszak_id.ToString();

                aktback = xhelp.ToString();
                dat.userprofile = aktback;
            }
            wkdc.SaveChanges();
        }

        public bool UserAdatKiolvasUj(string unev, string pass)
        {
            try
            {
                DateTime ervkezd = new DateTime(2011, 1, 1);
                // Uses a separate context for the account lookup, while the group, rights and
                // profile reads that follow go through GaetUsergroup, UserJogokKiolvas and
                // UserParamsKiolvas.
                kontirdataEntities wkdcx = new kontirdataEntities(ConnString);

                List<kruser> wwmyUserlist = new List<kruser>();
                // A non-empty password must match exactly. A null or empty password matches only
                // accounts whose jelszo is null.
                if (!String.IsNullOrEmpty(pass)) wwmyUserlist = wkdcx.kruser.Where(p => p.accnev == unev && p.jelszo == pass).ToList();
                else wwmyUserlist = wkdcx.kruser.Where(p => p.accnev == unev && p.jelszo == null).ToList();

                if (wwmyUserlist.Count > 0)
                {
                    prgvar.Aktuseradat.accnev = wwmyUserlist[0].accnev;
                    prgvar.Aktuseradat.biztkod = wwmyUserlist[0].biztkod;
                    prgvar.Aktuseradat.biztszint = wwmyUserlist[0].biztszint;
                    prgvar.Aktuseradat.email = wwmyUserlist[0].email;
                    prgvar.Aktuseradat.ervveg = wwmyUserlist[0].ervveg;
                    prgvar.Aktuseradat.generalva = wwmyUserlist[0].generalva;
                    prgvar.Aktuseradat.jelszo = wwmyUserlist[0].jelszo;
                    prgvar.Aktuseradat.krusergroupid = wwmyUserlist[0].krusergroupid;
                    prgvar.Aktuseradat.kruserid = wwmyUserlist[0].kruserid;
                    prgvar.Aktuseradat.krusernev = wwmyUserlist[0].krusernev;
                    prgvar.Aktuseradat.mobilszam = wwmyUserlist[0].mobilszam;
                    prgvar.Aktuseradat.userprofile = wwmyUserlist[0].userprofile;

                    if (string.IsNullOrEmpty(prgvar.Aktuseradat.userprofile)) prgvar.Aktuseradat.userprofile = "<vezérlő></vezérlő>";

                    krusergroup myKrGr = GaetUsergroup(prgvar.Aktuseradat.krusergroupid);
                    // The group must exist and have no end date or one not yet passed. Otherwise
                    // the identity is cleared, and kruserid 0 marks the failed login.
                    if (myKrGr != null && (myKrGr.ervveg == null || myKrGr.ervveg >= DateTime.Now))
                    {
                        prgvar.Userjogok = UserJogokKiolvas(prgvar.Aktuseradat.kruserid, prgvar.Aktuseradat.krusergroupid, true);
                        prgvar_altpar_feltolt();
                        UserParamsKiolvas();
                    }
                    else
                    {
                        prgvar.Aktuseradat.kruserid = 0;
                        prgvar.Aktuseradat.jelszo = "";
                        prgvar.Aktuseradat.accnev = "";
                    }

                    // This check runs even after a successful group check, so an expired user
                    // account is rejected as well.
                    if (prgvar.Aktuseradat.ervveg < DateTime.Today)
                    {
                        prgvar.Aktuseradat.kruserid = 0;
                        prgvar.Aktuseradat.jelszo = "";
                        prgvar.Aktuseradat.accnev = "";
                    }

                }
                else
                {
                    prgvar.Aktuseradat.kruserid = 0;
                    prgvar.Aktuseradat.jelszo = "";
                    prgvar.Aktuseradat.accnev = "";
                }
                // Returns true whenever no exception occurred, including rejected logins, so
                // callers must check kruserid.
                return true;
            }
            catch { return false; }
        }

        public UserParams UserAdatKiolvas(string unev, string pass)
        {
            wkdc = null;
            // Replaces the shared context, so every later method that uses wkdc works on this new
            // instance.
            wkdc = new kontirdataEntities(ConnString);

            UserParams Up = new UserParams();

            List<kruser> wwmyUserlist = new List<kruser>();

            // The password is compared as given, without the separate null-password branch of
            // UserAdatKiolvasUj.
            wwmyUserlist = wkdc.kruser.Where(p => p.accnev == unev && p.jelszo == pass).ToList();

            if (wwmyUserlist.Count > 0)
            {
                Up.User = wwmyUserlist[0];
                krusergroup krug = GaetUsergroup(Up.User.krusergroupid);
                if (krug != null && (krug.ervveg == null || krug.ervveg >= DateTime.Now))
                {
                    Up.userjogok = UserJogokKiolvas(Up.User.kruserid, Up.User.krusergroupid, true);
                }
                else
                {
                    Up.User.kruserid = 0;
                    Up.User.jelszo = "";
                    Up.User.accnev = "";
                }

                DateTime dat = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                if (Up.User.ervveg < DateTime.Today)
                {
                    Up.User.kruserid = 0;
                    Up.User.jelszo = "";
                    Up.User.accnev = "";
                }
            }
            else
            {
                Up.User.kruserid = 0;
                Up.User.jelszo = "";
                Up.User.accnev = "";
            }

            return Up;
        }

        /// <summary>
        /// Builds the full rights list from ujogok.Jogok, where columns 0 to 2 are name, code and
        /// pager and column 3 is the mask. Group 1 gets every listed right. Other groups get rights
        /// from krgrjog, then from kruserjog. Rights are only ever switched on, never off, and a
        /// code appearing on several table entries marks all of them.
        /// </summary>
        public List<UserJog> UserJogokKiolvas(int uid, int guid, bool aktjogok)
        {
            List<UserJog> tmpUserjog = new List<UserJog>();
            string muvmask = string.Empty;

            for (int i = 0; i < ujogok.Jogok.GetLength(0); i++)
            {
                muvmask = ujogok.Jogok[i, 3].Trim();
                // Egyelőre csak az érvényeseket fogadjuk be
                if (muvmask.IndexOf('e') != -1 || muvmask.IndexOf('a') != -1 || muvmask.IndexOf('d') != -1)
                {
                    UserJog myjog = new UserJog();
                    myjog.jognev = ujogok.Jogok[i, 0].Trim();
                    // Code and pager must be numeric text within the Int16 range; otherwise
                    // Convert throws.
                    myjog.jogkod = Convert.ToInt16(ujogok.Jogok[i, 1].Trim());
                    myjog.pager = Convert.ToInt16(ujogok.Jogok[i, 2].Trim());
                    tmpUserjog.Add(myjog);
                }
            }

            if (guid != 1)
            {
                List<krgrjog> krgrjogs = new List<krgrjog>();
                krgrjogs = wkdc.krgrjog.Where(p => p.krusergroupid == guid).ToList();

                foreach (krgrjog krjrow in krgrjogs)
                {
                    foreach (UserJog usjog in tmpUserjog)
                    {
                        if (usjog.jogkod == krjrow.jog) usjog.van = true;
                    }
                }

                List<kruserjog> uskrogs = new List<kruserjog>();
                if (aktjogok) // Csak az érvényes joggal is jön
                {
                    // Only rows whose start date has passed and whose end date is null or not yet
                    // reached count as current.
                    uskrogs = wkdc.kruserjog.Where(p => p.kruserid == uid && p.ervkezd <= DateTime.Now && (p.ervveg >= DateTime.Now || p.ervveg == null)).ToList();
                }
                else
                {
                    uskrogs = wkdc.kruserjog.Where(p => p.kruserid == uid).ToList();
                }
                foreach (kruserjog uskrow in uskrogs.Cast<kruserjog>())
                {
                    foreach (UserJog usjog in tmpUserjog)
                    {
                        if (usjog.jogkod == uskrow.jog)
                        {
                            usjog.van = true;
                            // For user rights, the validity dates are copied as well; a null date
                            // becomes DateTime.MinValue.
                            usjog.ervkezd = Convert.ToDateTime(uskrow.ervkezd);
                            usjog.ervveg = Convert.ToDateTime(uskrow.ervveg);
                        }
                    }
                }
            }
            else
            {
                foreach (UserJog usjog in tmpUserjog)
                {
                    usjog.van = true;
                }
            }

            return tmpUserjog;
        }
        #endregion
    }
}
