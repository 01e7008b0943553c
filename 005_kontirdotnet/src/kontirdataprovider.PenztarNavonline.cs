/*
 * Reads and writes accounting data through kontirdataEntities contexts opened on ConnString, and
 * also fetches an online invoice digest month by month. The cash and bank account list, the
 * partner open-item query and the ledger-number check all take settings from the hpparam string of
 * a period record in prgvar. SQL text is assembled from fragments returned by iAGT7PZUW plus LIKE
 * clauses produced by Fokonyviszamok2like. Most methods open and dispose their own context;
 * Navkonyvelt_e runs on the caller's context. Two static helpers read a registry value and map an
 * integer to a text through a threshold ladder.
 */
namespace kontirdotnet
{
    using System.Data.SqlClient;
    using System.Linq;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Runs a query for period iid and returns copies of its rows, dropping rows that the
        /// period's hpparam excludes. penztar picks which hpparam key supplies the ledger-number
        /// list that Fokonyviszamok2like turns into the WHERE fragment. iid is passed as the
        /// query's only positional parameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public System.Collections.Generic.List<szamlatukor> PenztarBankszamlaszamokHUF (
    int iid, bool penztar = true)
{
var result = 
                new System.Collections.Generic.List<szamlatukor>();
using (var ent = new kontirdataEntities(
                    ConnString))
{
string sql = string.Empty;
sql += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW
                        (78270);
// Find returns null when no period in prgvar.idoszakok has this id, and idoszak.hpparam below
// would then throw NullReferenceException.
idoszakwidthparams idoszak =
prgvar.idoszakok.Find(
p => p.idoszak_azonosito == iid);
// penztar true and false read two different hpparam keys. A missing key yields "", which is still
// passed on to Fokonyviszamok2like.
string fokszamok = penztar ? strproc.FindStringParam(
                       idoszak.hpparam,
                       fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                           50446)
                       , "")
                   : strproc.FindStringParam(
                       idoszak.hpparam,
                       fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                           50636)
                       , "");
sql += Fokonyviszamok2like(fokszamok);
sql += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                        78414);
// SqlQuery is lazy, so the query runs only when the foreach enumerates it, while ent is still open
// inside the using block.
var rows =
   ent.Database.SqlQuery<szamlatukor>(sql,
                                                                    iid);
var kell =
                                                true;
foreach (
szamlatukor row in rows)
{
// kell is reset for every row, so the exclusion decision for one row never carries over to the
// next.
kell = true;
// Only rows that Penztarvagybank_e accepts can be excluded. Such a row is kept only when hpparam
// has no value under the key formed by a fixed prefix followed by its account number f01. Rows it
// rejects are kept without that check.
if (strproc.Penztarvagybank_e(row.f01,
                                              fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                                                  78442), iid, ""))
{
kell =
         string.IsNullOrEmpty(
                        strproc.FindStringParam(
                            idoszak.hpparam,
                            fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                                77038
                            ) +
                            row.f01, string.Empty));
}
if (kell)
{
// CloneObject copies each kept row into a new szamlatukor, so the returned list holds objects
// created here rather than the rows yielded by the query.
szamlatukor copy = new szamlatukor();
strproc.CloneObject(row,
                                    copy);
result.Add(copy);
}}}
return result;
}

/// <summary>
/// Builds the open-item SQL for a partner without running it; Getkipontozlista supplies the
/// parameters. vevo 0 takes the first set of three hpparam lists and vevo 1 the second set. With
/// any other value both LIKE fragments stay empty.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public string Tartozassql(short vevo,
short huf)
{
var sql = string.Empty;
var fokszamLike1 = string.Empty;
var fokszamLike2 = string.Empty;
var hpparam = prgvar.Aktidoszak.hpparam;
// Joins three hpparam values with the iAGT7PZUW(6418) separator into one list for
// Fokonyviszamok2like. A missing key contributes an empty part.
var szallitoszamok = strproc.FindStringParam(hpparam,
                fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50824),
                "") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418)
            + strproc.FindStringParam(hpparam,
                fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(51050),
                "") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418)
            + strproc.FindStringParam(hpparam,
                fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    51486),
                    "");
var vevoszamok =
strproc.FindStringParam(hpparam,
               fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    50932),
               "") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418)
           + strproc.FindStringParam(hpparam,
               fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    51212), "")
           + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418)
           + strproc.FindStringParam(hpparam,
               fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    51384), "");
if (vevo == 0)
{
// Both fragments come from the same list but with different second arguments. fokszamLike1 filters
// the first union branch and fokszamLike2 the second.
fokszamLike1 = Fokonyviszamok2like(szallitoszamok,
                 fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(182926));
fokszamLike2 = Fokonyviszamok2like(szallitoszamok,
                 fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(182956));
}
if (vevo == 1)
{
fokszamLike1 = Fokonyviszamok2like(vevoszamok,
                 fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(182926));
fokszamLike2 = Fokonyviszamok2like(vevoszamok,
                 fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(182956));
}
// The outer query groups the union rows by bsz, fksz and currency, and multiplies each sum by
// @tartozas and @elojel. osszeg, van and srsz are returned as zero placeholders for the caller to
// fill.
sql += "select bsz, fksz, min(s05) dat, @tartozas * @elojel * sum(br) br, @tartozas * @elojel * sum(dbr) dbr, max(arfolyam) arfolyam, devrovnev, cast(0 as decimal(19, 6)) osszeg, cast(0 as bit) van, 0 srsz from (" + System.Environment.NewLine;
// The first branch negates s60 and devertek while the second keeps their sign, so a group total is
// the second branch's amounts minus the first's. bsz falls back to s35 when s40 is empty or null.
sql += "select isnull(nullif(s40, ''), s35) bsz, s25 fksz, s05, -s60 br, -isnull(devertek, 0) dbr, arfolyam, isnull(devrovnev, 'HUF') devrovnev from kontirsav where valos = @egy and partnerid = @partnerid and " + fokszamLike1 + System.Environment.NewLine;
sql += "union all select isnull(nullif(s40, ''), s35), s27, s05, s60, isnull(devertek, 0), arfolyam, isnull(devrovnev, 'HUF') from kontirsav where valos = @egy and partnerid = @partnerid and " + fokszamLike2 + ") t" + System.Environment.NewLine;
// An empty @ellsz disables the bsz filter. huf 0 keeps HUF rows, with a null devrovnev counted as
// HUF; any other value keeps the non-HUF rows.
sql += "where (@ellsz = '' or bsz = @ellsz) and devrovnev " + (huf == 0 ? "=" : "<>") + " 'HUF'" + System.Environment.NewLine;
// HAVING keeps a group only when the sign of its signed total equals @tartozas, using br for HUF
// and dbr otherwise. Example: @elojel 1 and sum(br) -500 give sign -1, so the group survives only
// with @tartozas -1, and br is reported as -1 * 1 * -500 = 500.
sql += "group by bsz, fksz, devrovnev having sign(@elojel * sum(" + (huf == 0 ? "br" : "dbr") + ")) = @tartozas order by dat, bsz" + System.Environment.NewLine;
return sql;
}

/// <summary>
/// Runs Tartozassql's query with five named parameters and numbers the result rows from 1. elojel
/// is 1 for vevo 0 and -1 otherwise, and the SQL multiplies that sign into every sum.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public System.Collections.Generic.List<kipontozdisplay> Getkipontozlista
(
int partnerid,
string ellsz,
short vevo,
short tartozas,
short huf)
{
var lista = new System.Collections.Generic.List<kipontozdisplay>();
var sql = Tartozassql(vevo,
               huf);
// The fixed value 1 is what the valos = @egy condition in both union branches compares against.
var egyParam = new SqlParameter(
       fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
           120044), 1);
var partnerParam = new SqlParameter(
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                   111454),
                partnerid);
// An empty ellsz matches every bsz, because the SQL tests @ellsz = '' first.
var ellszParam =
      new SqlParameter(
          fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(134454),
          ellsz);
var elojelParam =
      new SqlParameter(
          fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(134438),
         vevo == 0 ? 1 : -1);
var tartozasParam =
      new SqlParameter(
          fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    255606),
          tartozas);
using (var ent =
                new kontirdataEntities(
                    ConnString))
{
// ToList materialises the rows while ent is still open, so the list stays usable after the using
// block ends.
lista =
ent.Database.SqlQuery<kipontozdisplay>(sql,
egyParam, partnerParam, ellszParam, elojelParam,
tartozasParam).ToList();
}
// Replaces the SQL's zero srsz with a 1-based position in the order given by dat, bsz.
var sorszam = 1;
foreach (var i in lista)
{
i.srsz = sorszam++;
}
return lista;
}

/// <summary>
/// Returns the first bizonylat_egyeb row with this bizonylatid, or null when there is none. The
/// context is disposed before the caller receives the entity.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bizonylat_egyeb Getbizonylat_egyeb(int id)
{
using (var ent =
new kontirdataEntities(ConnString))
{
return
ent.bizonylat_egyeb.FirstOrDefault(
v =>
v.bizonylatid == id);
}
}

/// <summary>
/// Inserts adat when no row has its bizonylatid. Otherwise only eredeti_teljesites_datuma is copied
/// onto the existing row, and adat's other fields are not written. Any exception, including one
/// from SaveChanges, is turned into a false return.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Setbizonylat_egyeb(bizonylat_egyeb adat)
{
try
{
using (var ent =
new kontirdataEntities(ConnString))
{
var meglevo =
ent.bizonylat_egyeb.FirstOrDefault(
v =>
v.bizonylatid ==
adat.bizonylatid);
if (meglevo == null)
{
ent.bizonylat_egyeb.Add(
adat);
}
            else
{
meglevo.eredeti_teljesites_datuma =
adat.eredeti_teljesites_datuma;
}
ent.SaveChanges();
}
return true;
}
catch (
System.Exception)
{
return false;
}
}

/// <summary>
/// Opens a subkey in the 32-bit view of HKLM and shows the iAGT7PZUW(255732) message when the
/// subkey or its value is missing, or when the value is below 394254. OpenSubKey returns null for a
/// missing subkey, and the ?. sends that case to the else branch.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static void Get45PlusFromRegistry()
{
using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
                                  Microsoft.Win32.RegistryHive.LocalMachine,
                                  Microsoft.Win32.RegistryView.Registry32)
                              .OpenSubKey(
                                  fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                                    255626)))
{
var uzenet =
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(255732);
if (ndpKey?.GetValue(
  fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(256992)) !=
null)
{
// The value must be stored as a 32-bit integer for the (int) cast to succeed; no exception is
// caught here.
if ((int)ndpKey.GetValue(
              fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(256992))
          < 394254)
System.Windows.MessageBox.Show(uzenet);
}
else
{
System.Windows.MessageBox.Show(uzenet);
}
}
    }

/// <summary>
/// Tests the thresholds from highest to lowest and returns the text tied to the first one
/// releaseKey reaches, so their order matters. Example: 400000 fails 461808, 461308 and 460798,
/// reaches 394802, and returns iAGT7PZUW(257074). Any value below 378389 gets iAGT7PZUW(52978).
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static string CheckFor45PlusVersion(
int releaseKey)
{
if (releaseKey >= 461808)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    257010);
if (releaseKey >= 461308)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    257050);
if (releaseKey >= 460798)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                    257064);
if (releaseKey >= 394802)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257074);
if (releaseKey >= 394254)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257088);
if (releaseKey >= 393295)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257102);
if (releaseKey >= 379893)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257112);
if (releaseKey >= 378675)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257126);
if (releaseKey >= 378389)
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257140);
return
fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52978);
}

/// <summary>
/// Returns true only when s27 is not blank, FokonyviszamExistesnemosszesito finds it in the current
/// period, and Penztarvagybank_e accepts it with period 0. The context is closed before the second
/// check runs.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool penztarfokszam_e(string s27)
{
if (string.IsNullOrWhiteSpace(s27))
{
return false;
}
using (var ent =
new kontirdataEntities(ConnString))
{
if (
FokonyviszamExistesnemosszesito(ent,
prgvar.Aktidoszak_id, s27) == false)
{
return false;
}
}
if (strproc.Penztarvagybank_e(s27,
               fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257150),
               0, "") == false)
{
return false;
}

            return true;
}

/// <summary>
/// Runs a lookup built from fixed fragments, with the tax number and the document number as
/// parameters. It uses the caller's context and leaves disposing it to the caller. Only the first 8
/// characters of adoszam are sent.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool Navkonyvelt_e(kontirdataEntities
                          ent, string bszam, string adoszam)
{
  adoszam = adoszam.SafeSubstring(0, 8);

  var sql =
      string.Empty;
  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257180) + System.Environment.NewLine;

  sql += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56976) +
          System.Environment.NewLine;

  sql += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56988) +
          System.Environment.NewLine;
  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257234) + System.Environment.NewLine;
  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257270) + System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257306) + System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(72072) +
      System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257234) + System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          240578) + System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257306) + System.Environment.NewLine;

  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257344) + System.Environment.NewLine;
  sql +=
      fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
          257478) + System.Environment.NewLine;
  // FirstOrDefault gives null both when no row comes back and when the first row's value is NULL,
  // and either case yields false.
  var ret = ent.Database.SqlQuery<string>(
                sql, new SqlParameter(
                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                        103602), adoszam),
                new SqlParameter(
                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                        194168), bszam)).FirstOrDefault() != null;
  return ret;
}

        /// <summary>
        /// Configures an onlineinvoice client from company parameters, fetches page 1 of the
        /// invoice digest for d0's month, and processes it in a progress dialog through
        /// DigestFeldolgozas. It then fetches each further page and processes it with
        /// DigestOldalFeldolgozas. Any exception returns false with err set to its message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NavonlineDigest(
            System.DateTime d0, ref string err)
        {
            try
            {
            bool ret = true;
            navwarn = string.Empty;
            // This one context serves every page's processing callback and is disposed in the
            // finally block after all pages.
            var ent =
      new kontirdataEntities(
          ConnString);
            try
            {
              // Connection settings come from the company parameters read through ent, while
              // kt_csakervenyes comes from the current user's parameters.
              var param = 
                  GetCegadatok(ent);
              var userparam = 
                  UserParamKiolvas(null, prgvar.Aktuseradat.kruserid);
              var kt_csakervenyes =                     strproc.FindBooleanParam(userparam,                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW
          (257596), false);
              var cashis =
                      strproc.FindBooleanParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(257630),
                        false);
              var on = new navonline.onlineinvoice();
              on.baseurl = prgvar.GetNavonlineurl(true);
                on.username =
                    strproc.FindStringParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                            .iAGT7PZUW(257646), string.Empty);
                on.password =
                    strproc.FindStringParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                            .iAGT7PZUW(257670), string.Empty);
                on.key =
                    strproc.FindStringParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                            257692), string.Empty);
                on.keyexch =
                    strproc.FindStringParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                            257712), string.Empty);
                // Only the first 8 characters of the stored tax number are sent.
                on.taxnumber =
                    strproc.FindStringParam(
                        param,
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                            .iAGT7PZUW(103602), "")
                        .SafeSubstring(0, 8);
                on.softwareId =
                    prgvar.NavsoftwareId;
                on.softwareName =
                    prgvar.NavsoftwareName;
                on.softwareDevContact =
                    prgvar.NavsoftwareDevContact;
                on.softwareDevName =
                    prgvar.NavsoftwareDevName;
                on.softwareMainVersion = prgvar.prgver;
                on.softwareOperation =
                    prgvar.NavsoftwareOperation;

                bool bbreak = false;
                string errx = string.Empty;
                // The range runs from day 1 to the month's last day, taken from DaysInMonth. For a
                // month with 30 days it runs from day 1 to day 30.
                var digestOk =
                    on.GetDigest(
                        1,
                        new System.DateTime(
                            d0.Year,
                            d0.Month, 1),
                        new System.DateTime(
                            d0.Year, d0.Month,
                            System.DateTime.DaysInMonth(
                                d0.Year,
                                d0.Month)),
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(
                            257736));
                if (digestOk)
                {
                    // Counts this page's digest entries and passes the count to processing as the
                    // item total for the progress dialog.
                    int jx = 0;
                    foreach (
                        var invoice in
                            on.digest.invoiceDigestResult
                                .invoiceDigest)
                    {
                        jx++;
                    }

                  kontirdotnet.ProgressDialog.ProgressDialog.Execute(
                          System.Windows.Application.Current.MainWindow,
                          fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                              .iAGT7PZUW(
                                  257754),
                          (bw, we)
 =>
{
DigestFeldolgozas(bw,
                                    we, ent, on,
                                    ref bbreak,
                                    param,
                                    cashis, jx,
                                    ref errx,
                                    kt_csakervenyes);
}, new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true,
                          false));

                  // Page 1 was handled above, so only pages 2 to availablePage remain. Each
                  // GetDigest call replaces on.digest with the new page before it is counted and
                  // processed.
                  if (on.digest.invoiceDigestResult
                          .availablePage > 1)
                    {
                      for (var ii = 2;
                           ii <=
                           on.digest.invoiceDigestResult
                               .availablePage;
                           ii++)
                        {
                          // Non-short-circuit & makes a failed page turn the result false while
                          // the remaining pages are still fetched. bbreak and errx are passed by
                          // ref and shared by all pages.
                          ret = ret &
                                on.GetDigest(
                                    ii,
                                    new System.DateTime
                                    (
                                        d0.Year,
                                        d0.Month, 1),
                                    new System.DateTime
                                    (
                                        d0.Year,
                                        d0.Month,
                                        System
                                            .DateTime
                                            .DaysInMonth(
                                                d0
                                                    .Year,
                                                d0
                                                    .Month)),
                                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.
                                     iAGT7PZUW(
                                        257736));
                            int jx2 = 0;
                            foreach (
                                var invoice in
                                    on.digest.invoiceDigestResult
                                        .invoiceDigest)
                            {
                                jx2++;
                            }
                            kontirdotnet.ProgressDialog.ProgressDialog.Execute(
                                    System.Windows.Application.Current.MainWindow,
                                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                                        .iAGT7PZUW(
                                            257754),
                                    (bw, we)
 =>
{
DigestOldalFeldolgozas(bw,
                                              we,
                                              ent,
                                              on,
                                              ref bbreak,
                                              param,
                                              cashis,
                                              jx2,
                                              ref errx,
                                              kt_csakervenyes);
}
,
                                    new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true,
                                    false));
                        }
                    }
                }
                else
                {
                    err =
                        fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln
                            .iAGT7PZUW(257774);
                    ret = false;
                }
                err = errx;
            }
            finally
            {
                ((System.IDisposable)(ent)).Dispose();
            }
            return ret;
            }
            catch (
                System.Exception hh)
            {
                err = hh.Message;
                return false;
            }
        }
    }
}
