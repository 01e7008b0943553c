/*
 * Bundles what a template-based printout needs: file names, numeric list and output codes, a
 * partner, two dates, a list of FelszolitoTetelSeged rows, a Guid, a tip code and address fields.
 * Callers fill the public fields directly and can rely on the constructor's defaults for the rest.
 */
using System;
using System.Collections.Generic;

namespace kontirdotnet
{
    public class TemplateParam
    {
        #region nyomtatasvegerehez
        public string templatefilename; //nyomtatáshoz szükséges WORD template
        public string pdffilename; //eredmény pdf
        public int listakod;
        public Int16 output;
        public int pdfoldaltip;
        public int pdffont;
        public partner ados;
        public string uvnev;
        public DateTime kelt;
        public DateTime viszonydat;
        public List<FelszolitoTetelSeged> adatok;
        #endregion nyomtatasvegerehez
        #region idegen_kod_azonosito
        public Guid gid;
        #endregion idegen_kod_azonosito
        #region tipus
        public Int16 tip;
        #endregion tipus
        #region adatok
        public string cegnev;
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
        public string email;
        #endregion adatok

        #region konstruktor
        /// <summary>
        /// Every field except adatok gets an empty string, zero or today's date here. adatok is not
        /// assigned, so it stays null until a caller sets it.
        /// </summary>
        public TemplateParam()
        {
            templatefilename = "";
            pdffilename = "";
            listakod = 0;
            output = 0;
            pdfoldaltip = 0;
            pdffont = 0;
            // ados starts as a fresh partner instance rather than null.
            ados = new partner();
            uvnev = "";
            // DateTime.Today carries no time part, so kelt and viszonydat both default to midnight
            // of the current day.
            kelt = DateTime.Today;
            viszonydat = DateTime.Today;
            // new Guid() equals Guid.Empty rather than a newly generated value, so gid holds no
            // unique identifier until set.
            gid = new Guid();
            tip = 0;
            cegnev = "";
            orszag = "";
            irsz = "";
            telepules = "";
            utca ="";
            kozterjell = "";
            hazszam = "";
            epulet = "";
            lepcsohaz = "";
            emelet = "";
            ajto = "";
            email = "";
        }
        #endregion konstruktor
    }
}
