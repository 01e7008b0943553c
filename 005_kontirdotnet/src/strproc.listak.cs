using System;

namespace kontirdotnet
{
    public partial class strproc
    {
        /// <summary>
        /// A lista fejlécének dátum- és időszak szövege
        /// </summary>
        public static string Lstr(DateTime mikor, string idsav)
        {
            return (mikor.ToString(prgvar.datumformat) + " " + idsav).Trim();
        }
    }
}
