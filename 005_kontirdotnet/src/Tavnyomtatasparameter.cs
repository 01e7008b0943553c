
/*
 * Holds nineteen public string fields, with no methods. Its constructor sets every field to an
 * empty string, so a new instance never holds a null in any of them.
 */
namespace kontirdotnet
{
    public class Tavnyomtatasparameter
    {
        /// <summary>
        /// These are plain fields, not properties, and any code holding an instance can overwrite
        /// them after construction.
        /// </summary>
        public string feladoemail;
        public string subject;
        public string body;
        public string tavkod;
        public string tavnev;
        public string tavjelszo;
        public string orszag;
        public string irsz;
        public string telepules;
        public string utca;
        public string kozterjell;
        public string hazszam;
        public string epulet;
        public string lepcsohaz;
        public string emelet;
        public string ajto;

        public string e_usernev;
        public string e_jelszo;
        public string e_egyebadat;

        /// <summary>
        /// Without these assignments each field would start as null. A string field added to the
        /// class needs its own line here to keep that rule.
        /// </summary>
        public Tavnyomtatasparameter()
        {
            #region constructor
            feladoemail = "";
            subject = "";
            body = "";
            tavkod = "";
            tavnev = "";
            tavjelszo = "";
            orszag = "";
            irsz = "";
            telepules = "";
            utca = "";
            kozterjell = "";
            hazszam = "";
            epulet = "";
            lepcsohaz = "";
            emelet = "";
            ajto = "";
            e_usernev = ""; 
            e_jelszo = "";
            e_egyebadat = "";
            #endregion constructor
        }
    }
}
