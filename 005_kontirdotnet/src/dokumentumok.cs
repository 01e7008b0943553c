/*
 * Plain record whose int dokid has the same name and type as dockat's dokid, with no attributes or
 * logic.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class dokumentumok
    {
        public int dokid { get; set; }

        public short? ev { get; set; }

        public int? biztipid { get; set; }

        public int? bszam { get; set; }

        /// <summary>
        /// Unlike the nullable partnerid in bizonylat, this one is a plain int, so an unset value
        /// reads as 0 rather than null.
        /// </summary>
        public int partnerid { get; set; }

        public string doknev { get; set; }

        public string dokmegjegyzes { get; set; }

        public Guid? dokguid { get; set; }
    }
}
