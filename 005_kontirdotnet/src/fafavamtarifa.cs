/*
 * Holds three settable strings and a nullable short, with no behavior.
 */
namespace kontirdotnet {
	public class fafavamtarifa {
		public string vtsz { get; set; }
		public string cikknev { get; set; }
		public short? tipus { get; set; }
		public string cikklabel { get; set; }
	}
}
