/*
 * Entity Framework database-first context for the kontirdata model. It opens either from the
 * kontirdataEntities configuration entry or from a plain SQL Server string, which it wraps with
 * the embedded csdl, ssdl and msl metadata. When built from a string, the context owns the
 * EntityConnection it creates.
 */
#pragma warning disable 1591

namespace kontirdotnet
{
    using System.Data.Entity;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Infrastructure;
    
    public partial class kontirdataEntities : DbContext
    {
        public kontirdataEntities()
            : base("name=kontirdataEntities")
        {
        }

        // the plain SQL Server connection string of the company database, with the model embedded in the program
        public kontirdataEntities(string connectionString)
            : base(new EntityConnection(new EntityConnectionStringBuilder { Provider = "System.Data.SqlClient", ProviderConnectionString = connectionString,
                Metadata = "res://*/kontirdata.csdl|res://*/kontirdata.ssdl|res://*/kontirdata.msl" }.ConnectionString), true)
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing stops Code First from building a model, so the mapping can only come from
            // the embedded metadata.
            throw new UnintentionalCodeFirstException();
        }
    }
}
