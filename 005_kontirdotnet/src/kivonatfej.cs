/*
 * Holds a header's values as auto-properties without logic. The amounts nyito, terheles, jovairas
 * and zaro are stored independently, and nothing here computes or checks one from the others.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    // kivonatfej
    public class kivonatfej // tábla
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kivonatfej()
        {
        }

        public int kivonatfejid
        {
            get;
            set;
        }

        /// <summary>
        /// Has the same name and int type as kivonat.kivonatid, but this class neither loads nor
        /// checks that a matching kivonat exists.
        /// </summary>
        public int kivonatid
        {
            get;
            set;
        }

        public string bankfokszam
        {
            get;
            set;
        }

        public string bankszam
        {
            get;
            set;
        }

        public string dnem
        {
            get;
            set;
        }

        public DateTime? kivdatum
        {
            get;
            set;
        }

        public string kivbizszam
        {
            get;
            set;
        }

        /// <summary>
        /// Declared decimal? rather than decimal, so an unset amount is null, not 0, and any sum
        /// over these must handle null explicitly.
        /// </summary>
        public decimal? nyito
        {
            get;
            set;
        }

        public decimal? terheles
        {
            get;
            set;
        }

        public decimal? jovairas
        {
            get;
            set;
        }

        public decimal? zaro
        {
            get;
            set;
        }

        public short? statusz
        {
            get;
            set;
        }
    }
}
