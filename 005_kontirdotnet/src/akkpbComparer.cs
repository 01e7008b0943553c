/*
 * Lets sets, dictionaries and Distinct treat two akkpb items as one when tipus matches and akkpbid
 * matches ignoring letter case.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace kontirdotnet
{
    class akkpbComparer : IEqualityComparer<akkpb>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(akkpb x, akkpb y)
        {
            if (x.tipus == y.tipus && x.akkpbid.ToUpper() == y.akkpbid.ToUpper())
                return true;
            else
                return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(akkpb obj)
        {
            // Hashes only the upper-cased id, so items that differ only in tipus collide here and
            // are told apart by Equals.
            return obj.akkpbid.ToUpper().GetHashCode();
        }
    }
}
