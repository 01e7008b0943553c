/*
 * Queries a remote service for licence status and a payment-request PDF, and keeps the results in
 * public fields. The constructor sets the licence code, the registration string and a table of
 * error messages. Legutolso_felhasznalasi_datum_Service maps the service status to an index into
 * that table and stores the last update date. Dijbekero_lekerese_Service downloads a file and
 * records its name. A StringWriter subclass reports UTF-8 as its encoding.
 */
using kontirdotnet.FVService;
using System;
using System.Text;
using System.Windows.Input;
namespace kontirdotnet
{
    public class taltalioreg
    {
        /// <summary>
        /// Indexed by FErrorCode and holds six entries, of which the status mapping reaches indices
        /// 0 to 4.
        /// </summary>
        public string[] XMLErrorMessages;
        private int FLicenszkod;
        private string FRegstring;
        public int Fbtetel_id;
        private string FDate;
        public string PdfFileName;
        public int FErrorCode;
        public string FErrorMessage;
        public DateTime FLicenszDate;
        public bool joalicensz;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Licenszkod"></param>
        /// <param name="Regstring"></param>
        public taltalioreg(int Licenszkod, string Regstring)
        {
            XMLErrorMessages = new string[] { fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262572), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(49444), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262642), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262800), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262878), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262968) };
            FLicenszkod = prgvar.Cegnyitasbolcegadat.Licenszkod;
            FRegstring = prgvar.Cegnyitasbolcegadat.Reg;
            Fbtetel_id = 0;
            FDate = DateTime.Now.ToString(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263104));
            PdfFileName = string.Empty;
            FErrorCode = 0;// az adatszolgáltatásban keletkezhető hibakódokhoz kéne
            FErrorMessage = string.Empty;
            FLicenszDate = DateTime.MinValue;
            joalicensz = false;
            // These assignments come last, so the instance keeps Licenszkod and Regstring as
            // passed rather than the prgvar values above.
            FLicenszkod = Licenszkod;
            FRegstring = Regstring;
        }
        public bool Legutolso_felhasznalasi_datum_Service()
        {
            try
            {
                var result = true;
                IFVService adat_vic = new FVServiceClient();
                var param = new DownloadRequest();
                // The registration hash comes from prgvar's company data, not from FRegstring.
                param.RegkodMd5 = strproc.Md5AddSecret("Reg:" + prgvar.Cegnyitasbolcegadat.Reg);
                param.PrgKod = prgvar.Regkod;
                param.DateD2 = null;
                param.Tipus = 100;
                param.Ev = 0;
                param.Licenszkod = FLicenszkod;
                var answer = new FrissitInfoResponse();
                // The wait cursor lasts only for the blocking call and is restored when the using
                // block disposes the override.
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    answer = adat_vic.FrissitInfo(param);
                }
                // For example, status 9 gives FErrorCode 2 and then XMLErrorMessages[2]; a status
                // not listed leaves FErrorCode at its previous value.
                switch (answer.Status)
                {
                    case 0: FErrorCode = 0; break;
                    case 7: FErrorCode = 4; break;
                    case 8: FErrorCode = 3; break;
                    case 9: FErrorCode = 2; break;
                    case 10: FErrorCode = 1; break;
                    case -1: FErrorCode = 1; break;
                }
                FErrorMessage = XMLErrorMessages[FErrorCode];

                if (answer.Status == 0)
                {
                    FLicenszDate = answer.UtolsoFrissitDat;
                }
                // True even for a non-zero status, so callers must check FErrorCode; only an
                // exception yields false.
                return result;

            }

            catch (Exception e) { return false; }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tipus"></param>
        /// <param name="ev"></param>
        /// <returns></returns>
        public bool Dijbekero_lekerese_Service(short tipus = 100, short ev = 0)
        {
            try
            {
                kontirdataprovider adatserv = new kontirdataprovider();
                string filename = "";
                // filename is filled through ref; PdfFileName takes it whatever the result code,
                // but true is returned only for result 0.
                int Result = adatserv.FileDownLoadService(tipus, ev, ref filename, null);
                PdfFileName = filename;
                return (Result == 0);
            }
            catch (Exception e)
            {
                return false;
            }

        }


    }
    /// <summary>
    /// StringWriter kiterjesztés
    /// </summary>
    public class StringWriterUtf8 : System.IO.StringWriter
    {
        /// <summary>
        /// StringWriter normally reports UTF-16; reporting UTF-8 makes writers such as XmlWriter
        /// declare utf-8 in their output.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }

}
