/*
 * Database-first Entity Framework context: its model comes from the metadata named in the
 * QuataNoEntities connection string, and each DbSet property gives query and change-tracking
 * access to one entity type.
 */
namespace SyvoZa.DataAccess
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class QuataNoEntities : DbContext
    {
        /// <summary>
        /// Uses the named connection string "QuataNoEntities", which for a model built with the
        /// designer includes the EF metadata.
        /// </summary>
        public QuataNoEntities()
            : base("name=QuataNoEntities")
        {
        }
    
        /// <summary>
        /// OnModelCreating only runs when Entity Framework builds a model by Code First; throwing
        /// here stops the context from working if the connection string carries no model metadata.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Virtual so a derived or test context can replace the sets; DbContext assigns these
        /// setters itself on construction.
        /// </summary>
        public virtual DbSet<Incubadora> Incubadora { get; set; }
        public virtual DbSet<Rol> Rol { get; set; }
        public virtual DbSet<TipoCatalogo> TipoCatalogo { get; set; }
        public virtual DbSet<Usuario> Usuario { get; set; }
        public virtual DbSet<Parametro> Parametro { get; set; }
        public virtual DbSet<Cliente> Cliente { get; set; }
        public virtual DbSet<Lote> Lote { get; set; }
        public virtual DbSet<Auditoria> Auditoria { get; set; }
        public virtual DbSet<Catalogo> Catalogo { get; set; }
        public virtual DbSet<Galpon> Galpon { get; set; }
        public virtual DbSet<DatosDordalix> DatosDordalix { get; set; }
        public virtual DbSet<Venta> Venta { get; set; }
        public virtual DbSet<DetalleLote> DetalleLote { get; set; }
    }
}
