// Stand-in for Debenu Quick PDF Library 10.14 (DebenuPDFLibraryDLL1014.PDFLibrary): only the members TPDFReport calls.
namespace DebenuPDFLibraryDLL1014 {
  public class PDFLibrary {
    public PDFLibrary(string dllFileName) { }
    public bool LibraryLoaded() { return true; }
    public int UnlockKey(string licenseKey) { return 0; }
    public int SetMeasurementUnits(int measurementUnits) { return 1; }
    public int CompressFonts(int compress) { return 1; }
    public int NewDocument() { return 1; }
    public int SelectedDocument() { return 1; }
    public int SelectDocument(int documentID) { return 1; }
    public int LoadFromFile(string fileName, string password) { return 0; }
    public int SaveToFile(string fileName) { return 0; }
    public byte[] SaveToString() { return new byte[0]; }
    public int EncodePermissions(int canPrint, int canCopy, int canChange, int canAddNotes, int canFillFields, int canCopyAccess, int canAssemble, int canPrintFull) { return 0; }
    public int Encrypt(string owner, string user, int strength, int permissions) { return 1; }
    public int SetOpenActionMenu(string menuCommand) { return 1; }
    public int SetPageSize(string paperName) { return 1; }
    public double PageWidth() { return 0; }
    public double PageHeight() { return 0; }
    public int NewPage() { return 1; }
    public int PageCount() { return 1; }
    public int SelectPage(int pageNumber) { return 1; }
    public int FontCount() { return 0; }
    public int GetFontID(int index) { return 0; }
    public int SelectFont(int fontID) { return 1; }
    public string FontName() { return ""; }
    public int AddTrueTypeFont(string fontName, int embed) { return 0; }
    public int SetHTMLNormalFont(string fontSet, int fontID) { return 1; }
    public int SetHTMLItalicFont(string fontSet, int fontID) { return 1; }
    public int SetHTMLBoldFont(string fontSet, int fontID) { return 1; }
    public int SetHTMLBoldItalicFont(string fontSet, int fontID) { return 1; }
    public int SetTextSize(double textSize) { return 1; }
    public int SetTextSpacing(double spacing) { return 1; }
    public int SetTextColor(double red, double green, double blue) { return 1; }
    public int SetTextAlign(int textAlign) { return 1; }
    public int SetTransparency(int transparency) { return 1; }
    public double GetTextHeight() { return 0; }
    public double GetTextWidth(string text) { return 0; }
    public double GetTextBound(int edge) { return 0; }
    public int DrawText(double left, double top, string text) { return 1; }
    public int DrawRotatedText(double left, double top, double angle, string text) { return 1; }
    public string GetWrappedTextBreakString(double width, string delimiter, string text) { return text; }
    public double GetWrappedTextHeight(double width, string text) { return 0; }
    public int DrawWrappedText(double left, double top, double width, string text) { return 1; }
    public double GetHTMLTextHeight(double width, string htmlText) { return 0; }
    public int DrawHTMLText(double left, double top, double width, string htmlText) { return 1; }
    public int DrawHTMLTextBox(double left, double top, double width, double height, string htmlText) { return 1; }
    public int NewOutline(int parent, string title, int destPage, double destPosition) { return 1; }
    public int AddLinkToWeb(double left, double top, double width, double height, string link, int options) { return 1; }
    public int SetLineColor(double red, double green, double blue) { return 1; }
    public int SetLineWidth(double lineWidth) { return 1; }
    public int DrawLine(double startH, double startV, double endH, double endV) { return 1; }
    public int AddImageFromFile(string fileName, int options) { return 0; }
    public int SelectImage(int imageID) { return 1; }
    public int DrawImage(double left, double top, double width, double height) { return 1; }
  }
}
