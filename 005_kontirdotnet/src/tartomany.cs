/*
 * Plain data-holder classes with auto-properties and no logic, apart from the banktipdispl
 * constructor, which creates its bank instance up front. Two classes build on other types:
 * devizaszamlaszamdisplay carries a list of devizatipdispl plus a selected string, and
 * fokonyvitorzsdisplay extends szamlatukor with two extra values. Nothing here links the classes
 * or requires any call order.
 */
using System;
using System.Collections.Generic;

namespace kontirdotnet
{
    public class banktipdispl
    {
        /// <summary>
        /// Public field rather than property; the constructor fills it, so a fresh instance starts
        /// with a non-null dt.
        /// </summary>
        public bank dt;
        public string displ { get; set; }

        public banktipdispl()
	    {
            dt = new bank();
	    }
    }

   

    public class sablon
    {
        public string displnev { get; set; }
        public string filenev { get; set; }
    }


    public class idoszakwidthparams
    {
        public Int16 idoszak_azonosito { get; set; }
        public string idoszak_nev { get; set; }
        public DateTime idoszak_kezdete { get; set; }
        /// <summary>
        /// Nullable, so a period may have no end, while idoszak_kezdete is DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime? idoszak_vege { get; set; }
        public string hpparam { get; set; }
        public Int16 hasznalt { get; set; }
    }



    public class auditsablon
    {
        public Int16 srsz { get; set; }
        public bool kell { get; set; }
        public string cegnev { get; set; }
        public string adoszam { get; set; }
        public DateTime kezd { get; set; }
        public DateTime veg { get; set; }
        public string filenev { get; set; }
    }

    public class kontirfbcegek
    {
        public short srsz { get; set; }
        public string cegnev { get; set; }
        public string filenev { get; set; }
        public string server { get; set; }
        public string protokoll { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }


    public class finfo
    {
        public string name { get; set; }
        public byte xtype { get; set; }
    }



    public class devizaszamlaszamdisplay
    {
        public string f01 { get; set; }
        public string f02 { get; set; }
        /// <summary>
        /// Not initialised here; stays null until assigned.
        /// </summary>
        public List<devizatipdispl> devizak { get; set; }
        /// <summary>
        /// Nothing here checks that this value matches an entry in devizak.
        /// </summary>
        public string selecteddeviza { get; set; }
    }


    public class vezerlodisplay
    {
        public string nev { get; set; }
        public bool van { get; set; }
        public string vezerlokod { get; set; }
    }



    /// <summary>
    /// Inherits every member of szamlatukor and adds these two.
    /// </summary>
    public class fokonyvitorzsdisplay : szamlatukor
    {
        public string egyenlegdispl { get; set; }
        public bool van { get; set; }
    }

}
