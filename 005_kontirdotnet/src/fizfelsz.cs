/*
 * Plain property bag of three ints, a short and a DateTime, with no logic or validation.
 */
using System;

namespace kontirdotnet
{
	public class fizfelsz
	{
		public int fizfelszid { get; set; }

		public short ev { get; set; }

		public int biztipid { get; set; }

		public int bszam { get; set; }

		public DateTime fizfelsz_dat { get; set; }
	}
}
