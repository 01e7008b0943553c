/*
 * Carries two ints and a string with no behaviour. In a new instance, listakod and kruserid are 0
 * and eszkkod is null until they are set.
 */
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    // kiveszkoz
    public class kiveszkoz // tábla
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kiveszkoz()
        {
        }

        public int listakod
        {
            get;
            set;
        }

        public int kruserid
        {
            get;
            set;
        }

        public string eszkkod
        {
            get;
            set;
        }
    }
}
