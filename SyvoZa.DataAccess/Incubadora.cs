/*
 * Holds one hatchery row and the flocks it supplies; Lote starts as an empty set, so a newly built
 * hatchery never exposes a null collection.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A hatchery that supplies the chicks of a flock.
    /// </summary>
    public partial class Incubadora
    {
        public Incubadora()
        {
            this.Lote = new HashSet<Lote>();
        }
    
        public int IdIncubadora { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Virtual, so the data framework may load the flocks on first access.
        /// </summary>
        public virtual ICollection<Lote> Lote { get; set; }
    }
}
