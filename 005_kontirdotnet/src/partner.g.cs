using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public class partner
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _partnerid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pidregi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nev1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nev2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _orszag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _irsz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telepules;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _utca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _megjegyzes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _vevofszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _szallitofszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _engtermek;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _engforg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _engpartcsoport;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _megjelenik;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _fizmodtip;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _csodjelzo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _csjelzoindok;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ugyintezo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefon;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fax;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _adoszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _euadoszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bankszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _artipid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _atutalasnap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _modidate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _kruserid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<short> _hasznalt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _kulsoid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _kozterjell;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _hazszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _epulet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lepcsohaz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emelet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ajto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _engi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _jovengszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _mukengszam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _idegenid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _param;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _csopadoszam;

#pragma warning disable 1591

        public int partnerid
        {
            get
            {
                return (this._partnerid);
            }
            set
            {
                this._partnerid = value;
            }
        }

        public System.Nullable<int> pidregi
        {
            get
            {
                return this._pidregi;
            }
            set
            {
                this._pidregi = value;
            }
        }

        public string nev1
        {
            get
            {
                return this._nev1;
            }
            set
            {
                this._nev1 = value;
            }
        }

        public string nev2
        {
            get
            {
                return this._nev2;
            }
            set
            {
                this._nev2 = value;
            }
        }

        public string orszag
        {
            get
            {
                return this._orszag;
            }
            set
            {
                this._orszag = value;
            }
        }

        public string irsz
        {
            get
            {
                return this._irsz;
            }
            set
            {
                this._irsz = value;
            }
        }

        public string telepules
        {
            get
            {
                return this._telepules;
            }
            set
            {
                this._telepules = value;
            }
        }

        public string utca
        {
            get
            {
                return this._utca;
            }
            set
            {
                this._utca = value;
            }
        }

        public string megjegyzes
        {
            get
            {
                return this._megjegyzes;
            }
            set
            {
                this._megjegyzes = value;
            }
        }

        public string vevofszam
        {
            get
            {
                return this._vevofszam;
            }
            set
            {
                this._vevofszam = value;
            }
        }

        public string szallitofszam
        {
            get
            {
                return this._szallitofszam;
            }
            set
            {
                this._szallitofszam = value;
            }
        }

        public System.Nullable<short> engtermek
        {
            get
            {
                return this._engtermek;
            }
            set
            {
                this._engtermek = value;
            }
        }

        public System.Nullable<short> engforg
        {
            get
            {
                return this._engforg;
            }
            set
            {
                this._engforg = value;
            }
        }

        public System.Nullable<short> engpartcsoport
        {
            get
            {
                return this._engpartcsoport;
            }
            set
            {
                this._engpartcsoport = value;
            }
        }

        public System.Nullable<short> megjelenik
        {
            get
            {
                return this._megjelenik;
            }
            set
            {
                this._megjelenik = value;
            }
        }

        public System.Nullable<short> fizmodtip
        {
            get
            {
                return this._fizmodtip;
            }
            set
            {
                this._fizmodtip = value;
            }
        }

        public System.Nullable<short> csodjelzo
        {
            get
            {
                return this._csodjelzo;
            }
            set
            {
                this._csodjelzo = value;
            }
        }

        public string csjelzoindok
        {
            get
            {
                return this._csjelzoindok;
            }
            set
            {
                this._csjelzoindok = value;
            }
        }

        public string ugyintezo
        {
            get
            {
                return this._ugyintezo;
            }
            set
            {
                this._ugyintezo = value;
            }
        }

        public string telefon
        {
            get
            {
                return this._telefon;
            }
            set
            {
                this._telefon = value;
            }
        }

        public string fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                this._fax = value;
            }
        }

        public string email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        public string adoszam
        {
            get
            {
                return this._adoszam;
            }
            set
            {
                this._adoszam = value;
            }
        }

        public string euadoszam
        {
            get
            {
                return this._euadoszam;
            }
            set
            {
                this._euadoszam = value;
            }
        }

        public string bankszam
        {
            get
            {
                return this._bankszam;
            }
            set
            {
                this._bankszam = value;
            }
        }

        public System.Nullable<short> artipid
        {
            get
            {
                return this._artipid;
            }
            set
            {
                this._artipid = value;
            }
        }

        public System.Nullable<short> atutalasnap
        {
            get
            {
                return this._atutalasnap;
            }
            set
            {
                this._atutalasnap = value;
            }
        }

        public System.Nullable<System.DateTime> modidate
        {
            get
            {
                return this._modidate;
            }
            set
            {
                this._modidate = value;
            }
        }

        public System.Nullable<int> kruserid
        {
            get
            {
                return this._kruserid;
            }
            set
            {
                this._kruserid = value;
            }
        }

        public System.Nullable<short> hasznalt
        {
            get
            {
                return this._hasznalt;
            }
            set
            {
                this._hasznalt = value;
            }
        }

        public string kulsoid
        {
            get
            {
                return this._kulsoid;
            }
            set
            {
                this._kulsoid = value;
            }
        }

        public string kozterjell
        {
            get
            {
                return this._kozterjell;
            }
            set
            {
                this._kozterjell = value;
            }
        }

        public string hazszam
        {
            get
            {
                return this._hazszam;
            }
            set
            {
                this._hazszam = value;
            }
        }

        public string epulet
        {
            get
            {
                return this._epulet;
            }
            set
            {
                this._epulet = value;
            }
        }

        public string lepcsohaz
        {
            get
            {
                return this._lepcsohaz;
            }
            set
            {
                this._lepcsohaz = value;
            }
        }

        public string emelet
        {
            get
            {
                return this._emelet;
            }
            set
            {
                this._emelet = value;
            }
        }

        public string ajto
        {
            get
            {
                return this._ajto;
            }
            set
            {
                this._ajto = value;
            }
        }

        public System.Nullable<decimal> engi
        {
            get
            {
                return this._engi;
            }
            set
            {
                this._engi = value;
            }
        }

        public string jovengszam
        {
            get
            {
                return this._jovengszam;
            }
            set
            {
                this._jovengszam = value;
            }
        }

        public string mukengszam
        {
            get
            {
                return this._mukengszam;
            }
            set
            {
                this._mukengszam = value;
            }
        }

        public string idegenid
        {
            get
            {
                return this._idegenid;
            }
            set
            {
                this._idegenid = value;
            }
        }

        public string param
        {
            get
            {
                return this._param;
            }
            set
            {
                this._param = value;
            }
        }

        public string csopadoszam
        {
            get
            {
                return this._csopadoszam;
            }
            set
            {
                this._csopadoszam = value;
            }
        }

#pragma warning restore 1591
    }
}
