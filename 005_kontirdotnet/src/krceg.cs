/*
 * Plain holder of three settable string properties, with no logic.
 */
namespace kontirdotnet
{
	public class krceg
	{
		public string cegnev { get; set; }

		public string profile { get; set; }

		public string regiszt { get; set; }
	}
}
