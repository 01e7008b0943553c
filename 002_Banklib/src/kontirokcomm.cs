/*
 * Forwards to the data provider's FrissitInfoServiceSzolg, returning its DateTime and passing
 * leiras by reference.
 */
using System;

namespace banklib
{
  public class cis
  {
    public DateTime FrissitInfoService(kontirdotnet.kontirdataprovider dbc, short tipus, int ev, ref string leiras, int lkod = 0)
    {
      return dbc.FrissitInfoServiceSzolg(tipus, ev, ref leiras, 0);
    }

  }
}
