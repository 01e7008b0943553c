/*
 * A dialog that fills the cbfiles combo box with the names of the .xlsx files in the folder
 * returned by prgvar.TemplatePathCeg() and preselects the entry equal to exc_template_file. It can
 * also import a workbook into that folder. An import copies the file, stores its name in
 * exc_template_file and reloads the list, so the new file shows up selected. OK and Cancel only
 * set DialogResult, so the caller reads the public fields and controls once the dialog closes.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace kontirdotnet.listak
{
    public partial class kexfejPopup : Window
    {
        private string error;
        public int kexfejid;
        /// <summary>
        /// Holds a bare file name with no folder, because it is compared with the combo items,
        /// which are names only.
        /// </summary>
        public string exc_template_file;
        public kexfejPopup()
        {
            error = string.Empty;
            kexfejid = 0;
            exc_template_file = string.Empty;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);

        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            filesload();

        }
        private void filesload()
        {
            string[] files = Directory.GetFiles(prgvar.TemplatePathCeg(), "*.xlsx");
            List<string> coll = new List<string>();
            foreach (string file in files)
            {
                coll.Add(Path.GetFileName(file));
            }
            this.cbfiles.ItemsSource = coll;
            // If no name matches, the combo keeps no selection, since assigning a new ItemsSource
            // clears the previous one.
            foreach (string item in this.cbfiles.ItemsSource as List<string>)
            {
                if (item == this.exc_template_file) this.cbfiles.SelectedItem = item;
            }
            this.textBoxnev.Focus();
        }
        void btOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btn_imp_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".xlsx";
            openFileDialog.Filter = "Excel Files (*.xlsx)|*.xlsx";
            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                string sourceFileName = Path.GetFileName(openFileDialog.FileName);
                // An existing template is never overwritten. On a name clash, a message is shown
                // and the list and selection stay as they were.
                if (!File.Exists(prgvar.TemplatePathCeg() + sourceFileName))
                {
                    File.Copy(openFileDialog.FileName, prgvar.TemplatePathCeg() + sourceFileName);
                    // This is set before filesload runs so that the reload selects the file just
                    // imported.
                    this.exc_template_file = sourceFileName;
                    filesload();
                }
                else
                {
                    MessageBox.Show("Azonos fájlnevű sablon van, legyen másé!");
                }
            }


        }
    }
}
