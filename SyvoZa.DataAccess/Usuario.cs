/*
 * Holds one user row with its profile and the flocks tied to it; Lote starts empty, so a newly
 * built user never has a null collection, and a password matches when
 * CryptoHelper.EncodePassword(entered, PasswordSalt) equals Password.
 */
namespace SyvoZa.DataAccess
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A user of the application; Password holds the salted hash, PasswordSalt its salt.
    /// </summary>
    public partial class Usuario
    {
        public Usuario()
        {
            this.Lote = new HashSet<Lote>();
        }
    
        public int IdUsuario { get; set; }
        /// <summary>
        /// Key of the profile; Rol below is the same link as an object, and both must agree when
        /// saved.
        /// </summary>
        public int IdRol { get; set; }
        public string Nombre { get; set; }
        public string Identificacion { get; set; }
        public int TipoIdentificacion { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string PasswordSalt { get; set; }
        public string Email { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime FechaActualizacion { get; set; }
        public bool Habilitado { get; set; }
        public bool EsBorrado { get; set; }
    
        public virtual Rol Rol { get; set; }
        public virtual ICollection<Lote> Lote { get; set; }
    }
}
