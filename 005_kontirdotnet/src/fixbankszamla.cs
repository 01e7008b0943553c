/*
 * Holds an int bankallandoid and five strings with no checks, so any string may be null.
 */
namespace kontirdotnet {
	public class fixbankszamla {
		public int bankallandoid { get; set; }
		public string displaynev { get; set; }
		public string bankszam { get; set; }
		public string ellenszamla { get; set; }
		public string megjegyzes { get; set; }
		public string megnevezes { get; set; }
	}
}
