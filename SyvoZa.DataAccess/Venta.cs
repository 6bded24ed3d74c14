/*
 * Entity for a Venta row, exposed as QuataNoEntities.Venta, tied to one Cliente and one Lote and
 * reachable from Lote.Venta.
 */
namespace SyvoZa.DataAccess
{
    using System;
    
    public partial class Venta
    {
        public int IdVenta { get; set; }
        public int IdCliente { get; set; }
        public int IdLote { get; set; }
        public System.DateTime FechaVenta { get; set; }
        public int CantidadPollos { get; set; }
        public string NumeroPedido { get; set; }
        public decimal PesoVivo { get; set; }
        public int DiaCrianza { get; set; }
        public decimal PromedioPeso { get; set; }
        public decimal PrecioLibra { get; set; }
        /// <summary>
        /// ValorTotal is stored, not computed; nothing here multiplies PrecioLibra by a weight, so
        /// the writer keeps the amounts consistent.
        /// </summary>
        public decimal ValorTotal { get; set; }
        public int TipoPollo { get; set; }
        public int UnidadPeso { get; set; }
        public string OrdenProduccion { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework proxies can lazy-load the client and lot when proxies are
        /// enabled.
        /// </summary>
        public virtual Cliente Cliente { get; set; }
        public virtual Lote Lote { get; set; }
    }
}
