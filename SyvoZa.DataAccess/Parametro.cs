namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A named parameter; the reference tables are stored one row per age, in Valor1 to Valor3.
    /// </summary>
    public partial class Parametro
    {
        public int IdParametro { get; set; }
        public string Codigo { get; set; }
        public string Valor1 { get; set; }
        public string Valor2 { get; set; }
        public string Valor3 { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    }
}
