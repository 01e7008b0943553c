/*
 * Defines elolegseged, a record of four decimal amounts and a flag, and konyvseged, which keeps
 * two separate lists of such records.
 */
namespace navxmlimport
{
    using System.Collections.Generic;

    public class elolegseged
    {
        public decimal afa { get; set; }
        public decimal netto { get; set; }
        public decimal brutto { get; set; }
        public decimal afaertek { get; set; }
        public bool elolegsor { get; set; }
    }


    public class konyvseged
    {
        public List<elolegseged> elolegek;
        public List<elolegseged> afarovetbol;
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them at once.
        /// </summary>
        public konyvseged()
        {
            elolegek = new List<elolegseged>();
            afarovetbol = new List<elolegseged>();
        }
        
    }
}
