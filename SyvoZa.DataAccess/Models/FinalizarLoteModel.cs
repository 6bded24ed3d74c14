/*
 * Carries a lot key and an end date as text; the date needs parsing to fill the DateTime
 * Lote.FechaFinalizacion.
 */
namespace SyvoZa.DataAccess.Models
{
    public class FinalizarLoteModel
    {
        public int IdLote { get; set; }
        public string FechaFinalizacion { get; set; }
    }
}
