/*
 * Pairs an int krusergroupid with a short jog; no logic.
 */
namespace kontirdotnet
{
	public class krgrjog
	{
		public int krusergroupid { get; set; }

		public short jog { get; set; }
	}
}
