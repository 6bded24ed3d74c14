namespace SyvoZa.DataAccess
{
    using System;
    
    /// <summary>
    /// A catalogue type, looked up by its Nombre.
    /// </summary>
    public partial class TipoCatalogo
    {
        public int IdTipoCatalogo { get; set; }
        public string Nombre { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    }
}
