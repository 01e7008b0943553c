/*
 * Dialog that checks a typed registration key against each entry of prgvar.REGKOD in turn and
 * closes with a true result on the first match. Cancelling closes it with false.
 */
using System;
using System.CodeDom;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using cbar;

namespace kontirdotnet.nyitowindows
{
    /// <summary>
    /// Interaction logic for windregisztral.xaml
    /// </summary>
    public partial class windregisztral : Window
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public windregisztral()
        {
            this.InitializeComponent();
            this.textBoxreg.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonsave_Click(object sender, RoutedEventArgs e)
        {
            // m advances in step with i, so REGPRGKOD[m] is the entry paired with REGKOD[i];
            // REGPRGKOD needs an entry at every index REGKOD has.
            Int32 m = 0;
            bool flag = false;
            if (string.IsNullOrEmpty(this.textBoxreg.Text))
            {
                System.Windows.MessageBox.Show("Nincs megadva a regisztrációs kulcs!", "Figyelem!");
                return;
            }

            string[] rEGKOD = prgvar.REGKOD;
            for (Int32 i = 0; i < rEGKOD.Length; i++)
            {
                regread rec = new cbar.regread();
                string item = rEGKOD[i];

                // A match needs both a successful read and a Reg_pkod equal to the paired code.
                if (rec.regread_string(this.textBoxreg.Text, item) && rec.Reg_pkod == prgvar.REGPRGKOD[m])
                {
                    // For Reg_ver 255 or 254 with ntlic at zero, the dialog stays open, but flag
                    // is still set, so the wrong-key message is skipped.
                    if (strproc.Eleme_e(rec.Reg_ver, new int[] { 255, 254 }) && this.ntlic.Value == 0.0)
                    {
                        System.Windows.MessageBox.Show("Keszletezős regisztrációhoz add meg a regisztrált felhasználók számát!", "Figyelem!");
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Sikeres regisztráció a következő cégnévvel: " + Environment.NewLine + rec.Reg_ceg);
                        base.DialogResult = true;
                    }
                    flag = true;
                    break;
                }

                m++;
            }

            if (!flag)
            {
                System.Windows.MessageBox.Show("Nem helyes a kulcs!", "Figyelem!");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonse_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and returns false from ShowDialog.
            base.DialogResult = false;
        }
    }
}
