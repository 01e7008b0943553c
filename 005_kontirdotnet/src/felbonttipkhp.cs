/*
 * Holds five values with no logic; fbonttip is a non-nullable short, while felbaktiv may be null.
 */
namespace kontirdotnet {
	public class felbonttipkhp {
		public int felbonttipid { get; set; }
		public short fbonttip { get; set; }
		public string fbontnev { get; set; }
		public string fbontleiras { get; set; }
		public short? felbaktiv { get; set; }
	}
}
