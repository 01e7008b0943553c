/*
 * Data record keyed by krusergroupid, with a nullable ervveg and no logic.
 */
using System;

namespace kontirdotnet
{
	public class krusergroup
	{
		public int krusergroupid { get; set; }

		public string ugnev { get; set; }

		public string ugprofile { get; set; }

		public DateTime? ervveg { get; set; }
	}
}
