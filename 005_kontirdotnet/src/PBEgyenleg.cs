/*
 * Tracks two decimal totals, T and K, with a currency code, and exposes their difference as E. E
 * is computed on every read, so it always reflects the current T and K. The currency falls back to
 * HUF.
 */
namespace kontirdotnet
{
    public class PBEgyenleg
    {
        private decimal t;
        private decimal k;
        private string dev = "HUF";

        public string Dev
        {
            get
            {
                // Null or empty stored values read back as "HUF", so assigning null to Dev still
                // yields "HUF".
                return string.IsNullOrEmpty(dev) ? "HUF" : dev;
            }
            set
            {
                dev = value;
            }
        }
        public decimal T
        {
            get
            {
                return t;
            }
            set
            {
                t = value;
            }
        }
        public decimal K
        {
            get
            {
                return k;
            }
            set
            {
                k = value;
            }
        }
        public decimal E
        {
            get
            {
                // E is T minus K and can be negative; for example, T 100 and K 130 give -30.
                return t - k;
            }
        }
    }
}
