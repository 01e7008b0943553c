/*
 * Builds a cibfsagkiv record from one delimited bank transaction text, using the same parsing
 * steps and marker phrases as cibfsag. The text is split on "#", " -- " and ": ", and every
 * segment is checked for markers that set jelleg and jellegstr. Markers also pick erteknap and
 * kozlemeny from the next segment. Then either fixed positions give bankszam and partnernev, or,
 * when jelleg is still 0, the segments fill megjegyzes and kozlemeny.
 */
using System;
using kontirdotnet;

namespace navxmlimport
{
    public class cibfsagkiv
    {
        // 0 - nem felismerh„
        // 1 - Sz·llÌtÛlev·l v·s·rlÛi tartozÈk kifiz.
        // 2 - Folyt. tartozÈs szÈtk.ind.
        // 3 - Sz·llÌtÛlev·l kifizet√©s
        // 4 - SzolgÈltatÛi lev√©l kifiz.
        // 5 - SzolgÈltatÛi lev√©l szÈtk.ind.
        // 6 - ⁄tiköltsÈg visszatÈrÌtÈs
        // 7 - ⁄tiköltsÈg visszatÈrÌtÈs kormÀny
        // 8 - SZ·llÌtÛlev.v.kif
        // 9 - Sz·ll.lev.v.szÈtk.ind.
        public int jelleg { get; set; }
        public string jellegstr { get; set; }
        public string bankszam { get; set; }
        public string partnernev { get; set; }
        public string kozlemeny { get; set; }
        public string megjegyzes { get; set; }
        public DateTime erteknap { get; set; }
        public string credit_debit { get; set; }
        /// <summary>
        /// Neither constructor assigns credit_debit or amount; they keep their defaults unless a
        /// caller sets them.
        /// </summary>
        public decimal amount { get; set; }

        public cibfsagkiv() { }
        /// <summary>
        /// Example: "Note: X#Y" splits into Note, X and Y. With no marker, megjegyzes is Note and
        /// kozlemeny is X#Y. A null pstr throws on Split.
        /// </summary>
        public cibfsagkiv(string pstr)
        {
            // 1. nÈzzs
            string[] strs = pstr.Split(new string[] { "#", " -- ", ": " }, StringSplitOptions.None);
            // Because each check is an independent if, a later match, within a segment or in a
            // later segment, overwrites jelleg and jellegstr.
            foreach (string str in strs)
            {
                if (str.ToUpper().Contains("SZ⁄LLÕTÕL…ÕV…L ÿSSZESÕTETT T¡RTOZ¡S KIFIZET—S".ToUpper()))
                {
                    jelleg = 1;
                    jellegstr = "SZ⁄LLÕTÕL…ÕV…L ÿSSZESÕTETT T¡RTOZ¡S KIFIZET—S";
                }
                if (str.ToUpper().Contains("FOLYTATÕLAGOS T¡RTOZ¡S (SZƒLL¡TÕL…ÕV…L) SZƒTK–TELE»TETT".ToUpper()))
                {
                    jelleg = 2;
                    jellegstr = "FOLYTATÕLAGOS T¡RTOZ¡S (SZƒLL¡TÕL…ÕV…L) SZƒTK–TELE»TETT";
                }
                if (str.ToUpper().Contains("SZ⁄LLÕTÕL…ÕV…L KIFIZET—S".ToUpper()))
                {
                    jelleg = 3;
                    jellegstr = "SZ⁄LLÕTÕL…ÕV…L KIFIZET—S";
                }
                if (str.ToUpper()
                    .Contains("SZOLGƒLTATÕI TARTOZ¡S ÿSSZESÕTETTâKIFIZET—SâBEàRNI S—L".ToUpper()))
                {
                    jelleg = 4;
                    jellegstr = "SZOLGƒLTATÕI TARTOZ¡S ÿSSZESÕTETTâKIFIZET—SâBEàRNI S—L";
                }
                if (str.ToUpper().Contains("FOLYT. SZOLG. TARTOZ¡S (SZOLGƒLTATÕI LEVƒL) SZƒTK–TELE»TETT".ToUpper()))
                {
                    jelleg = 5;
                    jellegstr = "FOLYT. SZOLG. TARTOZ¡S (SZOLGƒLTATÕI LEVƒL) SZƒTK–TELE»TETT";
                }
                if (str.ToUpper().Contains("⁄tiköltsÈg visszatÈrÌtÈs kupon Eln. MNB Éfa nÈlk√ºl"
                    .ToUpper()))
                {
                    jelleg = 6;
                    jellegstr = "⁄tiköltsÈg visszatÈrÌtÈs kupon Eln. MNB Éfa nÈlk√ºl";
                }
                if (str.ToUpper().Contains("Gyorswebes ⁄tiköltsÈg kupon - TÈrÌtÈs - Eln√∂v."
                    .ToUpper()))
                {
                    jelleg = 7;
                    jellegstr = "Gyorswebes ⁄tiköltsÈg kupon - TÈrÌtÈs - Eln√∂v.: Nemzeti CsalÈd-";
                }
                if (str.ToUpper().Contains("SZ⁄LLÕTÕL…ÕV…L ÿSSZESÕTETT T¡RTOZ¡S KIFIZET—S".ToUpper()))
                {
                    jelleg = 8;
                    jellegstr = "SZ⁄LLÕTÕL…ÕV…L ÿSSZESÕTETT T¡RTOZ¡S KIFIZET—S";
                }
                if (str.ToUpper().Contains("FOLYTATÕLAGOS SZOLG. TARTOZ¡S (SZð) SZƒTK–TELE»TETT".ToUpper()))
                {
                    jelleg = 9;
                    jellegstr = "FOLYTATÕLAGOS SZOLG. TARTOZ¡S (SZð) SZƒTK–TELE»TETT";
                }

                if (str.ToUpper().EndsWith("Ért√©knap".ToUpper()))
                {
                    // IndexOf returns the earliest equal segment, so duplicates read the value
                    // following that first copy.
                    int ei = Array.IndexOf(strs, str) + 1;
                    string ssb = ei < strs.Length ? strs[ei].AllTrim() : string.Empty;
                    // The parse uses the current culture and keeps only the date. A failed parse,
                    // including an empty ssb when the marker is last, gives today's date.
                    if (DateTime.TryParse(ssb, out var d))
                    {
                        erteknap = d.Date;
                    }
                    else
                    {
                        erteknap = DateTime.Today;
                    }
                }
                if (str.ToUpper().EndsWith("K÷ZLEM…NY".ToUpper()))
                {
                    int ki = Array.IndexOf(strs, str) + 1;
                    // Nothing is set when the marker is the final segment, and a later match
                    // replaces an earlier kozlemeny.
                    if (ki < strs.Length) kozlemeny = strs[ki].Trim();
                }
            }
            // 2. bankszÁm aztan ev nev sorba
            if (jelleg > 0)
            {
                // Only reached when some marker matched. Segments 1 and 2 are copied as they are,
                // each only if present.
                if (!(strs.Length < 2)) bankszam = strs[1];
                if (!(strs.Length < 3)) partnernev = strs[2];
            }
            else
            {
                foreach (string str in strs)
                {
                    if (!str.ToUpper().Contains("Ért√©knap: ".ToUpper()))
                    {
                        // Text equality, not position, decides this, so duplicates of the first
                        // segment overwrite megjegyzes.
                        if (str == strs[0])
                        {
                            megjegyzes = str;
                        }
                        else
                        {
                            // Segments are appended with "#" after any kozlemeny the first pass
                            // already set.
                            if (kozlemeny == null)
                                kozlemeny = str;
                            else
                                kozlemeny += "#" + str;
                        }
                    }
                }
            }
        }
    }
}
