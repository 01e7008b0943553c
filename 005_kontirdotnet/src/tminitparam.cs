/*
 * Plain data classes with fixed defaults for report formatting: a font description, a table row
 * layout for PDF lists, and the top header lines of a report. Each constructor sets every field,
 * and the row layout keeps its per-column values in fixed 20-slot arrays indexed by column.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;


namespace kontirdotnet {
    /// <summary>
    /// formázási parameterek
    /// </summary>
    public class TMFont
    {
        public string Font_nev;
        public int Font_meret;
        public int Font_stilus;
        public System.Drawing.Color Font_color;
        /// <summary>
        /// Ends with Tahoma, size 10, style 0, black; the first three assignments are overwritten
        /// by the later ones.
        /// </summary>
        public TMFont()
        {
            Font_meret = 0;
            Font_stilus = 0;
            Font_color = default(System.Drawing.Color);
            Font_nev = "Tahoma";
            Font_meret = 10;
            Font_stilus = 0;
            Font_color = System.Drawing.Color.Black;
        }
    }
    /// <summary>
    /// pdf változó
    /// </summary>
    public class TPdfRowDef
    {
        /// <summary>
        /// The column arrays below all have 20 slots, so column indexes 0 to 19 are valid; a higher
        /// index throws IndexOutOfRangeException.
        /// </summary>
        public double[] sz;
        public double tsz;
        public Int32 oszlopokszama;
        public double tablaszelesseg;
        public Boolean fejlecujoldalon;
        public Boolean fejlecalavonal;
        public double balmargo;
        public int[] igazitas;
        public double[] szelesseg;
        public string[] fejlecadat;
        public string[] adat;
        public int[] cfontsize;
        public int[] cfontsstyle;
        public int fontsize;
        public int fontstyle;
        public int fejfontsize;
        public int fejfontstyle;
        public int[] cfejfontsize;
        public int[] cfejfontsstyle;
        public String PRGNEV;
        public String PRGVER;
        public int maxsordb = int.MaxValue; // sorok száma egy oldalon legfeljebb; amíg a lista nem állítja, nincs korlát
        /// <summary>
        /// Resulting defaults: body and header font size 8, style 0, table width 100, left margin
        /// 0, with fejlecujoldalon and fejlecalavonal both true.
        /// </summary>
        public TPdfRowDef()
        {
            sz = new double[20];
            tsz = 0;
            oszlopokszama = 0;
            tablaszelesseg=0;
            fejlecujoldalon = false; fejlecalavonal = false;
            balmargo = 0;
            igazitas= new int[20];
            szelesseg =new double[20];
            fejlecadat=new string[20];
            adat= new string[20];
            cfontsize=new int[20];
            cfontsstyle= new int[20];
            fontsize = 0; fontstyle = 0;
            fejfontsize = 0; fejfontstyle = 0;
            cfejfontsize = new int[20];
            cfejfontsstyle = new int[20];
            PRGNEV = string.Empty;
            PRGVER = string.Empty;
            // Per-column defaults: text fields empty rather than null, sizes 0 and styles -1,
            // which differs from the row-wide style 0.
            for (int i = 0; i < 20; i++)
            {
                igazitas[i] = 0;
                szelesseg[i] = 0;
                adat[i] = string.Empty;
                fejlecadat[i] = string.Empty;
                cfontsize[i] = 0;
                cfontsstyle[i] = -1;
                cfejfontsize[i] = 0;
                cfejfontsstyle[i] = -1;
            }
            fontsize = 8;
            fontstyle = 0;
            fejfontsize = 8;
            fejfontstyle = 0;
            tablaszelesseg=100;
            balmargo = 0;
            fejlecujoldalon = true;
            fejlecalavonal = true;
        }

    }
    /// <summary>
    /// legfelső sorok
    /// </summary>
    public class TFoFejlecDef
        {
            public string datum;
            public string cegnev;
            public string regfelh;
            public List<String> szurok;
            public string tablak;
            public string programnev;
        public string listanev;
        /// <summary>
        /// Takes the company name and user string as given; szurok starts empty.
        /// </summary>
        public TFoFejlecDef(string cn,string rf)
        {
            datum = string.Empty;
            cegnev = string.Empty;
            regfelh = string.Empty;
            szurok = new List<String>();
            tablak = string.Empty;
            programnev = string.Empty;
            listanev = string.Empty;
            // datum is assigned three times; only the last remains, the current time formatted
            // with the thread's current culture.
            String ss = DateTime.Now.ToString();
            datum = DateTime.Now.ToString() + " - " + ss;
            datum = DateTime.Now.ToString();
            cegnev = cn;
            regfelh = rf;
        }
        /// <summary>
        /// Appends without any check, so duplicates and null entries are kept in insertion order.
        /// </summary>
        public void SzuroAdd(String s)
            {
                szurok.Add(s);
            }
        }
}
