/*
 * Stores an item's fields as auto-properties with no behaviour. Every member except the two int
 * ids is nullable or a string, so a new instance is mostly null.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    // kivonattetel
    public class kivonattetel // tábla
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kivonattetel()
        {
        }

        public int kivonattetelid
        {
            get;
            set;
        }

        /// <summary>
        /// Has the same name and int type as kivonatfej.kivonatfejid. Nothing here ties the two
        /// together, and an unset value reads 0.
        /// </summary>
        public int kivonatfejid
        {
            get;
            set;
        }

        public string sorszam
        {
            get;
            set;
        }

        public DateTime? erteknap
        {
            get;
            set;
        }

        public string banktrankod
        {
            get;
            set;
        }

        public string bankmegj
        {
            get;
            set;
        }

        /// <summary>
        /// Only the short? type is fixed here, and no allowed values are checked, so any short or
        /// null can be stored.
        /// </summary>
        public short? creditdebit
        {
            get;
            set;
        }

        public string ellenszamla
        {
            get;
            set;
        }

        public string pnev
        {
            get;
            set;
        }

        public string kozlemeny
        {
            get;
            set;
        }

        public decimal? ertek
        {
            get;
            set;
        }

        public short? statusz
        {
            get;
            set;
        }

        public short? tipus
        {
            get;
            set;
        }
    }
}
