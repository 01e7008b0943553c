/*
 * Copies reference and per-document data from a Firebird database into tables reached through an
 * Entity Framework context. Each of the four import methods works the same way: it empties its
 * target table with DELETE, reads a Firebird table with an FbDataReader, and writes one row per
 * source row with a parameterized raw INSERT, sending database NULLs as DBNull. afatipimport first
 * saves a placeholder afatipusok entity so that its id can serve as a fallback code.
 * felbontas_kontimport turns three text codes per row into felbonttipkhp ids by name and type
 * before inserting.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Data.Entity;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Holds the three trimmed codes read from one kont row; kh_kod is matched with fbonttip 1,
        /// kv_kod with 2 and m01 with 0.
        /// </summary>
        private sealed class FelbontasKodok
        {
            public string kh_kod;
            public string kv_kod;
            public string m01;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void afatipimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            // Whole-table reset, so running the import again replaces the rows instead of adding
            // to them.
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM afatiphist");
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM afatipusok");
            string sql = "INSERT INTO afatipusok (afatipus_nev, afakod, afakulcsstr, akt_tol, mod_dat) VALUES (@afatipus_nev, @afakod, @afakulcsstr, @akt_tol, @mod_dat)";
            string fbsql = "SELECT afakod, std, dtk, akt_tol, dtn FROM afa";
            FbCommand fbcom = new FbCommand(fbsql, fbkontir);
            FbDataReader fbreader = fbcom.ExecuteReader();
            afatipusok projafatip = new afatipusok();
            // dt is declared outside the loop, so a row that matches none of the date-setting
            // cases below keeps the date left by the previous row, or this starting value if no
            // earlier row set one.
            DateTime dt = new DateTime(2000, 1, 1);
            // The placeholder is added and saved before the loop so that its afatipusid, as set
            // after saving, is ready for the default branch of the switch below.
            projafatip.afatipus_nev = "FORDÍTOTT";
            projafatip.hasznalt = 0;
            _wkdc.afatipusok.Add(projafatip);
            _wkdc.SaveChanges();

            while (fbreader.Read())
            {
                // vafakod starts at 1 and keeps that value unless one of the rate checks below
                // replaces it.
                int vafakod = 1;
                // A NULL afakod becomes 0, which in the std 0 switch falls to the default branch.
                int fbafakod = (fbreader.IsDBNull(fbreader.GetOrdinal("afakod"))) ? 0 : Convert.ToInt32(fbreader["afakod"].ToString());
                double std = Convert.ToDouble(fbreader["std"]);
                if ((std > 0) || (std != 18)) vafakod = 1;
                // Example: std 18 gives vafakod 5 and a fixed date. std 27 changes only the date
                // and keeps vafakod 1.
                if (std == 18)
                {
                    vafakod = 5;
                    dt = new DateTime(2009, 7, 1);
                }
                if (std == 27) dt = new DateTime(2012, 1, 1);
                // A zero rate is split by the source afakod. For example, std 0 with afakod 5
                // gives vafakod 3. Any afakod other than 4, 5 or 6 takes the placeholder's id.
                if (std == 0)
                {
                    switch (fbafakod)
                    {
                        case 4:
                            vafakod = 2;
                            dt = new DateTime(2009, 1, 1);
                            break;
                        case 5:
                            vafakod = 3;
                            dt = new DateTime(2009, 1, 1);
                            break;
                        case 6:
                            vafakod = 4;
                            dt = new DateTime(2009, 1, 1);
                            break;
                        default:
                            vafakod = projafatip.afatipusid;
                            break;
                    }
                }
                // The computed vafakod is sent as afatipus_nev, the rate as a decimal afakulcsstr,
                // and dt as mod_dat. The source afakod goes in as text, or as DBNull when it is
                // NULL.
                _wkdc.Database.ExecuteSqlCommand(sql, new SqlParameter("afakod", (fbreader.IsDBNull(fbreader.GetOrdinal("afakod"))) ? Convert.DBNull : fbreader["afakod"].ToString()), new SqlParameter("afatipus_nev",vafakod),new SqlParameter("afakulcsstr", (fbreader.IsDBNull(fbreader.GetOrdinal("std"))) ? Convert.DBNull : Convert.ToDecimal(fbreader["std"])), new SqlParameter("dtk", (fbreader.IsDBNull(fbreader.GetOrdinal("dtk"))) ? Convert.DBNull : fbreader["dtk"].ToString()), new SqlParameter("akt_tol", (fbreader.IsDBNull(fbreader.GetOrdinal("akt_tol"))) ? Convert.DBNull : fbreader["akt_tol"].ToString()),new SqlParameter("mod_dat", dt), new SqlParameter("mod_kto", DateTime.Now),new SqlParameter("dtn", (fbreader.IsDBNull(fbreader.GetOrdinal("dtn"))) ? Convert.DBNull : fbreader["dtn"].ToString()));

            }

            
            // Runs after all inserts and sets hasznalt to 0 on every row, the saved placeholder
            // included.
            _wkdc.Database.ExecuteSqlCommand("UPDATE afatipusok SET hasznalt=0;");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void felbonttipimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM felbonttipok");

            string sql = "INSERT INTO felbonttipok (fbontnev, fbonttip, fbontkod) VALUES (@fbontnev, @fbonttip, @fbontkod)";
            string fbsql = "SELECT ntp, nevm FROM ntp";
            // nvtip is set on every pass by the switch, so no value carries over from one row to
            // the next.
            short nvtip = 0;
            short ntp = 0;

            FbCommand fbcom = new FbCommand(fbsql, fbkontir);
            FbDataReader fbreader = fbcom.ExecuteReader();

            while (fbreader.Read())
            {
                ntp = (fbreader.IsDBNull(fbreader.GetOrdinal("ntp"))) ? (short)0 : Convert.ToInt16(fbreader["ntp"].ToString());
                // Maps the source type to the stored one: 0 becomes 1, 1 becomes 2, and 2, NULL
                // (read as 0 only after the check) and any other value become 0. For example, ntp
                // 2 gives 0.
                switch (ntp)
                {
                    case 0:
                        nvtip = 1;
                        break;
                    case 1:
                        nvtip = 2;
                        break;
                    case 2:
                        nvtip = 0;
                        break;
                    default:
                        nvtip = 0;
                        break;
                }
                // fbontkod gets the raw ntp text, not the mapped nvtip. nevm is trimmed so that
                // later name lookups compare equal strings.
                _wkdc.Database.ExecuteSqlCommand(sql, new SqlParameter("fbonttip", nvtip), new SqlParameter("fbontnev", (fbreader.IsDBNull(fbreader.GetOrdinal("nevm"))) ? Convert.DBNull : fbreader["nevm"].ToString().Trim()), new SqlParameter("fbontkod", (fbreader.IsDBNull(fbreader.GetOrdinal("ntp"))) ? Convert.DBNull : fbreader["ntp"].ToString()), new SqlParameter("hasznalt", 1));
            }
            _wkdc.SaveChanges();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void felbontas_kontimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {


            _wkdc.Database.ExecuteSqlCommand("DELETE FROM felbontaskontingencia");
            string sql = "INSERT INTO felbontaskontingencia (dokumentum_id, fbt_a, fbt_v, fbt_kv, mnb_1, ossz_forr_a, fbta_ev_v, ossz_kv_vevo) VALUES (@dokumentum_id, @fbt_a, @fbt_v, @fbt_kv, @mnb_1, @ossz_forr_a, @fbta_ev_v, @ossz_kv_vevo)";
            string fbsql = "SELECT srszam, ntk, nva, nvv, fmnb, forintar, ftotal, fttotar, fktot, fkttrt, fktota, fkttota FROM kont";
            FbCommand fbcom = new FbCommand(fbsql, fbkontir);
            FbDataReader fbreader = fbcom.ExecuteReader();

            while (fbreader.Read())
            {
                // A fresh holder is made for each row, so codes from an earlier row are never
                // reused.
                FelbontasKodok felbkodok = new FelbontasKodok();
                // A NULL or blank ntk becomes an empty string, which skips the lookup and leaves
                // kh_fbi at 0.
                felbkodok.kh_kod = (fbreader.IsDBNull(fbreader.GetOrdinal("ntk"))) ? "" : fbreader["ntk"].ToString().Trim();
                var kh_fbi = 0;

                if (!string.IsNullOrEmpty(felbkodok.kh_kod))
                {

                    // Each row runs its own query. If several felbonttipkhp rows match, the id of
                    // the last one enumerated wins; with no match the id stays 0.
                    foreach(var fid in _wkdc.felbonttipkhp.Where(fbj => fbj.fbontnev == felbkodok.kh_kod && fbj.fbonttip == 1).Select(fbj => fbj.felbonttipid))
                    {
                        kh_fbi = fid;
                    }
                }


                // Same lookup for the nva code against type 2 names.
                felbkodok.kv_kod = (fbreader.IsDBNull(fbreader.GetOrdinal("nva"))) ? "" : fbreader["nva"].ToString().Trim();
                var kv_fbi = 0;

                if (!string.IsNullOrEmpty(felbkodok.kv_kod))
                {

                    foreach (var fid in _wkdc.felbonttipkhp.Where(fbj => fbj.fbontnev == felbkodok.kv_kod && fbj.fbonttip == 2).Select(fbj => fbj.felbonttipid))
                    {
                        kv_fbi = fid;
                    }
                }
                // Same lookup for the nvv code against type 0 names.
                felbkodok.m01 = (fbreader.IsDBNull(fbreader.GetOrdinal("nvv"))) ? "" : fbreader["nvv"].ToString().Trim();

                var m01_fbi = 0;
                if (!string.IsNullOrEmpty(felbkodok.m01))
                {

                    foreach (var fid in _wkdc.felbonttipkhp.Where(fbj => fbj.fbontnev == felbkodok.m01 && fbj.fbonttip == 0).Select(fbj => fbj.felbonttipid))
                    {
                        m01_fbi = fid;
                    }
                }
                // Codes that were not found are written as id 0, not NULL. Of the selected amount
                // columns, only fmnb, forintar, fkttrt and fttotar are passed.
                _wkdc.Database.ExecuteSqlCommand(sql, new SqlParameter("dokumentum_id", (fbreader.IsDBNull(fbreader.GetOrdinal("srszam"))) ? Convert.DBNull : fbreader["srszam"].ToString()), new SqlParameter("fbt_a", kh_fbi), new SqlParameter("fbt_v", kv_fbi), new SqlParameter("fbt_kv", m01_fbi),
                new SqlParameter("mnb_1", (fbreader.IsDBNull(fbreader.GetOrdinal("fmnb"))) ? Convert.DBNull : Convert.ToDecimal(fbreader["fmnb"])),
                new SqlParameter("ossz_forr_a", (fbreader.IsDBNull(fbreader.GetOrdinal("forintar"))) ? Convert.DBNull : Convert.ToDecimal(fbreader["forintar"])),
                new SqlParameter("fbta_ev_v", (fbreader.IsDBNull(fbreader.GetOrdinal("fkttrt"))) ? Convert.DBNull : Convert.ToDecimal(fbreader["fkttrt"])),
                new SqlParameter("ossz_kv_vevo", (fbreader.IsDBNull(fbreader.GetOrdinal("fttotar"))) ? Convert.DBNull : Convert.ToDecimal(fbreader["fttotar"])));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void idoszakimport(kontirdataEntities _wkdc, FbConnection fbkontir)
        {
            // Both period tables are emptied before rows are written to id_idoszak_tol.
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM id_idoszak_tol");
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM id_idoszak_ig");


            string sql = "INSERT INTO id_idoszak_tol (id_tol, id_tol_url,dolg_tol, dolg_ig) VALUES (@id_tol, @id_tol_url, @dolg_tol, @dolg_ig)";
            string fbsql = "SELECT b2666_1_5, b2666_2_6, b2666_3_8, id_tol, id_tol_url, dolg_tol, dolg_ig, dtn FROM kont";
            FbCommand fbcom = new FbCommand(fbsql, fbkontir);
            FbDataReader fbreader = fbcom.ExecuteReader();

            while (fbreader.Read())
            {
                // A NULL b2666_1_5 is replaced by an empty string before it goes through
                // strproc.Kontirfbparam2xmlparam_tablabol, so that call always receives a string.
                string b2666 = (fbreader.IsDBNull(fbreader.GetOrdinal("b2666_1_5"))) ? "" : fbreader["b2666_1_5"].ToString();

                b2666 = strproc.Kontirfbparam2xmlparam_tablabol(b2666);

                
                // dolg_tol and dolg_ig are converted to DateTime, while id_tol and id_tol_url go
                // in as text. Each of them is sent as DBNull when the source value is NULL.
                _wkdc.Database.ExecuteSqlCommand(sql, new SqlParameter("id_tol", (fbreader.IsDBNull(fbreader.GetOrdinal("id_tol"))) ? Convert.DBNull : fbreader["id_tol"].ToString()), new SqlParameter("id_tol_url", (fbreader.IsDBNull(fbreader.GetOrdinal("id_tol_url"))) ? Convert.DBNull : fbreader["id_tol_url"].ToString()), new SqlParameter("dolg_tol", (fbreader.IsDBNull(fbreader.GetOrdinal("dolg_tol"))) ? Convert.DBNull : Convert.ToDateTime(fbreader["dolg_tol"])),
                    new SqlParameter("dolg_ig", (fbreader.IsDBNull(fbreader.GetOrdinal("dolg_ig"))) ? Convert.DBNull : Convert.ToDateTime(fbreader["dolg_ig"])), new SqlParameter("b2666_1_5", b2666), new SqlParameter("dtn", (fbreader.IsDBNull(fbreader.GetOrdinal("dtn"))) ? Convert.DBNull : fbreader["dtn"].ToString()));
            }
            // Runs after the loop and removes every inserted row whose b2666 column is not NULL.
            _wkdc.Database.ExecuteSqlCommand("DELETE FROM id_idoszak_tol WHERE b2666 IS NOT NULL");
        }
    }
}
