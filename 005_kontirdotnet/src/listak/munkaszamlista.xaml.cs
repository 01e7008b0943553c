/*
 * A WPF control collects filter and grouping settings for list report 109, which reports by job
 * numbers, cost centres and cost bearers, then has the data provider build the report and opens
 * the result. On load it gives one shared provider to every range picker, fills the partner
 * groups, sets the default dates and the three dimension lists, and then runs the start-date
 * handler once. That handler loads the account chart for the period that holds the start date. It
 * also sets each dimension's mode from the period parameters and rebuilds the grouping choices.
 * The list button checks the dates and the grouping, copies all control state into Listaparams
 * through Controlbol, and picks one of two provider methods by report type.
 */
using kontirdotnet.usercontrols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using static kontirdotnet.prgvar;

namespace kontirdotnet.listak
{
  public partial class munkaszamlista : UserControl
  {
    /// <summary>
    /// Created once in the constructor and handed to all six dimension pickers on load, so every
    /// lookup in the control goes through this one provider.
    /// </summary>
    kontirdataprovider dbclient;
    /// <summary>
    /// Account chart entries of the period whose id is held in iid; both account range pickers
    /// share this list.
    /// </summary>
    List<szamlatukor> tukor;
    /// <summary>
    /// The three dimension lists come from GetAllFelbonttip called with 0, 1 and 2, the same type
    /// numbers that btnmunkaszamkijelol_Click sets on the filter dialog.
    /// </summary>
    List<felbonttipkhp> munkaszamok;
    List<felbonttipkhp> koltseghelyek;
    List<felbonttipkhp> koltsegviselok;

    /// <summary>
    /// Id of the period whose chart is in tukor; TukorTolt compares against it so it does not
    /// reload the chart for the same period.
    /// </summary>
    short iid;

    public munkaszamlista()
    {
      dbclient = new kontirdataprovider();
      iid = 0;

      InitializeComponent();

      Loaded += Munkaszamlista_Loaded;
    }

    private void Munkaszamlista_Loaded(object sender, RoutedEventArgs e)
    {
      // Each picker gets the provider here, before its tukor list is assigned further down.
      munkaszamtol.dbclient = dbclient;
      munkaszamig.dbclient = dbclient;
      koltseghelytol.dbclient = dbclient;
      koltseghelyig.dbclient = dbclient;
      koltsegviselotol.dbclient = dbclient;
      koltsegviseloig.dbclient = dbclient;


      cb_csop.ItemsSource = dbclient.GetAllPartnercsoport();
      cb_csop.IsEnabled = true;
      cb_csop.DisplayMemberPath = "pcsnev";
      // Shows groups by pcsnev and selects the first one; an empty list leaves no selection, and
      // Controlbol then sends group id 0.
      cb_csop.SelectedIndex = (cb_csop.ItemsSource as List<pcsoptip>).Count() > 0 ? 0 : -1;

      // The default range spans the current working period from prgvar.Aktidoszak.
      datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
      datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;

      // Only the start date is hooked, because the period and therefore the chart and dimension
      // modes depend on the start date alone.
      datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;

      // The three mode combos share one handler, which tells them apart by sender.
      cbmunkaszamok.SelectionChanged += cbmunkaszamok_SelectionChanged;
      cbkoltseghelyek.SelectionChanged += cbmunkaszamok_SelectionChanged;
      cbkoltsegviselok.SelectionChanged += cbmunkaszamok_SelectionChanged;

      // For each dimension both range ends default to the first and last item's fbontnev, which
      // covers the whole list; if the list is empty, the texts stay as they are.
      munkaszamok = dbclient.GetAllFelbonttip(0);
      munkaszamtol.tukor = munkaszamok;
      munkaszamig.tukor = munkaszamok;
      if (munkaszamok.Count() != 0)
      {
        munkaszamtol.Text = munkaszamok.First().fbontnev;
        munkaszamig.Text = munkaszamok.Last().fbontnev;
      }

      koltseghelyek = dbclient.GetAllFelbonttip(1);
      koltseghelytol.tukor = koltseghelyek;
      koltseghelyig.tukor = koltseghelyek;
      if (koltseghelyek.Count() != 0)
      {
        koltseghelytol.Text = koltseghelyek.First().fbontnev;
        koltseghelyig.Text = koltseghelyek.Last().fbontnev;
      }

      koltsegviselok = dbclient.GetAllFelbonttip(2);
      koltsegviselotol.tukor = koltsegviselok;
      koltsegviseloig.tukor = koltsegviselok;
      if (koltsegviselok.Count() != 0)
      {
        koltsegviselotol.Text = koltsegviselok.First().fbontnev;
        koltsegviseloig.Text = koltsegviselok.Last().fbontnev;
      }

      // Called directly with nulls, which the handler never reads, so the chart and modes for the
      // default start date are set up without waiting for the user to change anything.
      datumtol_SelectedDateChanged(null, null);
    }

    private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
      // Looks up the period that holds the start date, using today if the date is empty.
      idoszakwidthparams ip = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
      TukorTolt(ip.idoszak_azonosito);

      // Each flag is read from the period's hpparam string and is false when the parameter is
      // absent.
      bool _koltsegviselok = strproc.FindBooleanParam(ip.hpparam, prgvar.MIF00200_kvkell, false);
      bool _koltseghelyek = strproc.FindBooleanParam(ip.hpparam, prgvar.MIF00200_khkell, false);
      bool _munkaszamok = strproc.FindBooleanParam(ip.hpparam, prgvar.MIF00200_mkell, false);

      // A mode is set to index 1 when its flag is on and to 0 when it is off. The handler is then
      // called explicitly because setting an unchanged index raises no SelectionChanged, and the
      // visibility still has to be refreshed. Each call also rebuilds the grouping list.
      cbmunkaszamok.SelectedIndex = _munkaszamok ? 1 : 0;
      cbmunkaszamok_SelectionChanged(cbmunkaszamok, null);
      cbkoltseghelyek.SelectedIndex = _koltseghelyek ? 1 : 0;
      cbmunkaszamok_SelectionChanged(cbkoltseghelyek, null);
      cbkoltsegviselok.SelectedIndex = _koltsegviselok ? 1 : 0;
      cbmunkaszamok_SelectionChanged(cbkoltsegviselok, null);
    }

    private void cbmunkaszamok_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Index 1 shows the from/to pickers, and any index above 0 shows the checkbox. For example,
      // index 2 hides the pickers but shows the checkbox.
      if (sender == cbmunkaszamok)
      {
        munkaszamtol.Visibility = Convert.ToBoolean(cbmunkaszamok.SelectedIndex == 1).BooleanToVisibility();
        munkaszamig.Visibility = Convert.ToBoolean(cbmunkaszamok.SelectedIndex == 1).BooleanToVisibility();
        cbCsakazaktivmunkaszam.Visibility = Convert.ToBoolean(cbmunkaszamok.SelectedIndex > 0).BooleanToVisibility();
      }
      if (sender == cbkoltseghelyek)
      {
        koltseghelytol.Visibility = Convert.ToBoolean(cbkoltseghelyek.SelectedIndex == 1).BooleanToVisibility();
        koltseghelyig.Visibility = Convert.ToBoolean(cbkoltseghelyek.SelectedIndex == 1).BooleanToVisibility();
        cbCsakazaktivkoltseghely.Visibility = Convert.ToBoolean(cbkoltseghelyek.SelectedIndex > 0).BooleanToVisibility();
      }
      if (sender == cbkoltsegviselok)
      {
        koltsegviselotol.Visibility = Convert.ToBoolean(cbkoltsegviselok.SelectedIndex == 1).BooleanToVisibility();
        koltsegviseloig.Visibility = Convert.ToBoolean(cbkoltsegviselok.SelectedIndex == 1).BooleanToVisibility();
        cbCsakazaktivkoltsegvisel.Visibility = Convert.ToBoolean(cbkoltsegviselok.SelectedIndex > 0).BooleanToVisibility();
      }
      // The grouping options depend on which dimensions are in use, so they are rebuilt after
      // every mode change.
      Csoportositasdropdowntolt();
    }

    private void Csoportositasdropdowntolt()
    {
      cbsorrend.ItemsSource = null;

      // A dimension counts as used for any index other than 0, the same test Controlbol applies to
      // kvkell, khkell and mkell.
      bool kv = cbkoltsegviselok.SelectedIndex != 0;
      bool kh = cbkoltseghelyek.SelectedIndex != 0;
      bool m = cbmunkaszamok.SelectedIndex != 0;
      List<munkaszamlistacsoportositas> rendezesek = new List<munkaszamlistacsoportositas>();
      // With exactly one dimension there is a single option of depth 1 with sort key "m".
      if (m && !kh && !kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 1, display = dbclient.MN, orderbyteljes = "m" });
      }
      if (!m && kh && !kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 1, display = dbclient.HN, orderbyteljes = "m" });
      }
      if (!m && !kh && kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 1, display = dbclient.VN, orderbyteljes = "m" });
      }
      // With two dimensions both orders are offered at depth 2. The sort key is the group label
      // padded to 40 with '_', followed by the name path with the unused dimension last; for
      // example, MN+DL+HN padded to 40, then MN, DL, HN, DL, VN.
      if (m && kh && !kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.MN + dbclient.DL + dbclient.HN, orderbyteljes = (dbclient.MN + dbclient.DL + dbclient.HN).PadRight(40, '_') + dbclient.MN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.HN + dbclient.DL + dbclient.MN, orderbyteljes = (dbclient.HN + dbclient.DL + dbclient.MN).PadRight(40, '_') + dbclient.HN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.VN });
      }
      if (m && !kh && kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.MN + dbclient.DL + dbclient.VN, orderbyteljes = (dbclient.MN + dbclient.DL + dbclient.VN).PadRight(40, '_') + dbclient.MN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.HN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.VN + dbclient.DL + dbclient.MN, orderbyteljes = (dbclient.VN + dbclient.DL + dbclient.MN).PadRight(40, '_') + dbclient.VN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.HN });
      }
      if (!m && kh && kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.VN + dbclient.DL + dbclient.HN, orderbyteljes = (dbclient.VN + dbclient.DL + dbclient.HN).PadRight(40, '_') + dbclient.VN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.MN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 2, display = dbclient.HN + dbclient.DL + dbclient.VN, orderbyteljes = (dbclient.HN + dbclient.DL + dbclient.VN).PadRight(40, '_') + dbclient.HN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.MN });
      }
      // With all three dimensions, six orders are offered at depth 3. Each key consists of the
      // first two names padded to 40, then the five-part path padded to 80, then that path with
      // one more DL-joined name appended.
      if (m && kh && kv)
      {
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.MN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.HN, orderbyteljes = (dbclient.MN + dbclient.DL + dbclient.VN).PadRight(40, '_') + (dbclient.MN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.HN).PadRight(80, '_') + dbclient.MN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.MN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN, orderbyteljes = (dbclient.MN + dbclient.DL + dbclient.HN).PadRight(40, '_') + (dbclient.MN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN).PadRight(80, '_') + dbclient.MN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.MN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.HN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.MN, orderbyteljes = (dbclient.HN + dbclient.DL + dbclient.VN).PadRight(40, '_') + (dbclient.HN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.MN).PadRight(80, '_') + dbclient.HN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.HN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.HN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.VN, orderbyteljes = (dbclient.HN + dbclient.DL + dbclient.MN).PadRight(40, '_') + (dbclient.HN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.VN).PadRight(80, '_') + dbclient.HN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.VN + dbclient.DL + dbclient.HN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.VN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.HN, orderbyteljes = (dbclient.VN + dbclient.DL + dbclient.MN).PadRight(40, '_') + (dbclient.VN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.HN).PadRight(80, '_') + dbclient.VN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.VN });
        rendezesek.Add(new munkaszamlistacsoportositas() { melyseg = 3, display = dbclient.VN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.MN, orderbyteljes = (dbclient.VN + dbclient.DL + dbclient.HN).PadRight(40, '_') + (dbclient.VN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.MN).PadRight(80, '_') + dbclient.VN + dbclient.DL + dbclient.HN + dbclient.DL + dbclient.MN + dbclient.DL + dbclient.VN });
      }

      // When no dimension is used the list is empty and SelectedIndex becomes -1, so
      // btnlista_Click stops at its grouping check.
      cbsorrend.ItemsSource = rendezesek;
      cbsorrend.DisplayMemberPath = "display";
      cbsorrend.SelectedIndex = rendezesek.Count() > 0 ? 0 : -1;

    }

    private void TukorTolt(short _iid)
    {
      // The chart is reloaded only when the period differs from the cached one.
      if (iid != _iid)
      {
        tukor = dbclient.GetAllSzamlatukor(_iid, true);
        iid = _iid;
        fokszamtol.tukor = tukor;
        fokszamig.tukor = tukor;
        // The account range is reset to the first and last f01 only on a reload and only when
        // cbtipus is at index 0; other types keep the current text.
        if (cbtipus.SelectedIndex == 0 && tukor.Count() != 0)
        {
          fokszamtol.Text = tukor.First().f01;
          fokszamig.Text = tukor.Last().f01;
        }
      }
    }

    /// <summary>
    /// Fills par from the control values, looking up the period of the start date again so that the
    /// period id and hpparam match what the user sees.
    /// </summary>
    private void Controlbol(ref Listaparams par)
    {
      // The same list code is set on the partner and dimension filter dialogs below.
      par.listakod = 109;
      par.output = (short)cbListatip.SelectedIndex;
      par.pdfoldaltip = cbOldaltip.SelectedIndex;
      par.pdffont = betutipcombo.SelectedIndex;
      par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
      par.datumig = datumig.SelectedDate ?? DateTime.Today;
      idoszakwidthparams ip = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
      par.idoszak_azonosito = ip.idoszak_azonosito;
      // The cbtipus index becomes the report type; btnlista_Click sends 0–1 and 2–5 to different
      // provider methods.
      par.tipus = (short)cbtipus.SelectedIndex;

      par.fokonyviszamtol = fokszamtol.Text;
      par.fokonyviszamig = fokszamig.Text;

      par.partnerek = (short)cbpartnerek.SelectedIndex;
      par.pcsopid = cb_csop.SelectedItem != null ? Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid) : 0;


      // Each dimension is passed twice: as a used/unused flag and as its raw mode index.
      par.kvkell = cbkoltsegviselok.SelectedIndex != 0;
      par.khkell = cbkoltseghelyek.SelectedIndex != 0;
      par.mkell = cbmunkaszamok.SelectedIndex != 0;
      par.kvtipus = (short)cbkoltsegviselok.SelectedIndex;
      par.khtipus = (short)cbkoltseghelyek.SelectedIndex;
      par.mtipus = (short)cbmunkaszamok.SelectedIndex;

      par.munkszamtol = munkaszamtol.Text;
      par.munkszamig = munkaszamig.Text;

      par.koltseghelytol = koltseghelytol.Text;
      par.koltseghelyig = koltseghelyig.Text;

      par.koltsegviselotol = koltsegviselotol.Text;
      par.koltsegviseloig = koltsegviseloig.Text;

      par.csoportszempont = cbsorrend.SelectedItem as munkaszamlistacsoportositas;

      // Type 5 ignores the chosen grouping and always groups by job number alone at depth 1.
      if (par.tipus == 5)
        par.csoportszempont = new munkaszamlistacsoportositas() { melyseg = 1, display = dbclient.MN, orderbyteljes = "m" };

      par.nemnulla = cbnemnulla.IsChecked == true;
      // netto is true when the period's MIF00200_irselnln value is 0, or when it is missing and
      // the default of 0 applies.
      par.netto = strproc.FindIntegerParam(ip.hpparam, MIF00200_irselnln, 0) == 0;

      // These values come from the three checkboxes that cbmunkaszamok_SelectionChanged shows for
      // dimensions in use.
      par.nemaktivmkell = cbCsakazaktivmunkaszam.IsChecked == true;
      par.nemaktivkhkell = cbCsakazaktivkoltseghely.IsChecked == true;
      par.nemaktivkvkell = cbCsakazaktivkoltsegvisel.IsChecked == true;
    }

    private void btnlista_Click(object sender, RoutedEventArgs e)
    {
      // DateTime.MinValue marks an empty date. The period lookup runs before the check, with
      // MinValue when the date is empty.
      DateTime dt1 = datumtol.SelectedDate ?? DateTime.MinValue;
      idoszakwidthparams ip = dbclient.GetIdoszak(dt1);
      if (dt1 == DateTime.MinValue)
      {
        MessageBox.Show("A Kezdő dátum nincs kitöltve");
        return;
      }
      // Both dates must lie within the period of the start date, and an open period end counts as
      // one year from today. For example, with a period running from January to December, an end
      // date in the following year is rejected.
      if (!(ip.idoszak_kezdete <= dt1 && dt1 <= (ip.idoszak_vege ?? DateTime.Today.AddYears(1))))
      {
        MessageBox.Show("A Kezdő dátum nincs a válaszott időszakba");
        return;
      }

      DateTime dt2 = datumig.SelectedDate ?? DateTime.MinValue;
      if (dt2 == DateTime.MinValue)
      {
        MessageBox.Show("A Záró dátum nincs kitöltve");
        return;
      }

      if (!(ip.idoszak_kezdete <= dt2 && dt2 <= (ip.idoszak_vege ?? DateTime.Today.AddYears(1))))
      {
        MessageBox.Show("A Záró dátum nincs a válaszott időszakba");
        return;
      }

      // The selection is null whenever the grouping list is empty, which happens when no dimension
      // is in use.
      if (cbsorrend.SelectedItem == null)
      {
        MessageBox.Show("A csoportosítási szempont nincs kitöltve");
        return;
      }

      Listaparams par = new Listaparams();

      Controlbol(ref par);

      if (!par.mkell && !par.kvkell && !par.khkell)
      {
        MessageBox.Show("Nincs kiválasztva a végrehajtáshoz semmilyen munkaszám/költséghely/költségviselő");
        return;
      }

      bool ret = false;
      // The wait cursor stays on while the report is built and is restored when the using block
      // disposes the override.
      using (new StackedCursorOverride(Cursors.Wait))
      {
        // Types 0 and 1 go to Munkaszamlista1 and types 2–5 go to Munkaszamlista2; any other type
        // leaves ret false, and the error message is shown.
        if (strproc.Eleme_e(par.tipus, new int[] { 0, 1 })) ret = dbclient.Munkaszamlista1(ref par);
        if (strproc.Eleme_e(par.tipus, new int[] { 2, 3, 4, 5 })) ret = dbclient.Munkaszamlista2(ref par);
      }

      if (ret)
      {
        // On success, opens the file named in par.pdffilename, which the provider set through the
        // ref parameter, in the output form chosen in cbListatip.
        prgvar.ListaView(par.pdffilename, par.output);
      }
      else
      {
        MessageBox.Show("Ellenőrizze az adatbázist vagy a tartalmilag rendezését a listának");
      }
    }

    private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
    {
      // Opens the modal partner filter dialog over the main window, tied to list code 109.
      partnerkijelol fr = new partnerkijelol();
      fr.Owner = System.Windows.Application.Current.MainWindow;
      fr.txtTitle.Text = "Partner szűrés beállítás";
      fr.listakod = 109;
      fr.ShowDialog();
    }

    private void btnmunkaszamkijelol_Click(object sender, RoutedEventArgs e)
    {
      munkaszamkijelol fr = new munkaszamkijelol();
      fr.Owner = System.Windows.Application.Current.MainWindow;
      // One handler serves three buttons. The sender picks the title and a Tipus of 0, 1 or 2, and
      // any sender other than the first two buttons gets type 2.
      fr.txtTitle.Text = (sender == btnmunkaszamkijelol ? "Munkaszám" : (sender == btnkoltseghelykijelol ? "Költséghely" : "Költségviselő")) + " szűrés beállítás";
      fr.listakod = 109;
      fr.Tipus = (short)(sender == btnmunkaszamkijelol ? 0 : (sender == btnkoltseghelykijelol ? 1 : 2));
      fr.ShowDialog();
    }
  }
}
