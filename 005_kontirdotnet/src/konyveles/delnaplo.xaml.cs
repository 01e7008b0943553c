/*
 * Lists rows from the delnaplo table for one accounting period. On load the period combo box is
 * filled from prgvar.idoszakok and preselected, then the selection handler is called directly so
 * the grid is filled when the window opens. The handler builds a SQL query for the chosen period
 * and binds the rows from Torlesinaplo to dgItemskeres.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;

namespace kontirdotnet.konyveles
{
    /// <summary>
    /// Interaction logic for delnaplo.xaml
    /// </summary>
    public partial class delnaplo : Window
    {
        /// <summary>
        /// One data provider per window, reused on every period change.
        /// </summary>
        private kontirdataprovider dbclient = new kontirdataprovider();

        public delnaplo()
        {
            InitializeComponent();
            this.Loaded += delnaplo_Loaded;
        }

        private void delnaplo_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";

            // If the period list is empty, nothing is selected and the grid stays empty.
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                // An Aktidoszak_id of 0 selects the first period.
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    // Otherwise the matching period is looked up, and index 0 is used if it is not
                    // in the list.
                    idoszakwidthparams tempidosz = prgvar.idoszakok.Find(x => x.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (tempidosz != null)
                    {
                        comboBoxidoszak.SelectedItem = tempidosz;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }
                }
                // Both arguments are null because the handler reads only the combo box.
                comboBoxidoszak_SelectionChanged(null, null);
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes a period is selected, since the cast result is dereferenced without a check.
            short lidoszak = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            string mit = String.Empty;
            // a törölt végleges sorok (kontir.sql: a kontirsav törlési triggere írja a delnaplo táblába, deldat a törlés ideje) a kontirsavdisplay oszlopaival
            mit += "SELECT d.*, CASE WHEN d.partnerid > 0 THEN LTRIM(RTRIM(ISNULL(p.nev1, N'') + N' ' + ISNULL(p.nev2, N''))) ELSE d.s50 END AS pnev, p.euadoszam," + Environment.NewLine;
            mit += " ISNULL(d.s65, 0) AS netto, ISNULL(d.s60, 0) AS brutto, CAST(d.vegleges AS nvarchar(10)) AS veglegesdispl, CAST(d.konyvtip AS nvarchar(10)) AS konyvtipdispl," + Environment.NewLine;
            mit += " d.bizonylatid AS bizonylatid_new, CAST(0 AS bit) AS fakell, CAST(0 AS smallint) AS srsz, d.s25 AS tart, d.s27 AS kov, d.hivjell AS jelleg," + Environment.NewLine;
            mit += " CAST(NULL AS nvarchar(10)) AS fvan, 0 AS fc, b.bizonylat_egyedi_azonosito" + Environment.NewLine;
            mit += " FROM dbo.delnaplo d LEFT OUTER JOIN dbo.partner p ON p.partnerid = d.partnerid LEFT OUTER JOIN dbo.bizonylat b ON b.bizonylatid = d.bizonylatid" + Environment.NewLine;
            // The short period id is concatenated straight into the SQL text.
            mit += " WHERE d.idoszak_azonosito = " + lidoszak + Environment.NewLine;
            // Rows are sorted by deletion time, with kulcs breaking ties.
            mit += " ORDER BY d.deldat, d.kulcs" + Environment.NewLine;

            using (new StackedCursorOverride(Cursors.Wait))
            {
                dgItemskeres.ItemsSource = dbclient.Torlesinaplo(mit);
            }
        }

    }
}
