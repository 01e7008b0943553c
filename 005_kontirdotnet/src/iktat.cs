/*
 * Data holder of three short fields, one string and an int, with no logic.
 */
namespace kontirdotnet
{
	public class iktat
	{
		public short iktatev { get; set; }

		public short iktatho { get; set; }

		public short iktatnaplo { get; set; }

		public string iktatbetu { get; set; }

		public int iktatsorszam { get; set; }
	}
}
