/*
 * Plain data-carrier classes made of public properties and fields, with no methods. The only logic
 * is in constructors that preset some members. Any members those constructors leave out start at
 * their defaults, such as null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public class PartnerDisplay
    {
        public int partnerid { get; set; }
        public string nev { get; set; }
        public string cim { get; set; }
        public string egyeb { get; set; }
        public short hasznalt { get; set; }
        public Boolean van { get; set; }
        public Boolean aktiv { get; set; }

        public PartnerDisplay()
        {

        }
    }
    /// <summary>
    /// Inherits every member of felbonttipkhp and adds only the van flag.
    /// </summary>
    public class munkaszamDisplay : felbonttipkhp
    {
        public Boolean van { get; set; }
    }
    public class PartnerCsoportDisplay
    {
        public int pcstipid { get; set; }
        public int b { get; set; }
        public string pcsnev { get; set; }
        public int prim { get; set; }
        public decimal engi { get; set; }
    }
    public class PartnerEgyebDisplay
    {
        public List<telephely> t;
        public List<partnerkulsoid> pk;
        public List<PartnerCsoportDisplay> pcs;
        public pkontakt levcim;

        /// <summary>
        /// Creates t and pk as empty lists, but pcs and levcim stay null until a caller assigns
        /// them, so code reading those two must check for null first.
        /// </summary>
        public PartnerEgyebDisplay()
        {
            t= new List<telephely>();
            pk= new List<partnerkulsoid>();
        }
    }
    public class PartnerModiAdat
    {
        public partner p;
        public List<pcsoptip> cs;
        public int pcstipid;
        public PartnerModiAdat()
        {
            // Sets pcstipid to 0, the same value an int field already holds by default; p and cs
            // stay null.
            pcstipid = 0;
        }
    }

}
