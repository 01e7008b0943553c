#pragma warning disable 1591

namespace kontirdotnet
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class kontirdataEntities : DbContext
    {
        public kontirdataEntities()
            : base("name=kontirdataEntities")
        {
        }

        public kontirdataEntities(string connectionString)
            : base(connectionString)
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    }
}
