/*
 * Plain data holders for company records, company settings, user permissions, per-user parameters
 * and admin credentials. None of the classes has behaviour beyond a constructor that sets
 * defaults: strings start empty, numbers start at zero and integrated security is on, so a fresh
 * instance can be read before it is filled. UserParams ties the others together by holding a user,
 * the company settings and the permission list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace kontirdotnet
{
    /// <summary>
    /// One company entry with its SQL Server connection settings; each private field is exposed
    /// through a matching property.
    /// </summary>
    public class cegadat
    {
        int id;
        string nev;
        string reg;
        int del;
        string data;
        string sqlserver;
        string catalog;
        string userid;
        string paswword;
        bool integratedSecurity;
        int licenszkod;
        DateTime save;

        public int Id { get => id; set => id = value; }
        public string Nev { get => nev; set => nev = value; }
        public string Reg { get => reg; set => reg = value; }
        public int Del { get => del; set => del = value; }
        public string Data { get => data; set => data = value; }
        public string Sqlserver { get => sqlserver; set => sqlserver = value; }
        public string Catalog { get => catalog; set => catalog = value; }
        public string Userid { get => userid; set => userid = value; }
        public string Paswword { get => paswword; set => paswword = value; }
        public bool IntegratedSecurity { get => integratedSecurity; set => integratedSecurity = value; }
        public int Licenszkod { get => licenszkod; set => licenszkod = value; }
        public DateTime Save { get => save; set => save = value; }

        public cegadat()
        {
            id = 0;
            nev = string.Empty;
            reg = string.Empty;
            del = 0;
            data = string.Empty;
            sqlserver = string.Empty;
            catalog = string.Empty;
            userid = string.Empty;
            paswword = string.Empty;
            // Integrated security defaults to on, while the user id and password start empty.
            integratedSecurity = true;
            licenszkod = 0;
            // DateTime.MinValue stands as the Save value until a real timestamp is assigned.
            save = DateTime.MinValue;
        }
    }

    /// <summary>
    /// One permission entry, holding a start date and an end date that is nullable.
    /// </summary>
    public class UserJog
    {
        string _jognev;
        short _pager;
        short _jogkod;
        bool _van;
        DateTime _ervkezd;
        DateTime? _ervveg;

        public string jognev { get => _jognev; set => _jognev = value; }
        public short pager { get => _pager; set => _pager = value; }
        public short jogkod { get => _jogkod; set => _jogkod = value; }
        public bool van { get => _van; set => _van = value; }
        public DateTime ervkezd { get => _ervkezd; set => _ervkezd = value; }
        public DateTime? ervveg { get => _ervveg; set => _ervveg = value; }

        /// <summary>
        /// ervkezd and ervveg are not set here, so they keep their type defaults: DateTime.MinValue
        /// and null.
        /// </summary>
        public UserJog()
        {
            _jognev = string.Empty;
            _pager = 0;
            _jogkod = 0;
            _van = false;
        }
    }
    /// <summary>
    /// Company settings held as public fields: registration and licence values, an IP list and SQL
    /// connection details.
    /// </summary>
    public class CegadatokXmlbol
    {
        public int id;
        public string name;
        public string regkey;
        public string connectionString;
        public string pin;
        public string spin;
        public int seq;
        public string Regcegnev;
        public int regev;
        public int regver;
        public int regprgkod;
        public bool Junior;
        public string Cegdir;
        public int licenszkod;
        public bool joaregisztracio;
        public bool rentsoft;
        public bool eszamlaelerheto;
        public string rentdatestring;
        public int maxbizonylat;
        public List<string> ips;
        public string sqlserver;
        public string catalog;
        public string userid;
        public string paswword;
        public bool IntegratedSecurity;

        public CegadatokXmlbol()
        {
            id = 0;
            name = string.Empty;
            regkey = string.Empty;
            connectionString = string.Empty;
            pin = string.Empty;
            spin = string.Empty;
            seq = 0;
            Regcegnev = string.Empty;
            regev = 0;
            regver = 0;
            regprgkod = 0;
            // Junior and IntegratedSecurity default to true, and the other flags start false.
            Junior = true;
            Cegdir = string.Empty;
            licenszkod = 0;
            joaregisztracio = false;
            rentsoft = false;
            eszamlaelerheto = false;
            rentdatestring = string.Empty;
            maxbizonylat = 0;
            // ips starts as an empty list, so callers can add to it or enumerate it without a null
            // check.
            ips = new List<string>();
            sqlserver = string.Empty;
            catalog = string.Empty;
            userid = string.Empty;
            paswword = string.Empty;
            IntegratedSecurity = true;
        }
    }
    /// <summary>
    /// Groups a kruser, the company settings, the permission list and an extra string parameter.
    /// </summary>
    public class UserParams
    {
        public kruser User;
        public CegadatokXmlbol Cegadatokxmlbol;
        public List<UserJog> userjogok;
        public string altparam;
        public UserParams()
        {
            // Only User is created here. Cegadatokxmlbol and userjogok stay null until assigned,
            // so code that reads them must check for null.
            User = new kruser();
            Cegadatokxmlbol = null;
            userjogok = null;
            altparam = string.Empty;
        }
    }
    /// <summary>
    /// An admin user name and password pair, both empty by default.
    /// </summary>
    public class AdminAuth
    {
        public string usernev;
        public string password;
        public AdminAuth()
        {
            usernev = string.Empty;
            password = string.Empty;
        }
    }
}
