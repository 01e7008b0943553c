/*
 * Fills the header of a PDF list report from global program state and the list parameters, and
 * separately returns every apeh_agy row sorted by gyujto_kod. pdflistafejlecekkitolt first copies
 * the fields shared by all lists (file name, company, registered user, program name and version,
 * page and font type), then tests par.listakod against the codes 101 to 129 in a chain of separate
 * if statements. Most matching blocks set the list title in FoFejlec.listanev, some also replace
 * FoFejlec.tablak, and they append filter lines through FoFejlec.SzuroAdd. FoFejlecPrint is called
 * once at the end, after all of these values are in place.
 */
using navonline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.OleDb;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Works only by changing members of PDFReport, never by replacing the object, so the
        /// caller's report keeps the same instance. The values come from prgvar and par.
        /// </summary>
        public void pdflistafejlecekkitolt(kontirdataEntities _wkdc, ref TPDFReport PDFReport,Listaparams par, string altpar)
        {
            int jelszo;

            jelszo = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
            // Builds the output path from the list directory, list code and user id, so each user
            // and list pair gets its own file. For example, a list code that renders as 101 and
            // user id 7 give PdfListDir + "lista101_7.pdf".
            PDFReport.fname = prgvar.PdfListDir + "lista" + par.listakod.ToString() + "_" + prgvar.Aktuseradat.kruserid.ToString()+".pdf";
            PDFReport.cegnev = prgvar.Listarakerulocegnev;
            PDFReport.regfelh = prgvar.Regisztracio.Reg_ceg;
            PDFReport.PRGNEV = prgvar.programnev;
            PDFReport.PRGVER = prgvar.prgver;
            // Default table label. Only the blocks for codes 101, 102, 103, 104 and 127 overwrite
            // it, so every other code keeps this value.
            PDFReport.FoFejlec.tablak = "KIFIZET?SI BIZONYLATOK";
            PDFReport.Oldaltipus = par.pdfoldaltip;
            PDFReport.Fonttipus = par.pdffont;
            // These are independent ifs, not else-ifs. If strproc.Eleme_e reports a match for more
            // than one code, every matching block runs. Later title and table assignments then
            // overwrite earlier ones, while filter lines from each block accumulate.
            if (strproc.Eleme_e(par.listakod, 101))
            {
                PDFReport.FoFejlec.tablak = "PE?ALTOSZL?PREZG?S";
                PDFReport.FoFejlec.listanev = "PE?ALTOSZL?PREZG?S";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.idoszak_nev);
                // par.magyar selects one of the two fixed labels for the comparison basis.
                PDFReport.FoFejlec.SzuroAdd("?t?m?shoz viszony?t?si alap: " + ((par.magyar) ? "Magyar sz?ml?k" : "Deviza sz?ml?k"));
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol + " ? " + par.fokonyviszamig);
            }
            if (strproc.Eleme_e(par.listakod, 103))
            {
                PDFReport.FoFejlec.tablak = "X - XX ?TOSZT?LY";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.idoszak_nev);
                // Only tipus values 0, 1 and 2 set a title here. Any other value leaves listanev
                // as it was before this block.
                switch (par.tipus)
                {
                    case 0:
                        PDFReport.FoFejlec.listanev = "?RBEVET?S ?S ?TOSZT";
                        break;
                    case 1:
                        PDFReport.FoFejlec.listanev = "?RBEVET?S ?S ?TOSZT - B?V?ULT";
                        break;
                    case 2:
                        PDFReport.FoFejlec.listanev = "?RBEVET?S ?S ?TOSZT - NYELVK?N??LT";
                        break;
                }
            }
            if (strproc.Eleme_e(par.listakod, 102))
            {
                PDFReport.FoFejlec.tablak = "PE?ALOSZL?PT?BLA";
                string txt = "PE?ALTOSZL?P ALAPJ?N";
                // Covers tipus 0 to 4. Cases 0, 1 and 4 join their prefix and txt with " : ",
                // while cases 2 and 3 concatenate with no separator. Any other tipus leaves
                // listanev unchanged.
                switch (par.tipus)
                {
                    case 0:
                        PDFReport.FoFejlec.listanev = "FORG?MLIS?B?L : " + txt;
                        break;
                    case 1:
                        PDFReport.FoFejlec.listanev = "?RT?KS?TEND? SZ?M?RA : " + txt;
                        break;
                    case 2:
                        PDFReport.FoFejlec.listanev = "VEV?" + txt;
                        break;
                    case 3:
                        PDFReport.FoFejlec.listanev = "SZ?LL?T?" + txt;
                        break;
                    case 4:
                        PDFReport.FoFejlec.listanev = "BELSEJ? KARBANTART?SI SZ?M?RA : " + txt;
                        break;
                }
                // Added after the switch, so the period filter appears whatever tipus is.
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.idoszak_nev);
            }
            if (strproc.Eleme_e(par.listakod, 104))
            {
                PDFReport.FoFejlec.tablak = "";
                PDFReport.FoFejlec.listanev = "J?B?LAT?S SZ?ML?S ELSZ?MOL?S BIZONYLATAI";
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: J?v??r?s? id?sz");
            }
            if (strproc.Eleme_e(par.listakod, 105))
            {
                // par.vevok picks the first suffix when true and the second otherwise. The same
                // pattern is reused by codes 108, 110, 112, 113 and 116.
                PDFReport.FoFejlec.listanev = "BECS?LT? NYELVK?N?ST?KEK KORR?ZOTT ?ZLETI ?R?KTMUTAT?S " + ((par.vevok) ? "VEV?K?" : "SZ?LL?T?K");
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
                // The upper account bound goes on its own filter line, prefixed with "- ", after
                // the lower bound line.
                PDFReport.FoFejlec.SzuroAdd("- " + par.fokonyviszamig);

            }
            if (strproc.Eleme_e(par.listakod, 106))
            {
                PDFReport.FoFejlec.listanev = "?FAB?VALLOM?NYMINTA";
                PDFReport.FoFejlec.SzuroAdd("Nyomtat?si azonos?t?: " + par.nyomtip_azon);
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                // Both flags feed one line joined by " - ", and Trim removes the outer spaces.
                // When only ertekesites is true, "label - " becomes "label -". When neither is
                // true, " - " becomes "-".
                PDFReport.FoFejlec.SzuroAdd((((par.ertekesites) ? "?rt?kes?t?s" : string.Empty) + " - " + ((par.beszerzes) ? "Beszerz?s" : string.Empty)).Trim());

            }
            if (strproc.Eleme_e(par.listakod, 107))
            {
                PDFReport.FoFejlec.listanev = "?FAB?LLOM?NY ?S ?FAKASZ?INAPL?";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                // The account range is listed only when tipus is 0.
                if (par.tipus == 0) PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol + " ? " + par.fokonyviszamig);
                // Adds whatever Teteltipus2String returns for par.teteltipus as a filter line.
                PDFReport.FoFejlec.SzuroAdd(Teteltipus2String(par.teteltipus));
            }
            if (strproc.Eleme_e(par.listakod, 108))
            {
                // A devvevoszallitoe of exactly 1 selects the first prefix. Every other value,
                // including 0, selects the second.
                PDFReport.FoFejlec.listanev = ((par.devvevoszallitoe == 1) ? "DEVIZ?S ?S " : "PEN?BEN ?alapjat megk?tend? ") + "?F?K ?S " + ((par.vevok) ? "VEV?K?" : "SZ?LL?T?K");
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 109))
            {
                string szamlortipus = "[4010;MUNKA MEGRENDEL?SI SZ?M;M;MUNKA AZONOS?T?VAL RENDELKEZ? 1001 MEGRENDEL?SEK ?SSZEG?NEK OSZLOP";
                string koinctip = "[4020;MUNKA MEGRENDEL?SI SZ?MRA ?RV?NYES?THET? BELS? ?S K?LS? CS?NG?SI BIZONYLATOK ";
                string szamlortipusl = "[4030;MUNKA MEGRENDEL?SI SZ?M MEGK?T?SI LISTA;ML;MUNKA AZONOS?T?VAL RENDELKEZ? 1001 MEGRENDEL?SEK ??SSZEGEZ?S?VEL ";
                string szamlortipusa = "[4040;MUNKA ?S SZ?M?VITEL?S ?SSZES?T?, SZ?MLA ALAP?, SZ?MOK SZ?MRA RAGASZTHAT? (KER?K?KBE)";
                // tipus indexes this array directly, so its six slots fix the meaning of tipus 0
                // to 5 for this list. In order they are szamlortipus, szamlortipusl, koinctip,
                // szamlortipusa and the two literals.
                string[] tipnev = new[] {szamlortipus,szamlortipusl,koinctip,szamlortipusa,"NAPL?","?SSZES?T?"};
                // A tipus outside 0 to 5 throws IndexOutOfRangeException here. The chosen text is
                // lowercased before being placed after the grouping name.
                string tip = "" + tipnev[(int)par.tipus].ToLower();
                // The title starts with the display text of the chosen grouping criterion, passed
                // through UppercaseFirst, followed by " szerinti " and the lowercased type text.
                PDFReport.FoFejlec.listanev = par.csoportszempont.display.UppercaseFirst() + " szerinti " + tip; 

                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol + " ? " + par.fokonyviszamig);
                // mtipus, khtipus and kvtipus each work the same way. A value of 1 adds the
                // from–to range line, 2 adds the fixed text for items lacking that attribute, and
                // any other value adds nothing.
                if (par.mtipus==1) PDFReport.FoFejlec.SzuroAdd("Munka megrendel?s sz?m: " + par.munkszamtol + " ? " + par.munkszamig);
                if (par.mtipus == 2) PDFReport.FoFejlec.SzuroAdd("Vir?mmentes t?telek (munkasz?m n?lk?l)");
                if (par.khtipus == 1) PDFReport.FoFejlec.SzuroAdd("Sz?full?s helye: " + par.koltseghelytol + " ? " + par.koltseghelyig);
                if (par.khtipus == 2) PDFReport.FoFejlec.SzuroAdd("Vir?mmentes t?telek (k?lts?ghely n?lk?l)");
                if (par.kvtipus == 1) PDFReport.FoFejlec.SzuroAdd("K?lts?gvisel?: " + par.koltsegviselotol + " ? " + par.koltsegviseloig);
                if (par.kvtipus == 2) PDFReport.FoFejlec.SzuroAdd("Vir?mmentes t?telek (k?lts?gvisel? n?lk?l)");

            }
            if (strproc.Eleme_e(par.listakod, 110))
            {
                PDFReport.FoFejlec.listanev = "NYELVK?N?ST?KL?T?S M?RLEG " + ((par.vevok) ? "VEV?K?" : "SZ?LL?T?K");
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Vonatkoz?si d?tum: " + par.datumviszony.ToShortDateString());
            }
            if (strproc.Eleme_e(par.listakod, 111))
            {
                PDFReport.FoFejlec.listanev = "ANAL?T?S SZ?LL?T?I ?R?KELSZ?M?I";
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol + " ? " + par.fokonyviszamig);
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd(Teteltipus2String(par.teteltipus));
            }
            if (strproc.Eleme_e(par.listakod, 112))
            {
                PDFReport.FoFejlec.listanev = "AZONOS?T?S SZ?LL?T?K ?S " + ((par.vevok) ? "VEV?K?" : "SZ?LL?T?K");
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol );
                if (par.rendezetlen) PDFReport.FoFejlec.SzuroAdd("Az esetleges hibalist?k?nt azonos?t?si hat?rozatlanok felt?ntet?se is teljesen rendezetlenek ");
                if (par.csakazok) PDFReport.FoFejlec.SzuroAdd("A hibalist?k?nt csak az azonos?t?si hat?rozatlan ?s a nem ugyanannak a nem 'SKIP' vagy BDS azonos?t?j? vev?k?nek a t?tel?t t?ntetik fel");
            }
            if (strproc.Eleme_e(par.listakod, 113))
            {
                PDFReport.FoFejlec.listanev = ((par.vevok) ? "VEV?" : "SZ?LL?T?") + " B?VE?BOV?ME" + " ?TLIST?";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 114))
            {
                PDFReport.FoFejlec.listanev = "NAPL?";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol + " ? " + par.fokonyviszamig);
                string cs = String.Empty;
                // Collects the nev of every checked journal entry, each followed by ", ".
                foreach (konyvelesinaplocheck cc in par.konyvelesinaplochecks)
                {
                    if (cc.ischeck) cs = cs + cc.nev + ", ";
                }
                // Cuts the trailing ", ". With "A" and "B" checked, cs is "A, B, " (length 6) and
                // becomes "A, B". With nothing checked, cs is empty, Length - 2 is -2, Math.Max
                // lifts it to 0, and Substring(0, 0) returns an empty string instead of throwing.
                cs = cs.Substring(0, Math.Max(cs.Length - 2, 0));
                PDFReport.FoFejlec.SzuroAdd("K?nyvel?si napl? t?pus?k: " + cs);
            }
            if (strproc.Eleme_e(par.listakod, 115))
            {
                PDFReport.FoFejlec.listanev = "MELL?KK?NYVI REEND T?BL?ZAT";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
                // The supplier date range is added only for supplier lists (vevok false) that also
                // have szallanal set.
                if (!(par.vevok) && (par.szallanal))
                {
                    PDFReport.FoFejlec.SzuroAdd("Sz?ll?t?i ?rk?szlet d?tum: " + par.datumszallitoanaltol.ToShortDateString());
                    PDFReport.FoFejlec.SzuroAdd("- " + par.datumszallitoanalig.ToShortDateString());
                }
            }
            if (strproc.Eleme_e(par.listakod, 116))
            {
                PDFReport.FoFejlec.listanev = ((par.vevok) ? "VEV?" : "SZ?LL?T?") + " SZ?ML?K FORINTSZ?MLA SZINT? ?TLIST?KA";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?ml?k: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 117))
            {
                // The title is par.devrovnev followed by a fixed suffix, so an empty devrovnev
                // leaves only the suffix.
                PDFReport.FoFejlec.listanev = par.devrovnev + " K?NYVEL?S?";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?mla: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 118))
            {
                PDFReport.FoFejlec.listanev = "K?NYVEL?SI L?P?RES";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?mla: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 119))
            {
                PDFReport.FoFejlec.listanev = "FOK?NYVI K?NYVEL?SEK ?TTEKINT? NAPL?ZTATOTT TABELL?JA";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?mla: " + par.fokonyviszamtol);
            }
            if (strproc.Eleme_e(par.listakod, 120))
            {
                PDFReport.FoFejlec.listanev = "K?NYVELT SZ?ML?K ?TTEKINT? NAPL?ZTATOTT TABELL?JA";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
            }
            if (strproc.Eleme_e(par.listakod, 121))
            {
            }
            if (strproc.Eleme_e(par.listakod, 122))
            {
            }
            if (strproc.Eleme_e(par.listakod, 123))
            {
                PDFReport.FoFejlec.listanev = "R?SZLETES ?RH?T?S NAPL?ZTATOTT ?SSZES?T?JA";
                // This list shows only the end date (datumig) as its dating date. datumtol is not
                // used.
                PDFReport.FoFejlec.SzuroAdd("Keltez?s d?tum: " + par.datumig.ToShortDateString());
            }
            if (strproc.Eleme_e(par.listakod, 124))
            {
                PDFReport.FoFejlec.listanev = "R?SZLETES ?RH?T?S L?P?RES";
                PDFReport.FoFejlec.SzuroAdd("Keltez?s d?tum: " + par.datumig.ToShortDateString());
                // sorrend 0 and 1 have their own labels. Every other value, not just 2, gets the
                // third label.
                PDFReport.FoFejlec.SzuroAdd("Sorrend: " + ((par.sorrend == 0) ? "K?r?s" : ((par.sorrend == 1) ? "BDS azonos?t? szerinti" : "N?v szerinti")));
            }
            if (strproc.Eleme_e(par.listakod, 125))
            {
                PDFReport.FoFejlec.listanev = "R?SZLETES ?RH?T?S";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                // Extends the same scheme to 0 to 3. Any value above 3, or below 0, falls through
                // to the last label.
                PDFReport.FoFejlec.SzuroAdd("Sorrend: " + ((par.sorrend == 0) ? "K?r?s" : ((par.sorrend == 1) ? "BDS azonos?t? szerinti" : (par.sorrend == 2) ? "N?v szerinti" : (par.sorrend == 3) ? "V?ge ??s azonos?t? szerinti" : "Mellf. k?nyv szerinti")));
            }
            if (strproc.Eleme_e(par.listakod, 126))
            {
                PDFReport.FoFejlec.listanev = "PONT STATISZTIKA";
                PDFReport.FoFejlec.SzuroAdd("Keltez?s d?tum: " + par.datumig.ToShortDateString());
            }
            if (strproc.Eleme_e(par.listakod, 127))
            {
                PDFReport.FoFejlec.tablak = "";
            }
            if (strproc.Eleme_e(par.listakod, 128))
            {
                PDFReport.FoFejlec.listanev = "AFA ?FA?VESZTETT B?Z T?BL?ZATA";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
            }
            if (strproc.Eleme_e(par.listakod, 129))
            {
                PDFReport.FoFejlec.listanev = "BIZONYLAT ?S AFA T?BL?ZAT";
                PDFReport.FoFejlec.SzuroAdd("Id?szak: " + par.datumtol.ToShortDateString() + " ? " + par.datumig.ToShortDateString());
                PDFReport.FoFejlec.SzuroAdd("Sz?mla: " + par.fokonyviszamtol);
            }
            // Runs after every field and filter line above has been set, so it sees the complete
            // header for the selected list.
            PDFReport.FoFejlecPrint();
        }

        /// <summary>
        /// Returns all apeh_agy rows from the class's wkdc context, not from the _wkdc argument of
        /// the method above.
        /// </summary>
        public List<apeh_agy> GetAllAfagyujto()
        {
            // Rows are sorted ascending by gyujto_kod. ToList runs the query immediately and
            // returns a detached list, so later changes to the table do not alter it.
            return (from af in wkdc.apeh_agy orderby af.gyujto_kod select af).ToList();
        }
        
    }
}
