/*
 * A WPF dialog for composing a formula in the range_keplet text box. On load it fills three pick
 * lists: filtered variables from wkdc.apeh_apv plus heading rows, a fixed list of function tokens,
 * and collector codes from wkdc.apeh_agy. The Select button inserts the chosen item's token at the
 * caret of the formula box, depending on the active tab. OK substitutes variables into a formula
 * that starts with "=" and runs a syntax check, closing with a true result only if it passes. wkdc
 * must be assigned before the window loads, because OnLoaded queries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.ServiceModel;
using System.Windows.Threading;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for kexsorPopup.xaml
    /// </summary>
    public partial class kexsorPopup : Window
    {
        /// <summary>
        /// Data context that OnLoaded queries and btOk_Click hands to the evaluator; if it is still
        /// null when the window loads, OnLoaded throws a NullReferenceException.
        /// </summary>
        public kontirdataEntities wkdc;
        string error = String.Empty;
        public int felbonttipid = 0;

        public kexsorPopup()
        {
            InitializeComponent();
            // Filling the grids waits for Loaded, so a caller can set wkdc after construction but
            // before showing the window.
            Loaded += OnLoaded;
        }

        /// <summary>
        /// értékek összegyűjtése lekérdezés, konstans eredmény
        /// </summary>
        /// <returns></returns>
        public List<Fuggvenyek> GetAllFuggvenyek()
        {
            // A new list of 13 entries is built on every call; valt_nev is the token
            // btSelect_Click inserts verbatim, and valt_label holds the descriptive text.
            var op = new List<Fuggvenyek>();

            op.Add(new Fuggvenyek { valt_nev = "&ELVALASZTO;", valt_label = "-------------Szövegelválasztó------------- (pl. tabulátor /09/)" });

            op.Add(new Fuggvenyek { valt_nev  = "&SZOV;", valt_label = "--------------Szövegkarakter-------------- (pl. &SZOV;;&SZOV;,&SZOV;)" });

            op.Add(new Fuggvenyek { valt_nev = "&BLOKK_SZOV;", valt_label = "--------------Blokkszöveg--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&BLOKK_LISTA;", valt_label = "--------------Blokk lista--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&LIST;", valt_label = "--------------Aktuális lista--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&LISTGY;", valt_label = "--------------Aktuális lista, gyűjtő alak--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&BLOKK;", valt_label = "--------------Aktuális blokk--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&ADO;", valt_label = "--------------Dátum mezo--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&ADONLY;", valt_label = "--------------Dátum év hó--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&AZON;", valt_label = "--------------Azonosító--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&ALAIRE;", valt_label = "--------------Aláíró mező--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&ADO10;K;", valt_label = "--------------ÁFA %-ban--------------" });

            op.Add(new Fuggvenyek { valt_nev = "&AFAADATTARTALOM;", valt_label = "--------------ÁFA %-ban(voltkoz)--------------" });

            return op;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only variables whose valt_mezobol is 0, 1 or 100 are offered, ordered by name.
            List<apeh_apv> vlist = (from m in wkdc.apeh_apv
                                    where m.valt_mezobol == 0 || m.valt_mezobol == 1 || m.valt_mezobol == 100
                                    orderby m.valt_nev
                                    select m).ToList();

            // These heading rows exist only in this in-memory list and are never saved. Because
            // valt_nev equals the heading text, selecting one inserts "[" followed by that text.
            vlist.Add(new apeh_apv { valt_nev = "-------------Szövegelválasztó------------- (pl. tabulátor /09/)", valt_label = "-------------Szövegelválasztó------------- (pl. tabulátor /09/)" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Szövegkarakter-------------- (pl. &SZOV;;&SZOV;,&SZOV;)", valt_label = "--------------Szövegkarakter-------------- (pl. &SZOV;;&SZOV;,&SZOV;)" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Blokkszöveg--------------", valt_label = "--------------Blokkszöveg--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Blokk lista--------------", valt_label = "--------------Blokk lista--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Aktuális lista--------------", valt_label = "--------------Aktuális lista--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Aktuális lista, gyűjtő alak--------------", valt_label = "--------------Aktuális lista, gyűjtő alak--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Aktuális blokk--------------", valt_label = "--------------Aktuális blokk--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Dátum mezo--------------", valt_label = "--------------Dátum mezo--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Dátum év hó--------------", valt_label = "--------------Dátum év hó--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Azonosító--------------", valt_label = "--------------Azonosító--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------Aláíró mező--------------", valt_label = "--------------Aláíró mező--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------ÁFA %-ban--------------", valt_label = "--------------ÁFA %-ban--------------" });
            vlist.Add(new apeh_apv { valt_nev = "--------------ÁFA %-ban(voltkoz)--------------", valt_label = "--------------ÁFA %-ban(voltkoz)--------------" });
            // The re-sort interleaves the heading rows with the database rows by valt_nev, so the
            // headings do not stay at the end of the list.
            vlist = vlist.OrderBy(x => x.valt_nev).ToList();
            dgItemsv.ItemsSource = vlist;
            // Index 0 is selected only when the list is non-empty, which avoids an out-of-range
            // selection on an empty table.
            if ((dgItemsv.ItemsSource as List<apeh_apv>).Count() > 0) dgItemsv.SelectedIndex = 0;

            dgItemsf.ItemsSource = GetAllFuggvenyek();
            // No emptiness check is needed here because GetAllFuggvenyek always returns 13
            // entries.
            dgItemsf.SelectedIndex = 0;
            dgItemsa.ItemsSource = wkdc.apeh_agy.OrderBy(m => m.gyujto_kod).ToList<apeh_agy>();
            if ((dgItemsa.ItemsSource as List<apeh_agy>).Count() > 0) dgItemsa.SelectedIndex = 0;

            munkafuzet_id.Focus();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {

            // Validation runs only when the sender is btOk; any other button wired to this handler
            // closes the dialog with true without checking.
            var button = (Button)sender;

            bool ret = true;

            error = String.Empty;

            if (button == btOk)
            {
                string original = range_keplet.Text;

                // Only text starting with "=" is checked, with the "=" removed first: "=[A+1" is
                // checked as "[A+1". Empty text or text without a leading "=" is accepted
                // unchecked.
                if (original.Length > 0 && original.Substring(0, 1) == "=")
                {
                    original = original.Substring(1);

                    // The evaluation context is built from wkdc with fresh idoszakwidthparams, and
                    // the evaluator wraps that same context.
                    ValtozoKiertekelesehezseged idoszak = new ValtozoKiertekelesehezseged(wkdc, new idoszakwidthparams());
                    KontirKiertekelo ki = new KontirKiertekelo(idoszak);

                    // kt_valtozokcsere substitutes variables into the formula before the syntax
                    // check. On failure the message shows KifErr and ret stays false, so the
                    // dialog remains open for editing.
                    if (!ki.Szintaktikaiellenorzes(idoszak.dbclient.kt_valtozokcsere(original, idoszak.hpparam, idoszak.cegparam, wkdc, idoszak)))
                    {
                        MessageBox.Show(original + "   Hiba a képlet kiértékelésénél, hiba oka:   " + ki.KifErr);
                        ret = false;
                    }
                }
            }

            if (ret)
            {
                // Setting DialogResult closes a window opened with ShowDialog and becomes its
                // return value.
                DialogResult = true;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btSelect_Click(object sender, RoutedEventArgs e)
        {
            // Tabs 0, 1 and 2 map to the variable, function and collector grids. SelectedText
            // replaces the current selection, or inserts at the caret when nothing is selected.
            if (tabControl1.SelectedIndex == 0)
            {
                var x = dgItemsv.SelectedItem as apeh_apv;
                if (x == null) return;
                // A variable is inserted as "[" plus its name with no closing bracket; a name ABC
                // gives "[ABC".
                range_keplet.SelectedText = "[" + x.valt_nev;
            }
            if (tabControl1.SelectedIndex == 1)
            {
                var x = dgItemsf.SelectedItem as Fuggvenyek;
                if (x == null) return;
                range_keplet.SelectedText = x.valt_nev;
            }
            if (tabControl1.SelectedIndex == 2)
            {
                var x = dgItemsa.SelectedItem as apeh_agy;
                if (x == null) return;
                range_keplet.SelectedText = x.gyujto_kod;
            }
            // Focus returns to the formula box so the user can keep typing after the inserted
            // token.
            range_keplet.Focus();
        }
    }



}
