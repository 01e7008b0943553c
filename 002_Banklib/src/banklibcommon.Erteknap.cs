/*
 * Shifts the value date (erteknap) of one statement item (kivonattetel) by one day and saves the
 * change through the Entity Framework context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using kontirdotnet;
using Microsoft.Win32;

namespace banklib
{
    public partial class banklibcommon
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void erteknapmodi(int id, bool no)
        {
            using (kontirdataEntities ent = new kontirdataEntities(ConnString))
            {
                var odfordat = (from r in ent.kivonattetel
                    where r.kivonattetelid == id
                    select r).FirstOrDefault();
                // An id that matches no row is ignored: nothing is changed or saved, and no error
                // is raised.
                if (odfordat != null)
                {
                    DateTime ertek1 = Convert.ToDateTime(odfordat.erteknap);
                    // A true no moves the date one day later, and false moves it one day earlier.
                    DateTime ertek2 = no ? ertek1.AddDays(1.0) : ertek1.AddDays(-1.0);
                    odfordat.erteknap = ertek2;
                    ent.SaveChanges();
                }
            }
        }

    }
}
