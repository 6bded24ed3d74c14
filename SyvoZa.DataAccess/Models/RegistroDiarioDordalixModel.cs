/*
 * Model holding a daily record reference entirely as strings, including IdDetalleLote and IdLote,
 * which need parsing before use as int keys.
 */
namespace SyvoZa.DataAccess.Models
{
    public class RegistroDiarioDordalixModel
    {
        public string IdDetalleLote { get; set; }
        public string IdLote { get; set; }
        public string Edad { get; set; }
        public string Dia { get; set; }
        public string Fecha { get; set; }
        public string DocumentoDordalix { get; set; }
    }
}
