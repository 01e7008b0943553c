using System;

namespace kontirdotnet
{
    // 65A07 lap: fordított adózású értékesítés (vevő), a 65A08 beszerzés soraival azonos tartalommal
    public class bevallas65A07ertekesites
    {
        public int partnerid { get; set; }

        public string ertadosz { get; set; }

        public decimal ertalap { get; set; }

        public string ertmegn { get; set; }

        public decimal ertmenny { get; set; }

        public DateTime erttelj { get; set; }

        public string ertvtsz { get; set; }

        public string gyk { get; set; }
    }
}
