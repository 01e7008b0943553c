/*
 * A window that, once loaded, loads the assembly named by dllname from the program folder. It then
 * shows a new instance of that assembly's windname type as its own content.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;

namespace kontirdotnet
{
    // A PluginLoad párja: a program mappájából a dllname szerelvény windname típusát mutatja
    public partial class PluginLoadCydano : Window
    {
        public string dllname;
        public string windname;
        public PluginLoadCydano()
        {
            dllname = string.Empty;
            windname = string.Empty;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {

                // Both fields are read only here, so they must be set before the window is shown.
                // With the empty defaults the path is just the folder itself, which File.Exists
                // rejects, so the message is shown.
                if (File.Exists(prgvar.AbsPath() + dllname))
                {
                    Assembly dllAssembly = Assembly.LoadFrom(prgvar.AbsPath() + dllname);
                    Type constructor = dllAssembly.GetType(windname);
                    // An unknown type name yields null and leaves the window empty without any
                    // message. A type with no public parameterless constructor throws and is
                    // caught below.
                    if (constructor != null)
                    {
                        object dll = Activator.CreateInstance(constructor);
                        this.Content = dll;
                    }
                }
                else
                {
                    MessageBox.Show("Nincs megtallható a bovítmény!" + Environment.NewLine + prgvar.AbsPath() + dllname);
                }

            }
            catch (Exception e1)
            {
                MessageBox.Show("Hiba a Plugin modul betöltése közben" + Environment.NewLine + e1.Message);
            }

        }
    }
}
