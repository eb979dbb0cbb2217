/*
 * Entity Framework context built from the connection string named FlotaDBEntities, exposing the
 * Sytuacje table as Sytuacjes.
 */
namespace WpfApplication1
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public partial class FlotaDBEntities : DbContext
    {
        public FlotaDBEntities()
            : base("name=FlotaDBEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Code First model building, so the model must come from the
            // mapping named in the connection string.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<Sytuacje> Sytuacjes { get; set; }
    }
}
