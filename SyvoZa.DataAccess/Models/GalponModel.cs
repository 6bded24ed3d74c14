/*
 * Model with the editable fields of a Galpon; Area is a string here but decimal in Galpon, and the
 * dates, flags and Lote collection are absent.
 */
namespace SyvoZa.DataAccess.Models
{
    public class GalponModel
    {
        public int IdGalpon { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Abreviatura { get; set; }
        public string Area { get; set; }
        public int Clima { get; set; }
        public string CodigoInternoBodega { get; set; }
        public string CodigoArticuloDordalix { get; set; }
        public string Bodega { get; set; }
        public int IdGalponero { get; set; }
        public int IdSupervisor { get; set; }
    }
}
