/*
 * Pairs a kruserid and jog with required ervkezd and optional ervveg.
 */
using System;

namespace kontirdotnet
{
	public class kruserjog
	{
		public int kruserid { get; set; }

		public short jog { get; set; }

		public DateTime ervkezd { get; set; }

		public DateTime? ervveg { get; set; }
	}
}
