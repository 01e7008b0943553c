/*
 * Asks for a mask and a count used to duplicate an asset. OK requires a {9…} placeholder in the
 * mask and a count of at least 1. It then publishes the number of 9s in nulladarab and the mask
 * with that placeholder normalised to {999} in maskstr. The caller reads both public fields after
 * DialogResult true.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
namespace kontirdotnet.torzsek
{
    // egy eszköz többszörözése: a maszk {999} része helyére kerül a sorszám, annyi jegyre nullákkal kitöltve, ahány 9-es áll a kapcsos zárójelben
    public partial class eszktobbszoroz : Window
    {
        public int nulladarab;
        public string maskstr;
        public eszktobbszoroz()
        {
            nulladarab = 0;
            maskstr = String.Empty;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            mask.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Only the first {9+} group counts. For "GEP-{9999}" the match sits at index 4 with
            // length 6, and Groups[1] is "9999".
            Match m = Regex.Match(mask.Text.Trim(), "{(9+)}");
            string error = String.Empty;
            if (!m.Success)
                error += "A maszkban nincs {999} alakú sorszámhely!" + Environment.NewLine;
            // Rejects a count of 0 or below. Both errors are gathered so they appear in one
            // message.
            if (db.Value < 1)
                error += "Nem adtál meg darabszámot!" + Environment.NewLine;
            if (error != String.Empty)
            {
                MessageBox.Show(this, error, "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                mask.Focus();
                return;
            }
            // For "GEP-{9999}", nulladarab becomes 4 and maskstr becomes "GEP-{999}". The padding
            // width therefore lives only in nulladarab.
            nulladarab = m.Groups[1].Value.Length;
            maskstr = mask.Text.Trim().Remove(m.Index, m.Length).Insert(m.Index, "{999}");
            this.DialogResult = true;
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
