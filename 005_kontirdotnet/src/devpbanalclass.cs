/*
 * Data holder with no logic, filled by matching query columns to property names. All six members
 * are non-nullable, so a null column makes materialisation fail.
 */
namespace kontirdotnet
{
    // Devizás pénztár/bank analitika sora (SqlQuery<devpbanalclass> eredménye a kudir betöltésnél)
    public class devpbanalclass
    {
        public int rowstateFlag { get; set; }
        public int kontirkezid { get; set; }
        public decimal fokonyvteteldevbevdevmezo { get; set; }
        public decimal fokonyvteteldevkiaddevmezo { get; set; }
        public decimal fokonyvteteldevbevhukmezo { get; set; }
        public decimal fokonyvteteldevkiadhukmezo { get; set; }
    }
}
