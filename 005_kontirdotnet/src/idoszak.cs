/*
 * Data holder with a short id, two strings, two nullable DateTime values and a nullable short;
 * nothing checks that the two dates are in order.
 */
using System;

namespace kontirdotnet
{
	public class idoszak
	{
		public short idoszak_azonosito { get; set; }

		public string idoszak_nev { get; set; }

		public DateTime? idoszak_kezdete { get; set; }

		public DateTime? idoszak_vege { get; set; }

		public string hpparam { get; set; }

		public short? hasznalt { get; set; }
	}
}
