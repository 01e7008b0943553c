/*
 * Data holder of an int id, three strings and two short fields, with no behaviour or checks.
 */
namespace kontirdotnet
{
	public class imbevallas
	{
		public int bevallid { get; set; }

		public string bevallas { get; set; }

		public short bevsrsz { get; set; }

		public string bevmegn { get; set; }

		public string sorazonosito { get; set; }

		public short oszlopazonosito { get; set; }
	}
}
