// Stand-in for the commercial Debenu Quick PDF Library 10.14 (DebenuPDFLibraryDLL1014.PDFLibrary), which is not served.
// Only the members TPDFReport (005_kontirdotnet/src/TPdfReport.cs) and egyenlegkozlo's merge call; the work is handed on to PDFsharp 6.2.4.
// Coordinates as the Debenu API gives them: measurement units 0 = points, 1 = millimetres, 2 = inches; origin at the bottom left
// of the page, y grows upwards. DrawText places the baseline at y; wrapped text, HTML text and images hang below their top y.
// Text alignment 0 left, 1 centre, 2 right. Text size is in points. Colours are 0..1.
// Plainest equivalents, stated: HTML text knows only <b>/<strong>, <i>/<em>, <br> and <p> (other tags are dropped, entities decoded);
// SetTextSpacing does nothing (PDFsharp draws no character spacing); SetTransparency gives the text and line colours alpha;
// the charset suffix of a font name ("{1250}") is ignored, text is written as Unicode; fonts are always embedded (PDFsharp subsets them).
// Fonts by TrueType name: Windows fonts under Windows, elsewhere fontconfig's best match (fc-match).
// UnlockKey accepts no key (answers 0); TPDFReport does not look at its answer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DebenuPDFLibraryDLL1014 {
  public class PDFLibrary {
    class Betu { public string Nev; public string Csalad; public XFontStyleEx Stilus; }
    class Dokumentum { public PdfDocument Doc; public int Lap = 1; public byte[] Mentett; public string Jelszo = ""; }

    readonly Dictionary<int, Dokumentum> docs = new Dictionary<int, Dokumentum>();
    readonly List<int> fontIds = new List<int>();
    readonly Dictionary<int, Betu> fonts = new Dictionary<int, Betu>();
    readonly Dictionary<int, XImage> images = new Dictionary<int, XImage>();
    readonly Dictionary<int, int> htmlFonts = new Dictionary<int, int>(); // stílus (0 normál, 1 dőlt, 2 félkövér, 3 mindkettő) -> font ID
    int nextId = 1, docId, fontId, imageId, align, alpha = 255;
    double egyseg = 1, textSize = 12, lineWidth = 1;
    XColor textColor = XColors.Black, lineColor = XColors.Black;
    XGraphics gfx;
    PdfPage gfxPage;

    static PDFLibrary() {
      GlobalFontSettings.UseWindowsFontsUnderWindows = true;
      if(GlobalFontSettings.FallbackFontResolver == null) GlobalFontSettings.FallbackFontResolver = new RendszerFontok();
    }

    public PDFLibrary(string dllFileName) { }
    public bool LibraryLoaded() { return true; }
    public int UnlockKey(string licenseKey) { return 0; }
    public int SetMeasurementUnits(int measurementUnits) {
      egyseg = measurementUnits == 1 ? 72 / 25.4 : measurementUnits == 2 ? 72 : 1;
      return 1;
    }
    public int CompressFonts(int compress) {
      if(Doc != null) Irt().Options.CompressContentStreams = compress == 1;
      return 1;
    }

    PdfDocument Doc { get { return docs.TryGetValue(docId, out var d) ? d.Doc : null; } }
    PdfPage Page { get { var d = docs[docId]; return d.Doc.Pages[d.Lap - 1]; } }

    int AddDoc(PdfDocument doc) {
      Release();
      docId = nextId++;
      docs[docId] = new Dokumentum { Doc = doc };
      return docId;
    }
    public int NewDocument() {
      var doc = new PdfDocument();
      doc.AddPage().Size = PdfSharp.PageSize.A4;
      return AddDoc(doc);
    }
    public int SelectedDocument() { return docId; }
    public int SelectDocument(int documentID) {
      if(!docs.ContainsKey(documentID)) return 0;
      if(documentID != docId) Release();
      docId = documentID;
      return 1;
    }
    // File lists for merging (egyenlegkozlo merges the per-partner PDFs): a named list of files, merged page by page.
    readonly Dictionary<string, List<string>> fileLists = new Dictionary<string, List<string>>();
    public int AddToFileList(string listName, string fileName) {
      if(!fileLists.TryGetValue(listName, out var l)) fileLists[listName] = l = new List<string>();
      l.Add(fileName);
      return l.Count;
    }
    public int ClearFileList(string listName) {
      fileLists.Remove(listName);
      return 1;
    }
    public int MergeFileListFast(string listName, string outputFileName) {
      if(!fileLists.TryGetValue(listName, out var l) || l.Count == 0) return 0;
      try {
        using(var cel = new PdfDocument()) {
          foreach(var f in l)
            using(var forras = PdfReader.Open(f, PdfDocumentOpenMode.Import))
              foreach(var oldal in forras.Pages) cel.AddPage(oldal);
          cel.Save(outputFileName);
        }
        return 1;
      }
      catch(Exception) { return 0; }
    }
    public int LoadFromFile(string fileName, string password) {
      try {
        AddDoc(string.IsNullOrEmpty(password) ? PdfReader.Open(fileName, PdfDocumentOpenMode.Modify) : PdfReader.Open(fileName, password, PdfDocumentOpenMode.Modify));
        return 1;
      }
      catch(Exception) { return 0; }
    }
    // PDFsharp saves a document once; the saved bytes are kept, and a change after saving reopens them.
    public byte[] SaveToString() {
      Release();
      var d = docs[docId];
      if(d.Mentett == null) {
        using(var ms = new MemoryStream()) {
          d.Doc.Save(ms, false);
          d.Mentett = ms.ToArray();
        }
      }
      return d.Mentett;
    }
    PdfDocument Irt() {
      var d = docs[docId];
      if(d.Mentett != null) {
        d.Doc = PdfReader.Open(new MemoryStream(d.Mentett), d.Jelszo, PdfDocumentOpenMode.Modify);
        d.Mentett = null;
      }
      return d.Doc;
    }
    public int SaveToFile(string fileName) {
      try {
        File.WriteAllBytes(fileName, SaveToString());
        return 1;
      }
      catch(Exception) { return 0; }
    }

    // Bits of the PDF permission word (PDF 1.7, table 22): print, modify, copy, annotate, fill forms, accessibility copy, assemble, full print.
    public int EncodePermissions(int canPrint, int canCopy, int canChange, int canAddNotes, int canFillFields, int canCopyAccess, int canAssemble, int canPrintFull) {
      return (canPrint == 1 ? 4 : 0) | (canChange == 1 ? 8 : 0) | (canCopy == 1 ? 16 : 0) | (canAddNotes == 1 ? 32 : 0)
        | (canFillFields == 1 ? 256 : 0) | (canCopyAccess == 1 ? 512 : 0) | (canAssemble == 1 ? 1024 : 0) | (canPrintFull == 1 ? 2048 : 0);
    }
    // strength 0 = 40 bit RC4, 1 = 128 bit; an empty owner password gets a random one, so that the permissions hold.
    // PDFsharp sets no accessibility-copy bit of its own: it follows the others.
    public int Encrypt(string owner, string user, int strength, int permissions) {
      var s = Irt().SecuritySettings;
      s.OwnerPassword = docs[docId].Jelszo = string.IsNullOrEmpty(owner) ? Guid.NewGuid().ToString("N") : owner;
      if(!string.IsNullOrEmpty(user)) s.UserPassword = user;
      if(strength == 0) Doc.SecurityHandler.SetEncryptionToV1();
      else Doc.SecurityHandler.SetEncryptionToV2With128Bits();
      s.PermitPrint = (permissions & 4) != 0;
      s.PermitModifyDocument = (permissions & 8) != 0;
      s.PermitExtractContent = (permissions & 16) != 0;
      s.PermitAnnotations = (permissions & 32) != 0;
      s.PermitFormsFill = (permissions & 256) != 0;
      s.PermitAssembleDocument = (permissions & 1024) != 0;
      s.PermitFullQualityPrint = (permissions & 2048) != 0;
      return 1;
    }
    // A named action (e.g. "Print") run when the document opens.
    public int SetOpenActionMenu(string menuCommand) {
      var action = new PdfDictionary(Irt());
      action.Elements["/S"] = new PdfName("/Named");
      action.Elements["/N"] = new PdfName("/" + menuCommand);
      Doc.Internals.Catalog.Elements["/OpenAction"] = action;
      return 1;
    }

    // Paper names: A3, A4, A5, Letter, Legal, with " Landscape" after them for the wide side up; sizes in millimetres.
    public int SetPageSize(string paperName) {
      var n = (paperName ?? "").Trim().ToUpperInvariant();
      bool fekvo = n.EndsWith(" LANDSCAPE");
      if(fekvo) n = n.Substring(0, n.Length - 10).Trim();
      double w, h;
      switch(n) {
        case "A3": w = 297; h = 420; break;
        case "A4": w = 210; h = 297; break;
        case "A5": w = 148; h = 210; break;
        case "LETTER": w = 215.9; h = 279.4; break;
        case "LEGAL": w = 215.9; h = 355.6; break;
        default: return 0;
      }
      Release();
      Irt();
      Page.Width = XUnit.FromMillimeter(fekvo ? h : w);
      Page.Height = XUnit.FromMillimeter(fekvo ? w : h);
      return 1;
    }
    public double PageWidth() { return Page.Width.Point / egyseg; }
    public double PageHeight() { return Page.Height.Point / egyseg; }
    // The new page has the size of the selected one and becomes the selected page.
    public int NewPage() {
      var elozo = Page;
      Release();
      var p = Irt().AddPage();
      p.Width = elozo.Width;
      p.Height = elozo.Height;
      docs[docId].Lap = Doc.PageCount;
      return Doc.PageCount;
    }
    public int PageCount() { return Doc.PageCount; }
    public int SelectPage(int pageNumber) {
      if(pageNumber < 1 || pageNumber > Doc.PageCount) return 0;
      if(pageNumber != docs[docId].Lap) Release();
      docs[docId].Lap = pageNumber;
      return 1;
    }

    void Release() {
      if(gfx != null) gfx.Dispose();
      gfx = null;
      gfxPage = null;
    }
    XGraphics G {
      get {
        var p = Page;
        if(gfx == null || gfxPage != p) {
          Release();
          Irt();
          p = Page;
          gfx = XGraphics.FromPdfPage(p, XGraphicsPdfPageOptions.Append);
          gfxPage = p;
        }
        return gfx;
      }
    }
    double X(double x) { return x * egyseg; }
    double Y(double y) { return Page.Height.Point - y * egyseg; }

    // Fonts: "Arial [Bold] {1250}": the name, the style in brackets, the code page in braces.
    public int FontCount() { return fontIds.Count; }
    public int GetFontID(int index) { return index >= 1 && index <= fontIds.Count ? fontIds[index - 1] : 0; }
    public int SelectFont(int fontID) {
      if(!fonts.ContainsKey(fontID)) return 0;
      fontId = fontID;
      return 1;
    }
    public string FontName() { return fonts.TryGetValue(fontId, out var b) ? b.Nev : ""; }
    public int AddTrueTypeFont(string fontName, int embed) {
      var nev = Regex.Replace(fontName, @"\{[^}]*\}", "");
      var stilus = XFontStyleEx.Regular;
      var m = Regex.Match(nev, @"\[([^\]]*)\]");
      if(m.Success) {
        var s = m.Groups[1].Value.ToUpperInvariant();
        if(s.Contains("BOLD")) stilus |= XFontStyleEx.Bold;
        if(s.Contains("ITALIC")) stilus |= XFontStyleEx.Italic;
        nev = nev.Remove(m.Index, m.Length);
      }
      var b = new Betu { Nev = fontName, Csalad = nev.Trim(), Stilus = stilus };
      try { new XFont(b.Csalad, 10, b.Stilus); }
      catch(Exception) { return 0; }
      int id = nextId++;
      fonts[id] = b;
      fontIds.Add(id);
      fontId = id;
      return id;
    }
    XFont Font(int id = 0, XFontStyleEx? stilus = null) {
      if(!fonts.TryGetValue(id == 0 ? fontId : id, out var b)) b = new Betu { Csalad = "Arial", Stilus = XFontStyleEx.Regular };
      return new XFont(b.Csalad, textSize, stilus ?? b.Stilus, new XPdfFontOptions(PdfFontEncoding.Unicode));
    }
    public int SetHTMLNormalFont(string fontSet, int fontID) { htmlFonts[0] = fontID; return 1; }
    public int SetHTMLItalicFont(string fontSet, int fontID) { htmlFonts[1] = fontID; return 1; }
    public int SetHTMLBoldFont(string fontSet, int fontID) { htmlFonts[2] = fontID; return 1; }
    public int SetHTMLBoldItalicFont(string fontSet, int fontID) { htmlFonts[3] = fontID; return 1; }

    public int SetTextSize(double size) { textSize = size; return 1; }
    public int SetTextSpacing(double spacing) { return 1; }
    public int SetTextColor(double red, double green, double blue) { textColor = Szin(red, green, blue); return 1; }
    public int SetTextAlign(int textAlign) { align = textAlign; return 1; }
    // 0 = opaque .. 100 = invisible
    public int SetTransparency(int transparency) {
      alpha = (int)Math.Round(255 * (100 - Math.Max(0, Math.Min(100, transparency))) / 100.0);
      return 1;
    }
    static XColor Szin(double r, double g, double b) {
      Func<double, int> c = v => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
      return XColor.FromArgb(c(r), c(g), c(b));
    }
    XBrush TextBrush { get { return new XSolidBrush(XColor.FromArgb(alpha, textColor)); } }

    // Height of a line of the selected font at the selected size (ascent + descent); the line pitch of wrapped text is the font's line spacing.
    public double GetTextHeight() {
      var f = Font();
      return f.Size * (f.CellAscent + f.CellDescent) / f.Metrics.UnitsPerEm / egyseg;
    }
    double Sortav(XFont f) { return f.GetHeight() / egyseg; }
    public double GetTextWidth(string text) { return Szel(text, Font()) / egyseg; }
    // Edge 1 = top of the text above the baseline (ascent), 2 = bottom below the baseline (descent, positive).
    public double GetTextBound(int edge) {
      var f = Font();
      double em = f.Size / f.Metrics.UnitsPerEm;
      return (edge == 2 ? f.CellDescent : f.CellAscent) * em / egyseg;
    }
    static XGraphics meres;
    static double Szel(string s, XFont f) {
      if(meres == null) meres = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
      return string.IsNullOrEmpty(s) ? 0 : meres.MeasureString(s, f).Width;
    }

    public int DrawText(double left, double top, string text) {
      var f = Font();
      double x = X(left), w = Szel(text, f);
      if(align == 1) x -= w / 2;
      else if(align == 2) x -= w;
      G.DrawString(text ?? "", f, TextBrush, x, Y(top), XStringFormats.BaseLineLeft);
      return 1;
    }
    // Turned anticlockwise by angle degrees about the start of its baseline.
    public int DrawRotatedText(double left, double top, double angle, string text) {
      var g = G;
      var state = g.Save();
      g.RotateAtTransform(-angle, new XPoint(X(left), Y(top)));
      g.DrawString(text ?? "", Font(), TextBrush, X(left), Y(top), XStringFormats.BaseLineLeft);
      g.Restore(state);
      return 1;
    }

    // Lines of text no wider than width (points): broken at the delimiter, a word wider than the line at a character.
    static List<string> Sorok(string text, double width, XFont f, string delimiter = " ") {
      var sorok = new List<string>();
      if(string.IsNullOrEmpty(delimiter)) delimiter = " ";
      foreach(var bekezdes in (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n')) {
        string sor = null;
        foreach(var szo0 in bekezdes.Split(new[] { delimiter }, StringSplitOptions.None)) {
          var szo = szo0;
          var probe = sor == null ? szo : sor + delimiter + szo;
          if(Szel(probe, f) <= width || sor == null && szo.Length <= 1) { sor = probe; continue; }
          if(sor != null) sorok.Add(sor);
          while(szo.Length > 1 && Szel(szo, f) > width) {
            int n = 1;
            while(n < szo.Length - 1 && Szel(szo.Substring(0, n + 1), f) <= width) n++;
            sorok.Add(szo.Substring(0, n));
            szo = szo.Substring(n);
          }
          sor = szo;
        }
        sorok.Add(sor ?? "");
      }
      return sorok;
    }
    public string GetWrappedTextBreakString(double width, string delimiter, string text) {
      return string.Join("\r\n", Sorok(text, X(width), Font(), delimiter));
    }
    public double GetWrappedTextHeight(double width, string text) {
      var f = Font();
      return Sorok(text, X(width), f).Count * Sortav(f);
    }
    public int DrawWrappedText(double left, double top, double width, string text) {
      var f = Font();
      double y = Y(top), w = X(width);
      foreach(var sor in Sorok(text, w, f)) {
        double x = X(left), sz = Szel(sor, f);
        if(align == 1) x += (w - sz) / 2;
        else if(align == 2) x += w - sz;
        G.DrawString(sor, f, TextBrush, x, y, XStringFormats.TopLeft);
        y += f.GetHeight();
      }
      return 1;
    }

    // HTML text: words with their style (0 normal, 1 italic, 2 bold, 3 both), laid in lines as wide as width.
    class Szo { public string Szoveg; public int Stilus; public bool Ujsor; }
    static List<Szo> HtmlSzavak(string html) {
      var szavak = new List<Szo>();
      int b = 0, i = 0;
      bool ujsor = false;
      foreach(Match m in Regex.Matches(html ?? "", @"<(/?)\s*([a-zA-Z]+)[^>]*>|[^<\s]+|\s+")) {
        if(m.Groups[2].Success) {
          var tag = m.Groups[2].Value.ToLowerInvariant();
          int d = m.Groups[1].Value == "/" ? -1 : 1;
          if(tag == "b" || tag == "strong") b = Math.Max(0, b + d);
          else if(tag == "i" || tag == "em") i = Math.Max(0, i + d);
          else if(tag == "br" || tag == "p" && szavak.Count > 0) ujsor = true;
        }
        else if(!string.IsNullOrWhiteSpace(m.Value)) {
          szavak.Add(new Szo { Szoveg = System.Net.WebUtility.HtmlDecode(m.Value), Stilus = (i > 0 ? 1 : 0) | (b > 0 ? 2 : 0), Ujsor = ujsor });
          ujsor = false;
        }
      }
      return szavak;
    }
    XFont HtmlFont(int stilus) {
      var s = (XFontStyleEx)((stilus & 2) != 0 ? 1 : 0) | ((stilus & 1) != 0 ? XFontStyleEx.Italic : 0);
      return htmlFonts.TryGetValue(stilus, out var id) && fonts.ContainsKey(id) ? Font(id) : Font(0, s);
    }
    List<List<Szo>> HtmlSorok(string html, double width) {
      var sorok = new List<List<Szo>> { new List<Szo>() };
      double x = 0;
      foreach(var sz in HtmlSzavak(html)) {
        var f = HtmlFont(sz.Stilus);
        double w = Szel(sz.Szoveg, f), space = Szel(" ", f);
        var sor = sorok[sorok.Count - 1];
        if(sz.Ujsor || sor.Count > 0 && x + space + w > width) { sor = new List<Szo>(); sorok.Add(sor); x = 0; }
        else if(sor.Count > 0) x += space;
        sor.Add(sz);
        x += w;
      }
      return sorok;
    }
    double HtmlSorMagassag(List<Szo> sor) {
      return sor.Count == 0 ? HtmlFont(0).GetHeight() : sor.Max(s => HtmlFont(s.Stilus).GetHeight());
    }
    public double GetHTMLTextHeight(double width, string htmlText) {
      return HtmlSorok(htmlText, X(width)).Sum(HtmlSorMagassag) / egyseg;
    }
    int HtmlRajzol(double left, double top, double width, double height, string htmlText) {
      double y = Y(top), w = X(width), alj = height < 0 ? double.MaxValue : Y(top) + X(height);
      int rajzolt = 0;
      foreach(var sor in HtmlSorok(htmlText, w)) {
        double h = HtmlSorMagassag(sor);
        if(y + h > alj) break;
        double sz = sor.Sum(s => Szel(s.Szoveg, HtmlFont(s.Stilus))) + Math.Max(0, sor.Count - 1) * Szel(" ", HtmlFont(0));
        double x = X(left) + (align == 1 ? (w - sz) / 2 : align == 2 ? w - sz : 0);
        foreach(var s in sor) {
          var f = HtmlFont(s.Stilus);
          G.DrawString(s.Szoveg, f, TextBrush, x, y, XStringFormats.TopLeft);
          x += Szel(s.Szoveg, f) + Szel(" ", f);
        }
        y += h;
        rajzolt++;
      }
      return rajzolt;
    }
    public int DrawHTMLText(double left, double top, double width, string htmlText) {
      HtmlRajzol(left, top, width, -1, htmlText);
      return 1;
    }
    // Draws the lines that fit in the box; answers the number of lines drawn.
    public int DrawHTMLTextBox(double left, double top, double width, double height, string htmlText) {
      return HtmlRajzol(left, top, width, height, htmlText);
    }

    // A bookmark at the top of the outline tree (parent 0) or under the given one, pointing at destPosition on destPage.
    readonly Dictionary<int, PdfOutline> outlines = new Dictionary<int, PdfOutline>();
    public int NewOutline(int parent, string title, int destPage, double destPosition) {
      if(destPage < 1 || destPage > Irt().PageCount) return 0;
      var o = new PdfOutline(title, Doc.Pages[destPage - 1], true) { PageDestinationType = PdfPageDestinationType.Xyz, Top = destPosition * egyseg };
      if(outlines.TryGetValue(parent, out var szulo)) szulo.Outlines.Add(o);
      else Doc.Outlines.Add(o);
      int id = nextId++;
      outlines[id] = o;
      return id;
    }
    public int AddLinkToWeb(double left, double top, double width, double height, string link, int options) {
      Irt();
      Page.AddWebLink(new PdfRectangle(new XPoint(X(left), (top - height) * egyseg), new XPoint(X(left + width), top * egyseg)), link);
      return 1;
    }

    public int SetLineColor(double red, double green, double blue) { lineColor = Szin(red, green, blue); return 1; }
    public int SetLineWidth(double width) { lineWidth = width; return 1; }
    public int DrawLine(double startH, double startV, double endH, double endV) {
      G.DrawLine(new XPen(XColor.FromArgb(alpha, lineColor), X(lineWidth)), X(startH), Y(startV), X(endH), Y(endV));
      return 1;
    }

    public int AddImageFromFile(string fileName, int options) {
      try {
        var img = XImage.FromFile(fileName);
        imageId = nextId++;
        images[imageId] = img;
        return imageId;
      }
      catch(Exception) { return 0; }
    }
    public int SelectImage(int imageID) {
      if(!images.ContainsKey(imageID)) return 0;
      imageId = imageID;
      return 1;
    }
    public int DrawImage(double left, double top, double width, double height) {
      if(!images.TryGetValue(imageId, out var img)) return 0;
      G.DrawImage(img, X(left), Y(top), X(width), X(height));
      return 1;
    }

    // Font files for PDFsharp where Windows can't give them: fontconfig's best match for the family and style.
    class RendszerFontok : IFontResolver {
      readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
      public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) {
        var file = FcMatch(familyName + ":weight=" + (isBold ? "bold" : "regular") + ":slant=" + (isItalic ? "italic" : "roman"));
        if(file == null || !File.Exists(file)) return null;
        if(!cache.ContainsKey(file)) cache[file] = File.ReadAllBytes(file);
        var nev = Path.GetFileNameWithoutExtension(file).ToLowerInvariant();
        bool fb = nev.Contains("bold"), fi = nev.Contains("italic") || nev.Contains("oblique");
        return new FontResolverInfo(file, isBold && !fb, isItalic && !fi);
      }
      public byte[] GetFont(string faceName) { return cache.TryGetValue(faceName, out var b) ? b : File.ReadAllBytes(faceName); }
      static string FcMatch(string minta) {
        try {
          var psi = new ProcessStartInfo("fc-match", "-f \"%{file}\" \"" + minta + "\"") { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
          using(var p = Process.Start(psi)) {
            var s = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return s.Length > 0 ? s : null;
          }
        }
        catch(Exception) { return null; }
      }
    }
  }
}
