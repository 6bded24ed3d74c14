using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using System;
using System.Linq;
using System.Data.Entity.Validation;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Credential check for the login screen. Returns true only for an enabled, non-deleted user
    /// whose stored hash matches.
    /// </summary>
    public class LoginLogic
    {
        /// <summary>
        /// Valida las credenciales de acceso
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool ValidarLogin(LoginModel modelo)
        {
            bool estado = false;

            try
            {
                using (QuataNoEntities db = new QuataNoEntities())
                {
                    // The first query trims the username to find the active row and read its salt.
                    var resultado = db.Usuario.FirstOrDefault(x => x.Username == modelo.Username.Trim() && x.Habilitado == true && x.EsBorrado == false);

                    if (resultado != null)
                    {
                        //El usuario sí existe, obtengo el salt
                        string passwordSaltDB = resultado.PasswordSalt;

                        //codifico el password ingresado con el salt del usuario
                        string encodingPasswordString = CryptoHelper.EncodePassword(modelo.Password, passwordSaltDB);

                        // The second query compares the untrimmed username and does not repeat the
                        // Habilitado and EsBorrado filters.
                        var user = db.Usuario.FirstOrDefault(x => x.Username == modelo.Username && x.Password.Equals(encodingPasswordString));

                        if (user != null)
                        {
                            estado = true;
                        }
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                //Retrieve the error messages as a list of strings.
                var errorMessages = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                
                //Join the list to a single string.
                var fullErrorMessage = string.Join("; ", errorMessages);
                
                //Prefix the joined messages with the class and method name.
                var exceptionMessage = string.Concat("LoginLogic >> Método: ValidarLogin >> Excepción: ", fullErrorMessage);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> " + exceptionMessage);

                // Any validation failure counts as a rejected login. Other exceptions are not
                // caught and reach the caller.
                estado = false;
            }

            return estado;
        }
    }
}
