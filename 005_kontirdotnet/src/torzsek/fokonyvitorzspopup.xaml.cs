/*
 * A WPF dialog that creates or edits one account record for a period. The caller sets idoszak_id,
 * newormodi and f01 before showing it. When f01 is not empty, Loaded reads that record and fills
 * the controls. OK validates the fields, builds a fresh record and passes it with newormodi to
 * SzamlatukorMuv, and on success closes with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.torzsek
{
	public partial class fokonyvitorzspopup : Window
	{
		kontirdataprovider dbclient = new kontirdataprovider();
		public int idoszak_id;
		public short newormodi;
		public string f01;
		public szamlatukor adat;

		public fokonyvitorzspopup()
		{
			idoszak_id = 0;
			newormodi = 0;
			f01 = string.Empty;
			adat = new szamlatukor();
			InitializeComponent();
			this.Loaded += fokonyvitorzspopup_Loaded;
		}

		private void fokonyvitorzspopup_Loaded(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(f01))
			{
				adat = dbclient.EgySzamlatukoradatKiolvas(null, idoszak_id, f01);
				tb_f01.Text = adat.f01;
				cb_f00.IsChecked = (adat.f00 == "I");
				tb_f02.Text = adat.f02;
				tb_idegen.Text = adat.idegen;
				// The account number is locked because it was the key used to read the record.
				tb_f01.IsEnabled = false;
				// The checkbox can only change while hasznalt is 0.
				cb_f00.IsEnabled = (adat.hasznalt == 0);
				radioButton1.IsChecked = (adat.egyenleg == 1);
                radioButton2.IsChecked = (adat.egyenleg == 2);
				tb_f02.Focus();
            }
			else 
			{ 
				tb_f01.Focus(); 
			}
		}

		private void btOk_Click(object sender, RoutedEventArgs e)
		{
			// Both buttons share this handler, and setting DialogResult closes the window.
			if (sender == btCancel) DialogResult = false;
			if (sender == btOk)
			{
				if (string.IsNullOrEmpty(tb_f01.Text)) 
				{ 
					MessageBox.Show("A számlaszámot meg kell adni!"); 
					if (tb_f01.IsEnabled) tb_f01.Focus(); 
				}
				else if (string.IsNullOrEmpty(tb_f02.Text))
				{
					MessageBox.Show("A számlaszám/főkönyvi számla elnevezését meg kell adni!");
					if (tb_f02.IsEnabled) tb_f02.Focus();
				}
				else
				{
					szamlatukor adat = new szamlatukor();
					// If neither radio button is checked, 2 is stored.
					adat.egyenleg = (short)((radioButton1.IsChecked == true) ? 1 : 2);
				    adat.f00 = ((cb_f00.IsChecked == true) ? "I" : "N");
					adat.f01 = tb_f01.Text;
					adat.f02 = tb_f02.Text;
					// hasznalt has no control, so it comes from the loaded record, or from the
					// default record for a new entry.
					adat.hasznalt = this.adat.hasznalt;
					
					adat.idegen = tb_idegen.Text;
					adat.idoszak_azonosito = (short)idoszak_id;
					if (dbclient.SzamlatukorMuv(adat, newormodi))
					{
						// f01 is written back so the caller can read the saved number.
						f01 = adat.f01;
						DialogResult = true;
					}
					else
					{
						MessageBox.Show("Hiba történt az adatok feldolgozáskor!");
					}
				}
			}
		}

		// csak szám bevitele
		private void tb_f01_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			string input = e.Text;
			for (int i = 0; i < input.Length; i++)
			{
				char number = input[i];
				// Any one non-digit rejects the whole input.
				if (!char.IsDigit(number))
				{
					e.Handled = true;
				}
			}
		}

    }
}
