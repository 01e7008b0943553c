/*
 * Copies reference data from a Firebird database into the SQL Server database behind the
 * kontirdataEntities context, with one method per target table. Each method first empties its
 * target with a raw delete and then reads the source rows through an FbDataReader on the given
 * connection, which must already be open. arfolyamimport, atvezetesimport and bankimport write
 * each row at once with a parameterised insert, sending database nulls as SQL NULL. akkpbimport
 * only adds entities to the context, so its rows reach the database only when the caller saves the
 * context. bankimport also builds bankicnyil from the banki rows it has just copied.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Rebuilds akkpb from the accounting periods whose TIPUS is 1 or 3, keeping one entity per
        /// distinct period id, type and composed key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void akkpbimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            #region headerimport
            // The delete takes effect immediately, but the new rows are only tracked by the
            // context. If the caller never saves, or the read below fails, the table is left
            // empty.
            _wkdc.Database.ExecuteSqlCommand("delete from akkpb");
            #endregion

            #region headerimport
            // AKKPBID joins the first three characters of GAZ and of ALSZAM, then the first two of
            // EV, then SORSZAM, so GAZ 'ABCD', ALSZAM '12345', EV '678' and SORSZAM 9 give
            // 'ABC123/67/9'. In Firebird, || yields NULL if any part is NULL, so AKKPBID and
            // AKKFKSZ can be null. AKKPBELL, AKKPBKJELL and AKKPBMEGJ coalesce their parts and
            // never are. AKKPBMEGNEVEZES is null when no KONYVPENZEK row has a PENZKOD equal to
            // GAZ, and CNfnyil is selected but never read.
            string akkpbsql = "select KONYVIDOSZAKOK.ID, KONYVIDOSZAKOK.TIPUS" +
                    ", LEFT(KONYVIDOSZAKOK.GAZ,3)||LEFT(KONYVIDOSZAKOK.ALSZAM,3)||'/'||LEFT(KONYVIDOSZAKOK.EV,2)||'/'||KONYVIDOSZAKOK.SORSZAM as AKKPBID" +
                    ", cast(LEFT(KONYVIDOSZAKOK.GAZ,3)||LEFT(KONYVIDOSZAKOK.ALSZAM,3) as varchar(20)) AKKFKSZ" +
                    ", cast(coalesce(KONYVIDOSZAKOK.GAZ,'')||LEFT(coalesce(KONYVIDOSZAKOK.ALSZAM,''),3) as varchar(20)) AKKPBELL" +
                    ",  cast('' as varchar(100)) CNfnyil" +
                    ", LEFT(KONYVIDOSZAKOK.ALSZAM,3) AKKPBAFA" +
                    ", cast(coalesce(KONYVIDOSZAKOK.EV,'')||coalesce(KONYVIDOSZAKOK.GAZ,'')||coalesce(KONYVIDOSZAKOK.ALSZAM,'') as varchar(20)) AKKPBMEGJ " +
                    ", KONYVPENZEK.NEV AKKPBMEGNEVEZES " +
                    ", cast(coalesce(KONYVIDOSZAKOK.GAZ,'')||LEFT(coalesce(KONYVIDOSZAKOK.ALSZAM,''),3) as varchar(20))  AKKPBKJELL " +
                "   from KONYVIDOSZAKOK left outer join KONYVPENZEK on KONYVPENZEK.PENZKOD=KONYVIDOSZAKOK.GAZ " +
                    "where KONYVIDOSZAKOK.TIPUS in (1,3) ";
            
            FbCommand fbCommandakkpb = new FbCommand(akkpbsql, fbkontir);
            FbDataReader fbDataReaderakkpb = fbCommandakkpb.ExecuteReader();
            List<akkpb> akkpbLista = new List<akkpb>();
            while (fbDataReaderakkpb.Read())
            {
                // ID and TIPUS are read as text and then converted to Int16. For the text columns,
                // a database null becomes an empty string, because DBNull's ToString returns an
                // empty string. akkpbid is also upper-cased, so keys that differ only in case
                // compare equal in the grouping below.
                akkpbLista.Add(new akkpb
                {
                    idoszak_azonosito = Convert.ToInt16(fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("ID")) ? Convert.DBNull : (object)fbDataReaderakkpb["ID"].ToString()),
                    tipus = Convert.ToInt16(fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("TIPUS")) ? Convert.DBNull : (object)fbDataReaderakkpb["TIPUS"].ToString()),
                    akkpbid = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBID")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBID"].ToString()).ToString().ToUpper(),
                    akkfksz = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKFKSZ")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKFKSZ"].ToString()).ToString(),
                    akkpbell = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBELL")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBELL"].ToString()).ToString(),
                    akkpbafa = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBAFA")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBAFA"].ToString()).ToString(),
                    akkpbmegj = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBMEGJ")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBMEGJ"].ToString()).ToString(),
                    akkpbmegnevezes= (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBMEGNEVEZES")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBMEGNEVEZES"].ToString()).ToString(),
                    akkpbkjell = (fbDataReaderakkpb.IsDBNull(fbDataReaderakkpb.GetOrdinal("AKKPBKJELL")) ? Convert.DBNull : (object)fbDataReaderakkpb["AKKPBKJELL"].ToString()).ToString()
                }
                    );


            }

            #endregion

            #region headerimport ujratomb

            // The grouping collapses rows that share the same period id, type and upper-cased key,
            // leaving one key object per distinct combination.
            var akkpbcsoportlista = from akkpb in akkpbLista
                                    group akkpb by new
                                    {
                                        akkpb.idoszak_azonosito,
                                        akkpb.tipus,
                                        akkpb.akkpbid
                                    } into to
                                    select new akkpb
                                    {
                                        idoszak_azonosito = to.Key.idoszak_azonosito,
                                        tipus=to.Key.tipus,
                                        akkpbid = to.Key.akkpbid
                                    };

            foreach(var item in akkpbcsoportlista)
            {
                // The lookup matches on akkpbid and tipus only, so it returns the first list row
                // with those two values. Groups that differ only in idoszak_azonosito therefore
                // resolve to the same object. The result is never null, because every group key
                // was taken from this list.
                akkpb kk = akkpbLista.FirstOrDefault(x => x.akkpbid == item.akkpbid&&x.tipus==item.tipus);
                _wkdc.akkpb.Add(kk);
            }
                #endregion
            
        }



        /// <summary>
        /// Replaces arfolyamtablak with the rows of ARFOLYAMTABLAH, storing each of the three rates
        /// both as read and multiplied by 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void arfolyamimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            #region header
            _wkdc.Database.ExecuteSqlCommand("delete from arfolyamtablak");
            #endregion
            #region import
            string arfsql = @"insert into arfolyamtablak(ERVKOD,PENZKOD,ERVKEZD,eladas,atlag,veteltele,eladast,atlagar,vetelart) values" +
                "(@ERVKOD,@PENZKOD,@ERVKEZD,@ELADASI_ARFA,@KOZEPARF_ARFA,@VETELI_ARFA,@eladast,@atlagar,@vetelart)";

            // The scaled copies are computed in Firebird: an ELADASI_ARFA of 3.85 gives an eladast
            // of 385. The unscaled value goes to eladas, and likewise KOZEPARF_ARFA goes to atlag
            // and VETELI_ARFA to veteltele.
            string selectarfolyamtablah = "select ERVKOD,PENZKOD,ERVKEZD,ELADASI_ARFA*100 as eladast" +
                ",ELADASI_ARFA,KOZEPARF_ARFA*100 as atlagar,KOZEPARF_ARFA,VETELI_ARFA*100 as vetelart,VETELI_ARFA  " +
                "from ARFOLYAMTABLAH";

            FbCommand fbCommandarfolyamtablah = new FbCommand(selectarfolyamtablah, fbkontir);
            FbDataReader fbDataReaderarfolyamtablah = fbCommandarfolyamtablah.ExecuteReader();

            while(fbDataReaderarfolyamtablah.Read())
            {
                // Each source row is sent as its own insert while the reader is still open,
                // without going through the context's change tracking. Parameters bind by name, so
                // their order here need not match the column list. ERVKEZD is converted to
                // DateTime and the rates to decimal.
                _wkdc.Database.ExecuteSqlCommand(arfsql,
                    new SqlParameter("ERVKOD",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("ERVKOD")) ? Convert.DBNull : (object)fbDataReaderarfolyamtablah["ERVKOD"].ToString())
                    ,new SqlParameter("PENZKOD",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("PENZKOD")) ? Convert.DBNull : (object)fbDataReaderarfolyamtablah["PENZKOD"].ToString())
                    ,new SqlParameter("ERVKEZD",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("ERVKEZD")) ? Convert.DBNull : (object)Convert.ToDateTime(fbDataReaderarfolyamtablah["ERVKEZD"]))
                    ,new SqlParameter("eladast",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("eladast")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["eladast"]))
                    ,new SqlParameter("atlagar",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("atlagar")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["atlagar"]))
                    ,new SqlParameter("vetelart",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("vetelart")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["vetelart"]))
                    ,new SqlParameter("ELADASI_ARFA",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("ELADASI_ARFA")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["ELADASI_ARFA"]))
                    ,new SqlParameter("KOZEPARF_ARFA",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("KOZEPARF_ARFA")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["KOZEPARF_ARFA"]))
                    ,new SqlParameter("VETELI_ARFA",fbDataReaderarfolyamtablah.IsDBNull(fbDataReaderarfolyamtablah.GetOrdinal("VETELI_ARFA")) ? Convert.DBNull : (object)Convert.ToDecimal(fbDataReaderarfolyamtablah["VETELI_ARFA"]))

                    );
                
            }
            #endregion

        }


        /// <summary>
        /// Replaces the target atvezetes table with the rows of the Firebird table of the same
        /// name, one insert per row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void atvezetesimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            #region header
            _wkdc.Database.ExecuteSqlCommand("delete from atvezetes");
            #endregion

            #region import
            string atvsql = @"insert into atvezetes(idoszak_azonosito,SORSZAM,ARFOLYAM,ALAPARF,KOZEPARF)
                            values (@ID,@SORSZAM,@ARFOLYAM,@ALAPARF,@KOZEPARF)";

            // The source ID column is written into idoszak_azonosito. The other columns keep their
            // names.
            string selectatv = @"select ID,SORSZAM,ARFOLYAM,ALAPARF,KOZEPARF from atvezetes";
            FbCommand fbCommandatv = new FbCommand(selectatv, fbkontir);
            FbDataReader fbDataReaderatv = fbCommandatv.ExecuteReader();

            while(fbDataReaderatv.Read())
            {
                // Every value is passed as a string, so converting it to the column's type is left
                // to SQL Server at insert time.
                _wkdc.Database.ExecuteSqlCommand(atvsql, 
                    new SqlParameter("ID",fbDataReaderatv.IsDBNull(fbDataReaderatv.GetOrdinal("ID")) ? Convert.DBNull : (object)fbDataReaderatv["ID"].ToString())
                    ,new SqlParameter("SORSZAM",fbDataReaderatv.IsDBNull(fbDataReaderatv.GetOrdinal("SORSZAM")) ? Convert.DBNull : (object)fbDataReaderatv["SORSZAM"].ToString())
                    ,new SqlParameter("ARFOLYAM",fbDataReaderatv.IsDBNull(fbDataReaderatv.GetOrdinal("ARFOLYAM")) ? Convert.DBNull : (object)fbDataReaderatv["ARFOLYAM"].ToString())
                    ,new SqlParameter("ALAPARF",fbDataReaderatv.IsDBNull(fbDataReaderatv.GetOrdinal("ALAPARF")) ? Convert.DBNull : (object)fbDataReaderatv["ALAPARF"].ToString())
                    ,new SqlParameter("KOZEPARF",fbDataReaderatv.IsDBNull(fbDataReaderatv.GetOrdinal("KOZEPARF")) ? Convert.DBNull : (object)fbDataReaderatv["KOZEPARF"].ToString()));
            }
            #endregion

        }


        /// <summary>
        /// Replaces banki with the Firebird banki rows and then regenerates bankicnyil from them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void bankimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            #region header
            // Both targets are named with the three-part kontirdata.dbo prefix, so these
            // statements address that database whatever the connection's default database is.
            _wkdc.Database.ExecuteSqlCommand("delete from kontirdata.dbo.banki"); 
            _wkdc.Database.ExecuteSqlCommand("delete from kontirdata.dbo.bankicnyil");
            #endregion

            #region import banki
            // The four columns are copied unchanged, each passed as a string or as NULL.
            string bankibeiras = @"insert into kontirdata.dbo.banki(sorsz,tip,nyil,hrsz) values(
                @sorsz,@tip,@nyil,@hrsz
                )";

            string selectbanki = @"select sorsz,tip,nyil,hrsz from banki";
            FbCommand fbCommandbanki = new FbCommand(selectbanki, fbkontir);
            FbDataReader fbDataReaderbanki = fbCommandbanki.ExecuteReader();

            while(fbDataReaderbanki.Read())
            {
                _wkdc.Database.ExecuteSqlCommand(bankibeiras,
                    new SqlParameter("sorsz",fbDataReaderbanki.IsDBNull(fbDataReaderbanki.GetOrdinal("sorsz")) ? Convert.DBNull : (object)fbDataReaderbanki["sorsz"].ToString())
                   , new SqlParameter("tip",fbDataReaderbanki.IsDBNull(fbDataReaderbanki.GetOrdinal("tip")) ? Convert.DBNull : (object)fbDataReaderbanki["tip"].ToString())
                   , new SqlParameter("nyil",fbDataReaderbanki.IsDBNull(fbDataReaderbanki.GetOrdinal("nyil")) ? Convert.DBNull : (object)fbDataReaderbanki["nyil"].ToString())
                   , new SqlParameter("hrsz",fbDataReaderbanki.IsDBNull(fbDataReaderbanki.GetOrdinal("hrsz")) ? Convert.DBNull : (object)fbDataReaderbanki["hrsz"].ToString()));
            }
            #endregion

            #region import bankicnyil
            // This must run after the copy loop, because it reads the freshly inserted banki rows.
            // It keeps each distinct hrsz that is non-empty, non-null and sorts below 'A', so
            // '123' is kept while 'B12' and an empty value are dropped.
            _wkdc.Database.ExecuteSqlCommand(@"insert into kontirdata.dbo.bankicnyil(hrsz) select distinct hrsz from kontirdata.dbo.banki where hrsz>'' and hrsz is not null and hrsz<'A'"); 
            #endregion

        }
        
    }
}
