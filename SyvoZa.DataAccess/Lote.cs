/*
 * Entity for a lot, exposed as QuataNoEntities.Lote, that links a Galpon, an Incubadora and a
 * Usuario and owns its Venta and DetalleLote collections. IdGalpon, IdIncubadora and IdUsuario sit
 * beside the matching navigations, and the class holds no logic beyond starting its collections.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    public partial class Lote
    {

        /// <summary>
        /// Both collections start as empty HashSets, so sales or daily records can be added to a
        /// new lot with no null check.
        /// </summary>
        public Lote()
        {
            this.Venta = new HashSet<Venta>();
            this.DetalleLote = new HashSet<DetalleLote>();
        }
        public int IdLote { get; set; }
        public int IdGalpon { get; set; }
        public int IdIncubadora { get; set; }
        public int IdUsuario { get; set; }
        public int Lote1 { get; set; }
        public int Anio { get; set; }
        public int CantidadPollos { get; set; }
        public int Raza { get; set; }
        public int TipoPollo { get; set; }
        public decimal AreaActualGalpon { get; set; }
        public string Codigo { get; set; }
        public string OrdenProduccion { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string LoteReproductoras { get; set; }
        public decimal CostoPolloBB { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        /// <summary>
        /// FechaFinalizacion is non-nullable, so every row has a value, DateTime.MinValue if never
        /// assigned; EsLoteAbierto is a separate column and neither is set from the other.
        /// </summary>
        public System.DateTime FechaFinalizacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool EsLoteAbierto { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual navigations let Entity Framework lazy-load through proxies when they are
        /// enabled.
        /// </summary>
        public virtual Incubadora Incubadora { get; set; }
        public virtual Usuario Usuario { get; set; }
        public virtual Galpon Galpon { get; set; }
        public virtual ICollection<Venta> Venta { get; set; }
        public virtual ICollection<DetalleLote> DetalleLote { get; set; }
    }
}
