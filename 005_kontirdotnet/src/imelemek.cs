/*
 * Holds one record as a plain data object whose public auto-implemented properties have no
 * validation or logic, so each property keeps whatever value a caller assigns.
 */
using System;

namespace kontirdotnet
{
	public class imelemek
	{
		public string elem_nev { get; set; }

		public string elem_label { get; set; }

		public string elem_hint { get; set; }

		public string elem_tipus { get; set; }

		public int? elem_hossz { get; set; }

		public string elem_formatum { get; set; }

		public short? elem_mezobol { get; set; }

		public string elem_tabla { get; set; }

		public string elem_mezo { get; set; }

		/// <summary>
		/// Not nullable, so an unset instance reads 0 here, while elem_hossz and elem_mezobol read
		/// null.
		/// </summary>
		public int elem_sorrend { get; set; }

		public DateTime? elem_ervenyes { get; set; }

		/// <summary>
		/// Unlike elem_ervenyes, this is not nullable, so an unset value reads DateTime.MinValue.
		/// </summary>
		public DateTime elem_verzio { get; set; }

		public string elem_value { get; set; }

		public string elem_sorazonosito { get; set; }

		public string elem_kiir_nullas2jegy { get; set; }

		public string elem_kiir_senullas2jegy { get; set; }
	}
}
