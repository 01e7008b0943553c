/*
 * Carries one eszkoz record as public auto-implemented properties with no methods, checks or
 * defaults of its own; the System import is needed only for DateTime.
 */
using System;
namespace kontirdotnet
{
    public class eszkoz
    {
        public string eszkkod { get; set; }
        public string eszkleltariszam { get; set; }
        public string eszknev { get; set; }
        /// <summary>
        /// Non-nullable short, so an unassigned value reads as 0 and can't be told apart from an
        /// explicit 0.
        /// </summary>
        public short eszkecsmod { get; set; }
        /// <summary>
        /// The decimal? fields start as null; adding a null to a number in C# gives null, not the
        /// number.
        /// </summary>
        public decimal? eszkecsszt { get; set; }
        public decimal? eszkecsat { get; set; }
        public decimal? eszkmaradvany { get; set; }
        public decimal? eszkmaxbrutto { get; set; }
        public string eszkszulo { get; set; }
        public DateTime? eszkbeszerzes { get; set; }
        /// <summary>
        /// Unlike eszkbeszerzes and eszkidokerlkedv, this date and eszkecskezd can't be null and
        /// read DateTime.MinValue when never set.
        /// </summary>
        public DateTime eszkuzembe { get; set; }
        public DateTime eszkecskezd { get; set; }
        public DateTime? eszkidokerlkedv { get; set; }
        public string eszkokmany { get; set; }
        public string eszkvamtarifa { get; set; }
        public string eszkbeszmod { get; set; }
        public string eszkbeszrelacio { get; set; }
        public int? eszkszallpartner { get; set; }
        public string eszkbizszam { get; set; }
        public short? eszkfizmod { get; set; }
        public string eszkgyariszam { get; set; }
        public decimal? eszknyitobrutto { get; set; }
        public decimal? eszknyitoecsszt { get; set; }
        public decimal? eszknyitoecsat { get; set; }
        public string eszkfoksz { get; set; }
        public string eszkecs { get; set; }
        public string eszkecsfkolt { get; set; }
        public string eszktecsf { get; set; }
        public string eszktecsfkolt { get; set; }
        public decimal? eszkfejltartakek { get; set; }
        public int? eszkmszam { get; set; }
        public int? eszkkh { get; set; }
        public int? eszkkv { get; set; }
        public short? eszkallapot { get; set; }
        public short? hasznalt { get; set; }
    }
}
