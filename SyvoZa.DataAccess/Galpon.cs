/*
 * Entity for a Galpon row, exposed as QuataNoEntities.Galpon, whose Lote collection lists the lots
 * attached to it.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    public partial class Galpon
    {

        /// <summary>
        /// Starts Lote as an empty HashSet so lots can be added to a new Galpon before it is saved,
        /// without a null check.
        /// </summary>
        public Galpon()
        {
            this.Lote = new HashSet<Lote>();
        }
    
        public int IdGalpon { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Abreviatura { get; set; }
        public decimal Area { get; set; }
        public int Clima { get; set; }
        public string CodigoInternoBodega { get; set; }
        public string Bodega { get; set; }
        public string CodigoArticuloDordalix { get; set; }
        public int IdGalponero { get; set; }
        public int IdSupervisor { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework can lazy-load it through a proxy when proxies are enabled.
        /// </summary>
        public virtual ICollection<Lote> Lote { get; set; }
    }
}
