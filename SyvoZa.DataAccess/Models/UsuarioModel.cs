/*
 * Carries the role, name, identification, username, password and email of one user. Every property
 * is marked required with the same resource-backed message, and its label comes from the same
 * resource class.
 */
using System.ComponentModel.DataAnnotations;

namespace SyvoZa.DataAccess.Models
{
    public class UsuarioModel
    {
        #region PROPIEDADES DE MODELO

        /// <summary>
        /// Rol is a non-nullable int, so the Required check alone cannot fail: an unset value is 0,
        /// not null.
        /// </summary>
        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Rol", ResourceType = typeof(ModelResources.Resource))]
        public int Rol { get; set; }

        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Nombre", ResourceType = typeof(ModelResources.Resource))]
        public string Nombre { get; set; }

        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Identificacion", ResourceType = typeof(ModelResources.Resource))]
        public string Identificacion { get; set; }

        /// <summary>
        /// As with Rol, a default 0 passes Required, so an unchosen identification type is not
        /// caught by this attribute.
        /// </summary>
        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "TipoIdentificacion", ResourceType = typeof(ModelResources.Resource))]
        public int TipoIdentificacion { get; set; }

        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Username", ResourceType = typeof(ModelResources.Resource))]
        public string Username { get; set; }

        /// <summary>
        /// Unlike LoginModel.Password, this has no DataType.Password hint, so templated editors get
        /// no masked-input cue from it.
        /// </summary>
        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Password", ResourceType = typeof(ModelResources.Resource))]
        public string Password { get; set; }

        /// <summary>
        /// Only presence is checked; no attribute here validates the address format.
        /// </summary>
        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Email", ResourceType = typeof(ModelResources.Resource))]
        public string Email { get; set; }

        #endregion
    }
}
