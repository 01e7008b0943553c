/*
 * Form that sets the filters for list 113, a report over partner ledger accounts. Selecting the
 * start date loads that date's period. The account chart is reloaded only when the period id
 * changes. A change of period, or of the cbvevok choice, refills the account-number box from the
 * period's parameters. The list button checks both dates and copies the form into a Listaparams.
 * It calls the provider's vskarton, which fills in the output file name through the ref parameter.
 * It then shows that file, or a message when no account matches.
 */
using kontirdotnet.listak;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.listak {
   /// <summary>
   /// Interaction logic for vskarton.xaml
   /// </summary>
   public partial class vskarton:UserControl {
      private kontirdataprovider dbclient;        
      private List<szamlatukor> tukor;
      /// <summary>
      /// Id of the period whose chart is cached in tukor; 0 before the first load.
      /// </summary>
      private short iid;
      /// <summary>
      /// Period found for the current start date; cbvevok_SelectionChanged reads its parameters, so
      /// it must be set first.
      /// </summary>
      private idoszakwidthparams idoszak;

      public vskarton()
      {
          dbclient = new kontirdataprovider();
          iid = 0;
          InitializeComponent();
          this.Loaded += vskarton_Loaded;
     }
      private void cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
          String hp = String.Empty;
          if (cbvevok.SelectedIndex == 0) {
              // Index 0 joins the three "vevo" account parameters with commas, and other indexes
              // join the three "szall" ones. A missing parameter yields "", which leaves empty
              // items between the commas.
              hp = strproc.FindStringParam(idoszak.hpparam, "kt_belf_vevo_fkszamok", "") + "," + strproc.FindStringParam(idoszak.hpparam, "kt_eu_vevo_fkszamok", "") + "," + strproc.FindStringParam(idoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
          } else {
              hp = strproc.FindStringParam(idoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + strproc.FindStringParam(idoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + strproc.FindStringParam(idoszak.hpparam, "kt_kulf_szall_fkszamok", "");
          }

          fokszamtol.Text = hp;
      }
      private void TukorTolt(short _iid)
      {
          // Skips the database call when the period is unchanged, so moving the start date within
          // a period keeps the loaded chart and text.
          if (iid != _iid) {
              tukor = dbclient.GetAllSzamlatukor(_iid, true);
              iid = _iid;
              fokszamtol.tukor = tukor;
              // Refills the account box because the new period may define different account
              // numbers.
              this.cbvevok_SelectionChanged(null, null);
          }
      }

//---------------------------------------- Eventek -------------------------------
        private void vskarton_Loaded(object sender, RoutedEventArgs e)
        {
            this.cb_csop.ItemsSource = dbclient.GetAllPartnercsoport();
            cb_csop.IsEnabled = true;
            this.cb_csop.DisplayMemberPath = "pcsnev";
            // Selects the first partner group when the list is not empty; the ItemsSource must be
            // a List<pcsoptip>.
            this.cb_csop.SelectedIndex = (((cb_csop.ItemsSource as List<pcsoptip>).Count()) > 0) ? 0 : -1;;
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            // The handler is attached after the dates are set and then called once directly, so
            // the period and chart load exactly once on startup.
            this.datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
            this.datumtol_SelectedDateChanged(null, null);
            // Attached last because the handler reads idoszak, which only exists after the period
            // load above.
            this.cbvevok.SelectionChanged += cbvevok_SelectionChanged;
        }
      private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
      {
             this.idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
             TukorTolt(idoszak.idoszak_azonosito);          
      }
//---------------------------------------
      private void btnlista_Click(object sender, RoutedEventArgs e)
      {
          DateTime datumtol;
          DateTime datumig;
          idoszakwidthparams idosz = null;

          // A missing date becomes DateTime.MinValue, which the check below treats as "not given".
          datumtol = this.datumtol.SelectedDate ?? DateTime.MinValue;
          idosz = dbclient.GetIdoszak(datumtol);


          if (datumtol == DateTime.MinValue)
          {
              MessageBox.Show("Kérem adjon meg egy kezdő dátumot!");
              return;
          }
          datumig = datumig = this.datumig.SelectedDate ?? DateTime.MinValue;
          if (datumig == DateTime.MinValue)
          {
              MessageBox.Show("Kérem adjon meg egy vége dátumot!");
              return;
          }

          Listaparams p = new Listaparams();
          p.listakod = 113;
          p.output = (short)this.cbListatip.SelectedIndex;
          p.pdfoldaltip = (short)this.cbOldaltip.SelectedIndex;
          p.pdffont = (short)this.betutipcombo.SelectedIndex;
          p.datumtol = datumtol;
          p.datumig = datumig;
          // The period id comes from the active period, not from the period of the chosen start
          // date.
          p.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
          // Index 0 of cbvevok means the "vevo" side; any other index means the other side.
          p.vevok = (this.cbvevok.SelectedIndex == 0) ? true : false;
          p.fokonyviszamtol = this.fokszamtol.Text;
          p.partnerek =(short) this.cbpartnerek.SelectedIndex;
          // 0 stands for "no group" when nothing is selected.
          p.pcsopid = (cb_csop.SelectedItem != null) ?  Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid) : 0 ;
          p.reszletes = this.cbreszletes.IsChecked ?? false;
          p.sorszamis = this.cbsorszamis.IsChecked ?? true;
          p.bizkodis = this.cbegyediazonositois.IsChecked ?? true;
          p.megjegyzesis = this.cbpenztaris.IsChecked ?? true;
          // When this flag is 1, the user is warned if some accounts have no computed balance, and
          // Cancel stops the listing.
          if (p.devvevoszallitoe == 1 )
          {
              bool marvan = false;
              // Shows a wait cursor only for the duration of the database call.
              using (new StackedCursorOverride(Cursors.Wait))
              {
                  marvan = dbclient.FolyoszamlalistaVaneNincsSzamolt(p);
              }

              if (marvan)
              {
                  if (MessageBox.Show("Van a listázásban olyan foglykönyvszámla amelyre még nincs kiszámolva követelés állomány! A funkciót csak akkor adja ki ha már kiszámolta a követelés állományt, amúgy nem lesz értéke. \r\n Mégis mehet a program?", "Figyelmeztetés", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                  {
                      return;
                  }
              }
          }

          Boolean result = false;
          using (new StackedCursorOverride(Cursors.Wait))
          {
              // Passed by ref so the provider can fill in output details such as pdffilename, used
              // below.
              result =dbclient.vskarton(ref p);
          }
          if (result == true)
          {           
              prgvar.ListaView(p.pdffilename, p.output);          
          } else {
                MessageBox.Show("Nincs a megadott feltételnek megfelelő számla!");
          }
         
      }      
      //---------------------------------------
      private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
      {
          partnerkijelol pkwin = new partnerkijelol();
          pkwin.Owner = App.Current.MainWindow;
          pkwin.txtTitle.Text = "Vevő kijelölése";
          // Uses the same list code as the report, 113.
          pkwin.listakod = 113;
          pkwin.ShowDialog();

      }

    }
}
