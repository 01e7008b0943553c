/*
 * Three WPF user controls each gather report options from their own controls into a Listaparams
 * with a fixed list code (125, 123 and 126). Each hands that object to a matching
 * kontirdataprovider method while a wait cursor is shown. On success, the file name and output
 * type go to prgvar.ListaView, and on failure an error box appears. When a control loads, its date
 * pickers are filled from the current period in prgvar.Aktidoszak. The third control also keeps
 * three name fields in a parameter string stored under code 126, reading it on load and writing it
 * back on lost focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak;

/// <summary>
/// Interaction logic for emegszuneslista.xaml
/// </summary>
public partial class emegszuneslista : UserControl
{

    private readonly kontirdataprovider dbclient;

    /// <summary>
    /// The data provider is created before InitializeComponent, so dbclient already exists when any
    /// handler wired in the XAML runs.
    /// </summary>
    public emegszuneslista()
    {
        dbclient = new kontirdataprovider();

        InitializeComponent();

        Loaded += emegszuneslista_Loaded;
    }

    private void TukorTolt(short _iid)
    {
    }

    /// <summary>
    /// Fills the pickers from the current period's start and end, so a report covers that period
    /// unless the user changes it.
    /// </summary>
    private void emegszuneslista_Loaded(object sender, RoutedEventArgs e)
    {
        datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
        datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
    }

    private void btnlista_Click(object sender, RoutedEventArgs e)
    {
        // A cleared picker becomes DateTime.MinValue, which the next checks treat as "no date
        // given".
        DateTime DATUMTOL = datumtol.SelectedDate ?? DateTime.MinValue;
        idoszakwidthparams iparams = dbclient.GetIdoszak(DATUMTOL);
        if (DATUMTOL == DateTime.MinValue)
        {
            _ = MessageBox.Show("Nincs dátum kezdőnak megadva");
            return;
        }
        DateTime DATUMIG = datumig.SelectedDate ?? DateTime.MinValue;
        if (DATUMIG == DateTime.MinValue)
        {
            _ = MessageBox.Show("Nincs dátum végének megadva");
            return;
        }
        Listaparams lparams = new Listaparams();
        lparams.listakod = 125;
        // Combo indices are passed as raw positions, so an empty selection goes through as -1.
        lparams.output = (short)cbListatip.SelectedIndex;
        lparams.pdfoldaltip = (short)cbOldaltip.SelectedIndex;
        lparams.pdffont = (short)betutipcombo.SelectedIndex;
        lparams.datumtol = DATUMTOL;
        lparams.datumig = DATUMIG;
        lparams.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
        lparams.sorrend = (short)cbsorrend.SelectedIndex;
        bool lok = false;
        // The cursor object is disposed when the block ends, also when the provider call throws.
        using (new StackedCursorOverride(Cursors.Wait))
        {
            // lparams goes by ref, and pdffilename is read from it afterwards to open the result.
            lok = dbclient.emegszuneslista(ref lparams);
        }
        if (lok)
        {
            prgvar.ListaView(lparams.pdffilename, lparams.output);
        }
        else
        {
            _ = MessageBox.Show("Hiba a statiszika elindításakor!");
        }
    }

    private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
    {
        // Opens the selection dialog modally over the main window, tagged with this report's list
        // code; its result is ignored.
        eszkozkijelol partkw = new eszkozkijelol();
        partkw.Owner = Application.Current.MainWindow;
        partkw.txtTitle.Text = "Eszközök kiválasztása statisztikához";
        partkw.listakod = 125;
        _ = partkw.ShowDialog();
    }
}

public partial class enyilvlista : UserControl
{

    private readonly kontirdataprovider dbclient;

    public enyilvlista()
    {
        dbclient = new kontirdataprovider();

        InitializeComponent();

        Loaded += enyilvlista_Loaded;
    }

    private void TukorTolt(short _iid)
    {
    }
          
    private void enyilvlista_Loaded(object sender, RoutedEventArgs e)
    {
        datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
    }

    private void btnlista_Click(object sender, RoutedEventArgs e)
    {

        // This report needs only an end date, so no start date is read or checked.
        DateTime DATUMIG = datumig.SelectedDate ?? DateTime.MinValue;
        if (DATUMIG == DateTime.MinValue)
        {
            _ = MessageBox.Show("Nincs dátum végének megadva");
            return;
        }
        Listaparams lparams = new Listaparams();
        lparams.listakod = 123;
        lparams.output = (short)cbListatip.SelectedIndex;
        lparams.pdfoldaltip = (short)cbOldaltip.SelectedIndex;
        lparams.pdffont = (short)betutipcombo.SelectedIndex;
        lparams.datumig = DATUMIG;
        lparams.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
        lparams.partnerek = (short)cbpartnerek.SelectedIndex;
        // An indeterminate checkbox (IsChecked null) counts as checked.
        lparams.csakazok = cbaktiv.IsChecked ?? true;
        lparams.sorrend = (short)cbsorrend.SelectedIndex;
        bool lok = false;
        using (new StackedCursorOverride(Cursors.Wait))
        {
            lok = dbclient.enyilvlista(ref lparams);
        }
        if (lok)
        {
            prgvar.ListaView(lparams.pdffilename, lparams.output);
        }
        else
        {
            _ = MessageBox.Show("Hiba a statiszika elindításakor!");
        }
    }

    private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
    {
        eszkozkijelol partkw = new eszkozkijelol();
        partkw.Owner = Application.Current.MainWindow;
        partkw.txtTitle.Text = "Eszközök kiválasztása statisztikához";
        partkw.listakod = 123;
        _ = partkw.ShowDialog();
    }
}

/// <summary>
/// Interaction logic for eselejtlista.xaml
/// </summary>

public partial class eselejtlista : UserControl
{
    private readonly kontirdataprovider dbclient;

    /// <summary>
    /// Raw parameter string for list 126, holding the keys elnok, tag1 and tag2; it is loaded on
    /// Loaded and rewritten by the LostFocus handler.
    /// </summary>
    private string lparam;
    public eselejtlista()
    {
        dbclient = new kontirdataprovider();

        lparam = string.Empty;

        InitializeComponent();
       
        Loaded += eselejtlista_Loaded;
    }

    private void eselejtlista_Loaded(object sender, RoutedEventArgs e)
    {
        datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
        // Missing keys fall back to "", so the text boxes start empty the first time.
        lparam = dbclient.GetListaParam(126);
        textboxelnok.Text = strproc.FindStringParam(lparam, "elnok", "");
        textboxtag1.Text = strproc.FindStringParam(lparam, "tag1", "");
        textboxtag2.Text = strproc.FindStringParam(lparam, "tag2", "");
    }
    private void btnlista_Click(object sender, RoutedEventArgs e)
    {

        DateTime DATUMIG = datumig.SelectedDate ?? DateTime.MinValue;
        if (DATUMIG == DateTime.MinValue)
        {
            _ = MessageBox.Show("Nincs dátum végének megadva");
            return;
        }
        Listaparams lparams = new Listaparams();
        lparams.listakod = 126;
        lparams.output = (short)cbListatip.SelectedIndex;
        lparams.pdfoldaltip = (short)cbOldaltip.SelectedIndex;
        lparams.pdffont = (short)betutipcombo.SelectedIndex;
        lparams.datumig = DATUMIG;
        lparams.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
        lparams.sorrend = (short)cbsorrend.SelectedIndex;
        // Company data is fetched on every click; if it has no cegnev key, the report gets an
        // empty company name.
        string fejlec= dbclient.GetCegadatok();
        lparams.cegnev = strproc.FindStringParam(fejlec, "cegnev", "");
        // Names come straight from the text boxes, not from the saved string, so edits show in the
        // report even before they are saved.
        lparams.elnok = textboxelnok.Text;
        lparams.tag1= textboxtag1.Text;
        lparams.tag2 = textboxtag2.Text;
        bool lok = false;
        using (new StackedCursorOverride(Cursors.Wait))
        {
            lok = dbclient.eselejtlista(ref lparams);
        }
        if (lok)
        {
            prgvar.ListaView(lparams.pdffilename, lparams.output);
        }
        else
        {
            _ = MessageBox.Show("Hiba a statiszika elindításakor!");
        }
    }

   
    /// <summary>
    /// Rewrites all three keys, not only the one whose box lost focus, then stores the whole string
    /// under code 126.
    /// </summary>
    private void textboxelnok_LostFocus(object sender, RoutedEventArgs e)
    {
        strproc.SetStringParam(ref lparam, "elnok", textboxelnok.Text);
        strproc.SetStringParam(ref lparam, "tag1", textboxtag1.Text);
        strproc.SetStringParam(ref lparam, "tag2", textboxtag2.Text);
        dbclient.SetListaParam(126, lparam);
    }
}
