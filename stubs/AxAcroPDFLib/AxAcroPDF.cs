// Stand-in for AxAcroPDFLib.AxAcroPDF, the Adobe Reader ActiveX viewer (a host program, not rebuilt).
// A plain WinForms control: LoadFile hands the file to the system's PDF viewer and shows its name here,
// printAll hands it to the system's "print" verb. The view settings of the embedded viewer have nothing to act on.
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control, ISupportInitialize
    {
        private string fajl;

        public AxHost.State OcxState { get; set; }

        public bool LoadFile(string fileName)
        {
            if (!File.Exists(fileName)) return false;
            fajl = fileName;
            Text = fileName;
            Invalidate();
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            return true;
        }

        public void printAll()
        {
            if (fajl != null)
                Process.Start(new ProcessStartInfo(fajl) { UseShellExecute = true, Verb = "print" });
        }

        public void setView(string viewMode)
        {
        }

        public void setViewScroll(string viewMode, float offset)
        {
        }

        public void setShowToolbar(bool on)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
