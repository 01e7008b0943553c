using System;

namespace banklib
{
  /// <summary>
  /// Egy nyitott vevő/szállító folyószámlatétel a kivonattétel párosításához (Getallfolyotetel adja, Egysorkontiroz, Folyokoniroz és a plugin lapja olvassa)
  /// </summary>
  public class FolyoTetelSeged
  {
    public int id { get; set; }
    public int partnerid { get; set; }
    public string nev { get; set; }
    public string bszamstr { get; set; }
    public string fksz { get; set; }
    public string devrovnev { get; set; }
    public decimal? osszeg { get; set; }
    public DateTime? esedat { get; set; }
  }
}
