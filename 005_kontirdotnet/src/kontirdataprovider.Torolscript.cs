/*
 * Deletes a period's bookkeeping data up to a cutoff date by building one T-SQL batch and running
 * it through an SMO server connection. It first collects the open items on the period's configured
 * accounts and keeps every document that has one. Ledger rows in kontirsav and kontirsavr dated up
 * to the cutoff are then deleted with their child rows, followed by document headers left without
 * any ledger row. The batch runs in a single transaction, and the method returns false on any
 * exception.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using static kontirdotnet.kontirdataprovider;
namespace kontirdotnet {
	public partial class kontirdataprovider {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Torolscript(System.DateTime meddig, int iid) {
			try {
				string s;
				// Eight digits, year then month then day with no separators, which SQL Server
				// reads the same way under any date-format setting when assigned to @meddig.
				s = meddig.ToString("yyyyMMdd");
				// If no period has this id, hw is null, the next line throws, and the catch
				// returns false.
				var hw = (from a in prgvar.idoszakok where a.idoszak_azonosito == iid select a).FirstOrDefault();
				var ids = hw.hpparam;
				string lszamla = strproc.FindStringParam(ids, ResourceStrings.Get(50932), "") + ResourceStrings.Get(6418) + strproc.FindStringParam(ids, ResourceStrings.Get(51212), "") + ResourceStrings.Get(6418) + strproc.FindStringParam(ids, ResourceStrings.Get(51384), "");
				string jszamla = strproc.FindStringParam(ids, ResourceStrings.Get(50824), "") + ResourceStrings.Get(6418) + strproc.FindStringParam(ids, ResourceStrings.Get(51050), "") + ResourceStrings.Get(6418) + strproc.FindStringParam(ids, ResourceStrings.Get(51486), "");
				string vszamla = lszamla + ResourceStrings.Get(6418) + jszamla;
				// When all six account parameters are empty, only separators remain, so the
				// predicate becomes 1 = 0. No row then counts as open, #marad stays empty, and
				// nothing up to the cutoff is protected. Both predicates test the same combined
				// account list, one on s25 and one on s27.
				string vs25 = vszamla.Replace(ResourceStrings.Get(6418), "").Trim() == "" ? "1 = 0" : Fokonyviszamok2like(vszamla, "s25");
				string vs27 = vszamla.Replace(ResourceStrings.Get(6418), "").Trim() == "" ? "1 = 0" : Fokonyviszamok2like(vszamla, "s27");
				var conn = new System.Data.SqlClient.SqlConnection(prgvar.ConnectionString);
				var server = new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(conn));
				string sp = string.Empty;
				// With xact_abort on, any runtime error rolls back the whole transaction, so a
				// failure midway leaves none of the deletes applied.
				sp += "set xact_abort on" + Environment.NewLine;
				sp += "declare @meddig datetime2 = '" + s + "'" + Environment.NewLine;
				sp += "begin transaction" + Environment.NewLine;
				// a vevő- és szállítószámlák nyitott tételei (partner és bizonylatszám szerint nem nulla egyenleg): bizonylataik maradnak
				sp += "select partnerid, bsz into #nyitott from (select partnerid, isnull(nullif(s40, ''), s35) bsz, -s60 ert from kontirsav where " + vs25 + Environment.NewLine;
				// Rows matched through s25 count with negated s60, and rows through s27 count with
				// s60 as is. They are grouped by partner and by s40, or by s35 when s40 is empty.
				// For example, 100 through s27 plus 100 through s25 sums to 0 (closed), while a
				// lone s25 row of 100 sums to -100 (open).
				sp += "union all select partnerid, isnull(nullif(s40, ''), s35), s60 from kontirsav where " + vs27 + ") t group by partnerid, bsz having sum(ert) <> 0" + Environment.NewLine;
				// A document is kept whatever its date if any of its account rows carries an open
				// partner and document number.
				sp += "select distinct k.bizonylatid into #marad from kontirsav k join #nyitott n on n.partnerid = k.partnerid and n.bsz = isnull(nullif(k.s40, ''), k.s35) where " + vs25 + " or " + vs27 + Environment.NewLine;
				// Child rows go before their kontirsav rows because they are found only through
				// the join on kulcs.
				sp += "delete f from felbontas_kont f join kontirsav k on k.kulcs = f.kulcs where k.s05 <= @meddig and k.bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				sp += "delete f from fafaadatok f join kontirsav k on k.kulcs = f.kulcs where k.s05 <= @meddig and k.bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				sp += "delete from kontirsav where s05 <= @meddig and bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				sp += "delete f from felbontasr f join kontirsavr k on k.kulcs = f.kulcs and f.kulcstype = 0 where k.s05 <= @meddig and k.bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				sp += "delete f from fafaadatokr f join kontirsavr k on k.kulcs = f.kulcs where k.s05 <= @meddig and k.bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				sp += "delete from kontirsavr where s05 <= @meddig and bizonylatid not in (select bizonylatid from #marad)" + Environment.NewLine;
				// Headers qualify only when neither ledger table still has a row for them, so kept
				// documents survive. Headers up to the cutoff that never had rows are removed too.
				sp += "select bizonylatid into #torolt from bizonylat b where bizonylat_datuma <= @meddig and not exists (select 1 from kontirsav k where k.bizonylatid = b.bizonylatid) and not exists (select 1 from kontirsavr r where r.bizonylatid = b.bizonylatid)" + Environment.NewLine;
				sp += "delete from bizonylat_egyeb where bizonylatid in (select bizonylatid from #torolt)" + Environment.NewLine;
				sp += "delete from navonlineszla where bizonylatid in (select bizonylatid from #torolt)" + Environment.NewLine;
				sp += "delete from penztartetel where bizonylatid in (select bizonylatid from #torolt)" + Environment.NewLine;
				sp += "delete from kontirsavn where bizonylatid in (select bizonylatid from #torolt)" + Environment.NewLine;
				sp += "delete from bizonylat where bizonylatid in (select bizonylatid from #torolt)" + Environment.NewLine;
				sp += "commit transaction" + Environment.NewLine;
				server.ConnectionContext.ExecuteNonQuery(sp);
				server.ConnectionContext.Disconnect();
				return true;
			} catch (Exception) {
				return false;
			}
		}
	}
}
