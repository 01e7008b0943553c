/*
 * Loads a plugin assembly whose file name is given in dllname and hosts its
 * kontirplugin.plmainwindow object as this window's content. On load, the window finds the type,
 * reads an id, a title and a size from it by reflection, and passes it values from prgvar. It then
 * centers itself over Owner. The plugin is shown only if its id is empty or appears in
 * prgvar.Guidk.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Linq;

namespace kontirdotnet
{
    public partial class PluginLoad : Window
    {
        /// <summary>
        /// File name appended to prgvar.AbsPath(); it must be set before the window loads, since
        /// Window_Loaded reads it.
        /// </summary>
        public string dllname;
        public PluginLoad()
        {
            dllname = string.Empty ;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {

                if (File.Exists(prgvar.AbsPath() + dllname))
                {
                    Assembly dllAssembly = Assembly.LoadFrom(prgvar.AbsPath() + dllname);
                    if (dllAssembly != null)
                    {
                        // This instance only tests that the type exists; a second instance is
                        // created below and used.
                        Object instance = dllAssembly.CreateInstance("kontirplugin.plmainwindow");
                        if (instance != null)
                        {
                            Type constructor = dllAssembly.GetType("kontirplugin.plmainwindow");
                            object dll = Activator.CreateInstance(constructor);
                            bool dllFlag = true;
                            // Any absent method makes GetMethod return null, so Invoke throws and
                            // the catch block shows the error.
                            object id = constructor.GetMethod("Getid").Invoke(dll, new object[] { });

                            // An empty id leaves dllFlag true, so the plugin opens without a
                            // check.
                            if (!string.IsNullOrEmpty(id.ToString()))
                            {
                                // For example, with Guidk "a;b;" and id "b", the split gives [a,
                                // b] and "b" is found.
                                string GuidFound = prgvar.Guidk.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList().Find(x => x == id.ToString());
                                if (GuidFound == null) dllFlag = false;
                            }

                            object oNev = constructor.GetMethod("GetTitle").Invoke(dll, new object[] { });
                            this.Title = oNev.ToString();

                            //msql connection string
                            constructor.GetMethod("InitPluginEF").Invoke(dll, new object[] { prgvar.EFConnectionString });

                            this.Width = Convert.ToDouble(constructor.GetMethod("Width").Invoke(dll, new object[] { }));
                            // A NaN width gives a minimum of 1200; a width of 800 gives 820.
                            this.MinWidth = double.NaN.Equals(Width) ? 1200 : Width + 20;
                            this.Height = Convert.ToDouble(constructor.GetMethod("Height").Invoke(dll, new object[] { }));
                            this.MinHeight = double.NaN.Equals(Height) ? 700 : Height + 20;

                            constructor.GetMethod("UserId").Invoke(dll, new object[] { prgvar.Aktuseradat.kruserid });
                            constructor.GetMethod("AktualidosId").Invoke(dll, new object[] { prgvar.Aktidoszak_id });
                            constructor.GetMethod("ISDemo").Invoke(dll, new object[] { prgvar.IsDemo });
                            constructor.GetMethod("CegNyitasKetdigit").Invoke(dll, new object[] { prgvar.Cegnyitasbolcegadat });
                            string CegKod = prgvar.Regisztracio.Reg_ceg;

                            constructor.GetMethod("AktualCegkod").Invoke(dll, new object[] { CegKod });
                            // Owner must be set before showing, or this throws. For example, owner
                            // at 100 with width 1400 and a 1000-wide window gives Left 300.
                            this.Left = Owner.Left + (Owner.Width - this.Width) / 2;
                            this.Top = Owner.Top + (Owner.Height - this.Height) / 2;
                            // When the id check fails, a message string is shown in place of the
                            // plugin.
                            if (dllFlag)  this.Content = dll;   else   this.Content = "Az Ön jogosultsága nem megfelelő, ezért a Plugin modul nem nyitható meg!" ;
                        }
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
