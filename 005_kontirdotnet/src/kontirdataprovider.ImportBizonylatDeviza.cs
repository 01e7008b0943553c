/*
 * Copies rows from tables of a Firebird database, read through the FbConnection the caller passes
 * in, into tmpw_ staging tables reached through the _kontir_db context. Each import method follows
 * the same path. It empties its staging table, opens an FbDataReader over a fixed select, then
 * issues one parameterised insert per source row through Database.ExecuteSqlCommand. A NULL source
 * column is sent as DBNull unless a method maps it otherwise. The methods share no state, so their
 * order doesn't matter, but fbkontir must already be open because ExecuteReader is called on it
 * directly.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Data.SqlClient;
using System.Linq;
using _kontir_db = kontirdotnet.kontirdataEntities;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
		/// <summary>
		/// Rebuilds tmpw_bizonylat2 from the Firebird bizonylat table, one insert round trip per
		/// source row, using the same context connection as the caller, so any transaction the
		/// caller opened on it covers these writes too.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void bizonylatimport(_kontir_db _wkdc, FbConnection fbkontir) {


				// Both statements empty the staging table before the copy; without this, a second
				// run would insert every source row again beside the old ones.
				_wkdc.Database.ExecuteSqlCommand("truncate table tmpw_bizonylat2");
				_wkdc.Database.ExecuteSqlCommand("delete tmpw_bizonylat2");

				// Parameter names match the column list one to one; adding a column means
				// extending this statement, the select below and the SqlParameter list together.
				string insert = $"insert into tmpw_bizonylat2 (bizonylat, prg_userid, bizonylat2, bizonylatkod, prg_date, t2081st, esedaledat, tetelszam, devizatipus, usergroup, ertek, ertekdevizanem, fizetve, vegteljesen_fizetve, kovetkeztetettfizetes, upd_date, allapot, irattipus, strukturakod) " +
															  "values(@bizonylat,    @prg_userid, @bizonylat2,    @bizonylatkod, @prg_date, @t2081st,  @esedaledat, @tetelszam,  @devizatipus,  @usergroup, @ertek,       @ertekdevizanem,    @fizetve,  @vegteljesen_fizetve, @kovetkeztetettfizetes, @upd_date, @allapot,  @irattipus,  @strukturakod)";

				string sql2 = "select bizonylat, rkbizonylatkod, prg_userid, prg_date, bizonylatkod, t2081st, tetelszam, devizatipus, bizonylatkelte, esedaledat, ertek, ertekdevizanem, upd_date, fizetve, vegteljesen_fizetve, kovetkeztetettfizetes, allapot, usergroup, afakisadasvezek, afakisadasvezsorsz, bizonylat2, akcsorsz, irattipus, akcsorsz_bal, strukturakod from bizonylat";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				// Every row read gives exactly one insert; an empty source table leaves the
				// staging table empty.
				while (kontir2.Read()) {
					// prg_userid comes from prgvar.Aktuseradat.kruserid, not from the source row.
					// bizonylat2 is built as "rk-" plus bizonylat, so "A12" gives "rk-A12" and a
					// NULL bizonylat gives "rk-". t2081st and esedaledat earlier than
					// SqlDateTime.MinValue (1753-01-01) are raised to it, because SQL Server
					// datetime can't store earlier dates. prg_date and upd_date are passed as
					// read. A NULL strukturakod is stored as the literal text "_NULL" rather than
					// as NULL.
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@bizonylat", kontir2.IsDBNull(kontir2.GetOrdinal("bizonylat")) ? DBNull.Value : (object)kontir2["bizonylat"].ToString()), //nvarchar
						new SqlParameter("@prg_userid", prgvar.Aktuseradat.kruserid.ToString()), //nvarchar
						new SqlParameter("@bizonylat2", (object)("rk-" + (kontir2.IsDBNull(kontir2.GetOrdinal("bizonylat")) ? "" : kontir2["bizonylat"].ToString()))),
						new SqlParameter("@bizonylatkod", kontir2.IsDBNull(kontir2.GetOrdinal("bizonylatkod")) ? DBNull.Value : (object)kontir2["bizonylatkod"].ToString()),
						new SqlParameter("@prg_date", kontir2.IsDBNull(kontir2.GetOrdinal("prg_date")) ? DBNull.Value : (object)Convert.ToDateTime(kontir2["prg_date"])), // datetime
						new SqlParameter("@t2081st", kontir2.IsDBNull(kontir2.GetOrdinal("t2081st")) ? DBNull.Value : (object)(Convert.ToDateTime(kontir2["t2081st"]) < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : Convert.ToDateTime(kontir2["t2081st"]))), // datetime
						new SqlParameter("@esedaledat", kontir2.IsDBNull(kontir2.GetOrdinal("esedaledat")) ? DBNull.Value : (object)(Convert.ToDateTime(kontir2["esedaledat"]) < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : Convert.ToDateTime(kontir2["esedaledat"]))), // datetime
						new SqlParameter("@tetelszam", kontir2.IsDBNull(kontir2.GetOrdinal("tetelszam")) ? DBNull.Value : (object)Convert.ToDecimal(kontir2["tetelszam"])), // decimal,
						new SqlParameter("@devizatipus", kontir2.IsDBNull(kontir2.GetOrdinal("devizatipus")) ? DBNull.Value : (object)Convert.ToDecimal(kontir2["devizatipus"])), // decimal
						new SqlParameter("@usergroup", kontir2.IsDBNull(kontir2.GetOrdinal("usergroup")) ? DBNull.Value : (object)kontir2["usergroup"].ToString()), //nvarchar
						new SqlParameter("@ertek", kontir2.IsDBNull(kontir2.GetOrdinal("ertek")) ? DBNull.Value : (object)Convert.ToDecimal(kontir2["ertek"])), // decimal
						new SqlParameter("@ertekdevizanem", kontir2.IsDBNull(kontir2.GetOrdinal("ertekdevizanem")) ? DBNull.Value : (object)Convert.ToDecimal(kontir2["ertekdevizanem"])), // decimal
						new SqlParameter("@fizetve", kontir2.IsDBNull(kontir2.GetOrdinal("fizetve")) ? DBNull.Value : (object)kontir2["fizetve"].ToString()), //varchar
						new SqlParameter("@vegteljesen_fizetve", kontir2.IsDBNull(kontir2.GetOrdinal("vegteljesen_fizetve")) ? DBNull.Value : (object)kontir2["vegteljesen_fizetve"].ToString()), //varchar
						new SqlParameter("@kovetkeztetettfizetes", kontir2.IsDBNull(kontir2.GetOrdinal("kovetkeztetettfizetes")) ? DBNull.Value : (object)kontir2["kovetkeztetettfizetes"].ToString()), //varchar
						new SqlParameter("@upd_date", kontir2.IsDBNull(kontir2.GetOrdinal("upd_date")) ? DBNull.Value : (object)Convert.ToDateTime(kontir2["upd_date"])), // datetime
						new SqlParameter("@allapot", kontir2.IsDBNull(kontir2.GetOrdinal("allapot")) ? DBNull.Value : (object)kontir2["allapot"].ToString()), //varchar
						new SqlParameter("@irattipus", kontir2.IsDBNull(kontir2.GetOrdinal("irattipus")) ? DBNull.Value : (object)kontir2["irattipus"].ToString()), //nvarchar
						new SqlParameter("@strukturakod", (kontir2.IsDBNull(kontir2.GetOrdinal("strukturakod")) ? "_NULL" : kontir2["strukturakod"].ToString()))
						);
				}


			}

			/// <summary>
			/// Rebuilds tmpw_devizatip from the Firebird devizatip table, passing all three columns
			/// as strings, with NULL kept as DBNull.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
		public void devizatipimport(_kontir_db _wkdc, FbConnection fbkontir) {


				// Only a delete clears this table; rows are then inserted one statement per source
				// row.
				_wkdc.Database.ExecuteSqlCommand("delete tmpw_devizatip");
				string insert = "insert into tmpw_devizatip (bizonylat2, devizatipus_bal, kerekitesmod) " +
																"values(@bizonylat2, @devizatipus_bal, @kerekitesmod)";


				string sql2 = "select bizonylat2, devizatipus_bal, kerekitesmod from devizatip";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				while (kontir2.Read()) {
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@bizonylat2", kontir2.IsDBNull(kontir2.GetOrdinal("bizonylat2")) ? DBNull.Value : (object)kontir2["bizonylat2"].ToString()), //nvarchar
						new SqlParameter("@devizatipus_bal", kontir2.IsDBNull(kontir2.GetOrdinal("devizatipus_bal")) ? DBNull.Value : (object)kontir2["devizatipus_bal"].ToString()), //nvarchar
						new SqlParameter("@kerekitesmod", kontir2.IsDBNull(kontir2.GetOrdinal("kerekitesmod")) ? DBNull.Value : (object)kontir2["kerekitesmod"].ToString()) //varchar

					);
				}

			}

			/// <summary>
			/// Rebuilds tmpw_kexfej from the Firebird kexfej table, converting every non-null
			/// column to its ToString text before insert.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
		public void kexfejimport(_kontir_db _wkdc, FbConnection fbkontir) {


				// The table is emptied first so repeated runs don't accumulate rows.
				_wkdc.Database.ExecuteSqlCommand("truncate table tmpw_kexfej;");
				_wkdc.Database.ExecuteSqlCommand("delete tmpw_kexfej;");

				string insert = "insert into tmpw_kexfej (fbizonylatkod, fpenznem, ffelhasznalhato, ffelhasznalt) " +
															"values(@fbizonylatkod, @fpenznem, @ffelhasznalhato, @ffelhasznalt)";

				string sql2 = "select fbizonylatkod, fpenznem, ffelhasznalhato, ffelhasznalt from kexfej";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				while (kontir2.Read()) {

					// ToString on numeric source values formats them with the current culture, so
					// the decimal separator in the stored text follows the machine's settings.
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@fbizonylatkod", kontir2.IsDBNull(kontir2.GetOrdinal("fbizonylatkod")) ? DBNull.Value : (object)kontir2["fbizonylatkod"].ToString()), //nvarchar
						new SqlParameter("@fpenznem", kontir2.IsDBNull(kontir2.GetOrdinal("fpenznem")) ? DBNull.Value : (object)kontir2["fpenznem"].ToString()), //nvarchar
						new SqlParameter("@ffelhasznalhato", kontir2.IsDBNull(kontir2.GetOrdinal("ffelhasznalhato")) ? DBNull.Value : (object)kontir2["ffelhasznalhato"].ToString()), //nvarchar
						new SqlParameter("@ffelhasznalt", kontir2.IsDBNull(kontir2.GetOrdinal("ffelhasznalt")) ? DBNull.Value : (object)kontir2["ffelhasznalt"].ToString()) //nvarchar

						);
				}

			}

			/// <summary>
			/// Rebuilds tmpw_kexsor from the Firebird kexsor table; all six columns are sent as
			/// text, and NULLs stay NULL.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
		public void kexsorimport(_kontir_db _wkdc, FbConnection fbkontir) {

				// A delete, not a truncate, empties this staging table before the copy.
				_wkdc.Database.ExecuteSqlCommand("delete tmpw_kexsor;");

				string insert = "insert into tmpw_kexsor (fbizonylatkod, fkisorszam, fsorszam, fele, ffelhasznalhato,ffelhasznalt) " +
															"values(@fbizonylatkod, @fkisorszam, @fsorszam, @fele, @ffelhasznalhato, @ffelhasznalt)";

				string sql2 = "select fbizonylatkod, fkisorszam, fsorszam, fele, ffelhasznalhato, ffelhasznalt from kexsor";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				while (kontir2.Read()) {

					// One insert per source row; ffelhasznalhato and ffelhasznalt go in as strings
					// here, the same way as in kexfejimport.
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@fbizonylatkod", kontir2.IsDBNull(kontir2.GetOrdinal("fbizonylatkod")) ? DBNull.Value : (object)kontir2["fbizonylatkod"].ToString()), //nvarchar
						new SqlParameter("@fkisorszam", kontir2.IsDBNull(kontir2.GetOrdinal("fkisorszam")) ? DBNull.Value : (object)kontir2["fkisorszam"].ToString()), //nvarchar
						new SqlParameter("@fsorszam", kontir2.IsDBNull(kontir2.GetOrdinal("fsorszam")) ? DBNull.Value : (object)kontir2["fsorszam"].ToString()), //nvarchar
						new SqlParameter("@fele", kontir2.IsDBNull(kontir2.GetOrdinal("fele")) ? DBNull.Value : (object)kontir2["fele"].ToString()), //nvarchar
						new SqlParameter("@ffelhasznalhato", kontir2.IsDBNull(kontir2.GetOrdinal("ffelhasznalhato")) ? DBNull.Value : (object)kontir2["ffelhasznalhato"].ToString()), //nvarchar
						new SqlParameter("@ffelhasznalt", kontir2.IsDBNull(kontir2.GetOrdinal("ffelhasznalt")) ? DBNull.Value : (object)kontir2["ffelhasznalt"].ToString()) //nvarchar

						);
				}

			}

			/// <summary>
			/// Rebuilds tmpw_kapcsf from the Firebird kapcsf table. Unlike bizonylatimport,
			/// prg_userid is copied from the source row here, not taken from the current user.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
		public void kapcsfimport(_kontir_db _wkdc, FbConnection fbkontir) {


				// Only a truncate empties this table before the rows are copied.
				_wkdc.Database.ExecuteSqlCommand("truncate table tmpw_kapcsf");

				string insert = "insert into tmpw_kapcsf (bizonylat2, rkbizonylatkod, prg_userid, usergroup) " +
															"values(@bizonylat2, @rkbizonylatkod, @prg_userid, @usergroup)";

				string sql2 = "select bizonylat2, rkbizonylatkod, prg_userid, usergroup from kapcsf";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				while (kontir2.Read()) {
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@bizonylat2", kontir2.IsDBNull(kontir2.GetOrdinal("bizonylat2")) ? DBNull.Value : (object)kontir2["bizonylat2"].ToString()), //nvarchar
						new SqlParameter("@rkbizonylatkod", kontir2.IsDBNull(kontir2.GetOrdinal("rkbizonylatkod")) ? DBNull.Value : (object)kontir2["rkbizonylatkod"].ToString()), //nvarchar
						new SqlParameter("@prg_userid", kontir2.IsDBNull(kontir2.GetOrdinal("prg_userid")) ? DBNull.Value : (object)kontir2["prg_userid"].ToString()), //nvarchar
						new SqlParameter("@usergroup", kontir2.IsDBNull(kontir2.GetOrdinal("usergroup")) ? DBNull.Value : (object)kontir2["usergroup"].ToString()) //nvarchar
						);
				}

			}

			/// <summary>
			/// Rebuilds tmpw_kkamat from the Firebird kkamat table, copying a date and a decimal
			/// per row.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
		public void kkamatimport(_kontir_db _wkdc, FbConnection fbkontir) {


				_wkdc.Database.ExecuteSqlCommand("truncate table tmpw_kkamat;");

				string insert = "insert into tmpw_kkamat (am_featdat, am_betam) " +
															"values(@am_featdat, @am_betam)";

				string sql2 = "select am_featdat, am_betam from kkamat";
				FbCommand sqlkontir2 = new FbCommand(sql2, fbkontir);
				FbDataReader kontir2 = sqlkontir2.ExecuteReader();
				while (kontir2.Read()) {

					// am_featdat is clamped the same way as the bizonylat dates: a source date of
					// 0001-01-01 is stored as 1753-01-01, while later dates pass through
					// unchanged. am_betam is converted with Convert.ToDecimal.
					_wkdc.Database.ExecuteSqlCommand(insert,
						new SqlParameter("@am_featdat", kontir2.IsDBNull(kontir2.GetOrdinal("am_featdat")) ? DBNull.Value : (object)(Convert.ToDateTime(kontir2["am_featdat"]) < (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue : Convert.ToDateTime(kontir2["am_featdat"]))), // datetime
						new SqlParameter("@am_betam", kontir2.IsDBNull(kontir2.GetOrdinal("am_betam")) ? DBNull.Value : (object)Convert.ToDecimal(kontir2["am_betam"])) //decimal

						);
				}

			}
	}


		
}
