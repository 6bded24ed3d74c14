/*
 * Model with the input fields of a Venta. PesoVivo, PromedioPeso, PrecioLibra and ValorTotal are
 * strings here but decimals on the entity; OrdenProduccion, the dates, EsBorrado and the
 * navigations are absent.
 */
using System;

namespace SyvoZa.DataAccess.Models
{
    public class VentaModel
    {
        public int IdVenta { get; set; }
        public int IdCliente { get; set; }
        public int IdLote { get; set; }
        public System.DateTime FechaVenta { get; set; }
        public int CantidadPollos { get; set; }
        public string NumeroPedido { get; set; }
        public string PesoVivo { get; set; }
        public int DiaCrianza { get; set; }
        public string PromedioPeso { get; set; }
        public string PrecioLibra { get; set; }
        public string ValorTotal { get; set; }
        public int TipoPollo { get; set; }
        public int UnidadPeso { get; set; }
    }
}
