/*
 * Hosts an Acrobat PDF ActiveX viewer that fills a WinForms user control. Callers either show a
 * file fitted to the page width with the toolbar visible, or load a file and print all of it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using AxAcroPDFLib;

namespace kontirdotnet.tools
{
    public class PdfUserControl : UserControl
    {
        private IContainer components;
        private AxAcroPDF axAcroPDF2;

        public PdfUserControl()
        {
            components = null;
            InitializeComponent();
        }

        public void LoadPdf(string File)
        {
            axAcroPDF2.setViewScroll("FitH", 0f);
            axAcroPDF2.setShowToolbar(true);
            axAcroPDF2.LoadFile(File);
        }

        public void LoadPdfAndPrint(string File)
        {
            axAcroPDF2.setView("FitH");
            axAcroPDF2.LoadFile(File);
            axAcroPDF2.printAll();
        }

        /// <summary>
        /// Disposes only the embedded viewer, and the user control itself stays alive. After this
        /// call, LoadPdf or LoadPdfAndPrint would work on a disposed control.
        /// </summary>
        public void Close()
        {
            if (axAcroPDF2 != null)
                axAcroPDF2.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The viewer is set up between BeginInit and EndInit so that its saved OcxState from the
        /// resources is applied before layout resumes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfUserControl));
            axAcroPDF2 = new AxAcroPDFLib.AxAcroPDF();
            ((System.ComponentModel.ISupportInitialize)(axAcroPDF2)).BeginInit();
            SuspendLayout();
            // 
            // axAcroPDF2
            // 
            axAcroPDF2.Dock = System.Windows.Forms.DockStyle.Fill;
            axAcroPDF2.Enabled = true;
            axAcroPDF2.Location = new System.Drawing.Point(0, 0);
            axAcroPDF2.Name = "axAcroPDF2";
            axAcroPDF2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAcroPDF2.OcxState")));
            axAcroPDF2.Size = new System.Drawing.Size(150, 150);
            axAcroPDF2.TabIndex = 0;
            //
            // PdfUserControl
            // 
            Controls.Add(axAcroPDF2);
            Name = "PdfUserControl";
            ((System.ComponentModel.ISupportInitialize)(axAcroPDF2)).EndInit();
            ResumeLayout(false);
        }
    }
}
