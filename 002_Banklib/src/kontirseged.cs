using kontirdotnet;
using System.Collections.Generic;

namespace banklib
{
  /// <summary>
  /// Egy kivonattétel a hozzá készült bizonylattal és kontírsoraival (kivonat2kontirsavseged tölti, KontirCheck, KontirTarol, Fioklista olvassa)
  /// </summary>
  public class kontirseged
  {
    public kivonattetel kiv;
    public bizonylat biz;
    public string fszam;
    public List<kontirsav> konts = new List<kontirsav>();
  }
}
