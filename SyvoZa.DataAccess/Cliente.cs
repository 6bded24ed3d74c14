/*
 * Holds one customer row and the sales that point at it; the constructor gives Venta an empty set,
 * so a newly built customer can be enumerated or given sales without a null check.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A customer; TipoIdentificacion points at the catalogue entry of its customer type.
    /// </summary>
    public partial class Cliente
    {
        public Cliente()
        {
            this.Venta = new HashSet<Venta>();
        }
    
        public int IdCliente { get; set; }
        public string Identificacion { get; set; }
        public int TipoIdentificacion { get; set; }
        public string Nombre { get; set; }
        public string Ciudad { get; set; }
        public string Telefono { get; set; }
        public string Direccion { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual, so the data framework can swap in a collection that loads its sales on first
        /// access.
        /// </summary>
        public virtual ICollection<Venta> Venta { get; set; }
    }
}
