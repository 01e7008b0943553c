/*
 * Plain data holders for loading and displaying bookkeeping records, with no logic beyond one
 * derived property, one equality comparer and constructor defaults. bizonylat_betolt extends
 * bizonylat with a list of kontirsav_betolt rows and a header partner. Each row extends kontirsav
 * with name strings, its own partner and a list of felbontasdisplay items.
 * bizonylatoklistaja_betolteshez wraps a list of those documents. SzamZarAdat and SzamNyitAdat
 * copy the current period id from prgvar.Aktidoszak when constructed, so that global must be set
 * before either is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace kontirdotnet
{
    #region RIDNetpeldadisplay
    /// <summary>
    /// Flat property bag: every accessor stores and returns its backing field with no checks, so
    /// null strings pass through unchanged.
    /// </summary>
    public class HivDisplay
    {
        #region s10_szervezetazonosito
        private string _bsz;
        public string bsz
        {
            get
            {
                return _bsz;
            }

            set
            {
                _bsz = value;
            }
        }
        #endregion

        #region s20_devrovnev
        private string _devrovnev;
        public string devrovnev
        {
            get
            {
                return _devrovnev;
            }

            set
            {
                _devrovnev = value;
            }
        }
        #endregion

        #region s25_br
        /// <summary>
        /// Unset decimals read as 0, so a zero here cannot be told apart from a value that was
        /// never assigned.
        /// </summary>
        private decimal _br;
        public decimal br
        {
            get
            {
                return _br;
            }

            set
            {
                _br = value;
            }
        }
        #endregion


        #region s30_dbr
        private decimal _dbr;
        public decimal dbr
        {
            get
            {
                return _dbr;
            }

            set
            {
                _dbr = value;
            }
        }
        #endregion

        #region s35_datum
        /// <summary>
        /// A DateTime that is never assigned reads as DateTime.MinValue, not null, because the type
        /// is not nullable.
        /// </summary>
        private DateTime _dat;
        public DateTime dat
        {
            get
            {
                return _dat;
            }

            set
            {
                _dat = value;
            }
        }
        #endregion


        #region s20_hore
        private string _hore;
        public string hore
        {
            get
            {
                return _hore;
            }

            set
            {
                _hore = value;
            }
        }
        #endregion

    }

    /// <summary>
    /// Same pass-through pattern as HivDisplay; kulcs and partnerid are plain ints and read as 0
    /// until assigned.
    /// </summary>
    public class ValutaVisszavetelDisplay
    {
        #region kulcs
        private int _kulcs;
        public int kulcs
        {
            get
            {
                return _kulcs;
            }

            set
            {
                _kulcs = value;
            }
        }
        #endregion

        #region s05_datum
        private DateTime _s05;
        public DateTime s05
        {
            get
            {
                return _s05;
            }

            set
            {
                _s05 = value;
            }
        }
        #endregion


        #region s25_ugyfelreferenciaszam
        private string _s25;
        public string s25
        {
            get
            {
                return _s25;
            }

            set
            {
                _s25 = value;
            }
        }
        #endregion

        #region partnerid
        private int _partnerid;
        public int partnerid
        {
            get
            {
                return _partnerid;
            }

            set
            {
                _partnerid = value;
            }
        }
        #endregion

        #region nev
        private string _nev;
        public string nev
        {
            get
            {
                return _nev;
            }

            set
            {
                _nev = value;
            }
        }
        #endregion

        #region devertek
        private decimal _devertek;
        public decimal devertek
        {
            get
            {
                return _devertek;
            }

            set
            {
                _devertek = value;
            }
        }
        #endregion



        #region devrovnev
        private string _devrovnev;
        public string devrovnev
        {
            get
            {
                return _devrovnev;
            }

            set
            {
                _devrovnev = value;
            }
        }
        #endregion





    }
    #endregion



    #region kontirsav_betolt

    /// <summary>
    /// Extends kontirsav with display names, a partner and a breakdown list. The constructor fills
    /// both reference fields so callers can use them at once without null checks.
    /// </summary>
    public class kontirsav_betolt : kontirsav
    {
        #region srsz
        /// <summary>
        /// short limits srsz to -32768..32767; assigning a larger int needs an explicit cast.
        /// </summary>
        private short _srsz;
        public short srsz
        {
            get
            {
                return _srsz;
            }

            set
            {
                _srsz = value;
            }
        }
        #endregion

        #region afanev
        private string _afanev;
        public string afanev
        {
            get
            {
                return _afanev;
            }

            set
            {
                _afanev = value;
            }
        }
        #endregion

        #region banknev
        private string _banknev;
        public string banknev
        {
            get
            {
                return _banknev;
            }

            set
            {
                _banknev = value;
            }
        }
        #endregion

        #region bankteljesnev
        private string _bankteljesnev;
        public string bankteljesnev
        {
            get
            {
                return _bankteljesnev;
            }

            set
            {
                _bankteljesnev = value;
            }
        }
        #endregion


        /// <summary>
        /// Public field, so callers may replace the instance or set it to null; the constructor
        /// only guarantees an empty partner at creation.
        /// </summary>
        public partner partner_kontirsavban;

        /// <summary>
        /// Starts empty; it is not filled from anything inside this class.
        /// </summary>
        public List<felbontasdisplay> felbontasok;
        public kontirsav_betolt()
        {
           

            partner_kontirsavban = new partner();

            felbontasok = new List<felbontasdisplay>();


        }
    }
    #endregion


    #region bizonylat_betolt(bizonylat[inherit]bizonylatbol kontirsavokkal)
    /// <summary>
    /// A document from bizonylat plus its loaded rows and a header partner; both collections are
    /// created in the constructor.
    /// </summary>
    public class bizonylat_betolt : bizonylat
    {
        public List<kontirsav_betolt> kontirsavok; 
        public partner partner_bizfejben;
        /// <summary>
        /// Recomputed on every read from the rows in list order: rows with konyvtip 3 then 5 give
        /// 3. With no rows, FirstOrDefault yields the default of the row member's type. If
        /// kontirsavok is set to null, Select throws ArgumentNullException.
        /// </summary>
        public short? konyvtip { get { return kontirsavok.Select(k => k.konyvtip).FirstOrDefault(); } }
       
        public bizonylat_betolt()
        {
            kontirsavok = new List<kontirsav_betolt>();
            partner_bizfejben = new partner();
         
        
        }
    }

    #endregion

    #region bizonylatoklistaja_betolteshez
    /// <summary>
    /// Wraps a list of loaded documents; the list is created empty and holds no other state.
    /// </summary>
    public class bizonylatoklistaja_betolteshez
    {
        public List<bizonylat_betolt> bizonylatok;

        public bizonylatoklistaja_betolteshez()
        {
            bizonylatok = new List<bizonylat_betolt>();



        }
    }
    #endregion

    #region xmlpartnerek
    /// <summary>
    /// A partner that also carries a collection of other partner objects. ObservableCollection
    /// raises CollectionChanged on each add and remove.
    /// </summary>
    public class xmlpartnerek : partner
    {
        #region hasonlo
        public ObservableCollection<partner> hasonlo;
        #endregion
        public xmlpartnerek()
        {
            hasonlo = new ObservableCollection<partner>();
        }
       

    }
    #endregion


    #region PartnerComparer
    /// <summary>
    /// Treats two partners as equal when nev1, nev2 and adoszam all match, whatever their other
    /// members hold.
    /// </summary>
    public class PartnerComparer : IEqualityComparer<partner>
    {

        /// <summary>
        /// The same reference, including both null, counts as equal; exactly one null counts as
        /// unequal. The three members are then compared with ==, so string members must match
        /// exactly, including case.
        /// </summary>
        public bool Equals(partner x, partner y)
        {
            if (object.ReferenceEquals(x, y)) return true;

            if (x == null || y == null)
                return false;

            return x.nev1 == y.nev1 && x.nev2==y.nev2 && x.adoszam == y.adoszam;
        }

        /// <summary>
        /// A null partner hashes to 0, and each null member adds 0, which matches how Equals treats
        /// nulls. Partners that are equal under Equals always get the same hash.
        /// </summary>
        public int GetHashCode(partner product)
        {
            if (product == null)
                return 0;

            int hashLastName = product.nev1 == null ? 0 : product.nev1.GetHashCode();
            int hashFirstName = product.nev2 == null ? 0 : product.nev2.GetHashCode();
            int hashCode =  product.adoszam == null ? 0 : product.adoszam.GetHashCode();


            // XOR ignores which member a hash came from. nev1 "A" with nev2 "B" gets the same hash
            // as nev1 "B" with nev2 "A", but Equals still tells them apart. If nev1 equals nev2,
            // their hashes cancel out and only adoszam decides the result.
            return hashLastName ^ hashFirstName ^ hashCode;
        }

    }
    #endregion


    #region SzamZarAdat
    /// <summary>
    /// Built with the current period id and placeholder strings; callers overwrite the fields after
    /// construction.
    /// </summary>
    public class SzamZarAdat
    {
        public Int16 idoszak_azonosito;

        public String zmasz;
        
        public String aesz;
        
        public String mesz;
       
        public string megn;




        public SzamZarAdat()
        {
            // Int16 is a value type, so the period id is copied now; later changes to
            // prgvar.Aktidoszak do not reach an existing instance.
            this.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
            // Three fields default to four zeros, while megn gets only three.
            this.zmasz = "0000";
            this.aesz = "0000";
            this.mesz = "0000";
            this.megn = "000";

        }
     }
    #endregion


    #region SzamNyitAdat
    /// <summary>
    /// Same construction pattern as SzamZarAdat: the current period id is copied at creation, and
    /// the other fields get zero-filled defaults.
    /// </summary>
    public class SzamNyitAdat
    {
        public Int16 idoszak_azonosito;

        public String nymsz;

        public String mesz;

        public String zmsz;

        public String megn;




        public SzamNyitAdat()
        {
            this.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
            this.nymsz = "0000";
            this.mesz = "0000";
            this.zmsz = "0000";
            // As in SzamZarAdat, megn is three zeros while the other strings are four.
            this.megn = "000";

        }
    }
    #endregion

    #region FifoAdat
    /// <summary>
    /// Row for a first-in-first-out calculation. Nullable properties separate an unset value (null)
    /// from zero; the plain fields after them always hold a value.
    /// </summary>
    public class FifoAdat
    {
        #region kulcs
        private int _kulcs;
        public int kulcs
        {
            get
            {
                return this._kulcs;
            }
            set
            {
                this._kulcs = value;
            }
        }
        #endregion

        #region sorrend
        /// <summary>
        /// Nullable, so a row without an order reads as null rather than 0.
        /// </summary>
        private int? _sorrend;
        public int? sorrend
        {
            get
            {
                return this._sorrend;
            }
            set
            {
                this._sorrend = value;
            }
        }
        #endregion

        #region sorazonosito
        private int? _sorazonosito;
        public int? sorazonosito
        {
            get
            {
                return this._sorazonosito;
            }
            set
            {
                this._sorazonosito = value;
            }
        }
        #endregion

        #region s05
        /// <summary>
        /// Unlike the DateTime in the display classes, this date reads as null until set.
        /// </summary>
        private DateTime? _s05;
        public DateTime? s05
        {
            get
            {
                return this._s05;
            }
            set
            {
                this._s05 = value;
            }
        }
        #endregion

        #region sorrendjelleg
        private string _sorrendjelleg;
        public string sorrendjelleg
        {
            get
            {
                return this._sorrendjelleg;
            }
            set
            {
                this._sorrendjelleg = value;
            }
        }
        #endregion

        #region s20
        private string _s20;
        public string s20
        {
            get
            {
                return this._s20;
            }
            set
            {
                this._s20 = value;
            }
        }
        #endregion

       

        #region jelleg
        private string _jelleg;
        public string jelleg
        {
            get
            {
                return this._jelleg;
            }
            set
            {
                this._jelleg = value;
            }
        }
        #endregion

        #region devertek
        private decimal? _devertek;
        public decimal? devertek
        {
            get
            {
                return this._devertek;
            }
            set
            {
                this._devertek = value;
            }
        }
        #endregion


        #region arfolyam
        private decimal? _arfolyam;
        public decimal? arfolyam
        {
            get
            {
                return this._arfolyam;
            }
            set
            {
                this._arfolyam = value;
            }
        }
        #endregion

        #region s60
        private decimal? _s60;
        public decimal? s60
        {
            get
            {
                return this._s60;
            }
            set
            {
                this._s60 = value;
            }
        }
        #endregion

        #region s35
        private string _s35;
        /// <summary>
        /// The public name is S35 with a capital S, while every other member is lower case; code
        /// that binds by name must use this spelling.
        /// </summary>
        public string S35
        {
            get
            {
                return this._s35;
            }
            set
            {
                this._s35 = value;
            }
        }
        #endregion






        #region naponbelul
        /// <summary>
        /// Non-nullable, so it reads as 0 until assigned.
        /// </summary>
        private int _naponbelul;
        public int naponbelul
        {
            get
            {
                return this._naponbelul;
            }
            set
            {
                this._naponbelul = value;
            }
        }
        #endregion

        #region programkod
        private short? _programkod;
        public short? programkod
        {
            get
            {
                return this._programkod;
            }
            set
            {
                this._programkod = value;
            }
        }
        #endregion

        #region s25
        private string _s25;
        public string s25
        {
            get
            {
                return this._s25;
            }
            set
            {
                this._s25 = value;
            }
        }
        #endregion

        #region s27
        private string _s27;
        public string s27
        {
            get
            {
                return this._s27;
            }
            set
            {
                this._s27 = value;
            }
        }
        #endregion

        #region s30
        private string _s30;
        public string s30
        {
            get
            {
                return this._s30;
            }
            set
            {
                this._s30 = value;
            }
        }
        #endregion

        #region s55
        private decimal? _s55;
        public decimal? s55
        {
            get
            {
                return this._s55;
            }
            set
            {
                this._s55 = value;
            }
        }
        #endregion









        #region devnetto
        private decimal? _devnetto;
        public decimal? devnetto
        {
            get
            {
                return this._devnetto;
            }
            set
            {
                this._devnetto = value;
            }
        }
        #endregion

        #region devafa
        private decimal? _devafa;
        public decimal? devafa
        {
            get
            {
                return this._devafa;
            }
            set
            {
                this._devafa = value;
            }
        }
        #endregion

        /// <summary>
        /// A separate non-nullable field, not the nullable devertek property; code that reads one
        /// does not see the other.
        /// </summary>
        public decimal deverteks;
       
        public decimal kiegy;

        /// <summary>
        /// Defaults to false, like s60nullae below.
        /// </summary>
        public bool kell;

        public decimal s65;

        public decimal s70;

        public bool s60nullae;


        /// <summary>
        /// Sets 0 and false, which are already the field defaults; every nullable property is left
        /// null.
        /// </summary>
        public FifoAdat()
        {
            this.deverteks = 0;
         
            this.kiegy = 0;
            this.kell = false;
            this.s65 = 0;
            this.s70 = 0;
            this.s60nullae = false;
          

        }
    }
    #endregion
}
