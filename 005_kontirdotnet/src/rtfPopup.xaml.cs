/*
 * Shows a text in a RichTextBox with a question above it. The text is loaded as RTF when, after
 * leading whitespace, it begins with the RTF header; otherwise it is set as plain text. The Yes
 * button closes the window with DialogResult true.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace kontirdotnet
{
    /// <summary>
    /// A szolgáltatástól kapott (rtf vagy sima) szöveg megmutatása egy kérdéssel; Igen: DialogResult true.
    /// </summary>
    public partial class rtfPopup : Window
    {
        public rtfPopup(string szoveg, string kerdesszoveg)
        {
            InitializeComponent();
            kerdes.Text = kerdesszoveg;
            // A null text becomes empty, so it takes the plain-text branch and the box stays
            // empty.
            szoveg = szoveg ?? string.Empty;
            TextRange range = new TextRange(rtbox.Document.ContentStart, rtbox.Document.ContentEnd);
            if (szoveg.TrimStart().StartsWith(@"{\rtf"))
            {
                // TextRange.Load reads a stream, so the string is turned into bytes using the
                // system default encoding.
                using (MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(szoveg)))
                    range.Load(ms, DataFormats.Rtf);
            }
            else
            {
                range.Text = szoveg;
            }
        }

        private void buttonigen_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
