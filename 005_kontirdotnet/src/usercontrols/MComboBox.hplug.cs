/*
 * Adds currency-list helpers to MComboBox. Devizakbetolt binds a devizatip list displayed by
 * devrovnev and selects its first row. selectedstring and selectedstringT read the selected name
 * or its first character, while devselect and S20toCombo select rows by full name or by prefix.
 * The two selectors cast ItemsSource back to List<devizatip>, so Devizakbetolt must run first.
 */
using System.Collections.Generic;

namespace kontirdotnet.usercontrols
{
    // a 002 bankkivonat plug-in oldal (kontirdotnetplugin) hívásai: a konyvel ablak kódjának mintájára
    // (konyveles_konyv.xaml.cs: ItemsSource/DisplayMemberPath; konyvel.KontirsaveControlbol.cs: s20 = devrovnev.Substring(0, 1);
    // konyveles/MainForm.cs: TetelDevComboSelect, S20toCombo)
    public partial class MComboBox
    {
        public void Devizakbetolt(List<devizatip> lista)
        {
            combo.ItemsSource = lista;
            combo.DisplayMemberPath = "devrovnev";
            combo.SelectedIndex = 0;
        }

        public string selectedstring()
        {
            return (combo.SelectedItem as devizatip)?.devrovnev;
        }

        public string selectedstringT()
        {
            // Returns null when nothing is selected; for a selected name "ABC" it returns "A".
            return selectedstring()?.Substring(0, 1);
        }

        public void devselect(string dnev)
        {
            //valasztott devizanev
            if (!(string.IsNullOrEmpty(dnev)))
            {
                // The loop does not stop at a match, so with duplicate names the last one stays
                // selected. When nothing matches, the selection is unchanged.
                foreach (devizatip d in (combo.ItemsSource as List<devizatip>))
                {
                    if (d.devrovnev == dnev)
                        combo.SelectedItem = d;
                }
            }
            //nincs valasztott devizanev
            else
            { combo.SelectedIndex = 0; }
        }

        // selectedstringT visszafelé: a jelleg kezdőbetűje szerinti sor
        public void S20toCombo(string s20)
        {
            // An empty or null s20 leaves the selection as it is.
            if (string.IsNullOrEmpty(s20)) return;
            foreach (devizatip d in (combo.ItemsSource as List<devizatip>))
            {
                // Every name starting with s20 matches, and the last match in the list wins. For
                // example, "A" among "AB" and "AC" selects "AC".
                if (d.devrovnev.StartsWith(s20))
                    combo.SelectedItem = d;
            }
        }
    }
}
