/*
 * Model with the input fields of a Lote. CostoPolloBB is a string here but decimal on the entity,
 * so it must be parsed when copied. FechaFinalizacion, FechaActualizacion, EsLoteAbierto,
 * Habilitado, EsBorrado and the navigations have no property here.
 */
using System;

namespace SyvoZa.DataAccess.Models
{
    public class LoteModel
    {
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
        public string CostoPolloBB { get; set; }
        public System.DateTime FechaCreacion { get; set; }
    }
}
