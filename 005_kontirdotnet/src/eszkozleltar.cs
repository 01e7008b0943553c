/*
 * Extends eszkoz with nullable decimals brutto and elszecs and a megszunesnev string.
 */
namespace kontirdotnet {
    public class eszkozleltar
    : eszkoz {
        public decimal? brutto { get; set; }
        public decimal? elszecs { get; set; }
        public string megszunesnev { get; set; }
    }
}
