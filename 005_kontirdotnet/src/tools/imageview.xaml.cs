/*
 * Shows one image file in a dialog. The constructor only stores the path, and loading waits until
 * the window has loaded and the viewer control has been added to the panel st.
 */
using System.Windows;

namespace kontirdotnet.tools
{
    /// <summary>
    /// Interaction logic for imageview.xaml
    /// </summary>
    public partial class imageview : Window
    {
        private string _filename = string.Empty;

        private imageviewusercontrol host = new imageviewusercontrol();

        public imageview(string Filename)
        {
            InitializeComponent();
            _filename = Filename;
        }





        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            st.Children.Add(host);
            host.ImageLoad(_filename);
        }

        private void buttonClose1_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window that was opened with ShowDialog.
            DialogResult = true;
        }

    }

}
