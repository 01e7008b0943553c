/*
 * Exposes the accounting database through an Entity Framework 6 DbContext. The DbSet properties
 * give LINQ-queryable, change-tracked access to the tables, and the methods wrap database
 * functions and procedures imported into the model. Each wrapper turns its nullable arguments into
 * ObjectParameter objects and hands them to the underlying ObjectContext. The three methods marked
 * with DbFunction build composable, deferred queries, while the others run a procedure at once
 * through ExecuteFunction. Most procedure wrappers take a sikeres parameter that the caller
 * creates and they pass on untouched, so the caller reads its value after the call returns.
 */
namespace kontirdotnet
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    using System.Linq;

    /// <summary>
    /// A program által használt adatbázis
    /// </summary>
    public partial class kontirdataEntities : DbContext
    {

        /// <summary>
        /// Every set shares this context's change tracker, so entities loaded or added through
        /// different sets are written together by one SaveChanges call on the same instance.
        /// </summary>
        public virtual DbSet<afatip> afatip { get; set; }
        public virtual DbSet<afatipusok> afatipusok { get; set; }
        public virtual DbSet<akkeszkoz> akkeszkoz { get; set; }
        public virtual DbSet<akkpb> akkpb { get; set; }
        public virtual DbSet<apeh_ael> apeh_ael { get; set; }
        public virtual DbSet<apeh_agy> apeh_agy { get; set; }
        public virtual DbSet<apeh_ias> apeh_ias { get; set; }
        public virtual DbSet<apeh_iasr> apeh_iasr { get; set; }
        public virtual DbSet<apeh_nyo> apeh_nyo { get; set; }
        public virtual DbSet<apeh_nyt> apeh_nyt { get; set; }
        public virtual DbSet<arfolyam> arfolyam { get; set; }
        public virtual DbSet<atvezetes> atvezetes { get; set; }
        public virtual DbSet<bank> bank { get; set; }
        public virtual DbSet<bizonylat> bizonylat { get; set; }
        public virtual DbSet<cimlet> cimlet { get; set; }
        public virtual DbSet<devizatip> devizatip { get; set; }
        public virtual DbSet<dockat> dockat { get; set; }
        public virtual DbSet<dokumentumok> dokumentumok { get; set; }
        public virtual DbSet<eszkoz> eszkoz { get; set; }
        public virtual DbSet<fafaadatok> fafaadatok { get; set; }
        public virtual DbSet<fafaadatokr> fafaadatokr { get; set; }
        public virtual DbSet<fafavamtarifa> fafavamtarifa { get; set; }
        public virtual DbSet<felbontas_kont> felbontas_kont { get; set; }
        public virtual DbSet<felbontashp> felbontashp { get; set; }
        public virtual DbSet<felbonttipkhp> felbonttipkhp { get; set; }
        public virtual DbSet<fizfelsz> fizfelsz { get; set; }
        public virtual DbSet<hppenztar> hppenztar { get; set; }
        public virtual DbSet<idoszak> idoszak { get; set; }
        public virtual DbSet<kapr> kapr { get; set; }
        public virtual DbSet<kategoria> kategoria { get; set; }
        public virtual DbSet<kexfej> kexfej { get; set; }
        public virtual DbSet<kexsor> kexsor { get; set; }
        public virtual DbSet<kiv_kv_kh> kiv_kv_kh { get; set; }
        public virtual DbSet<kiveszkoz> kiveszkoz { get; set; }
        public virtual DbSet<kivpartner> kivpartner { get; set; }
        public virtual DbSet<kkamat> kkamat { get; set; }
        public virtual DbSet<kontirsavhp> kontirsavhp { get; set; }
        public virtual DbSet<kontirsavn> kontirsavn { get; set; }
        public virtual DbSet<krceg> krceg { get; set; }
        public virtual DbSet<krgrjog> krgrjog { get; set; }
        public virtual DbSet<kruser> kruser { get; set; }
        public virtual DbSet<krusergroup> krusergroup { get; set; }
        public virtual DbSet<kruserjog> kruserjog { get; set; }
        public virtual DbSet<listaparam> listaparam { get; set; }
        public virtual DbSet<navfolyo> navfolyo { get; set; }
        public virtual DbSet<nyitohp> nyitohp { get; set; }
        public virtual DbSet<partnerkulsoid> partnerkulsoid { get; set; }
        public virtual DbSet<pcsop> pcsop { get; set; }
        public virtual DbSet<pcsoptip> pcsoptip { get; set; }
        public virtual DbSet<penztarfej> penztarfej { get; set; }
        public virtual DbSet<penztartetel> penztartetel { get; set; }
        public virtual DbSet<penztartetelr> penztartetelr { get; set; }
        public virtual DbSet<pkontakt> pkontakt { get; set; }
        public virtual DbSet<szamlatukor> szamlatukor { get; set; }
        public virtual DbSet<szamlatukornaplo> szamlatukornaplo { get; set; }
        public virtual DbSet<szjatabla> szjatabla { get; set; }
        public virtual DbSet<telephely> telephely { get; set; }
        public virtual DbSet<apeh_apv> apeh_apv { get; set; }

        public virtual DbSet<partner> partner { get; set; }

        public virtual DbSet<imbevallas> imbevallas { get; set; }

        public virtual DbSet<imkepletek> imkepletek { get; set; }

        public virtual DbSet<imkombinacio> imkombinacio { get; set; }

        public virtual DbSet<imelemek> imelemek { get; set; }
        public virtual DbSet<imelemertekek> imelemertekek { get; set; }

        public virtual DbSet<kontirsav> kontirsav { get; set; }

        public virtual DbSet<kontirsavr> kontirsavr { get; set; }

        public virtual DbSet<bankpartner> bankpartner { get; set; }
        public virtual DbSet<kivonat> kivonat { get; set; }
        public virtual DbSet<kivonatfej> kivonatfej { get; set; }
        public virtual DbSet<kivonattetelkontiroz> kivonattetelkontiroz { get; set; }
        public virtual DbSet<fixbankszamla> fixbankszamla { get; set; }

        public virtual DbSet<banktranmegj> banktranmegj { get; set; }

        public virtual DbSet<bizonylat_egyeb> bizonylat_egyeb { get; set; }

        public virtual DbSet<kapcsf> kapcsf { get; set; }
        public virtual DbSet<iktat> iktat { get; set; }
        public virtual DbSet<navonlineszla> navonlineszla { get; set; }
        public virtual DbSet<felbontasr> felbontasr { get; set; }
        public virtual DbSet<kivonattetel> kivonattetel { get; set; }
        public virtual DbSet<webhivatkozas> webhivatkozas { get; set; }

        /// <summary>
        /// The namespace and function name in the attribute must match the model function. This
        /// lets the method also be called inside a LINQ to Entities query, where it is translated
        /// into SQL instead of being run in memory.
        /// </summary>
        [DbFunction("kontirdataEntities", "adotorv")]
        public virtual IQueryable<adotorv_Result> adotorv(string eszkkod, DateTime? kezdodat, DateTime? zarodat, short? tempid)
        {
            // A null argument still yields a parameter, created with only its type, so the
            // function receives a database null of that type and the parameter is never left out.
            // For example, adotorv("A1", null, someDate, 3) sends kezdodat as a typed null
            // DateTime, while the other three parameters carry values.
            var eszkkodParameter = eszkkod != null ?
                new ObjectParameter("eszkkod", eszkkod) :
                new ObjectParameter("eszkkod", typeof(string));

            var kezdodatParameter = kezdodat.HasValue ?
                new ObjectParameter("kezdodat", kezdodat) :
                new ObjectParameter("kezdodat", typeof(DateTime));

            var zarodatParameter = zarodat.HasValue ?
                new ObjectParameter("zarodat", zarodat) :
                new ObjectParameter("zarodat", typeof(DateTime));

            var tempidParameter = tempid.HasValue ?
                new ObjectParameter("tempid", tempid) :
                new ObjectParameter("tempid", typeof(short));

            // CreateQuery only builds the query, and nothing reaches the database until the result
            // is enumerated. Each @name in the Entity SQL text must match the name of one of the
            // parameters created above, or the query fails when it runs.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<adotorv_Result>("[kontirdataEntities].[adotorv](@eszkkod, @kezdodat, @zarodat, @tempid)", eszkkodParameter, kezdodatParameter, zarodatParameter, tempidParameter);
        }

        /// <summary>
        /// Follows the same pattern as adotorv: a missing afatipus_id or hivdat becomes a typed
        /// null int or DateTime parameter.
        /// </summary>
        [DbFunction("kontirdataEntities", "afa_aktualis")]
        public virtual IQueryable<afa_aktualis_Result> afa_aktualis(Nullable<int> afatipus_id, Nullable<System.DateTime> hivdat)
        {
            var afatipus_idParameter = afatipus_id.HasValue ?
                new ObjectParameter("afatipus_id", afatipus_id) :
                new ObjectParameter("afatipus_id", typeof(int));

            var hivdatParameter = hivdat.HasValue ?
                new ObjectParameter("hivdat", hivdat) :
                new ObjectParameter("hivdat", typeof(System.DateTime));

            // The returned IQueryable can be filtered or projected further before it is
            // enumerated, and those extra operators become part of the same database query.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<afa_aktualis_Result>("[kontirdataEntities].[afa_aktualis](@afatipus_id, @hivdat)", afatipus_idParameter, hivdatParameter);
        }

        [DbFunction("kontirdataEntities", "arfolyam_ertek")]
        public virtual IQueryable<arfolyam_ertek_Result> arfolyam_ertek(Nullable<int> hivbank, string hivdev, Nullable<System.DateTime> hivdat)
        {
            // hivbank is tested with HasValue because it is a nullable int.
            var hivbankParameter = hivbank.HasValue ?
                new ObjectParameter("hivbank", hivbank) :
                new ObjectParameter("hivbank", typeof(int));

            // hivdev is a string, so it is tested against null instead. An empty string is not
            // null and is passed on as a value.
            var hivdevParameter = hivdev != null ?
                new ObjectParameter("hivdev", hivdev) :
                new ObjectParameter("hivdev", typeof(string));

            var hivdatParameter = hivdat.HasValue ?
                new ObjectParameter("hivdat", hivdat) :
                new ObjectParameter("hivdat", typeof(System.DateTime));

            // The three parameters bind by name to the three placeholders in the Entity SQL text.
            // Each returned row is materialized as an arfolyam_ertek_Result.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<arfolyam_ertek_Result>("[kontirdataEntities].[arfolyam_ertek](@hivbank, @hivdev, @hivdat)", hivbankParameter, hivdevParameter, hivdatParameter);
        }

        /// <summary>
        /// Unlike the query wrappers, this runs the procedure immediately. Its int result is the
        /// affected-row count reported by the database, not the content of sikeres.
        /// </summary>
        public virtual int partner_torol(Nullable<int> pid, ObjectParameter sikeres)
        {
            var pidParameter = pid.HasValue ?
                new ObjectParameter("pid", pid) :
                new ObjectParameter("pid", typeof(int));

            // sikeres is passed exactly as the caller gave it. If the model declares it as an
            // output parameter, its Value is filled in only after this call completes, so reading
            // it earlier gives nothing useful.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("partner_torol", pidParameter, sikeres);
        }

        /// <summary>
        /// Both password strings go through unchanged, with no trimming or checks here. A null old
        /// or new password becomes a typed null string parameter, not an empty string.
        /// </summary>
        public virtual int passwordmodi(Nullable<int> userazon, string passw_old, string passw_new, ObjectParameter sikeres)
        {
            var userazonParameter = userazon.HasValue ?
                new ObjectParameter("userazon", userazon) :
                new ObjectParameter("userazon", typeof(int));

            var passw_oldParameter = passw_old != null ?
                new ObjectParameter("passw_old", passw_old) :
                new ObjectParameter("passw_old", typeof(string));

            var passw_newParameter = passw_new != null ?
                new ObjectParameter("passw_new", passw_new) :
                new ObjectParameter("passw_new", typeof(string));

            // ExecuteFunction matches each ObjectParameter to the procedure by its name, so the
            // names created above must match the procedure's parameter names.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("passwordmodi", userazonParameter, passw_oldParameter, passw_newParameter, sikeres);
        }

        /// <summary>
        /// prim and add are nullable shorts, so each is sent either with its value or as a typed
        /// null short. This wrapper adds no check on their range or on how they combine.
        /// </summary>
        public virtual int pcsop_tool(Nullable<int> partnerazonosito, Nullable<int> csoportazonosito, Nullable<short> prim, Nullable<short> add, ObjectParameter sikeres)
        {
            var partnerazonositoParameter = partnerazonosito.HasValue ?
                new ObjectParameter("partnerazonosito", partnerazonosito) :
                new ObjectParameter("partnerazonosito", typeof(int));

            var csoportazonositoParameter = csoportazonosito.HasValue ?
                new ObjectParameter("csoportazonosito", csoportazonosito) :
                new ObjectParameter("csoportazonosito", typeof(int));

            var primParameter = prim.HasValue ?
                new ObjectParameter("prim", prim) :
                new ObjectParameter("prim", typeof(short));

            var addParameter = add.HasValue ?
                new ObjectParameter("add", add) :
                new ObjectParameter("add", typeof(short));

            // Five parameters go to the procedure in one call. Any error the database raises
            // surfaces from ExecuteFunction, because nothing here catches it.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("pcsop_tool", partnerazonositoParameter, csoportazonositoParameter, primParameter, addParameter, sikeres);
        }

        /// <summary>
        /// Has the same single-key shape as partner_torol: one nullable int identifier plus the
        /// caller's sikeres parameter.
        /// </summary>
        public virtual int pcsoptip_torol(Nullable<int> pcsoptipid, ObjectParameter sikeres)
        {
            var pcsoptipidParameter = pcsoptipid.HasValue ?
                new ObjectParameter("pcsoptipid", pcsoptipid) :
                new ObjectParameter("pcsoptipid", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("pcsoptip_torol", pcsoptipidParameter, sikeres);
        }

        /// <summary>
        /// This is the only procedure wrapper without a sikeres parameter, so the caller gets back
        /// just the reported row count.
        /// </summary>
        public virtual int ShowDecrypted(string procName)
        {
            var procNameParameter = procName != null ?
                new ObjectParameter("procName", procName) :
                new ObjectParameter("procName", typeof(string));

            // A null procName reaches the procedure as a typed null string, not as an omitted
            // argument.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ShowDecrypted", procNameParameter);
        }

        /// <summary>
        /// Another single-key wrapper: a null csoport is sent as a typed null int, and sikeres is
        /// forwarded for the caller to inspect afterwards.
        /// </summary>
        public virtual int usergroup_torol(Nullable<int> csoport, ObjectParameter sikeres)
        {
            var csoportParameter = csoport.HasValue ?
                new ObjectParameter("csoport", csoport) :
                new ObjectParameter("csoport", typeof(int));

            // Runs in this context's own ObjectContext, so it shares the context's connection.
            // Exceptions from the procedure propagate to the caller unchanged.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usergroup_torol", csoportParameter, sikeres);
        }
    }
}
