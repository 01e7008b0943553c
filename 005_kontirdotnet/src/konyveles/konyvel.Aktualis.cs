/*
 * Checks whether a displayed bizonylat or kontirsav row is the current one, by comparing its key
 * with aktbizonylatid or aktkulcs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Windows.Interop;
using kontirdotnet.tools;

namespace kontirdotnet.konyveles
{
    public partial class konyvel : Window
    {
        /// <summary>
        /// Expects dsp to be non-null.
        /// </summary>
        private bool IsAktualisBizonylat(bizonylatdisplay dsp) { return dsp.bizonylatid == aktbizonylatid; }
        /// <summary>
        /// A null row is never current.
        /// </summary>
        private bool IsAktualisKontirsav(kontirsavdisplay dsp) => dsp != null && dsp.kulcs == aktkulcs;
    }
}
