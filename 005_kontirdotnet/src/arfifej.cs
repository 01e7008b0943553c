/*
 * Data holder with no logic, filled by matching query column names to property names.
 */
using System;

namespace kontirdotnet
{
    // Árfolyam nyereség/veszteség lista: devizás bizonylat fejsora (SqlQuery<arfifej> eredménye)
    public class arfifej
    {
        /// <summary>
        /// partnerid is the only non-nullable member, so a null in that column makes materialising
        /// the row fail.
        /// </summary>
        public int partnerid { get; set; }
        public string nev { get; set; }
        public string bsz { get; set; }
        public string fksz { get; set; }
        public string devnev { get; set; }
        public DateTime? dat { get; set; }
        public decimal? arf { get; set; }
        public decimal? dbreloir { get; set; }
        public decimal? dbreloirft { get; set; }
        public decimal? netto { get; set; }
        public decimal? br { get; set; }
    }
}
