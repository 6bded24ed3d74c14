/*
 * Holds the username and password a login form posts; validation rejects either one when missing,
 * using the shared required-field message.
 */
using System.ComponentModel.DataAnnotations;

namespace SyvoZa.DataAccess.Models
{
    public class LoginModel
    {
        #region PROPIEDADES DE MODELO

        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [Display(Name = "Username", ResourceType = typeof(ModelResources.Resource))]
        public string Username { get; set; }

        /// <summary>
        /// DataType.Password only tells views to mask the input; it adds no validation rule.
        /// </summary>
        [Required(ErrorMessageResourceName = "CampoRequerido", ErrorMessageResourceType = typeof(ModelResources.Resource))]
        [DataType(DataType.Password)]
        [Display(Name = "Password", ResourceType = typeof(ModelResources.Resource))]
        public string Password { get; set; }

        #endregion
    }
}
