/*
 * Holds the amounts tart and kov for the account fksz in one period, given by ev and honap. Period
 * keys and the one-sided balances are derived on each read. The fields egy and egyenleg are stored
 * separately and are not computed from tart or kov.
 */
namespace kontirdotnet
{
    public class fokonyvitorzsertek
    {
        public string fksz { get; set; } = default;
        public decimal tart { get; set; } = default;
        public decimal kov { get; set; } = default;
        public decimal egy { get; set; } = default;
        public short egyenleg { get; set; } = default;
        public int ev { get; set; } = default;
        public int honap { get; set; } = default;
        public int evhonap
        {
            get
            {
                // The year is shifted left by two digits and the month is added, so ev 1 and honap
                // 3 give 103.
                return ev * 100 + honap;
            }
        }
        public string honev
        {
            get
            {
                // The month text goes through strzero with width 2, placed after the year and a
                // dot.
                return ev + "." + StringExtensions.strzero(honap.ToString(), 2);
            }
        }
        public decimal tartegyenleg
        {
            get
            {
                // At most one of tartegyenleg and kovegyenleg is nonzero: tart 100 and kov 40 give
                // 60 here and 0 below. Equal amounts give 0 in both.
                return tart > kov ? tart - kov : 0m;
            }
        }
        public decimal kovegyenleg
        {
            get
            {
                return kov > tart ? kov - tart : 0m;
            }
        }
        public bool van { get; set; } = default;
        public string f00 { get; set; } = default;
        public string f02 { get; set; } = default;
    }
}
