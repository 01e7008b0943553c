/*
 * Three data holders for list and history rows; only kipontozdisplay computes a value, choosing
 * which amount to show by currency name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public class obrlistaitem
    {
        public string disp { get; set; }
        public string elem { get; set; }
    }
    public class backuprestoredata
    {
        public string muvelet { get; set; }
        public DateTime idopont { get; set; }
        public string felhasznalo { get; set; }

    }
    public class kipontozdisplay
    {
        public string bsz { get; set; }
        public string fksz { get; set; }
        public DateTime? dat { get; set; }
        public decimal? br { get; set; }
        public decimal? dbr { get; set; }
        public decimal? arfolyam { get; set; }
        public string devrovnev { get; set; }
        public decimal osszeg
        {
            // Shows br when devrovnev is null, blank or exactly "HUF", and dbr otherwise, with a
            // missing amount read as 0. For example, "EUR" with br 400 and dbr 1 gives 1. The
            // check is case-sensitive, so "huf" picks dbr.
            get { return String.IsNullOrWhiteSpace(devrovnev) || devrovnev == "HUF" ? br ?? 0 : dbr ?? 0; }
            // Assignments are discarded, so osszeg always reflects the other fields.
            set { }
        }
        public bool van { get; set; }
        public int srsz { get; set; }
    }
}
