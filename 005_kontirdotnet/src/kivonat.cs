/*
 * Plain data holder whose only logic is auto-property storage, and nothing checks that its values
 * agree with each other.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    // kivonat
    public class kivonat // tábla
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kivonat()
        {
        }

        public int kivonatid
        {
            get;
            set;
        }

        public string msgid
        {
            get;
            set;
        }

        public DateTime? generdat
        {
            get;
            set;
        }

        public string cegnev
        {
            get;
            set;
        }

        public DateTime? beolvasva
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike kivonatid, this is nullable, so a fresh instance reads null here rather than 0,
        /// and callers must handle the missing case.
        /// </summary>
        public int? kruserid
        {
            get;
            set;
        }
    }
}
