namespace SyvoZa.DataAccess
{
    using System;
    
    /// <summary>
    /// A value of a catalogue; TipoCatalogo groups the values shown in one drop-down list.
    /// </summary>
    public partial class Catalogo
    {
        public int IdCatalogo { get; set; }
        public int IdTipoCatalogo { get; set; }
        public Nullable<int> IdPadre { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Valor { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    }
}
