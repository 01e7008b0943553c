/*
 * Mutable record keyed by kruserid, tied to a group via krusergroupid; holds no logic.
 */
using System;

namespace kontirdotnet
{
	public class kruser
	{
		public int kruserid { get; set; }

		public int krusergroupid { get; set; }

		public string krusernev { get; set; }

		public string userprofile { get; set; }

		public string accnev { get; set; }

		public string jelszo { get; set; }

		/// <summary>
		/// ervveg, biztszint and generalva are nullable and may stay unset.
		/// </summary>
		public DateTime? ervveg { get; set; }

		public short? biztszint { get; set; }

		public string email { get; set; }

		public string mobilszam { get; set; }

		public string biztkod { get; set; }

		public DateTime? generalva { get; set; }
	}
}
