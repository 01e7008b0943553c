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
        private kontirdataprovider dbclient = new kontirdataprovider();

        public delnaplo()
        {
            InitializeComponent();
            this.Loaded += delnaplo_Loaded;
        }

        private void delnaplo_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak";

            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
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
                comboBoxidoszak_SelectionChanged(null, null);
            }
        }

        private void comboBoxidoszak_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            short lidoszak = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            string mit = String.Empty;
            mit += "select dn.*,sz.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join szamlatukor sz on sz.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and dn.bizono is NULL" + Environment.NewLine;
            mit += " and dn.kontirtabla='ARFOLYAM' and dn.munkaszam is NULL" + Environment.NewLine;
            mit += "UNION" + Environment.NewLine;
            mit += "select dn.*,sz.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join befszaml bf on dn.bizono=bf.befszamlaid" + Environment.NewLine;
            mit += " join szamlatukor sz on sz.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and bf.befszamlaid=dn.bizono and dn.kontirtabla='BEFIZ'" + Environment.NewLine;
            mit += " and dn.munkaszam is NULL" + Environment.NewLine;
            mit += "UNION" + Environment.NewLine;
            mit += "select dn.*,sz.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join kincstari_afa kt on kt.kincstari_afaid=dn.bizono" + Environment.NewLine;
            mit += " join szamlatukor sz on sz.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and kt.kincstari_afaid=dn.bizono and dn.kontirtabla='KINCSTAR'" + Environment.NewLine;
            mit += " and dn.munkaszam is NULL" + Environment.NewLine;
            mit += "UNION" + Environment.NewLine;
            mit += "select dn.*,sz.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join kimenofiz kf on kf.kimenofizid=dn.bizono" + Environment.NewLine;
            mit += " join szamlatukor sz on sz.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and kf.kimenofizid=dn.bizono and dn.kontirtabla='KIFIZET'" + Environment.NewLine;
            mit += " and dn.munkaszam is NULL" + Environment.NewLine;
            mit += "UNION" + Environment.NewLine;
            mit += "select dn.*,szk.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join koltsegkif kk on kk.koltsegkifid=dn.bizono" + Environment.NewLine;
            mit += " join szamlatukor szk on szk.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and kk.koltsegkifid=dn.bizono" + Environment.NewLine;
            mit += " and (dn.kontirtabla='KOLTSEG' or dn.kontirtabla='MUNKABER' or dn.kontirtabla='AFAALLAND' or dn.kontirtabla='EUAFAALLAND')" + Environment.NewLine;
            mit += " and dn.munkaszam is NULL" + Environment.NewLine;
            mit += "UNION" + Environment.NewLine;
            mit += "select dn.*,szk.szamlaszam from delnaplo dn" + Environment.NewLine;
            mit += " join koltsegkif kk on kk.koltsegkifid=dn.bizono" + Environment.NewLine;
            mit += " join tmunkaszam tm on tm.munkaszam=dn.munkaszam" + Environment.NewLine;
            mit += " join szamlatukor szk on szk.szamlatukorid=dn.szamlatukorid" + Environment.NewLine;
            mit += " where dn.idoszakid=" + lidoszak + Environment.NewLine;
            mit += " and kk.koltsegkifid=dn.bizono and dn.munkaszam=tm.munkaszam" + Environment.NewLine;
            mit += " and (dn.kontirtabla='MUNKABER' or dn.kontirtabla='AFAALLAND' or dn.kontirtabla='EUAFAALLAND')" + Environment.NewLine;

            using (new StackedCursorOverride(Cursors.Wait))
            {
                dgItemskeres.ItemsSource = dbclient.Torlesinaplo(mit);
            }
        }

    }
}
