/*
 * Holds one profile row and the users assigned to it; Usuario starts as an empty set, so a new
 * profile can be enumerated before it is saved.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A user profile; its Nombre matches the Perfil* settings.
    /// </summary>
    public partial class Rol
    {
        public Rol()
        {
            this.Usuario = new HashSet<Usuario>();
        }
    
        public int IdRol { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        /// <summary>
        /// Each Usuario links back here through its IdRol.
        /// </summary>
        public virtual ICollection<Usuario> Usuario { get; set; }
    }
}
