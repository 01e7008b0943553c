using System;

namespace kontirdotnet
{
    // Árfolyam nyereség/veszteség könyvelése: a bizonylat felbontásainak aránya (SqlQuery<arfifelbontas> eredménye)
    public class arfifelbontas
    {
        public decimal arany { get; set; }
        public int m01 { get; set; }
        public int kh_kod { get; set; }
        public int kv_kod { get; set; }
    }
}
