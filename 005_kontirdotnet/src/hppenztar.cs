/*
 * Plain data holder with an int id, five string properties and one nullable short; nothing
 * validates the strings.
 */
namespace kontirdotnet
{
	public class hppenztar
	{
		public int hppenztarid { get; set; }

		public string devrovnev { get; set; }

		public string penztarnev { get; set; }

		public string telephelycim { get; set; }

		public string betujel { get; set; }

		public string szamlaszam { get; set; }

		/// <summary>
		/// Unlike the other value-type property here, this is nullable, so it stays null until
		/// assigned.
		/// </summary>
		public short? hasznalt_penztar { get; set; }
	}
}
