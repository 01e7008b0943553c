// Stand-in for Spire.Pdf.Graphics.PdfTextAlignment (E-iceblue Spire.PDF, commercial, not served):
// the only Spire.Pdf name the project's files use (as a cell alignment handed to their own PDF report).
namespace Spire.Pdf.Graphics
{
    public enum PdfTextAlignment
    {
        Left
    }
}
