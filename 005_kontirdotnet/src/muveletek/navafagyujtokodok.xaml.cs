/*
 * Lists the records returned by the data provider in a data grid and lets the user import an
 * .aixexport file into them. The grid is filled once the control has loaded, and the first row is
 * selected when there is any data. The import button opens a file dialog and hands the chosen file
 * to the provider with a wait cursor showing. On success, the user gets a message and the grid is
 * filled again; on failure, the provider's error text is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navafagyujtokodok.xaml
    /// </summary>
    public partial class navafagyujtokodok : UserControl
    {
        /// <summary>
        /// One provider instance, created in the constructor, serves both the grid refresh and the
        /// import.
        /// </summary>
        kontirdataprovider dbclient;
        public navafagyujtokodok()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();

            // Filling the grid waits for Loaded, so it runs once the control is shown rather than
            // inside the constructor.
            Loaded += navafagyujtokodok_Loaded;
        }
        /// <summary>
        /// Depth-first search of the visual tree for the first child of type T, also matching its
        /// Name when childName is non-empty; a T child with a different name is not searched below.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
  where T : DependencyObject
        {
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // Ha a gyermek nem az elvárt típus, akkor rekurzív mintát keresnek alatta.
                T childType = child as T;
                if (childType == null)
                {
                    // rekurzív a gyermekre hívás 
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }
        private void navafagyujtokodok_Loaded(object sender, RoutedEventArgs e)
        {
            dgitemsfrissit();
        }
        /// <summary>
        /// When the row is virtualized its container is null, so layout is updated and the item
        /// scrolled into view before asking again; the result can still be null.
        /// </summary>
        public DataGridRow GetRow(int index)
        {
            DataGridRow row = (DataGridRow)dgItems.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                dgItems.UpdateLayout();
                dgItems.ScrollIntoView(dgItems.Items[index]);
                row = (DataGridRow)dgItems.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        private void dgitemsfrissit()
        {
            {
                dgItems.ItemsSource = dbclient.GetAllAfagyujto();
                dgItems.UpdateLayout();
                // Selection is set only for a non-empty list, so an empty result leaves nothing
                // selected.
                if (((dgItems.ItemsSource as List<apeh_agy>).Count()) > 0)
                {
                    dgItems.SelectedIndex = 0;
                }
            }
        }

        private void btnimport_Click(object sender, RoutedEventArgs e)
        {
            #region importok
            bool ret = true;
            string importerror = string.Empty;
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.OpenFileDialog();



            // Filter files by extension
            dlg.Filter = "AIX export(*.aixexport)|*.aixexport";
            bool? result = dlg.ShowDialog();



            // ShowDialog returns null or false when the dialog is cancelled, and only true goes
            // on.
            if (result == true)
            {
                string ext = System.IO.Path.GetExtension(dlg.FileName).ToLower();

                string filename = dlg.FileName;
                if (ext == ".aixexport")
                {
                    // The wait cursor stays in effect while the import runs, and the override is
                    // disposed when the block ends.
                    using (new StackedCursorOverride(Cursors.Wait))

                    {
                        // importerror is passed by ref so the provider can fill in the text shown
                        // on failure.
                        ret = dbclient.AixConvertAndImport(filename, ref importerror);
                    }

                }


                if (ret)
                {
                    MessageBox.Show("Az import sikeres volt! ");
                    // Refreshing reloads the grid so it shows the imported records.
                    dgitemsfrissit();

                }
                else
                {
                    MessageBox.Show("Voltak hibák! " + importerror);

                }
            }
            #endregion importok
        }
    }
}
