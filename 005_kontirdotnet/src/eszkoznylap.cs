using System;
namespace kontirdotnet {
    // eszköz nyilvántartási lap (enyilvlista): az eszköz sora és a megszűnés dátuma
    public class eszkoznylap
    : eszkoz {
        public DateTime? megszunes { get; set; }
    }
    // az eszköz nyilvántartási lap mozgássora (bruttó és écs. növekedés/csökkenés)
    public class eszkoznylapdetail {
        public DateTime? datum { get; set; }
        public string bszam { get; set; }
        public string megnevezes { get; set; }
        public decimal? brnov { get; set; }
        public decimal? brcsokk { get; set; }
        public decimal? ecsnov { get; set; }
        public decimal? ecscsokk { get; set; }
    }
}
