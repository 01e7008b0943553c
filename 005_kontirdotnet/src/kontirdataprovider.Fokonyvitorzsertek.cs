/*
 * Reads one master-value record and its optional detail tables by id with a raw SQL query and maps
 * the rows onto fokonyvitorzsertek objects. The SQL is two SELECTs with identical column lists,
 * joined by UNION ALL. The first always returns the record tagged News 0. The second returns the
 * same data tagged News 1, but only when no kontirtemplate row refers to the id. The caller can
 * therefore tell an unreferenced record by the presence of a News 1 row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core;
using System.Data.Entity;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Net.NetworkInformation;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        #region FOKÖNYVI TÖRZSÉRTÉKEK LEKÉRDEZÉSE

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.List<fokonyvitorzsertek> GettAllFokonyvitorzsertek(kontirdataEntities wkdcx, int iid)
        {
            kontirdataEntities wwkdc = wkdcx == null ? wkdc : wkdcx;
            // The SQL is built by appending fragments. Each fragment ends in a space so that
            // keywords and names don't run together.
            string sqlstr = string.Empty;
            sqlstr += "SELECT  ";
            // The News literal is the only column that differs between the two branches, and it is
            // what tells their rows apart.
            sqlstr += "0 News,  ";
            sqlstr += "btk.id,  ";
            sqlstr += "  ";
            // Each joined table's own id gets its own alias (fo_dst_id, fo_rst_id, …). SqlQuery
            // matches result columns to properties by name, so the aliases decide which property
            // receives each id.
            sqlstr += "fo_dst.id fo_dst_id,  ";
            // The zero date is formatted yyyyMMdd and inserted as a literal. A column holding that
            // value comes back as NULL. Only the columns wrapped in this CASE get that treatment:
            // evkezdete, evvege, p_fizdat, adatszolgald and szerznyil. Dates such as
            // nemteljesitesdat or amortkezdet are returned as stored.
            sqlstr += "case when fo_dst.evkezdete='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_dst.evkezdete end evkezdete, ";
            sqlstr += "case when fo_dst.evvege='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_dst.evvege end evvege,  ";
            sqlstr += "fo_dst.megjegyzes megjegyzes,  ";
            sqlstr += "  ";
            sqlstr += "fo_rst.id fo_rst_id,  ";
            sqlstr += "case when fo_rst.p_fizdat='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_rst.p_fizdat end p_fizdat, ";
            sqlstr += "fo_rst.nemteljesitesdat,  ";
            sqlstr += "fo_rst.szerzfizdat,  ";
            sqlstr += "fo_rst.szerzfizpenznem,  ";
            sqlstr += "fo_rst.devizanem,  ";
            sqlstr += "fo_rst.valutanem,  ";
            sqlstr += "  ";
            sqlstr += "fo_jst.id fo_jst_id,  ";
            sqlstr += "fo_jst.k_evkezdes,  ";
            sqlstr += "fo_jst.k_evvhoszam, ";
            sqlstr += "fo_jst.levonhato,  ";
            sqlstr += "fo_jst.takcs,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust.id fo_ust_id, ";
            sqlstr += "fo_ust.f4sorsz, ";
            sqlstr += "fo_ust.kifpenznem, ";
            sqlstr += "fo_ust.ugyfl, ";
            sqlstr += "fo_ust.nfatpll, ";
            sqlstr += "case when fo_ust.adatszolgald='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_ust.adatszolgald end adatszolgald, ";
            sqlstr += "  ";
            sqlstr += "fo_ust_kty.id fo_ust_kty_id, ";
            sqlstr += "fo_ust_kty.negyzetm,  ";
            sqlstr += "fo_ust_kty.igazhonap,  ";
            sqlstr += "fo_ust_kty.bekszerz,  ";
            sqlstr += "fo_ust_kty.korraiszerz,  ";
            sqlstr += "fo_ust_kty.varhfelul,  ";
            sqlstr += "  ";
            sqlstr += "case when fo_ust_kty.szerznyil='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_ust_kty.szerznyil end szerznyil, ";
            sqlstr += "fo_ust_kty.hatar,  ";
            sqlstr += "fo_ust_kty.berbead,  ";
            sqlstr += "fo_ust_kty.szerzszovegesen,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust_kta.id fo_ust_kta_id,  ";
            sqlstr += "fo_ust_kta.tqj,  ";
            sqlstr += "fo_ust_kta.kozbfog,  ";
            sqlstr += "fo_ust_kta.amortkezdet,  ";
            sqlstr += "fo_ust_kta.amexp,  ";
            sqlstr += "fo_ust_kta.ujhaszneve,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust_ovo.id fo_ust_ovo_id,";
            sqlstr += "fo_ust_ovo.koteley, ";
            sqlstr += "fo_ust_ovo.fokf,  ";
            sqlstr += "fo_ust_ovo.szja,  ";
            sqlstr += "fo_ust_ovo.bevnyil,  ";
            sqlstr += "fo_ust_ovo.adoegyortdij,  ";
            sqlstr += "fo_ust_ovo.kivszkkv,  ";
            sqlstr += "fo_ust_ovo.kivarufgz,  ";
            sqlstr += "fo_ust_ovo.laborfor,  ";
            sqlstr += "fo_ust_ovo.elokorte, ";
            sqlstr += "fo_ust_ovo.rabexcso, ";
            sqlstr += "fo_ust_ovo.kflepteknyil,  ";
            sqlstr += "  ";
            // This joined table adds only itekapcs, with no id column of its own.
            sqlstr += "fo_ust_elsz.itekapcs,  ";
            sqlstr += "  ";
            sqlstr += "fo_u_gazd.id fo_u_gazd_id,  ";
            sqlstr += "fo_u_gazd.fm_modszer,  ";
            sqlstr += "fo_u_gazd.fm_ertekelt,  ";
            sqlstr += "fo_u_gazd.fm_fo_rendes,  ";
            sqlstr += "fo_u_gazd.fm_fo_nemleges,  ";
            sqlstr += "fo_u_gazd.fm_status,  ";
            sqlstr += "fo_u_gazd.kif_penznem,  ";
            sqlstr += "fo_u_gazd.vzat_ertek_vt,  ";
            sqlstr += "fo_u_gazd.vzat_ertek,  ";
            sqlstr += "fo_u_gazd.csereeszk,  ";
            sqlstr += "fo_u_gazd.nemek_kero, ";

            sqlstr += "fo_u_gazd.iipu,  ";
            sqlstr += "fo_u_gazd.iu_modszer,  ";
            sqlstr += "fo_u_gazd.hsz,  ";
            sqlstr += "fo_u_gazd.gor_elsz,  ";
            sqlstr += "fo_u_gazd.hatar,  ";
            sqlstr += "  ";
            sqlstr += "fo_ut.id fo_ut_id,  ";
            sqlstr += "fo_ut.megjegyzes fo_ut_megjegyzes,  ";
            sqlstr += "fo_ut.fo_nem_size fo_ut_fonemsize, ";
            sqlstr += "fo_ut.ipus_kiv so_ut_ipuskiv ";

            // The base table btk is the left side of every join, so the record is returned even
            // when none of the detail tables has a row for it.
            sqlstr += "FROM ";
            sqlstr += "fokonyvitorzsertek btk  ";

            // For a detail table with no row, each of its columns is NULL, so the mapped
            // properties receive null. If a detail table holds several rows for one id, the output
            // repeats the base record once per combination.
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_destinc fo_dst ON fo_dst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_resttart fo_rst ON fo_rst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_jutalek fo_jst ON fo_jst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_ustat fo_ust ON fo_ust.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_ter fo_ust_kty ON fo_ust_kty.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_tar fo_ust_kta ON fo_ust_kta.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_ovo fo_ust_ovo ON fo_ust_ovo.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_elhat_szerz fo_ust_elsz ON fo_ust_elsz.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_ultez_gazd fo_u_gazd ON fo_u_gazd.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_thk_ktsegv fo_ut ON fo_ut.fokonyvitorzsertek_id = btk.id  ";

            sqlstr += "  ";
            sqlstr += "WHERE ";
            // The base record is selected by @id only, so an id with no base row gives an empty
            // list.
            sqlstr += "btk.id = @id " ;
            // UNION ALL combines the branches by position and keeps both rows. When editing a
            // column in one branch, the other must be edited the same way, in the same place.
            // Result column names come from this first branch.
            sqlstr += "UNION ALL  ";
            sqlstr += "SELECT ";
            // The second branch starts here. Apart from News and its WHERE clause, it repeats the
            // first branch's columns and joins.
            sqlstr += "1 News,  ";
            sqlstr += "btk.id,  ";
            sqlstr += "  ";
            sqlstr += "fo_dst.id fo_dst_id,  ";
            // The same zero-date-to-NULL rule as in the first branch, so that both branches return
            // matching values.
            sqlstr += "case when fo_dst.evkezdete='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_dst.evkezdete end evkezdete, ";
            sqlstr += "case when fo_dst.evvege='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_dst.evvege end evvege,  ";
            sqlstr += "fo_dst.megjegyzes megjegyzes,  ";
            sqlstr += "  ";
            sqlstr += "fo_rst.id fo_rst_id,  ";
            sqlstr += "case when fo_rst.p_fizdat='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_rst.p_fizdat end p_fizdat,";
            sqlstr += "fo_rst.nemteljesitesdat,  ";
            sqlstr += "fo_rst.szerzfizdat,  ";
            sqlstr += "fo_rst.szerzfizpenznem,  ";
            sqlstr += "fo_rst.devizanem,  ";
            sqlstr += "fo_rst.valutanem,  ";
            sqlstr += "  ";
            sqlstr += "fo_jst.id fo_jst_id,  ";
            sqlstr += "fo_jst.k_evkezdes,  ";
            sqlstr += "fo_jst.k_evvhoszam,  ";
            sqlstr += "fo_jst.levonhato,  ";
            sqlstr += "fo_jst.takcs,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust.id fo_ust_id,  ";
            sqlstr += "fo_ust.f4sorsz,  ";
            sqlstr += "fo_ust.kifpenznem,  ";
            sqlstr += "fo_ust.ugyfl,  ";
            sqlstr += "fo_ust.nfatpll,  ";
            sqlstr += "case when fo_ust.adatszolgald='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_ust.adatszolgald end adatszolgald, ";
            sqlstr += "  ";
            sqlstr += "fo_ust_kty.id fo_ust_kty_id,  ";
            sqlstr += "fo_ust_kty.negyzetm,  ";
            sqlstr += "fo_ust_kty.igazhonap,  ";
            sqlstr += "fo_ust_kty.bekszerz,  ";
            sqlstr += "fo_ust_kty.korraiszerz,  ";
            sqlstr += "fo_ust_kty.varhfelul,  ";
            sqlstr += "  ";
            sqlstr += "case when fo_ust_kty.szerznyil='" + globals.sqldatezero.ToString("yyyyMMdd") + "' then NULL else fo_ust_kty.szerznyil end szerznyil, ";
            sqlstr += "fo_ust_kty.hatar,  ";
            sqlstr += "fo_ust_kty.berbead,  ";
            sqlstr += "fo_ust_kty.szerzszovegesen,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust_kta.id fo_ust_kta_id,  ";
            sqlstr += "fo_ust_kta.tqj,  ";
            sqlstr += "fo_ust_kta.kozbfog,  ";
            sqlstr += "fo_ust_kta.amortkezdet,  ";
            sqlstr += "fo_ust_kta.amexp,  ";
            sqlstr += "fo_ust_kta.ujhaszneve,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust_ovo.id fo_ust_ovo_id,";
            sqlstr += "fo_ust_ovo.koteley,  ";
            sqlstr += "fo_ust_ovo.fokf,  ";
            sqlstr += "fo_ust_ovo.szja,  ";
            sqlstr += "fo_ust_ovo.bevnyil,  ";
            sqlstr += "fo_ust_ovo.adoegyortdij,  ";
            sqlstr += "fo_ust_ovo.kivszkkv,  ";
            sqlstr += "fo_ust_ovo.kivarufgz,  ";
            sqlstr += "fo_ust_ovo.laborfor,  ";
            sqlstr += "fo_ust_ovo.elokorte,  ";
            sqlstr += "fo_ust_ovo.rabexcso,  ";
            sqlstr += "fo_ust_ovo.kflepteknyil,  ";
            sqlstr += "  ";
            sqlstr += "fo_ust_elsz.itekapcs,  ";
            sqlstr += "  ";
            sqlstr += "fo_u_gazd.id fo_u_gazd_id,  ";
            sqlstr += "fo_u_gazd.fm_modszer,  ";
            sqlstr += "fo_u_gazd.fm_ertekelt,  ";
            sqlstr += "fo_u_gazd.fm_fo_rendes,  ";
            sqlstr += "fo_u_gazd.fm_fo_nemleges,  ";
            sqlstr += "fo_u_gazd.fm_status,  ";
            sqlstr += "fo_u_gazd.kif_penznem,  ";
            sqlstr += "fo_u_gazd.vzat_ertek_vt,  ";
            sqlstr += "fo_u_gazd.vzat_ertek,  ";
            sqlstr += "fo_u_gazd.csereeszk,  ";
            sqlstr += "fo_u_gazd.nemek_kero,  ";
            sqlstr += "fo_u_gazd.iipu,  ";
            sqlstr += "fo_u_gazd.iu_modszer,  ";
            sqlstr += "fo_u_gazd.hsz,  ";
            sqlstr += "fo_u_gazd.gor_elsz,  ";
            sqlstr += "fo_u_gazd.hatar,  ";
            sqlstr += "  ";
            sqlstr += "fo_ut.id fo_ut_id,  ";
            sqlstr += "fo_ut.megjegyzes fo_ut_megjegyzes,  ";
            sqlstr += "fo_ut.fo_nem_size fo_ut_fonemsize, ";
            sqlstr += "fo_ut.ipus_kiv so_ut_ipuskiv ";

            // The same joins as in the first branch. Differing joins would let the two rows of one
            // id carry different data.
            sqlstr += "FROM ";
            sqlstr += "fokonyvitorzsertek btk  ";

            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_destinc fo_dst ON fo_dst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_resttart fo_rst ON fo_rst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_jutalek fo_jst ON fo_jst.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_ustat fo_ust ON fo_ust.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_ter fo_ust_kty ON fo_ust_kty.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_tar fo_ust_kta ON fo_ust_kta.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_uzlet_ovo fo_ust_ovo ON fo_ust_ovo.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_elhat_szerz fo_ust_elsz ON fo_ust_elsz.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_ultez_gazd fo_u_gazd ON fo_u_gazd.fokonyvitorzsertek_id = btk.id  ";
            sqlstr += "LEFT OUTER JOIN kt_fokonyvi_torzsert_thk_ktsegv fo_ut ON fo_ut.fokonyvitorzsertek_id = btk.id  ";

            sqlstr += "WHERE  ";
            // The NOT EXISTS condition adds the News 1 row only for an id that no kontirtemplate
            // row refers to. For example, an id used by a template yields one row (News 0), while
            // an unused id yields two rows (News 0 and News 1) with the same data.
            sqlstr += "btk.id = @id AND NOT EXISTS (SELECT * FROM kontirtemplate kt where kt.fokonyvitorzsertek_id = @id) ";

            // One SqlParameter serves all three @id uses in the text. Only the zero date is
            // inserted as a literal; the id never is.
            System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> basesgn = wwkdc.Database.SqlQuery<fokonyvitorzsertek>(sqlstr, new object[] { 
    new System.Data.SqlClient.SqlParameter("@id", iid)});
            // ToList runs the query against the chosen context and returns the mapped rows in the
            // order the database returns them.
            return basesgn.ToList();
        }
        #endregion

    }
}
