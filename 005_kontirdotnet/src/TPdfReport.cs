/*
 * Builds paginated PDF reports through the PDF library object held in PDF. When xmlk is set, it
 * also copies lines, cells, images and page marks into an XmlDocument that has one page element
 * per output page. Layout follows one vertical cursor, Pos, which starts at the page height minus
 * the top margin and moves down toward the bottom margin alsom. Row methods draw at Pos and lower
 * it, and TablazatSorRajzol and TablazatSorRajzolHtml call Ujoldal when the next row would cross
 * alsom. Table rows are TPdfRowDef objects: ts 0 selects rf and any other ts selects r[ts]. The
 * constructor must leave error false before other members are used, and Veglegesit or
 * BizVeglegesit run after the content is drawn, since they read the final page count.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Drawing;

namespace kontirdotnet {
  public partial class TPDFReport {
    /// <summary>
    /// Equals 72/25.4, the number of points in a millimetre. Margins are set as multiples of it,
    /// for example 15 * sz ≈ 42.52. Every value written to the XML is divided by it.
    /// </summary>
    public double sz;
    public string felsokep;
    public string alsokep;
    public string imageurl;
    int Foldaltip;
    int FFonttip;
    bool FOldalszamkell;
    double felsom;
    double alsom;
    double jobbm;
    double balm;
    /// <summary>
    /// Vertical drawing cursor, in the PDF's current units. Ujoldal resets it to the top of the
    /// usable area, and row and line methods lower it.
    /// </summary>
    double Pos;
    /// <summary>
    /// pw and ph hold the usable width and height: the page size minus both side margins or both
    /// vertical margins. They are recomputed whenever the page type or a margin changes.
    /// </summary>
    double pw;
    double ph;
    /// <summary>
    /// Counter for the printed page numbers. OldalszamRajzol starts it at 1 and raises it by one
    /// per call, so it is never reset between finalisation passes.
    /// </summary>
    int oldal;
    /// <summary>
    /// aoldal and outoldal start at 1 and both rise in Ujoldal. outoldal numbers the XML page
    /// elements and the outline targets.
    /// </summary>
    int aoldal;
    /// <summary>
    /// Shared font description. FontSelect reads it, and CellaFontSelect, URLir and the Fonttipus
    /// setter overwrite its size and style, so the last cell's font carries over into later calls.
    /// </summary>
    TMFont mf;
    /// <summary>
    /// Row definition used whenever ts is 0, including the master header built by FoFejlecPrint.
    /// </summary>
    TPdfRowDef rf;
    int outoldal;
    /// <summary>
    /// When true, the line, cell, image and page-mark methods also append elements to xmlpage, and
    /// pdfSave writes doc next to the PDF.
    /// </summary>
    public bool xmlk;
    public ArrayList xmll;
    public XmlDocument doc;
    public XmlNode root;
    /// <summary>
    /// Page element that receives new XML output. XmlPageAdd replaces it, so XML output goes to the
    /// most recently added page.
    /// </summary>
    public XmlNode xmlpage;
    public bool autoprint;
    public bool encrypt;
    public bool kellsave;
    public DebenuPDFLibraryDLL1014.PDFLibrary PDF;
    public string fname;
    /// <summary>
    /// Page number placement used by OldalszamRajzol. 0–2 put it above the top margin, 3–5 on the
    /// bottom margin, and the value modulo 3 picks left, right or centre. Other values draw
    /// nothing.
    /// </summary>
    public int Oldalszampos;
    /// <summary>
    /// Ten row slots created in the constructor. The row methods map ts 0 to rf, so they read r[1]
    /// to r[9].
    /// </summary>
    public TPdfRowDef[] r;
    public TFoFejlecDef FoFejlec;
    /// <summary>
    /// Row index (ts) and column index whose non-blank cell text becomes a top-level outline entry
    /// when drawn. Both default to 0, which targets the first column of rf.
    /// </summary>
    public int OutLineRowSorszam;
    public int OutLineColSorszam;
    public string cegnev;
    public string PRGNEV;
    public string PRGVER;
    public string regfelh;
    public bool error;

    public int Oldaltipus {
      get {
        return Foldaltip;
      }
      set {
        // Only page types 0 and 1 are accepted; any other value falls back to 0. The two branches
        // pick a different page size and minimum margins.
        if(value >= 0 && value <= 1) Foldaltip = value;
        else Foldaltip = 0;
        if(Foldaltip == 0) {
          // Page type 0 margins: 15 mm top and bottom, 10 mm left and right, written as multiples
          // of sz.
          PDF.SetPageSize(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261400));
          felsom = 15 * sz;
          alsom = 15 * sz;
          jobbm = 10 * sz;
          balm = 10 * sz;
        }
        else {
          PDF.SetPageSize(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261408));
          felsom = 10 * sz;
          alsom = 10 * sz;
          jobbm = 13.5f * sz;
          balm = 13.5f * sz;
        }
        // The usable area and Pos are rebuilt here because the page size just changed. Pos lands
        // at the new top of the usable area.
        pw = PDF.PageWidth() - jobbm - balm;
        ph = PDF.PageHeight() - felsom - alsom;
        Pos = PDF.PageHeight() - felsom;
      }
    }
    public int Fonttipus {
      get {
        return FFonttip;
      }
      set {
        // Font types 0–3 each map to a font family name. The size is reset to 8, the colour to
        // black and the style to normal, and the font is selected at once. mf must already exist,
        // which is why the constructor creates it before setting Fonttipus.
        if(value >= 0 && value <= 3) FFonttip = value;
        else FFonttip = 0;
        switch(FFonttip) {
          case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261436);
          break;
          case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261366);
          break;
          case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261450);
          break;
          case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261476);
          break;
        }
        mf.Font_meret = 8;
        mf.Font_color = Color.Black;
        mf.Font_stilus = 0;//normál
        FontSelect(mf);
      }
    }
    public bool Oldalszamkell {
      get {
        return FOldalszamkell;
      }
      set {
        FOldalszamkell = value;
      }
    }
    public int AktualisOldalszam {
      get {
        return aoldal;
      }
    }
    public double Felsomargo {
      get {
        return felsom;
      }
      set {
        // The value is clamped up to the page type's minimum. For example, Felsomargo = 15 on page
        // type 0 gives max(42.52, 15) = 42.52. Pos is not moved, unlike in Oldaltipus.
        if(Foldaltip == 0) felsom = Math.Max(15*sz,value);
        else felsom = Math.Max(10*sz,value);
        pw = PDF.PageWidth() - jobbm - balm;
        ph = PDF.PageHeight() - felsom - alsom;
      }
    }
    public double Alsomargo {
      get {
        return alsom;
      }
      set {
        if(Foldaltip == 0) alsom = Math.Max(15*sz,value);
        else alsom = Math.Max(10*sz,value);
        pw = PDF.PageWidth() - jobbm - balm;
        ph = PDF.PageHeight() - felsom - alsom;
      }
    }
    public double Balmargo {
      get {
        return balm;
      }
      set {
        // The side margin minimums are 10 mm for page type 0 and 13.5 mm for page type 1, in sz
        // multiples. pw and ph are refreshed, but Pos is left alone.
        if(Foldaltip == 0) balm = Math.Max(10*sz,value);
        else balm = Math.Max(13.5f*sz,value);
        pw = PDF.PageWidth() - jobbm - balm;
        ph = PDF.PageHeight() - felsom - alsom;
      }
    }
    public double Jobbmargo {
      get {
        return jobbm;
      }
      set {
        if(Foldaltip == 0) jobbm = Math.Max(10*sz,value);
        else jobbm = Math.Max(13.5f*sz,value);
        pw = PDF.PageWidth() - jobbm - balm;
        ph = PDF.PageHeight() - felsom - alsom;
      }
    }
    public double Position {
      get {
        return Pos;
      }
      set {
        Pos = value;
      }
    }
    public double Lapteteje {
      get {
        // Top of the usable area. It is the same value that Ujoldal gives Pos.
        double l = PDF.PageHeight() - felsom;
        return l;
      }
    }
    public double Lapalja {
      get {
        double l = alsom;
        return l;
      }
    }
    public double Lapjobbszel {
      get {
        double l = PDF.PageWidth() - jobbm;
        return l;
      }
    }
    public double Lapbalszel {
      get {
        double l = balm;
        return l;
      }
    }

    /// <summary>
    /// Fields are reset first and xmlk is copied afterwards. The margins stay 0 until Oldaltipus or
    /// a margin setter runs, so Pos first sits at the full page height.
    /// </summary>
    public TPDFReport(string dllname,bool xmlk) {
      sz = 2.8346456692913384;
      felsokep = string.Empty;
      alsokep = string.Empty;
      imageurl = string.Empty;
      Foldaltip = 0;
      FFonttip = 0;
      FOldalszamkell = true;
      felsom = 0.0f;
      alsom = 0.0f;
      jobbm = 0.0f;
      balm = 0.0f;
      Pos = 0.0f;
      pw = 0.0f;
      ph = 0.0f;
      oldal = 0;
      aoldal = 0;
      mf = null;
      rf = null;
      outoldal = 0;
      this.xmlk = false;
      xmll = null;
      doc = new XmlDocument();
      autoprint = false;
      encrypt = false;
      kellsave = false;
      PDF = null;
      fname = string.Empty;
      Oldalszampos = 2;
      r = new TPdfRowDef[10];
      FoFejlec = null;
      OutLineRowSorszam = 0;
      OutLineColSorszam = 0;
      cegnev = string.Empty;
      PRGNEV = string.Empty;
      PRGVER = string.Empty;
      regfelh = string.Empty;
      error = false;
      this.xmlk = xmlk;
      PDF = new DebenuPDFLibraryDLL1014.PDFLibrary(dllname);
      // Everything below needs the library to load. If it does not load, error is set and mf, rf,
      // root and xmlpage stay null, so no other member may be called.
      if(PDF.LibraryLoaded()) {
        int i = PDF.UnlockKey("YOUR-PDF-LIBRARY-LICENSE-KEY");
        // Measurement units are set before NewDocument, so every later coordinate and size is in
        // the same unit.
        PDF.SetMeasurementUnits(1);//PDFLIB_MILLIMETER
        PDF.CompressFonts(1);
        PDF.NewDocument();
        // cegnev and regfelh are still empty here. FoFejlecPrint copies the current values into
        // FoFejlec when it prints.
        FoFejlec = new TFoFejlecDef(cegnev,regfelh);
        Pos = PDF.PageHeight() - felsom;
        oldal = 1;
        aoldal = 1; // xml
        // The default output path is the directory of the running executable plus a fixed file
        // name.
        fname = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261546);
        mf = new TMFont();
        // Fonttipus must come after mf exists, because its setter writes into mf and selects the
        // font through PDF.
        for(int k = 0 ; k<10 ; k++) r[k] = new TPdfRowDef();
        Fonttipus = 1;
        rf = new TPdfRowDef();
        OutLineRowSorszam = 0;
        OutLineColSorszam = 0;
        outoldal = 1;
        xmll = new ArrayList();
        // The XML tree is built as a declaration, a root element with one attribute, and a first
        // page element numbered aoldal (1).
        XmlNode Node = doc.CreateXmlDeclaration(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104828),fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(104792),null);
        doc.AppendChild(Node);
        root = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261572));
        XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261592));
        attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261604);
        root.Attributes.Append(attribute);
        doc.AppendChild(root);
        XmlPageAdd(aoldal);
      }
      else error = true;
    }

    /// <summary>
    /// Creates a page element carrying the page number, appends it to root, and makes it the target
    /// of later XML output.
    /// </summary>
    void XmlPageAdd(int old) {
      xmlpage = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261624));
      XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261636));
      attribute.Value = old.ToString();
      xmlpage.Attributes.Append(attribute);
      root.AppendChild(xmlpage);
    }

    public bool pdfSave(ref byte[] pdfstr) {
      bool Result = true;
      if(encrypt) {
        // Encryption uses empty passwords and the permission set built just above.
        int f = PDF.EncodePermissions(1,0,0,0,0,0,0,1);
        PDF.Encrypt("","",1,f);
      }
      if(autoprint) PDF.SetOpenActionMenu(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261656));
      // pdfstr is replaced with the saved PDF only when the caller passes an array longer than one
      // byte. Otherwise the caller's array is kept, and the result reflects its length.
      if(pdfstr.Length > 1) pdfstr = PDF.SaveToString();
      Result = (pdfstr.Length != 0);
      if(kellsave) {
        // If an old file exists and cannot be deleted, Incrementfilename supplies a numbered
        // alternative. The file save must return 1 for the result to stay true.
        if(System.IO.File.Exists(fname)) {
          if(!deletefile(fname)) fname = Incrementfilename(fname);
        }
        Result &= PDF.SaveToFile(fname) == 1;
      }
      if(xmlk) {
        // The XML file takes the PDF path with the extension text replaced, so both files sit side
        // by side.
        string xmlfname = fname.Replace(Path.GetExtension(fname),fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261670));
        doc.Save(xmlfname);
      }
      return Result;
    }

    /// <summary>
    /// Returns true when the file is absent or was deleted, and false when deletion throws.
    /// </summary>
    bool deletefile(string fname) {
      try {
        if(System.IO.File.Exists(fname)) System.IO.File.Delete(fname);
        return true;
      }
      catch {
        return false;
      }
    }

    /// <summary>
    /// Tries up to ten numbered variants of the name, built from suffix 1 to 10. It takes the first
    /// variant that is free or deletable. If all ten fail, the unchanged name is returned.
    /// </summary>
    string Incrementfilename(string fname) {
      string Result = fname;
      for(int j = 1 ; j <= 10 ; ++j) {
        string fname2 = fname.Replace(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(98642),string.Empty) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7018) + j.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(98642);
        if(deletefile(fname2)) {
          Result = fname2;
          break;
        }
      }
      return Result;
    }

    public bool pdfLoad(ref byte[] pdfstr,string fname,string szoveg) {
      bool Result = true;
      // Selects font type 0 before the watermark is drawn, so LapkozepereszovegRajzol uses the
      // same font family table.
      Fonttipus = 0;
      string new_nyomtatas = fname.Replace(Path.GetExtension(fname),fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261686));
      MemoryStream mem = new System.IO.MemoryStream();
      int n = Convert.ToInt32(mem.Length + 1);
      byte[] n2 = new Byte[n + 1];
      n2 = mem.GetBuffer();
      n2 = System.IO.File.ReadAllBytes(fname);
      // If the file fails to load, the method returns false and pdfstr is untouched. On success,
      // every page gets the watermark text and pdfstr receives the modified document.
      if(PDF.LoadFromFile(fname,string.Empty) == 1) {
        int doc = PDF.SelectedDocument();
        PDF.SelectDocument(doc);
        int darabszam = PDF.PageCount();
        // These margins go through the setters, so they are clamped up to the page type minimums.
        // The watermark angle depends on the resulting pw and ph.
        Felsomargo = 15;
        Alsomargo = 15;
        Balmargo = 10;
        Jobbmargo = 10;
        for(int i = 0 ; i < darabszam ; i++) {
          // Library page numbers are 1-based, hence i + 1.
          if(PDF.SelectPage(i + 1) == 1) {
            PDF.SetTransparency(50);
            LapkozepereszovegRajzol(szoveg);
          }
        }
        if(autoprint) PDF.SetOpenActionMenu(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261656));
        pdfstr = PDF.SaveToString();
      }
      else Result = false;
      return Result;
    }

    /// <summary>
    /// Style codes 1, 2 and 3 map to suffix strings. Code 0, and any value outside 0–3, gives an
    /// empty string. FontSelectHtml uses 1 as its italic variant and 2 as its bold variant, and 3
    /// combines both.
    /// </summary>
    public string FontSelect_IntToStyleString(int iStyle) {
      string sStyle = string.Empty;
      if(iStyle == 0) {
        sStyle = "";
      }
      if(iStyle == 2) {
        sStyle = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261698);
      }
      if(iStyle == 1) {
        sStyle = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261714);
      }
      if(iStyle == 3) {
        sStyle = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261734);
      }
      return sStyle;
    }

    /// <summary>
    /// The full font name is the family plus, for a non-zero style, a separator and the style
    /// suffix, followed by a fixed ending. The name is searched case-insensitively among fonts
    /// already in the document. Only when it is missing is it added as a TrueType font. Colour
    /// channels are scaled from 0–255 to 0–1, for example R = 255 gives 1.0.
    /// </summary>
    void FontSelect(TMFont f) {
      int i,count;
      string font;
      string sStyle = FontSelect_IntToStyleString(f.Font_stilus);
      if(f.Font_stilus != 0) {
        font = f.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + FontSelect_IntToStyleString(f.Font_stilus) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      }
      else
        font = f.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      count = PDF.FontCount();
      bool fontfound;
      // With at most one font loaded there is nothing to search, so the font is added straight
      // away.
      if(count > 1) {
        fontfound = false;
        for(i = 1 ; i <= count ; i++) {
          PDF.SelectFont(PDF.GetFontID(i));
          if(PDF.FontName().ToUpper() == font.ToUpper()) {
            PDF.SelectFont(PDF.GetFontID(i));
            fontfound = true;
            break;
          }
        }
        if(!fontfound) {
          PDF.AddTrueTypeFont(font,0);
          PDF.CompressFonts(1);
        }
      }
      else {
        PDF.AddTrueTypeFont(font,0);
        PDF.CompressFonts(1);
      }
      PDF.SetTextSize(f.Font_meret);
      double r = Convert.ToDouble(f.Font_color.R)/255;
      double g = Convert.ToDouble(f.Font_color.G)/255;
      double b = Convert.ToDouble(f.Font_color.B)/255;
      PDF.SetTextColor(r,g,b);
    }

    /// <summary>
    /// Registers four TrueType variants of the current family as the HTML normal, italic, bold and
    /// bold-italic fonts under one family name. The HTML drawing methods use these.
    /// </summary>
    public void FontSelectHtml() {
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261436);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261366);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261450);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261476);
        break;
      }
      string fontname = mf.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      PDF.SetHTMLNormalFont(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261780),PDF.AddTrueTypeFont(fontname,0));
      fontname = mf.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + FontSelect_IntToStyleString(1) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      PDF.SetHTMLItalicFont(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261780),PDF.AddTrueTypeFont(fontname,0));
      fontname = mf.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + FontSelect_IntToStyleString(2) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      PDF.SetHTMLBoldFont(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261780),PDF.AddTrueTypeFont(fontname,0));
      fontname = mf.Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + FontSelect_IntToStyleString(3) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      PDF.SetHTMLBoldItalicFont(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261780),PDF.AddTrueTypeFont(fontname,0));
    }

    /// <summary>
    /// Works like the TMFont overload but takes its values as arguments, leaves mf untouched and
    /// always sets black text.
    /// </summary>
    public void FontSelect(int Font_stilus,string Font_nev,int Font_meret) {
      int i,count;
      string font;
      string sStyle = FontSelect_IntToStyleString(Font_stilus);
      if(Font_stilus != 0) {
        font = Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + FontSelect_IntToStyleString(Font_stilus) + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      }
      else
        font = Font_nev.Trim() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261762);
      count = PDF.FontCount();
      bool fontfound;
      if(count > 1) {
        fontfound = false;
        for(i = 1 ; i <= count ; i++) {
          PDF.SelectFont(PDF.GetFontID(i));
          if(PDF.FontName().ToUpper() == font.ToUpper()) {
            PDF.SelectFont(PDF.GetFontID(i));
            fontfound = true;
            break;
          }
        }
        if(!fontfound) {
          PDF.AddTrueTypeFont(font,0);
          PDF.CompressFonts(1);
        }
      }
      else {
        PDF.AddTrueTypeFont(font,0);
        PDF.CompressFonts(1);
      }
      PDF.SetTextSize(Font_meret);
      double r = Convert.ToDouble(Color.Black.R)/255;
      double g = Convert.ToDouble(Color.Black.G)/255;
      double b = Convert.ToDouble(Color.Black.B)/255;
      PDF.SetTextColor(r,g,b);
    }

    /// <summary>
    /// The local mf hides the field, so the shared mf is not changed. The PDF's selected font still
    /// switches to size 8, normal style.
    /// </summary>
    void OldalszamRajzol() {
      TMFont mf = new TMFont();
      mf.Font_meret = 8;
      mf.Font_color = Color.Black;
      mf.Font_stilus = 0;//normál
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261436);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261366);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261450);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261476);
        break;
      }
      FontSelect(mf);
      if(FOldalszamkell) {
        // The text is oldal, a separator, and the document's page count. oldal is raised right
        // after, so successive calls number pages 1, 2, 3…
        string s = oldal.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(157642) + PDF.PageCount().ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261798);
        oldal++;
        double p;
        // Positions 0–2 sit one text height above the top margin. Positions 3–5 sit on the bottom
        // margin.
        if(Oldalszampos < 3) {
          p = PDF.PageHeight();
          p = p - felsom;
          p = p + PDF.GetTextHeight();
        }
        else p = alsom;
        switch(Oldalszampos) {
          case 0:
            PDF.SetTextAlign(0);
            PDF.DrawText(balm,p,s);
            break;
          case 1:
            PDF.SetTextAlign(2);
            // Right-aligned text is anchored at the right edge of the usable area, balm + pw.
            PDF.DrawText(pw + balm,p,s);
            break;
          case 2:
            PDF.SetTextAlign(1);
            PDF.DrawText(balm + (pw / 2),p,s);
            break;
          case 3:
            PDF.SetTextAlign(0);
            PDF.DrawText(balm,p,s);
            break;
          case 4:
            PDF.SetTextAlign(2);
            PDF.DrawText(pw + balm,p,s);
            break;
          case 5:
            PDF.SetTextAlign(1);
            PDF.DrawText(balm + (pw / 2),p,s);
            break;
        }
      }
    }

    /// <summary>
    /// Adds a page, moves the cursor back to the top and opens a matching XML page element.
    /// outoldal and aoldal advance together.
    /// </summary>
    public void Ujoldal() {
      PDF.NewPage();
      Pos = PDF.PageHeight() - felsom;
      outoldal++;
      aoldal++; // xml
      XmlPageAdd(outoldal);
    }

    // Fejlec, Fejlecujoldalon, Fejlecalavonal
    void CellaFontSelect(bool fejlec,TPdfRowDef Se,int i) {
      // The row's base header or data font is selected first. A per-cell size (non-zero) or style
      // (0–3) then overrides it, and -1 is the "no override" value SorAlapraallit writes. For
      // example, base 8 normal with cfontsize[i] = 10 and cfontsstyle[i] = -1 gives 10 normal.
      if(fejlec) { // fejlec
        mf.Font_meret = Se.fejfontsize;
        mf.Font_stilus = Se.fejfontstyle;
        FontSelect(mf);
        if(Se.cfejfontsize[i] != 0 || (Se.cfejfontsstyle[i] >= 0 && Se.cfejfontsstyle[i] <= 3)) {
          if(Se.cfejfontsize[i] != 0) {
            mf.Font_meret = Se.cfejfontsize[i];
          }
          if(Se.cfejfontsstyle[i] >= 0 && Se.cfejfontsstyle[i] <= 3) {
            mf.Font_stilus = Se.cfejfontsstyle[i];
          }
          FontSelect(mf);
        }
      }
      else {
        mf.Font_meret = Se.fontsize;
        mf.Font_stilus = Se.fontstyle;
        FontSelect(mf);
        if(Se.cfontsize[i] != 0 || (Se.cfontsstyle[i] >= 0 && Se.cfontsstyle[i] <= 3)) {
          if(Se.cfontsize[i] != 0) {
            mf.Font_meret = Se.cfontsize[i];
          }
          if(Se.cfontsstyle[i] >= 0 && Se.cfontsstyle[i] <= 3) {
            mf.Font_stilus = Se.cfontsstyle[i];
          }
          FontSelect(mf);
        }
      }
    }

    /// <summary>
    /// Draws a measured table row at Pos, with header cells first when f is true. The row goes to a
    /// new page when it would cross alsom, and Pos ends below it.
    /// </summary>
    public void TablazatSorRajzol(int ts,bool f = false) { // f 'Fejlec'
      TPdfRowDef Se;
      int i;
      string @as;
      double ah,aa,g;
      double la = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      // tsz is the table width: the usable width minus the row's own left indent, times
      // tablaszelesseg percent.
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      ah = 0;
      aa = 0;

      if(f) {
        for(i = 0 ; i < Se.oszlopokszama ; i++) {
          // Each column gets its percentage of tsz minus 0.5. The drawing loops advance by width +
          // 0.5, so the columns fill tsz exactly. For example, tsz 190 and 25% gives 47.5 - 0.5 =
          // 47 drawn, plus a 0.5 gap.
          Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
          if(i < Se.oszlopokszama) Se.sz[i] = Se.sz[i] - 0.50f;
          @as = Se.fejlecadat[i];
          PDF.SetTextAlign(Se.igazitas[i]);
          CellaFontSelect(true,Se,i);
          @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
          aa = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i],@as),aa);
        }
      }
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        if(i < Se.oszlopokszama) Se.sz[i] = Se.sz[i] - 0.50f;
        @as = Se.adat[i];
        PDF.SetTextAlign(Se.igazitas[i]);
        CellaFontSelect(false,Se,i);
        @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
        // ah is the tallest wrapped data cell and aa the tallest wrapped header cell. Together
        // they decide whether the row fits above alsom.
        ah = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i],@as),ah);
      }
      // On overflow, the font in mf is restored after the page break. The header is repeated on
      // the new page if fejlecujoldalon is set, or if the caller asked for it with f.
      if(la - ah - aa < alsom) {
        Ujoldal();
        FontSelect(mf);
        la = Pos;
        if(Se.fejlecujoldalon || f) {
          g = Se.balmargo + balm;
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
            if(i < Se.oszlopokszama) Se.sz[i] = Se.sz[i] - 0.50f;
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            CellaFontSelect(true,Se,i);
            @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
            aa = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i],@as),aa);
          }
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            CellaFontSelect(true,Se,i);
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
            PDF.DrawWrappedText(g,la,Se.sz[i],@as);
            g = g + Se.sz[i] + 0.5;
          }
          // The cursor drops by the header height before the data cells are drawn, and the
          // optional rule is drawn at that new Pos.
          la = la - aa;
          Pos = la;
          if(Se.fejlecalavonal) Vonalrajzol(Se.balmargo,Se.tablaszelesseg);
        }
      }
      else {
        if(f) {
          g = Se.balmargo + balm;
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            CellaFontSelect(true,Se,i);
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
            PDF.DrawWrappedText(g,la,Se.sz[i],@as);
            g = g + Se.sz[i] + 0.5;
          }
          la = la - aa;
          Pos = la;
          if(f && Se.fejlecalavonal) Vonalrajzol(Se.balmargo,Se.tablaszelesseg);
        }
      }
      g = Se.balmargo + balm;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        CellaFontSelect(false,Se,i);
        @as = Se.adat[i];
        PDF.SetTextAlign(Se.igazitas[i]);
        @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
        PDF.DrawWrappedText(g,la,Se.sz[i],@as);
        // The bookmark points at the current output page and the top of this cell (la + ah, before
        // the cursor moves).
        if(ts == OutLineRowSorszam && i == OutLineColSorszam && @as.Trim() != string.Empty) PDF.NewOutline(0,@as,outoldal,la + ah);
        g = g + Se.sz[i] + 0.5;
      }
      la = la - ah;
      Pos = la;
    }

    /// <summary>
    /// HTML version of TablazatSorRajzol. Heights come from the HTML measurer, no per-cell fonts
    /// are selected, and a row must clear alsom by 2 more units before it counts as fitting.
    /// </summary>
    public void TablazatSorRajzolHtml(int ts,bool f) {
      TPdfRowDef Se;
      int i;
      string @as;
      double mm,ah,g;
      double la = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      ah = 0;
      mm = 0;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        if(i < Se.oszlopokszama) Se.sz[i] = Se.sz[i] - 0.50f;
        @as = Se.adat[i];
        ah = Math.Max(PDF.GetHTMLTextHeight(Se.sz[i],@as),ah);
        // Header heights are measured only when f is set. Otherwise mm stays 0 and adds nothing to
        // the fit test.
        if(f) mm = Math.Max(PDF.GetHTMLTextHeight(Se.sz[i],Se.fejlecadat[i]),mm);
      }
      if(la - ah - mm < alsom + 2) {
        Ujoldal();
        FontSelect(mf);
        la = Pos;
        if(Se.fejlecujoldalon || f) {
          g = Se.balmargo + balm;
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
            if(i < Se.oszlopokszama) Se.sz[i] = Se.sz[i] - 0.50f;
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            mm = Math.Max(PDF.GetHTMLTextHeight(Se.sz[i],@as),mm);
          }
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            PDF.DrawHTMLText(g,la,Se.sz[i],@as);
            g = g + Se.sz[i] + 0.5;
          }
          la = la - mm;
          Pos = la;
          if(Se.fejlecalavonal) Vonalrajzol(Se.balmargo,Se.tablaszelesseg);
        }
      }
      else {
        if(f) {
          g = Se.balmargo + balm;
          for(i = 0 ; i < Se.oszlopokszama ; i++) {
            @as = Se.fejlecadat[i];
            PDF.SetTextAlign(Se.igazitas[i]);
            PDF.DrawHTMLText(g,la,Se.sz[i],@as);
            g = g + Se.sz[i] + 0.5;
          }
          la = la - mm;
          Pos = la;
          if(f && Se.fejlecalavonal) Vonalrajzol(Se.balmargo,Se.tablaszelesseg);
        }
      }
      g = Se.balmargo + balm;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        @as = Se.adat[i];
        PDF.DrawHTMLText(g,la,Se.sz[i],@as);
        if(ts == OutLineRowSorszam && i == OutLineColSorszam && @as.Trim() != string.Empty) PDF.NewOutline(0,@as,outoldal,la + ah);
        g = g + Se.sz[i] + 0.5;
      }
      la = la - ah;
      Pos = la;
    }

    /// <summary>
    /// Draws the URL as wrapped blue text whose top sits near Pos, then places a clickable web link
    /// box over the same area. Pos itself is not changed.
    /// </summary>
    public void URLir(double bal,string urltext,int fontsize,int fontstyle) {
      double la = Pos;
      // The baseline is lifted by the text height minus a fraction of the font's bound. If that
      // goes above the top margin, it is capped at 8 units above it.
      la = la + PDF.GetTextHeight() - (PDF.GetTextBound(2) / 3.5);
      if(la > PDF.PageHeight() - felsom) la = PDF.PageHeight() - felsom + 8;
      mf.Font_meret = fontsize;
      mf.Font_stilus = fontstyle;
      FontSelect(mf);
      double aa = PDF.GetTextWidth(urltext);
      PDF.SetTextColor(0,0,255);
      PDF.DrawWrappedText(balm + bal,la - PDF.GetWrappedTextHeight(aa,urltext),aa,urltext);
      // Reselecting mf restores its own text colour after the blue link text.
      FontSelect(mf);
      PDF.AddLinkToWeb(balm + bal,la,aa,PDF.GetWrappedTextHeight(aa,urltext) + 1,urltext,0);
    }

    /// <summary>
    /// Draws a thin black horizontal rule at Pos, lifted and capped the same way as in URLir. width
    /// is a percentage of the usable width minus bal. For example, bal 0 and width 100 spans the
    /// whole usable width. Pos is not changed.
    /// </summary>
    public void Vonalrajzol(double bal = 0,double width = 100) {
      Color szin = new Color();
      double r,g,b;
      double la = Pos;
      la = la + PDF.GetTextHeight() - (PDF.GetTextBound(2) / 3.5);
      if(la > PDF.PageHeight() - felsom) la = PDF.PageHeight() - felsom + 8;
      double @as = 0.05;
      double aa = (PDF.PageWidth() - jobbm - balm - bal) * width / 100;
      szin = Color.Black;
      r = szin.R / 255;
      g = szin.G / 255;
      b = szin.B / 255;
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(@as);
      PDF.DrawLine(balm + bal,la,balm + bal + aa,la);
    }

    /// <summary>
    /// Same rule as Vonalrajzol, but drawn exactly at Pos with no text-height lift, only capped at
    /// 8 units above the top margin.
    /// </summary>
    public void VonalrajzolLevel(double bal,double width) {
      Color szin = new Color();
      double r,g,b;
      double la = Pos;
      if(la > PDF.PageHeight() - felsom) la = PDF.PageHeight() - felsom + 8;
      double @as = 0.05;
      double aa = (PDF.PageWidth() - jobbm - balm - bal) * width / 100;
      szin = Color.Black;
      r = szin.R / 255;
      g = szin.G / 255;
      b = szin.B / 255;
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(@as);
      PDF.DrawLine(balm + bal,la,balm + bal + aa,la);
    }

    /// <summary>
    /// Thinner (0.01) grey rule using the lift and cap from Vonalrajzol.
    /// </summary>
    public void Vonalrajzol_vekony(double bal,double width) {
      Color szin = new Color();
      double r,g,b;
      double la = Pos + PDF.GetTextHeight() - (PDF.GetTextBound(2) / 3.5);
      if(la > PDF.PageHeight() - felsom) la = PDF.PageHeight() - felsom + 8;
      double @as = 0.01;
      double aa = (PDF.PageWidth() - jobbm - balm - bal) * width / 100;
      szin = Color.Gray;
      r = Convert.ToDouble(szin.R / 255d);
      g = Convert.ToDouble(szin.G / 255d);
      b = Convert.ToDouble(szin.B / 255d);
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(@as);
      PDF.DrawLine(balm + bal,la,balm + bal + aa,la);
    }

    public void VizVonalrajzolPozicioba(double p,double bal,double jobb) {
      Color Col;
      double r,g,b;
      double k = 0.05;
      Col = Color.Black;
      r = Col.R / 255;
      g = Col.G / 255;
      b = Col.B / 255;
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(k);
      p -= 2;
      PDF.DrawLine(bal,p,jobb,p);
      // The XML element records a fixed thickness value, the start x, the shifted y and the length
      // jobb - bal, each divided by sz.
      if(xmlk) {
        XmlNode Node = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261814));
        XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),0.3);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),bal / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),p / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(jobb - bal) / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261838));
        attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52978);
        Node.Attributes.Append(attribute);
        xmlpage.AppendChild(Node);
      }
    }

    /// <summary>
    /// Thicker (0.3) horizontal line at p - 2. Its XML y is written as p/sz - 1, so it is not
    /// derived from the drawn y.
    /// </summary>
    public void VastagVizVonalrajzolPozicioba(double p,double bal,double jobb) {
      Color Col;
      double r,g,b;
      double k = 0.3;
      Col = Color.Black;
      r = Col.R / 255;
      g = Col.G / 255;
      b = Col.B / 255;
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(k);
      PDF.DrawLine(bal,p - 2,jobb,p - 2);
      if(xmlk) {
        XmlNode Node = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261814));
        XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),0.5);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),bal / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(p / sz) - 1);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(jobb - bal) / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261838));
        attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52978);
        Node.Attributes.Append(attribute);
        xmlpage.AppendChild(Node);
      }
    }


    /// <summary>
    /// Vertical line at x between y0 and y1, both shifted down by 2. The XML length is (y1 -
    /// y0)/sz, which is unaffected by the shift.
    /// </summary>
    public void FuggVonalrajzolPozicioba(double y0,double y1,double x) {
      Color Col;
      double r,g,b;
      double k = 0.05;
      Col = Color.Black;
      r = Col.R / 255;
      g = Col.G / 255;
      b = Col.B / 255;
      PDF.SetLineColor(r,g,b);
      PDF.SetLineWidth(k);
      y0 -= 2;
      y1 -= 2;
      PDF.DrawLine(x,y0,x,y1);
      if(xmlk) {
        XmlNode Node = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261814));
        XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),0.3);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),x / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),y0 / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(y1 - y0) / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261838));
        attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261844);
        Node.Attributes.Append(attribute);
        xmlpage.AppendChild(Node);
      }
    }

    /// <summary>
    /// Prints the report's master header on rf. First comes a full-width rule, then a three-column
    /// row (left, centre, right), a two-column row, the list title in 14-point style 2, and one row
    /// per filter. Each TablazatSorRajzol(0, true) call draws rf's header cells and then also its
    /// adat cells, so whatever rf.adat holds appears too.
    /// </summary>
    public void FoFejlecPrint() {
      Pos--;
      string @as = DateTime.Now.ToString();
      FoFejlec.datum = @as;
      FoFejlec.cegnev = cegnev;
      FoFejlec.regfelh = regfelh;
      // The rule is drawn 5 units above the cursor, and the cursor is then restored. Only the net
      // -1 moves remain.
      Pos += 5;
      Vonalrajzol(0,100);
      Pos -= 5;
      Pos--;
      rf.fejfontsize = 8;
      rf.fejfontstyle = 1;
      rf.tablaszelesseg = 100;
      rf.balmargo = 0;
      rf.fejlecalavonal = false;
      rf.oszlopokszama = 3;
      rf.szelesseg[0] = 33.3;
      rf.szelesseg[1] = 33.3;
      rf.szelesseg[2] = 33.3;
      rf.igazitas[1] = 1;
      rf.igazitas[2] = 2;
      rf.fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261854) + FoFejlec.tablak;
      rf.fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261892) + FoFejlec.datum;
      rf.fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261938) + PRGNEV + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + PRGVER;
      TablazatSorRajzol(0,true);
      //
      rf.fejfontstyle = 1;
      rf.oszlopokszama = 2;
      rf.szelesseg[0] = 50;
      rf.szelesseg[1] = 50;
      rf.igazitas[1] = 2;
      rf.fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261960) + FoFejlec.cegnev;
      rf.fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261972) + FoFejlec.regfelh;
      // Only two columns are drawn, so the third header value set here is not shown by this row.
      rf.fejlecadat[2] = PRGNEV + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + PRGVER;
      TablazatSorRajzol(0,true);
      Pos = Pos - 6;
      rf.fejfontsize = 14;
      rf.fejfontstyle = 2;
      rf.oszlopokszama = 1;
      rf.szelesseg[0] = 100;
      rf.igazitas[0] = 1;
      rf.fejlecadat[0] = FoFejlec.listanev;
      TablazatSorRajzol(0,true);
      rf.fejfontsize = 9;
      rf.fejfontstyle = 0;
      rf.fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262048);
      // The filter heading row is drawn in style 1 only when at least one filter exists. The
      // filter rows themselves use style 0.
      if(FoFejlec.szurok.Count > 0) {
        rf.fejfontstyle = 1;
        TablazatSorRajzol(0,true);
        rf.fejfontstyle = 0;
      }
      for(int i = 0 ; i < FoFejlec.szurok.Count ; i++) {
        rf.fejlecadat[0] = FoFejlec.szurok[i];
        TablazatSorRajzol(0,true);
      }
      Pos = Pos - 1;
      Vonalrajzol(0,100);
      Pos = Pos - 2;
    }

    /// <summary>
    /// Smaller (6-point) variant of FoFejlecPrint that draws only the three-column row between two
    /// rules. rf is left set up as a two-column row afterwards.
    /// </summary>
    public void FoFejlecPrintLevel() {
      Pos = Pos - 1;
      string @as = DateTime.Now.ToString();
      // The last three characters of the timestamp are dropped, which removes ":ss" when the
      // culture's time format ends in seconds.
      @as = @as.Substring(0,@as.Length - 3);
      FoFejlec.datum = @as;
      FoFejlec.cegnev = cegnev;
      FoFejlec.regfelh = regfelh;
      Pos = Pos + 5;
      Vonalrajzol(0,100);
      Pos = Pos - 3;
      rf.fejfontsize = 6;
      rf.fejfontstyle = 1;
      rf.tablaszelesseg = 100;
      rf.balmargo = 0;
      rf.fejlecalavonal = false;
      rf.oszlopokszama = 3;
      rf.szelesseg[0] = 33.3;
      rf.szelesseg[1] = 33.3;
      rf.szelesseg[2] = 33.3;
      rf.igazitas[1] = 1;
      rf.igazitas[2] = 2;
      rf.fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262092) + FoFejlec.regfelh;
      rf.fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262170) + FoFejlec.datum;
      rf.fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261938) + PRGNEV + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + PRGVER;
      TablazatSorRajzol(0,true);
      rf.fejfontstyle = 1;
      rf.oszlopokszama = 2;
      rf.szelesseg[0] = 50;
      rf.szelesseg[1] = 50;
      rf.igazitas[1] = 2;
      rf.fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262208) + FoFejlec.cegnev;
      rf.fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262092) + FoFejlec.regfelh;
      rf.fejlecadat[2] = PRGNEV + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096) + PRGVER;
      Pos = Pos - 5;
      Vonalrajzol(0,100);
      Pos = Pos - 2;
    }

    /// <summary>
    /// Runs after all content. For every page it draws the page number, a rule under the top margin
    /// on all pages except the first, a rule at alsom, and a footer wrapped across the usable
    /// width. The last page gets a different footer text.
    /// </summary>
    public void Veglegesit() {
      int i;
      double x;
      string @as = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262222);
      TMFont mf = new TMFont();
      mf.Font_meret = 7;
      mf.Font_color = Color.Black;
      mf.Font_stilus = 0;//normál
      for(i = 1 ; i <= PDF.PageCount() ; i++) {
        PDF.SelectPage(i);
        OldalszamRajzol();
        if(i != 1) {
          Pos = PDF.PageHeight() - felsom;
          Vonalrajzol(0,100);
        }
        Pos = alsom;
        Vonalrajzol(0,100);
        // x is balm in both branches. The branches differ only in alignment: left for Oldalszampos
        // 5, centred otherwise.
        if(Oldalszampos == 5) {
          x = balm;
          PDF.SetTextAlign(0); //left
        }
        else {
          PDF.SetTextAlign(1); //middle
          x = balm;
        }
        if(i == PDF.PageCount()) {
          @as = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262284);
          PDF.DrawWrappedText(x,alsom,PDF.PageWidth() - jobbm - balm,@as);
        }
        else
          PDF.DrawWrappedText(x,alsom,PDF.PageWidth() - jobbm - balm,@as);
      }
    }

    /// <summary>
    /// Same pass as Veglegesit, with a different footer on the last page.
    /// </summary>
    public void VeglegesitLevel() {
      int i;
      double x;
      string @as = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262222);
      TMFont mf = new TMFont();
      mf.Font_meret = 7;
      mf.Font_color = Color.Black;
      mf.Font_stilus = 0;//normál
      for(i = 1 ; i <= PDF.PageCount() ; i++) {
        PDF.SelectPage(i);
        OldalszamRajzol();
        if(i != 1) {
          Pos = PDF.PageHeight() - felsom;
          Vonalrajzol(0,100);
        }
        Pos = alsom;
        Vonalrajzol(0,100);
        if(Oldalszampos == 5) {
          x = balm;
          PDF.SetTextAlign(0); //left
        }
        else {
          PDF.SetTextAlign(1); //middle
          x = balm;
        }
        if(i == PDF.PageCount()) {
          @as = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262308);
          PDF.DrawWrappedText(x,alsom,PDF.PageWidth() - jobbm - balm,@as);
        }
        else
          PDF.DrawWrappedText(x,alsom,PDF.PageWidth() - jobbm - balm,@as);
      }
    }

    /// <summary>
    /// Stamps pages o1 to o2 with two right-aligned lines under the top margin: the copy number
    /// with ps, then the page count of that range with the page's place in it and os. For example,
    /// o1 = 3, o2 = 5 and i = 4 gives count 3, position 2.
    /// </summary>
    public void BizVeglegesit(int o1,int o2,int peldany,string ps,string os) {
      int i;
      double la;
      string @as;
      double xl;
      int masodik;
      TMFont mf = new TMFont();
      mf.Font_meret = 8;
      mf.Font_color = Color.Black;
      mf.Font_stilus = 0;//normál
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262332);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262346);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262380);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262406);
        break;
      }
      // Font family is chosen from FFonttip. This second switch decides the final name.
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261436);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261366);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261450);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261476);
        break;
      }
      FontSelect(mf);
      @as = peldany.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(247788) + ps;
      for(i = o1 ; i <= o2 ; i++) {
        PDF.SelectPage(i);
        PDF.SetTextAlign(2); //right
        FontSelect(mf);
        la = PDF.PageHeight() - felsom - PDF.GetTextHeight();
        @as = peldany.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(247788) + ps;
        PDF.DrawText(pw + balm - 1,la,@as);
        // The XML page is looked up by its number attribute. Because XML pages are numbered by
        // outoldal from 1, i matches the PDF page number.
        XmlNode Node = doc.SelectSingleNode(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262422) + i.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262478));
        if(xmlk && Node != null) {
          // The XML box spans the text width plus 5 and ends at the right anchor minus 1, so its
          // left edge is pw + balm - 1 - xl.
          xl = PDF.GetTextWidth(@as) + 5;
          XmlNode childNode = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262486));
          XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
          attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(150740);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262498));
          attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(130018);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(pw + balm - 1 - xl) / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),la / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),xl / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262504));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),PDF.GetTextHeight() / sz);
          childNode.Attributes.Append(attribute);
          childNode.InnerText = @as;
          Node.AppendChild(childNode);
        }
        la = la - PDF.GetTextHeight();
        masodik = i - o1 + 1;
        @as = (o2 - o1 + 1).ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(157642) + masodik.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(247788) + os;
        PDF.DrawText(pw + balm - 1,la,@as);
        if(xmlk && Node != null) {
          xl = PDF.GetTextWidth(@as) + 5;
          XmlNode childNode = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262486));
          XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
          attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(150740);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262498));
          attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(130018);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),(pw + balm - 1 - xl) / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),la / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),xl / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262504));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),PDF.GetTextHeight() / sz);
          childNode.Attributes.Append(attribute);
          childNode.InnerText = @as;
          Node.AppendChild(childNode);
        }
      }
    }

    /// <summary>
    /// Moves the cursor down by mm, or by 1.5 when mm ≤ 0. If that would pass alsom, the cursor
    /// stays put. For example, Pos 45, alsom 42.52 and mm 3 gives 42 &lt; 42.52, so nothing moves.
    /// </summary>
    public void Soremeles(double mm = 0) {
      double @as;
      if(mm <= 0) @as = 1.5;
      else @as = mm;
      double la = Pos;
      if(la - @as < alsom) { } else Pos = Pos - @as;
    }

    /// <summary>
    /// Draws s as a 35-point grey watermark along the diagonal of the usable area, from the
    /// bottom-left corner upward, at 50% transparency.
    /// </summary>
    public void LapkozepereszovegRajzol(string s) {
      TMFont mf = new TMFont();
      mf.Font_meret = 35;
      mf.Font_color = Color.FromArgb(40,40,40);
      mf.Font_stilus = 2;
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262332);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262346);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262380);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262406);
        break;
      }
      switch(FFonttip) {
        case 0: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261436);
        break;
        case 1: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261366);
        break;
        case 2: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261450);
        break;
        case 3: mf.Font_nev = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261476);
        break;
      }
      FontSelect(mf);
      double nofok,ny;
      // av is the diagonal length and ny its angle. For example, pw 3 and ph 4 give av 5 and ny =
      // asin(0.8) ≈ 53.13°.
      double av = Math.Sqrt(pw * pw + ph * ph);
      ny = Math.Asin(ph / av);
      nofok = ny * 180 / Math.PI;
      double ay;
      // ay centres the text along the diagonal and aa is half its height. Rotating that offset by
      // ny - am gives the x and y shift that keeps the text's mid-line on the diagonal.
      double aa = PDF.GetTextHeight() / 2;
      ay = (av - PDF.GetTextWidth(s)) / 2;
      av = Math.Sqrt(aa * aa + ay * ay);
      double am = Math.Asin(aa / av);
      double ah = ny - am;
      aa = Math.Sin(ah) * av;
      ay = Math.Sqrt(av * av - aa * aa);
      PDF.SetTransparency(50);
      PDF.DrawRotatedText(balm + ay,alsom + aa,nofok,s);
      PDF.SetTransparency(0);
    }

    /// <summary>
    /// Draws one row at Pos without measuring, paging or moving the cursor. It uses the column
    /// widths already in Se.sz, so TablazatSorMaxHeight or another width pass must run first.
    /// Zero-width columns are skipped.
    /// </summary>
    public void TablazatSorRajzolDirekt(int ts) {
      TPdfRowDef Se;
      int i;
      string kifstring;
      double x,y;
      y = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      x = Se.balmargo + balm;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          CellaFontSelect(false,Se,i);
          kifstring = Se.adat[i];
          PDF.SetTextAlign(Se.igazitas[i]);
          kifstring = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),kifstring);
          PDF.DrawWrappedText(x,y,Se.sz[i],kifstring);
          x = x + Se.sz[i] + 0.5;
        }
      }
      if(xmlk) TablazatSorRajzolDirektXml(ts,0);
    }

    public void TablazatSorRajzolDirektXml(int ts,double tol) {
      TPdfRowDef Se;
      int i;
      double x,y;
      y = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;

      // Besides returning the row height, TablazatSorMaxHeight also recomputes Se.sz, so the XML
      // widths come from that pass.
      double sort = TablazatSorMaxHeight(ts);

      x = Se.balmargo + balm + tol;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          int meret,stilus;
          XmlNode childNode = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262486));
          XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
          CellaFontSelect(false,Se,i);
          // The effective size and style are worked out with the same override rules as
          // CellaFontSelect. Style 1 or 3 adds one flag attribute, and 2 or 3 adds the other.
          if(Se.cfontsize[i] != 0) meret = Se.cfontsize[i];
          else meret = Se.fontsize;
          attribute.Value = meret.ToString();
          childNode.Attributes.Append(attribute);
          if(Se.cfontsstyle[i] >= 0 && Se.cfontsstyle[i] <= 3) stilus = Se.cfontsstyle[i];
          else stilus = Se.fontstyle;
          if(new ArrayList(new int[] { 1,3 }).Contains(stilus)) {
            attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74366));
            attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(103918);
            childNode.Attributes.Append(attribute);
          }
          if(new ArrayList(new int[] { 2,3 }).Contains(stilus)) {
            attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(125956));
            attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(103918);
            childNode.Attributes.Append(attribute);
          }
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262498));
          attribute.Value = Se.igazitas[i].ToString();
          childNode.Attributes.Append(attribute);
          string kifstring = Se.adat[i];
          kifstring = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),kifstring);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),x / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),y / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),Se.sz[i] / sz);
          childNode.Attributes.Append(attribute);
          attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262504));
          attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),sort / sz);
          childNode.Attributes.Append(attribute);
          childNode.InnerText = kifstring;
          // Cells whose wrapped text is empty are not written to the XML, though x still advances
          // past them.
          if(kifstring != string.Empty) xmlpage.AppendChild(childNode);
          x = x + Se.sz[i] + 0.5;
        }
      }
    }

    public void TablazatSorRajzolDirektHTML(int ts) {
      TPdfRowDef Se;
      int i;
      string kifstring;
      double x,y;
      y = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      x = Se.balmargo + balm;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          CellaFontSelect(false,Se,i);
          kifstring = Se.adat[i];
          // Each cell is drawn as an HTML box with a fixed height of 40 at Pos.
          PDF.DrawHTMLTextBox(x,y,Se.sz[i],40,kifstring);
          x = x + Se.sz[i] + 0.5;
        }
      }
    }

    /// <summary>
    /// Same as TablazatSorRajzolDirekt, with every cell shifted right by tol. The XML copy receives
    /// the same offset.
    /// </summary>
    public void TablazatSorRajzolDirekt_PluszEltol(int ts,double tol) {
      TPdfRowDef Se;
      int i;
      string kifstring;
      double x,y;
      y = Pos;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      x = Se.balmargo + balm + tol;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          CellaFontSelect(false,Se,i);
          kifstring = Se.adat[i];
          PDF.SetTextAlign(Se.igazitas[i]);
          kifstring = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),kifstring);
          PDF.DrawWrappedText(x,y,Se.sz[i],kifstring);
          x = x + Se.sz[i] + 0.5;
        }
      }
      if(xmlk) TablazatSorRajzolDirektXml(ts,tol);
    }

    /// <summary>
    /// Underlines every column wider than zero. Each line is inset 0.25 at both ends and drawn 2
    /// below Pos - 1 by VizVonalrajzolPozicioba. The cursor then ends 1.5 lower. For example, a
    /// 47-wide cell at x gets a line from x + 0.25 to x + 46.75.
    /// </summary>
    public void CellakatAlahuz(int ts) {
      TPdfRowDef Se;
      int i;
      double x,y;
      y = Pos - 1;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      x = Se.balmargo + balm;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          VizVonalrajzolPozicioba(y,x + 0.25,x + Se.sz[i] - 0.25);
          x = x + Se.sz[i] + 0.5;
        }
      }
      Pos = y - 0.5;
    }

    public void CellakatAlahuz_PluszEltol(int ts,double tol) {
      TPdfRowDef Se;
      int i;
      double x,y;
      y = Pos - 1;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      x = Se.balmargo + balm + tol;
      for(i = 0 ; i < Se.oszlopokszama ; i++) {
        if(Se.sz[i] > 0) {
          VizVonalrajzolPozicioba(y,x + 0.25,x + Se.sz[i] - 0.25);
          x = x + Se.sz[i] + 0.5;
        }
      }
      Pos = y - 0.5;
    }

    public double TablazatSorMaxHeight(int ts) {
      // Text spacing 0.1 stays in effect for later drawing.
      PDF.SetTextSpacing(0.1);
      double ah;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      ah = 0;
      for(int i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        // The 0.5 gap is taken only from columns wider than 0.5, so a 0% column stays at width 0
        // and the Direkt methods skip it.
        if(i < Se.oszlopokszama && Se.sz[i] > 0.5f) Se.sz[i] = Se.sz[i] - 0.50f;
        string @as = Se.adat[i];
        PDF.SetTextAlign(Se.igazitas[i]);
        CellaFontSelect(false,Se,i);
        @as = PDF.GetWrappedTextBreakString(Se.sz[i],fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6096),@as);
        ah = Math.Max(PDF.GetWrappedTextHeight(Se.sz[i],@as),ah);
      }
      return ah;
    }

    /// <summary>
    /// Gives the height of a single text line in the tallest cell font, ignoring the cell text. It
    /// still recomputes Se.sz.
    /// </summary>
    public double TablazatSorMaxHeightEgysor(int ts) {
      double ah;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      ah = 0;
      for(int i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        if(i < Se.oszlopokszama && Se.sz[i] > 0.5f) Se.sz[i] = Se.sz[i] - 0.50f;
        string @as = Se.adat[i];
        PDF.SetTextAlign(Se.igazitas[i]);
        CellaFontSelect(false,Se,i);
        ah = Math.Max(PDF.GetTextHeight(),ah);
      }
      return ah;
    }

    public double TablazatSorMaxHeightHtml(int ts) {
      double ah;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      ah = 0;
      for(int i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        if(i < Se.oszlopokszama && Se.sz[i] > 0.5f) Se.sz[i] = Se.sz[i] - 0.50f;
        string @as = Se.adat[i];
        CellaFontSelect(false,Se,i);
        ah = Math.Max(PDF.GetHTMLTextHeight(Se.sz[i],@as),ah);
      }
      return ah;
    }

    /// <summary>
    /// Clears the first 20 cell slots, so the row arrays must hold at least 20. It also restores
    /// default fonts, full width and no indent. Style -1 marks "no per-cell override".
    /// oszlopokszama and fejlecadat are left as they are.
    /// </summary>
    public void SorAlapraallit(int ts) {
      int i;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      for(i = 0 ; i < 20 ; i++) {
        Se.igazitas[i] = 0;
        Se.szelesseg[i] = 0;
        Se.adat[i] = "";
        Se.cfontsize[i] = 0;
        Se.cfontsstyle[i] = -1;
        Se.cfejfontsize[i] = 0;
        Se.cfejfontsstyle[i] = -1;
        Se.sz[i] = 0;
      }
      Se.tsz = 0;
      Se.fontsize = 8;
      Se.fontstyle = 0;
      Se.fejfontsize = 8;
      Se.fejfontstyle = 0;
      Se.tablaszelesseg = 100;
      Se.balmargo = 0;
      Se.fejlecujoldalon = false;
      Se.fejlecalavonal = false;
    }

    //String szelesseg
    public double SzovegSzelesseg(int ts,int cella,string s) {
      double Result;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      double tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      CellaFontSelect(false,Se,cella);
      double szsz = PDF.GetTextWidth(s) + 3;
      Result = Math.Round(100 * szsz / tsz);
      return Result;
    }

    /// <summary>
    /// Width of s in the cell's font, in document units, with no padding.
    /// </summary>
    public double SzovegSzelesseg_mm(int ts,int cella,string s) {
      double Result;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      CellaFontSelect(false,Se,cella);
      double szsz = PDF.GetTextWidth(s);
      Result = szsz;
      return Result;
    }

    /// <summary>
    /// Returns the table width left over after the columns. For example, 30% + 40% of 190 leaves
    /// 190 - 133 = 57. Se.sz is overwritten with widths that have no 0.5 gap, so
    /// TablazatSorMaxHeight must run again before a Direkt draw if the gap matters.
    /// </summary>
    public double JobbraIgazit(int ts) {
      double Result;
      TPdfRowDef Se;
      if(ts == 0) Se = rf;
      else Se = r[ts];
      Se.tsz = (PDF.PageWidth() - jobbm - balm - Se.balmargo) * Se.tablaszelesseg / 100;
      double sum = 0;
      for(int i = 0 ; i < Se.oszlopokszama ; i++) {
        Se.sz[i] = Se.tsz * Se.szelesseg[i] / 100;
        sum += Se.sz[i];
      }
      sum = Se.tsz - sum;
      Result = sum;
      return Result;
    }

    public int AddImageReadID(string kep) {
      // Returns the library's image ID, which KepRajzol later selects.
      int i = PDF.AddImageFromFile(kep,0);
      return i;
    }

    /// <summary>
    /// Draws a previously added image with its lower-left corner at (x, y) and size dx × dy. When
    /// xmlk is set, an image element with those values divided by sz is added to the current XML
    /// page. felso picks which of two texts it carries.
    /// </summary>
    public void KepRajzol(double x,double y,double dx,double dy,int kepid,bool felso) {
      PDF.SelectImage(kepid);
      PDF.DrawImage(x,y,dx,dy);
      if(xmlk) {
        XmlNode Node = doc.CreateElement(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262510));
        XmlAttribute attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(74322));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(102896),1);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56148));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),x / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261826));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),y / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261832));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),dx / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262504));
        attribute.Value = strproc.FibFormatFloat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(7024),dy / sz);
        Node.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(261838));
        attribute.Value = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52978);
        Node.Attributes.Append(attribute);
        string s = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262524);
        if(!felso) s = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(262548);
        Node.InnerText = s;
        xmlpage.AppendChild(Node);
      }
    }



  } // TPDFReport
} // namespace
