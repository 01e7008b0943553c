/*
 * Lists the plugin assemblies found in the program folder and opens a selected one in a modal
 * window. Each DLL is loaded by path and searched for the type
 * kontirdotnetplugin.kontirdotnetplugin implementing an interface named
 * kontirdotnetplugin.PluginInterface. Matching types are instantiated, and every call to them goes
 * through reflection on that interface by method name. Loading the list only collects file name,
 * menu name and description. Opening creates a fresh instance, pushes the connection, user,
 * period, demo flag and company data into it, checks an optional GUID against prgvar.Guidk, and
 * hosts the instance as the window content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for plugin.xaml
    /// A program mappájában lévő bővítmények (kontirdotnetplugin.kontirdotnetplugin, a saját belső
    /// kontirdotnetplugin.PluginInterface-ével) listája és megnyitása.
    /// </summary>
    public partial class plugin : UserControl
    {
        /// <summary>
        /// Backs the grid and is rebuilt on every Loaded.
        /// </summary>
        List<PluginDlls> pluginok;
        public plugin()
        {
            pluginok = new List<PluginDlls>();
            this.InitializeComponent();
        }

        // A bővítmény példánya és a belső interfésze (minden bővítmény a saját másolatát hordja, ezért reflexióval)
        private object Pluginpeldany(string dllnev, out Type pinterface)
        {
            pinterface = null;
            // LoadFrom returns the already loaded assembly for a path it has seen, so calling this
            // again for the same DLL only creates a new instance.
            Assembly dllAssembly = Assembly.LoadFrom(prgvar.AbsPath() + dllnev);
            Type tipus = dllAssembly.GetType("kontirdotnetplugin.kontirdotnetplugin");
            // When the type or the interface is missing this returns null, and the callers skip
            // the file.
            if (tipus == null) return null;
            pinterface = tipus.GetInterface("kontirdotnetplugin.PluginInterface");
            if (pinterface == null) return null;
            // The type needs a public parameterless constructor; otherwise Activator throws and
            // the caller's catch reports it.
            return Activator.CreateInstance(tipus);
        }

        private void plugin_Loaded(object sender, RoutedEventArgs e)
        {
            pluginok.Clear();
            // Every .dll in the program folder is tried, not only plugins. Files without the
            // plugin type are skipped, and non-.NET files are dropped by the
            // BadImageFormatException catch.
            foreach (string fname in Directory.GetFiles(prgvar.AbsPath(), "*.dll"))
            {
                try
                {
                    Type pinterface;
                    object dll = Pluginpeldany(Path.GetFileName(fname), out pinterface);
                    if (dll == null) continue;
                    PluginDlls sor = new PluginDlls();
                    sor.dllnev = Path.GetFileName(fname);
                    // Methods are looked up by name. A missing one makes GetMethod return null,
                    // Invoke then throws, the general catch reports it, and that file is left out
                    // of the list.
                    sor.Nev = Convert.ToString(pinterface.GetMethod("GetMenuName").Invoke(dll, new object[] { }));
                    sor.description = Convert.ToString(pinterface.GetMethod("GetDescription").Invoke(dll, new object[] { }));
                    pluginok.Add(sor);
                }
                catch (BadImageFormatException)
                {
                    // nem .NET szerelvény
                }
                catch (Exception e1)
                {
                    MessageBox.Show("Hiba a Plugin modul betöltése közben" + Environment.NewLine + fname + Environment.NewLine + e1.Message);
                }
            }
            // Setting null first makes the grid re-read the same list instance, because assigning
            // an identical reference would not refresh it.
            dgpluginok.ItemsSource = null;
            dgpluginok.ItemsSource = pluginok;
            if (pluginok.Count > 0) dgpluginok.SelectedIndex = 0;
        }

        private void btnmegnyit_Click(object sender, RoutedEventArgs e)
        {
            PluginDlls sor = dgpluginok.SelectedItem as PluginDlls;
            if (sor == null) return;
            try
            {
                Type pinterface;
                // Each open builds a new instance, separate from the one used while listing.
                object dll = Pluginpeldany(sor.dllnev, out pinterface);
                if (dll == null) return;
                // All setters run before the GUID check and before the window is built, so the
                // plugin has its context before it is shown.
                pinterface.GetMethod("SetConnectionString").Invoke(dll, new object[] { prgvar.EFConnectionString });
                pinterface.GetMethod("SetUserid").Invoke(dll, new object[] { prgvar.Aktuseradat.kruserid });
                pinterface.GetMethod("SetAktidoszakid").Invoke(dll, new object[] { (int)prgvar.Aktidoszak_id });
                pinterface.GetMethod("SetIsDemo").Invoke(dll, new object[] { prgvar.IsDemo });
                pinterface.GetMethod("SetCegnev").Invoke(dll, new object[] { prgvar.Cegnev });
                pinterface.GetMethod("SetListarakerulocegnev").Invoke(dll, new object[] { prgvar.Listarakerulocegnev });
                pinterface.GetMethod("SetCegadat").Invoke(dll, new object[] { prgvar.Cegnyitasbolcegadat });
                // azonosítóval (GetGUID) jelölt bővítmény csak akkor nyílik meg, ha a jogosultságok (prgvar.Guidk) között van, ahogy a PluginLoad-ban
                bool dllFlag = true;
                // Convert.ToString of a null result gives an empty string, which means no
                // restriction. Otherwise the id must equal one entry of the semicolon-separated
                // prgvar.Guidk exactly; for example, Guidk "a;b" admits "b" but not "B".
                string id = Convert.ToString(pinterface.GetMethod("GetGUID").Invoke(dll, new object[] { }));
                if (!string.IsNullOrEmpty(id))
                {
                    string GuidFound = prgvar.Guidk.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList().Find(x => x == id);
                    if (GuidFound == null) dllFlag = false;
                }
                Window win = new Window();
                win.Owner = Application.Current.MainWindow;
                win.Title = Convert.ToString(pinterface.GetMethod("GetTitleText").Invoke(dll, new object[] { }));
                // The plugin-reported size gets 20 added to its width and 40 to its height, so 600
                // by 400 becomes 620 by 440.
                win.Width = Convert.ToDouble(pinterface.GetMethod("GetWidth").Invoke(dll, new object[] { })) + 20;
                win.Height = Convert.ToDouble(pinterface.GetMethod("GetHeight").Invoke(dll, new object[] { })) + 40;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Without the rights the window still opens, but it shows the refusal text instead
                // of the plugin.
                if (dllFlag) win.Content = dll; else win.Content = "Az Ön jogosultsága nem megfelelő, ezért a Plugin modul nem nyitható meg!";
                win.ShowDialog();
            }
            catch (Exception e1)
            {
                MessageBox.Show("Hiba a Plugin modul betöltése közben" + Environment.NewLine + e1.Message);
            }
        }
    }
}
