/*
 * Copies partner and bank-account master data from a Firebird connection into SQL Server tables
 * reached through the Entity Framework context `_wkdc`. Each method first deletes target rows by a
 * fixed condition, then reads the Firebird source row by row with an `FbDataReader`, issuing one
 * `ExecuteSqlCommand` per source row. Source NULLs become `DBNull.Value`, and most other values
 * are sent as strings. Partnerimport updates existing `partner` rows rather than inserting them,
 * then refreshes site address fields in `partneradatok`. Szamlatukorimport refills `bankszamlak`
 * by inserting one row per source row.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Clears old partner data, overwrites `partner` rows matched by id with values from
        /// Firebird `cegadatok`, and finally copies each approved partner's default delivery site
        /// into `partneradatok`; the steps run in this order as separate SQL statements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    public void Partnerimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            // Removes `partneradatok` rows that fall before the fixed `mikor` cutoff and have no
            // matching `partner` row; the left join with `partner.id is null` picks only those
            // orphaned rows.
            _wkdc.Database.ExecuteSqlCommand(string.Format("delete from partneradatok from partneradatok left join partner on partneradatok.partnerkod = partner.id where mikor < '2021.11.01' and partner.id is null"));
            // Runs after the orphan cleanup, so `partneradatok` rows whose partner is deleted here
            // are not removed by the previous statement in this call.
            _wkdc.Database.ExecuteSqlCommand(string.Format("delete from partner where mikor < '2021.11.01'"));
            // Rows are matched on `id=@tablaid`, so a source row whose `tablaid` has no `partner`
            // row changes nothing; no insert is done for it. Only the parameters named in this
            // text are bound by SQL Server.
            string feldstr = String.Format("update partner set allapot=@allapot, telepules=@telepules, iranyitoszam=@iranyitoszam, cim=@cim, adoszam=@adoszam, telefon=@telefon, kapcsolattarto=@kapcsolattarto, cegforma=@cegforma, cegnev=@cegnev, bankszamla=@bankszamla, webcim=@webcim, email=@email, csoport=@csoport, loaddatum=@loaddatum,userid=@userid,iban=@iban,swift=@swift,fizhat=@fizhat where id=@tablaid");
            // Columns are read by name through `GetOrdinal`, so each name used below must be in
            // this select list, or `GetOrdinal` throws.
            string selstr = "select tablaid,allapot,telepules,iranyitoszam,cim,adoszam,telefon,kapcsolattarto,cegforma,cegnev,bankszamla,webcim,email,csoport,rovidnev,orszag,kozossegiadoszam,csoportazonosito,fax,mobil,megjegyzes,szamlazasi_irszam,szamlazasi_telepules,szamlazasi_cim,levelezesi_irszam,levelezesi_telepules,levelezesi_cim,loaddatum,iban,swift,bankneve,fizmod,fizhatarido,penznem,nyelv,kedvezmeny,fizhat,kertispegtipus,iparkamaraszam,cegjegyzek,tulajdonosok from cegadatok";
            FbCommand fbc = new FbCommand(selstr, fbkontir);
            // The reader is consumed one row at a time, and every row gets its own update round
            // trip to SQL Server.
            FbDataReader dr = fbc.ExecuteReader();
            while (dr.Read())
            {
                // A NULL owner field becomes an empty string first, so
                // `strproc.Kontirfbparam2xmlparam_tablabol` always receives a non-null string.
                var tulajdonosok = dr.IsDBNull(dr.GetOrdinal("tulajdonosok")) ? string.Empty : dr["tulajdonosok"].ToString();
                tulajdonosok = strproc.Kontirfbparam2xmlparam_tablabol(tulajdonosok);
                // Each NULL source column maps to `DBNull.Value`; otherwise the value is sent as a
                // string, except that `fizhat` is converted to decimal and `loaddatum` gets the
                // current local time (not the source value) whenever the source column is
                // non-null. `userid` is always the current user's `kruserid`.
                _wkdc.Database.ExecuteSqlCommand(feldstr
                    , new SqlParameter("tablaid", dr.IsDBNull(dr.GetOrdinal("tablaid")) ? (object)DBNull.Value : dr["tablaid"].ToString())
                    , new SqlParameter("allapot", dr.IsDBNull(dr.GetOrdinal("allapot")) ? (object)DBNull.Value : dr["allapot"].ToString())
                    , new SqlParameter("telepules", dr.IsDBNull(dr.GetOrdinal("telepules")) ? (object)DBNull.Value : dr["telepules"].ToString())
                    , new SqlParameter("iranyitoszam", dr.IsDBNull(dr.GetOrdinal("iranyitoszam")) ? (object)DBNull.Value : dr["iranyitoszam"].ToString())
                    , new SqlParameter("cim", dr.IsDBNull(dr.GetOrdinal("cim")) ? (object)DBNull.Value : dr["cim"].ToString())
                    , new SqlParameter("adoszam", dr.IsDBNull(dr.GetOrdinal("adoszam")) ? (object)DBNull.Value : dr["adoszam"].ToString())
                    , new SqlParameter("telefon", dr.IsDBNull(dr.GetOrdinal("telefon")) ? (object)DBNull.Value : dr["telefon"].ToString())
                    , new SqlParameter("kapcsolattarto", dr.IsDBNull(dr.GetOrdinal("kapcsolattarto")) ? (object)DBNull.Value : dr["kapcsolattarto"].ToString())
                    , new SqlParameter("cegforma", dr.IsDBNull(dr.GetOrdinal("cegforma")) ? (object)DBNull.Value : dr["cegforma"].ToString())
                    , new SqlParameter("cegnev", dr.IsDBNull(dr.GetOrdinal("cegnev")) ? (object)DBNull.Value : dr["cegnev"].ToString())
                    , new SqlParameter("bankszamla", dr.IsDBNull(dr.GetOrdinal("bankszamla")) ? (object)DBNull.Value : dr["bankszamla"].ToString())
                    , new SqlParameter("webcim", dr.IsDBNull(dr.GetOrdinal("webcim")) ? (object)DBNull.Value : dr["webcim"].ToString())
                    , new SqlParameter("email", dr.IsDBNull(dr.GetOrdinal("email")) ? (object)DBNull.Value : dr["email"].ToString())
                    , new SqlParameter("csoport", dr.IsDBNull(dr.GetOrdinal("csoport")) ? (object)DBNull.Value : dr["csoport"].ToString())
                    , new SqlParameter("rovidnev", dr.IsDBNull(dr.GetOrdinal("rovidnev")) ? (object)DBNull.Value : dr["rovidnev"].ToString())
                    , new SqlParameter("orszag", dr.IsDBNull(dr.GetOrdinal("orszag")) ? (object)DBNull.Value : dr["orszag"].ToString())
                    , new SqlParameter("kozossegiadoszam", dr.IsDBNull(dr.GetOrdinal("kozossegiadoszam")) ? (object)DBNull.Value : dr["kozossegiadoszam"].ToString())
                    , new SqlParameter("csoportazonosito", dr.IsDBNull(dr.GetOrdinal("csoportazonosito")) ? (object)DBNull.Value : dr["csoportazonosito"].ToString())
                    , new SqlParameter("fax", dr.IsDBNull(dr.GetOrdinal("fax")) ? (object)DBNull.Value : dr["fax"].ToString())
                    , new SqlParameter("mobil", dr.IsDBNull(dr.GetOrdinal("mobil")) ? (object)DBNull.Value : dr["mobil"].ToString())
                    , new SqlParameter("megjegyzes", dr.IsDBNull(dr.GetOrdinal("megjegyzes")) ? (object)DBNull.Value : dr["megjegyzes"].ToString())
                    , new SqlParameter("szamlazasi_irszam", dr.IsDBNull(dr.GetOrdinal("szamlazasi_irszam")) ? (object)DBNull.Value : dr["szamlazasi_irszam"].ToString())
                    , new SqlParameter("szamlazasi_telepules", dr.IsDBNull(dr.GetOrdinal("szamlazasi_telepules")) ? (object)DBNull.Value : dr["szamlazasi_telepules"].ToString())
                    , new SqlParameter("szamlazasi_cim", dr.IsDBNull(dr.GetOrdinal("szamlazasi_cim")) ? (object)DBNull.Value : dr["szamlazasi_cim"].ToString())
                    , new SqlParameter("levelezesi_irszam", dr.IsDBNull(dr.GetOrdinal("levelezesi_irszam")) ? (object)DBNull.Value : dr["levelezesi_irszam"].ToString())
                    , new SqlParameter("levelezesi_telepules", dr.IsDBNull(dr.GetOrdinal("levelezesi_telepules")) ? (object)DBNull.Value : dr["levelezesi_telepules"].ToString())
                    , new SqlParameter("levelezesi_cim", dr.IsDBNull(dr.GetOrdinal("levelezesi_cim")) ? (object)DBNull.Value : dr["levelezesi_cim"].ToString())
                    , new SqlParameter("loaddatum", dr.IsDBNull(dr.GetOrdinal("loaddatum")) ? (object)DBNull.Value : DateTime.Now)
                    , new SqlParameter("userid", prgvar.Aktuseradat.kruserid.ToString())
                    , new SqlParameter("iban", dr.IsDBNull(dr.GetOrdinal("iban")) ? (object)DBNull.Value : dr["iban"].ToString())
                    , new SqlParameter("swift", dr.IsDBNull(dr.GetOrdinal("swift")) ? (object)DBNull.Value : dr["swift"].ToString())
                    , new SqlParameter("bankneve", dr.IsDBNull(dr.GetOrdinal("bankneve")) ? (object)DBNull.Value : dr["bankneve"].ToString())
                    , new SqlParameter("fizmod", dr.IsDBNull(dr.GetOrdinal("fizmod")) ? (object)DBNull.Value : dr["fizmod"].ToString())
                    , new SqlParameter("fizhatarido", dr.IsDBNull(dr.GetOrdinal("fizhatarido")) ? (object)DBNull.Value : dr["fizhatarido"].ToString())
                    , new SqlParameter("penznem", dr.IsDBNull(dr.GetOrdinal("penznem")) ? (object)DBNull.Value : dr["penznem"].ToString())
                    , new SqlParameter("nyelv", dr.IsDBNull(dr.GetOrdinal("nyelv")) ? (object)DBNull.Value : dr["nyelv"].ToString())
                    , new SqlParameter("kedvezmeny", dr.IsDBNull(dr.GetOrdinal("kedvezmeny")) ? (object)DBNull.Value : dr["kedvezmeny"].ToString())
                    , new SqlParameter("fizhat", dr.IsDBNull(dr.GetOrdinal("fizhat")) ? (object)DBNull.Value : Convert.ToDecimal(dr["fizhat"]))
                    , new SqlParameter("kertispegtipus", dr.IsDBNull(dr.GetOrdinal("kertispegtipus")) ? (object)DBNull.Value : dr["kertispegtipus"].ToString())
                    , new SqlParameter("iparkamaraszam", dr.IsDBNull(dr.GetOrdinal("iparkamaraszam")) ? (object)DBNull.Value : dr["iparkamaraszam"].ToString())
                    , new SqlParameter("cegjegyzek", dr.IsDBNull(dr.GetOrdinal("cegjegyzek")) ? (object)DBNull.Value : dr["cegjegyzek"].ToString())
                    , new SqlParameter("tulajdonosok", tulajdonosok) 
                    );
            }

            // For every partner whose `allapot` is `JOVAHAGYOTT`, the four site fields come from
            // the `elaszallitohely` row marked `alapertelmezett = 1` with the lowest
            // `elaosztassorrend`. If no such row exists, the subqueries yield NULL and the fields
            // are set to NULL. `lastdatum` is stamped with the server time.
            _wkdc.Database.ExecuteSqlCommand("update partneradatok set telephely_irszam = (select top 1 iranyitoszam from elaszallitohely where eloartypartnerkod = partneradatok.partnerkod and alapertelmezett = 1 order by elaosztassorrend),\r\ntelephely_telepules = (select top 1 telepules from elaszallitohely where eloartypartnerkod = partneradatok.partnerkod and alapertelmezett = 1 order by elaosztassorrend),\r\ntelephely_cim = (select top 1 cim from elaszallitohely where eloartypartnerkod = partneradatok.partnerkod and alapertelmezett = 1 order by elaosztassorrend), \r\ntelephely_email = (select top 1 email from elaszallitohely where eloartypartnerkod = partneradatok.partnerkod and alapertelmezett = 1 order by elaosztassorrend),\r\nlastdatum = getdate()\r\nfrom partneradatok inner join partner on partner.id = partneradatok.partnerkod where partner.allapot='JOVAHAGYOTT'");
    }
        /// <summary>
        /// Replaces the imported bank accounts: deletes the previously loaded rows, then inserts
        /// one `bankszamlak` row per Firebird `bankszamla` row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Szamlatukorimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            // Only rows with `userid > 0` are removed; rows whose `userid` is zero, negative or
            // NULL are kept alongside the new inserts.
            _wkdc.Database.ExecuteSqlCommand(string.Format("delete from bankszamlak where userid > 0"));
            // The insert names eleven columns, and SQL Server binds only the parameters that
            // appear here.
            string feldstr = String.Format("insert into bankszamlak (tablaid,bankazonosito,bankszamlaszam,devizanem,valutanem,szamlatulajdonos,nyitasidatum,ovbak,kerhe,loaddatum,userid) values (@tablaid,@bankazonosito,@bankszamlaszam,@devizanem,@valutanem,@szamlatulajdonos,@nyitasidatum,@ovbak,@kerhe,@loaddatum,@userid)");
            string selstr = "select tablaid,bankazonosito,szamlaszam,devizanem,valutanem,szamlatulajdonos,nyitasidatum,ovbak,kerhe,iban from bankszamla";
            FbCommand fbc = new FbCommand(selstr, fbkontir);
            FbDataReader dr = fbc.ExecuteReader();
            while (dr.Read())
            {
                // The delete and each insert are separate commands, so a failure part-way leaves
                // the delete and the rows inserted so far in place. `bankszamlaszam` is filled
                // from the source `szamlaszam` column. `nyitasidatum`, `ovbak` and `kerhe` are
                // passed as the provider's own values rather than strings. `loaddatum` is taken
                // per row, so rows can differ slightly.
                _wkdc.Database.ExecuteSqlCommand(feldstr
                    , new SqlParameter("tablaid", dr.IsDBNull(dr.GetOrdinal("tablaid")) ? (object)DBNull.Value : dr["tablaid"].ToString())
                    , new SqlParameter("bankazonosito", dr.IsDBNull(dr.GetOrdinal("bankazonosito")) ? (object)DBNull.Value : dr["bankazonosito"].ToString())
                    , new SqlParameter("szamlaszam", dr.IsDBNull(dr.GetOrdinal("szamlaszam")) ? (object)DBNull.Value : dr["szamlaszam"].ToString())
                    , new SqlParameter("devizanem", dr.IsDBNull(dr.GetOrdinal("devizanem")) ? (object)DBNull.Value : dr["devizanem"].ToString())
                    , new SqlParameter("valutanem", dr.IsDBNull(dr.GetOrdinal("valutanem")) ? (object)DBNull.Value : dr["valutanem"].ToString())
                    , new SqlParameter("szamlatulajdonos", dr.IsDBNull(dr.GetOrdinal("szamlatulajdonos")) ? (object)DBNull.Value : dr["szamlatulajdonos"].ToString())
                    , new SqlParameter("bankszamlaszam", dr.IsDBNull(dr.GetOrdinal("szamlaszam")) ? (object)DBNull.Value : dr["szamlaszam"].ToString())
                    , new SqlParameter("nyitasidatum", dr.IsDBNull(dr.GetOrdinal("nyitasidatum")) ? (object)DBNull.Value : dr["nyitasidatum"])
                    , new SqlParameter("ovbak", dr.IsDBNull(dr.GetOrdinal("ovbak")) ? (object)DBNull.Value : dr["ovbak"])
                    , new SqlParameter("kerhe", dr.IsDBNull(dr.GetOrdinal("kerhe")) ? (object)DBNull.Value : dr["kerhe"])
                    , new SqlParameter("loaddatum", DateTime.Now)
                    , new SqlParameter("userid", prgvar.Aktuseradat.kruserid.ToString())
                    , new SqlParameter("iban", dr.IsDBNull(dr.GetOrdinal("iban")) ? (object)DBNull.Value : dr["iban"].ToString())
                    );
            }
        }
    }
}
