/*
 * Holds a set of range values as plain get/set properties, with no logic, validation or links to
 * other code. A new instance starts with every property at its default and is filled in by whoever
 * creates it.
 */
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    // kexsor
    public class kexsor // tábla
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this empty constructor, which sets nothing: ints
        /// start at 0, and strings and nullables start at null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kexsor()
        {
        }

        public int range_id
        {
            get;
            set;
        }

        public int kexfejid
        {
            get;
            set;
        }

        public short munkafuzet_id
        {
            get;
            set;
        }

        public string range_name
        {
            get;
            set;
        }

        public string range_col1
        {
            get;
            set;
        }

        public int? range_row1
        {
            get;
            set;
        }

        public string range_col2
        {
            get;
            set;
        }

        public int? range_row2
        {
            get;
            set;
        }

        public short? range_type
        {
            get;
            set;
        }

        public short? range_din
        {
            get;
            set;
        }

        public string range_keplet
        {
            get;
            set;
        }
    }
}
