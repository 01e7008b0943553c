/*
 * Copies every row of the Firebird table kontir into the SQL Server table UPTETELEK through the
 * Entity Framework context, replacing whatever UPTETELEK held before. The target is emptied first,
 * then a reader walks the source rows and each row is written with its own parameterized insert.
 * Most columns pass through as text, a few as decimals or dates. NULLs stay NULL except eredmg,
 * and the import user's id is stamped into uzkuserid on every row.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        #region kontirsavnimport

        /// <summary>
        /// Keeps kontirsavnimport as its own stack frame instead of letting the JIT inline it into
        /// callers. The Firebird connection must already be open, since the method uses it without
        /// opening it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void kontirsavnimport(kontirdataEntities _wkdc, FirebirdSql.Data.FirebirdClient.FbConnection fbkontir)
        {
            // Emptying the table first makes the import a full replacement, so running it twice
            // does not duplicate rows.
            _wkdc.Database.ExecuteSqlCommand("delete from UPTETELEK", new object[0]);
            // The column list and the values list both have 47 entries in the same order, and each
            // @name must match one SqlParameter below; renaming a column means changing both lists
            // and the parameter.
            string commandText = "insert into UPTETELEK(azon, tipus, km, kmjel, sorsz, nevszaml, sordatum, cegforma, foglalkodas, abev, aknev, ugyfazon, upr, kis_fegyv, kenyszerinto_eszkoz, reszleg, bead, elhelyezes, ttipus, kitol, dkmteny1, dkmteny2, dkmteny3, dkmteny4, idopont_kisz, wkkod, szrsz, eredmg, eszrsz, mkm, hkm, hkmjel, hvkuserid, hvdatum, ftip, fkod, tagaz, uccsoport, uzkuserid, objszam, hazasid, megjegyz1, megjegyz2, datum, uzdatum, rhonev, rhoazon) values(@azon, @tipus, @km, @kmjel, @sorsz, @nevszaml, @sordatum, @cegforma, @foglalkodas, @abev, @aknev, @ugyfazon, @upr, @kis_fegyv, @kenyszerinto_eszkoz, @reszleg, @bead, @elhelyezes, @ttipus, @kitol, @dkmteny1, @dkmteny2, @dkmteny3, @dkmteny4, @idopont_kisz, @wkkod, @szrsz, @eredmg, @eszrsz, @mkm, @hkm, @hkmjel, @hvkuserid, @hvdatum, @ftip, @fkod, @tagaz, @uccsoport, @uzkuserid, @objszam, @hazasid, @megjegyz1, @megjegyz2, @datum, @uzdatum, @rhonev, @rhoazon)";
            // Every column read below is looked up by name in this result, so the source table
            // must have all of them; a missing name makes GetOrdinal fail for that row.
            string commandText2 = "select * from kontir";
            FbCommand cmd = new FbCommand(commandText2, fbkontir);
            FbDataReader dr = cmd.ExecuteReader();
            // One insert runs per source row, so an empty kontir leaves UPTETELEK empty after the
            // delete.
            while (dr.Read())
            {

                // Each value is tested with IsDBNull and then read again by name. Most columns
                // become strings; ugyfazon and upr are also trimmed, so a value with surrounding
                // spaces is stored without them. reszleg, elhelyezes, ttipus, kitol, idopont_kisz,
                // wkkod, szrsz, eszrsz and hkm go through Convert.ToDecimal. sordatum and dkmteny2
                // are clamped up to SqlDateTime.MinValue, so a source date earlier than the SQL
                // datetime range is stored as that minimum rather than rejected. mkm, hvdatum,
                // datum and uzdatum are passed unclamped. A NULL eredmg becomes an empty string
                // instead of NULL. uzkuserid ignores the source and takes
                // prgvar.Aktuseradat.kruserid.
                _wkdc.Database.ExecuteSqlCommand(commandText, new object[]
                {
                new SqlParameter("@azon", dr.IsDBNull(dr.GetOrdinal("azon")) ? DBNull.Value : ((object) dr["azon"].ToString())),
                new SqlParameter("@tipus", dr.IsDBNull(dr.GetOrdinal("tipus")) ? DBNull.Value : ((object) dr["tipus"].ToString())),
                new SqlParameter("@km", dr.IsDBNull(dr.GetOrdinal("km")) ? DBNull.Value : ((object) dr["km"].ToString())),
                new SqlParameter("@kmjel", dr.IsDBNull(dr.GetOrdinal("kmjel")) ? DBNull.Value : ((object) dr["kmjel"].ToString())),
                new SqlParameter("@sorsz", dr.IsDBNull(dr.GetOrdinal("sorsz")) ? DBNull.Value : ((object) dr["sorsz"].ToString())),
                new SqlParameter("@nevszaml", dr.IsDBNull(dr.GetOrdinal("nevszaml")) ? DBNull.Value : ((object) dr["nevszaml"].ToString())),
                new SqlParameter("@sordatum", dr.IsDBNull(dr.GetOrdinal("sordatum")) ? DBNull.Value : ((object) ((Convert.ToDateTime(dr["sordatum"]) < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue) ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : Convert.ToDateTime(dr["sordatum"])))),
                new SqlParameter("@cegforma", dr.IsDBNull(dr.GetOrdinal("cegforma")) ? DBNull.Value : ((object) dr["cegforma"].ToString())),
                new SqlParameter("@foglalkodas", dr.IsDBNull(dr.GetOrdinal("foglalkodas")) ? DBNull.Value : ((object) dr["foglalkodas"].ToString())),
                new SqlParameter("@abev", dr.IsDBNull(dr.GetOrdinal("abev")) ? DBNull.Value : ((object) dr["abev"].ToString())),
                new SqlParameter("@aknev", dr.IsDBNull(dr.GetOrdinal("aknev")) ? DBNull.Value : ((object) dr["aknev"].ToString())),
                new SqlParameter("@ugyfazon", dr.IsDBNull(dr.GetOrdinal("ugyfazon")) ? DBNull.Value : ((object) dr["ugyfazon"].ToString().Trim())),
                new SqlParameter("@upr", dr.IsDBNull(dr.GetOrdinal("upr")) ? DBNull.Value : ((object) dr["upr"].ToString().Trim())),
                new SqlParameter("@kis_fegyv", dr.IsDBNull(dr.GetOrdinal("kis_fegyv")) ? DBNull.Value : ((object) dr["kis_fegyv"].ToString())),
                new SqlParameter("@kenyszerinto_eszkoz", dr.IsDBNull(dr.GetOrdinal("kenyszerinto_eszkoz")) ? DBNull.Value : ((object) dr["kenyszerinto_eszkoz"].ToString())),
                new SqlParameter("@reszleg", dr.IsDBNull(dr.GetOrdinal("reszleg")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["reszleg"]))),
                new SqlParameter("@bead", dr.IsDBNull(dr.GetOrdinal("bead")) ? DBNull.Value : ((object) dr["bead"].ToString())),
                new SqlParameter("@elhelyezes", dr.IsDBNull(dr.GetOrdinal("elhelyezes")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["elhelyezes"]))),
                new SqlParameter("@ttipus", dr.IsDBNull(dr.GetOrdinal("ttipus")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["ttipus"]))),
                new SqlParameter("@kitol", dr.IsDBNull(dr.GetOrdinal("kitol")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["kitol"]))),
                new SqlParameter("@dkmteny1", dr.IsDBNull(dr.GetOrdinal("dkmteny1")) ? DBNull.Value : ((object) dr["dkmteny1"].ToString())),
                new SqlParameter("@dkmteny2", dr.IsDBNull(dr.GetOrdinal("dkmteny2")) ? DBNull.Value : ((object) ((Convert.ToDateTime(dr["dkmteny2"]) < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue) ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : Convert.ToDateTime(dr["dkmteny2"])))),
                new SqlParameter("@dkmteny3", dr.IsDBNull(dr.GetOrdinal("dkmteny3")) ? DBNull.Value : ((object) dr["dkmteny3"].ToString())),
                new SqlParameter("@dkmteny4", dr.IsDBNull(dr.GetOrdinal("dkmteny4")) ? DBNull.Value : ((object) dr["dkmteny4"].ToString())),
                new SqlParameter("@idopont_kisz", dr.IsDBNull(dr.GetOrdinal("idopont_kisz")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["idopont_kisz"]))),
                new SqlParameter("@wkkod", dr.IsDBNull(dr.GetOrdinal("wkkod")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["wkkod"]))),
                new SqlParameter("@szrsz", dr.IsDBNull(dr.GetOrdinal("szrsz")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["szrsz"]))),
                new SqlParameter("@eredmg", (object) (dr.IsDBNull(dr.GetOrdinal("eredmg")) ? "" : dr["eredmg"].ToString())),
                new SqlParameter("@eszrsz", dr.IsDBNull(dr.GetOrdinal("eszrsz")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["eszrsz"]))),
                new SqlParameter("@mkm", dr.IsDBNull(dr.GetOrdinal("mkm")) ? DBNull.Value : ((object) Convert.ToDateTime(dr["mkm"]))),
                new SqlParameter("@hkm", dr.IsDBNull(dr.GetOrdinal("hkm")) ? DBNull.Value : ((object) Convert.ToDecimal(dr["hkm"]))),
                new SqlParameter("@hkmjel", dr.IsDBNull(dr.GetOrdinal("hkmjel")) ? DBNull.Value : ((object) dr["hkmjel"].ToString())),
                new SqlParameter("@hvkuserid", dr.IsDBNull(dr.GetOrdinal("hvkuserid")) ? DBNull.Value : ((object) dr["hvkuserid"].ToString())),
                new SqlParameter("@hvdatum", dr.IsDBNull(dr.GetOrdinal("hvdatum")) ? DBNull.Value : ((object) Convert.ToDateTime(dr["hvdatum"]))),
                new SqlParameter("@ftip", dr.IsDBNull(dr.GetOrdinal("ftip")) ? DBNull.Value : ((object) dr["ftip"].ToString())),
                new SqlParameter("@fkod", dr.IsDBNull(dr.GetOrdinal("fkod")) ? DBNull.Value : ((object) dr["fkod"].ToString())),
                new SqlParameter("@tagaz", dr.IsDBNull(dr.GetOrdinal("tagaz")) ? DBNull.Value : ((object) dr["tagaz"].ToString())),
                new SqlParameter("@uccsoport", dr.IsDBNull(dr.GetOrdinal("uccsoport")) ? DBNull.Value : ((object) dr["uccsoport"].ToString())),
                new SqlParameter("@uzkuserid", (object) prgvar.Aktuseradat.kruserid.ToString()),
                new SqlParameter("@objszam", dr.IsDBNull(dr.GetOrdinal("objszam")) ? DBNull.Value : ((object) dr["objszam"].ToString())),
                new SqlParameter("@hazasid", dr.IsDBNull(dr.GetOrdinal("hazasid")) ? DBNull.Value : ((object) dr["hazasid"].ToString())),
                new SqlParameter("@megjegyz1", dr.IsDBNull(dr.GetOrdinal("megjegyz1")) ? DBNull.Value : ((object) dr["megjegyz1"].ToString())),
                new SqlParameter("@megjegyz2", dr.IsDBNull(dr.GetOrdinal("megjegyz2")) ? DBNull.Value : ((object) dr["megjegyz2"].ToString())),
                new SqlParameter("@datum", dr.IsDBNull(dr.GetOrdinal("datum")) ? DBNull.Value : ((object) Convert.ToDateTime(dr["datum"]))),
                new SqlParameter("@uzdatum", dr.IsDBNull(dr.GetOrdinal("uzdatum")) ? DBNull.Value : ((object) Convert.ToDateTime(dr["uzdatum"]))),
                new SqlParameter("@rhonev", dr.IsDBNull(dr.GetOrdinal("rhonev")) ? DBNull.Value : ((object) dr["rhonev"].ToString())),
                new SqlParameter("@rhoazon", dr.IsDBNull(dr.GetOrdinal("rhoazon")) ? DBNull.Value : ((object) dr["rhoazon"].ToString()))
                });
            }
        }



        #endregion kontirsavnimport


    }



}
