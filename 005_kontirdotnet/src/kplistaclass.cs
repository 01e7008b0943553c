using System;

namespace kontirdotnet
{
    // Készpénz (pénztár) lista napi sora (SqlQuery<kplistaclass> eredménye, keszpenzListasqlosszeallit oszlopai)
    public class kplistaclass
    {
        public DateTime datum { get; set; }
        public short konyvelesidoszak_azonosito { get; set; }
        public decimal? kp { get; set; }
        public decimal? bev { get; set; }
        public decimal? kiad { get; set; }
    }
}
