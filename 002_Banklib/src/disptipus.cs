/*
 * Extends kivonat, kivonatfej, kivonattetel, kivonattetelkontiroz and bankpartner with display
 * fields, and nests lists so a kivonatdisplay holds kivonatfejdisplay items, each holding
 * kivonatteteldisplay items.
 */
using kontirdotnet;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;
using System.Windows.Controls;

namespace banklib
{
  public class kivonatdisplay : kivonat
  {
    public List<kivonatfejdisplay> kivonatfej;
    public kivonatdisplay()
    {
      kivonatfej = new List<kivonatfejdisplay>() ;
    }
  }
  public class kivonatfejdisplay : kivonatfej
  {
    public List<kivonatteteldisplay> tetelek;
    public kivonatfejdisplay()
    {
      tetelek = new List<kivonatteteldisplay>();
    }
  }
  public class kivonatteteldisplay : kivonattetel
  {
    /// <summary>
    /// A null or zero creditdebit gives -1, so ertek 100 yields -100. The empty setter discards
    /// assignments.
    /// </summary>
    public decimal? ertekd { get { int l = creditdebit.GetValueOrDefault() != 0 ? 1 : -1; return (decimal)l * ertek; }set { } }
  }
  public class kivonattetelkontirozdisplay : kivonattetelkontiroz
  {
    public string pnev { get; set; }
    public decimal? ertek {
      // Home-currency rows return s60. Other rows return devertek times kereszt, rounded to 0
      // decimals when KT_NEMKEREKIT is set and to 2 otherwise.
      get { return devizanem==prgvar.Penznemhaza ? s60 : kontirdotnet.strproc.mker(devertek * kereszt, kontirdotnet.strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "KT_NEMKEREKIT", false) ? (ushort)0 : (ushort)2); } 
      set { }
    }
    public decimal? erteks { get; set; }
  }
  public class bankpartnerdisplay : bankpartner
  {
    public string displaynev { get; set; }
  }
}
