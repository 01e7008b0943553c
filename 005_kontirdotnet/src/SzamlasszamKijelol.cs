/*
 * Plain data carriers for lists and selections: a selectable row, a breakdown display row with
 * labels and a gross amount, and a journal-type checkbox entry. Listaparams gathers the options a
 * list run may read, such as date and account ranges, period, output and PDF settings, and filters
 * and ordering. Its constructor gives most fields a starting value and fills konyvelesinaplochecks
 * with nine checked entries. Callers set the fields they need afterwards, and nothing here checks
 * that a from-value is below its to-value.
 */
using System;
using System.Collections.Generic;

namespace kontirdotnet
{
    /// <summary>
    /// One selectable row: a flag (van) and two text values (f01, nev), with no logic of its own.
    /// </summary>
    public class SzamlasszamKijelol
    {
        public bool van { get; set; }
        public string f01 { get; set; }
        public string nev { get; set; }
    }
    /// <summary>
    /// Keeps every member of felbontas_kont and adds three name texts and three description texts,
    /// one pair for each m, kh and kv prefix, plus a gross amount (brutto), so one row can be shown
    /// with its labels.
    /// </summary>
    public class felbontasdisplay : felbontas_kont
    {
        public string mname { get; set; }
        public string khname { get; set; }
        public string kvname { get; set; }
        public string mleiras { get; set; }
        public string khleiras { get; set; }
        public string kvleiras { get; set; }
        public double brutto { get; set; }

    }
    /// <summary>
    /// One checkbox of the journal-type selection: konyvtip is the type number (1 to 9 in the
    /// Listaparams constructor), ischeck whether it is chosen, and nev its label.
    /// </summary>
    public class konyvelesinaplocheck
    {
        public bool ischeck { get; set; }
        public string nev { get; set; }
        public int konyvtip { get; set; }
    }
    public partial class Listaparams
    {
        public bool kivpartner;
        public int pcsopid;
        public bool reszletes;
        /// <summary>
        /// datumtol, datumig and datumviszony start as DateTime.MinValue until a caller sets them.
        /// </summary>
        public DateTime datumtol;
        public DateTime datumig;
        public DateTime datumviszony;
        public string fokonyviszamtol;
        public string fokonyviszamig;
        public bool egyenlegis;
        public bool magyar;
        /// <summary>
        /// An auto-property that the constructor does not set, so it starts false.
        /// </summary>
        public bool felbontasnetto { get; set; }
        public short idoszak_azonosito = 0;
        public string idoszak_nev;
        public short tipus;
        public int listakod;
        public short output;
        public int pdfoldaltip;
        public int pdffont;
        public string pdffilename;
        public bool ujoldal;
        public bool fizetesifelszolitas;
        public bool vevok;

        public bool khkell;
        public bool kvkell;
        public bool mkell;
        public bool devpenztare;
        public bool devbanke;
        public bool konyvelpost;

        public string err;

        public short fiok;
        public bool beszerzes;
        public bool ertekesites;
        public string nyomtip_azon = "";
        public short teteltipus;
        public short sorrend;
        public bool folyamatos;
        public bool mindenfokonyviszam;
        public bool megjegyzesis;
        public bool sorszamis;
        public bool bizkodis;
        public bool idegen;
        public short belfoldi;
        public short devvevoszallitoe;
        public short partnerek;
        public bool devizamegjelenjen;
        public bool osszevonas;
        public bool nemnulla;

        public short mtipus;
        public short khtipus;
        public short kvtipus;
        /// <summary>
        /// The constructor does not set this field, so it keeps its type's default.
        /// </summary>
        public munkaszamlistacsoportositas csoportszempont;
        public string munkszamtol;
        public string munkszamig;
        public string koltseghelytol;
        public string koltseghelyig;
        public string koltsegviselotol;
        public string koltsegviseloig;
        public bool netto;
        public bool teljes;
        public bool nemaktivkhkell;
        public bool nemaktivkvkell;
        public bool nemaktivmkell;
        public bool csakazok;
        public bool rendezetlen;
        public string fkszny;
        public string fkszv;
        public bool felbontaskell;
        public ushort devkerekit;
        public int bankid;
        public bool fiokszur;
        public bool nyitois;
        public bool zarois;
        public DateTime datumszallitoanaltol;
        public DateTime datumszallitoanalig;
        public bool szallanal;
        public bool figyelmeztetess25;
        public string devrovnev;

        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// konyvelesinaplochecks, by contrast, is created and filled in the constructor.
        /// </summary>
        public List<kruserkijelol> userek;

        public List<konyvelesinaplocheck> konyvelesinaplochecks;

        /// <summary>
        /// Not set by the constructor, so it is null until a caller assigns a value.
        /// </summary>
        public kexfej kfej;
        public string elnok;
        public string tag1;
        public string tag2;
        public string cegnev;

        public string sorrendoszlop;
        public bool asc;

        /// <summary>
        /// Most flags start false and strings start empty. The flags magyar, fizetesifelszolitas,
        /// vevok, folyamatos, netto, teljes, csakazok, rendezetlen, felbontaskell, fiokszur,
        /// nyitois, zarois, figyelmeztetess25 and asc start true.
        /// </summary>
        public Listaparams()
        {
            this.kivpartner = false;
            this.pcsopid = 0;
            this.reszletes = false;
            this.datumtol = DateTime.MinValue;
            this.datumig = DateTime.MinValue;
            this.datumviszony = DateTime.MinValue;
            this.fokonyviszamtol = string.Empty;
            this.fokonyviszamig = string.Empty;
            this.egyenlegis = false;
            this.magyar = true;
            this.idoszak_azonosito = 0;
            this.idoszak_nev = string.Empty;
            this.tipus = 0;
            this.listakod = 0;
            this.output = 0;
            this.pdfoldaltip = 0;
            this.pdffont = 0;
            this.pdffilename = string.Empty;
            this.ujoldal = false;
            this.fizetesifelszolitas = true;
            this.vevok = true;
            this.khkell = false;
            this.kvkell = false;
            this.mkell = false;
            this.devpenztare = false;
            this.devbanke = false;
            this.konyvelpost = false;
            this.err = string.Empty;
            this.fiok = 0;
            this.beszerzes = false;
            this.ertekesites = false;
            this.nyomtip_azon = string.Empty;
            this.teteltipus = 0;
            this.sorrend = 0;
            this.folyamatos = true;
            this.mindenfokonyviszam = false;
            this.megjegyzesis = false;
            this.sorszamis = false;
            this.bizkodis = false;
            this.idegen = false;
            this.belfoldi = 0;
            // devvevoszallitoe and bankid are the only numeric fields that start at 1; every other
            // numeric field starts at 0.
            this.devvevoszallitoe = 1;
            this.partnerek = 0;
            this.devizamegjelenjen = false;
            this.osszevonas = false;
            this.nemnulla = false;
            this.mtipus = 0;
            this.khtipus = 0;
            this.kvtipus = 0;
            this.munkszamtol = string.Empty;
            this.munkszamig = string.Empty;
            this.koltseghelytol = string.Empty;
            this.koltseghelyig = string.Empty;
            this.koltsegviselotol = string.Empty;
            this.koltsegviseloig = string.Empty;
            this.netto = true;
            this.teljes = true;
            this.nemaktivkhkell = false;
            this.nemaktivkvkell = false;
            this.nemaktivmkell = false;
            this.csakazok = true;
            this.rendezetlen = true;
            this.fkszny = string.Empty;
            this.fkszv = string.Empty;
            this.felbontaskell = true;
            this.devkerekit = 0;
            this.bankid = 1;
            this.fiokszur = true;
            this.nyitois = true;
            this.zarois = true;
            this.datumszallitoanaltol = DateTime.MinValue;
            this.datumszallitoanalig = DateTime.MinValue;
            this.szallanal = false;
            this.figyelmeztetess25 = true;
            this.devrovnev = string.Empty;
            // The list must exist before the Add calls below, which would otherwise throw a
            // NullReferenceException on a null list.
            konyvelesinaplochecks = new List<konyvelesinaplocheck>();
            this.elnok = string.Empty;
            this.tag1 = string.Empty;
            this.tag2 = string.Empty;
            this.cegnev = string.Empty;
            this.sorrendoszlop = string.Empty;
            this.asc = true;


            // Nine entries follow with konyvtip 1 through 9 in order, each checked and labelled
            // from the string table. Index i therefore holds konyvtip i+1: index 0 holds type 1
            // and index 8 holds type 9, until a caller changes the list.
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 1,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(99028)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 2,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(99046)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 3,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(99058)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 4,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(99070)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 5,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(99090)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 6,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(149832)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 7,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(270150)
            });
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 8,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(208008)
            });
            // Last entry, konyvtip 9, so konyvelesinaplochecks.Count is 9 right after
            // construction.
            this.konyvelesinaplochecks.Add(new konyvelesinaplocheck
            {
                ischeck = true,
                konyvtip = 9,
                nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(264156)
            });
        }
    }
}
