using System.Windows;

namespace kontirdotnet
{
    /// <summary>
    /// Dokumentum fő- és alkategória nevének bekérése (dokpopup: új, módosítás)
    /// </summary>
    public partial class kategoriaPopup : Window
    {
        public kategoriaPopup()
        {
            InitializeComponent();
            Loaded += (s, e) => tb_nev.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btOk)
            {
                if (string.IsNullOrWhiteSpace(tb_nev.Text))
                {
                    MessageBox.Show("A név nem lehet üres!");
                    return;
                }
                tb_nev.Text = tb_nev.Text.Trim();
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
        }
    }
}
