/*
 * Holds an email, an adoszam and a password, where the password is reachable both as passw and as
 * the stored _passw.
 */
namespace kontirdotnet
{
    public class TavrogzitesRegadatok
    {
        public string _passw { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Setting passw stores the result of strproc.Base64Encode in _passw, and reading it runs
        /// strproc.Base64Decode on _passw. Assigning _passw directly skips the encoding, so the two
        /// properties must be used consistently.
        /// </summary>
        public string passw
        {
            get
            {
                return strproc.Base64Decode(_passw);
            }
            set
            {
                _passw = strproc.Base64Encode(value);
            }
        }

        public string adoszam { get; set; }
    }
}
