/*
 * Carries nine settable values with no logic: f_id and kulcs are plain ints defaulting to zero,
 * while the rest are nullable and stay null unless set.
 */
namespace kontirdotnet {
	public class felbontas_kont {
		public int f_id { get; set; }
		public int kulcs { get; set; }
		public int? kh_kod { get; set; }
		public int? kv_kod { get; set; }
		public int? m01 { get; set; }
		public decimal? f_szazalek { get; set; }
		public decimal? f_ertek { get; set; }
		public int? bizonylatid { get; set; }
		public decimal? f_ertekvaluta { get; set; }
	}
}
