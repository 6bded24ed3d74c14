using SyvoZa.DataAccess;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Validation;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Business rules for staff accounts. Every lookup except the by-id updates ignores rows where
    /// Habilitado is false or EsBorrado is true, so a soft-deleted user behaves as absent
    /// everywhere else.
    /// </summary>
    public class UsuarioLogic
    {
        #region REGISTRO
        /// <summary>
        /// Registra un nuevo usuario
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool RegistrarUsuario(Usuario modelo)
        {
            bool estado = true;

            try
            {
                using (QuataNoEntities db = new QuataNoEntities())
                {
                    // The duplicate check opens its own context and only counts active,
                    // non-deleted rows. A username that belonged to a soft-deleted user can
                    // therefore be registered again.
                    if (!ValidarUsuarioRegistrado(modelo))
                    {
                        Usuario usuario = new Usuario();
                        // A new 10-character salt is drawn for every registration, so two users
                        // with the same password get different stored hashes.
                        string salt = CryptoHelper.GenerateSalt(10);
                        // The password is trimmed before hashing. Login must hash the same trimmed
                        // text or the stored value will not match.
                        string passwordNuevo = CryptoHelper.EncodePassword(modelo.Password.Trim(), salt);

                        //asigno los valores de modelo a Entidad Usuario

                        usuario.IdRol = modelo.IdRol;
                        // Nombre, Identificacion, Username and Email are all dereferenced for
                        // Trim. A null in any of them throws NullReferenceException, which the
                        // catch below does not handle.
                        usuario.Nombre = modelo.Nombre.Trim();
                        usuario.Identificacion = modelo.Identificacion.Trim();
                        usuario.TipoIdentificacion = modelo.TipoIdentificacion;
                        usuario.Username = modelo.Username.Trim();
                        usuario.Password = passwordNuevo;
                        usuario.PasswordSalt = salt;
                        usuario.Email = modelo.Email.Trim();
                        // Creation and update stamps use local server time, so both start equal on
                        // a new row.
                        usuario.FechaCreacion = DateTime.Now;
                        usuario.FechaActualizacion = DateTime.Now;
                        // New accounts start enabled and not deleted, which makes them visible to
                        // every lookup in this class at once.
                        usuario.Habilitado = true;
                        usuario.EsBorrado = false;


                        db.Usuario.Add(usuario);
                        db.SaveChanges();
                    }
                    else
                    {
                        //si el usuario ya existe devuelvo false
                        estado = false;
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
                var exceptionMessage = string.Concat("UsuarioLogic >> Método: RegistrarUsuario >> Excepción: ", fullErrorMessage);

                // Only entity validation failures are logged and turned into false. Database or
                // connection errors still propagate to the caller.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> " + exceptionMessage);

                estado = false;
            }

            // A false result means either the username is already active or validation failed. The
            // caller cannot tell which from the return value.
            return estado;
        }
        #endregion

        #region VALIDACIONES
        /// <summary>
        /// Valida si un usuario está registrado
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool ValidarUsuarioRegistrado(Usuario modelo)
        {
            bool existeUsuario = false;

            using (QuataNoEntities db = new QuataNoEntities())
            {
                // The username is trimmed before comparing, matching how RegistrarUsuario stores
                // it.
                Usuario usuario = db.Usuario.FirstOrDefault(x => x.Username == modelo.Username.Trim() && x.Habilitado == true && x.EsBorrado == false);
                if (usuario != null)
                {
                    existeUsuario = true;
                }
            }

            return existeUsuario;
        }
        #endregion

        #region OBTENER OBJETOS
        /// <summary>
        /// Obtiene un usuario dado su username
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static Usuario ObtenerUsuarioDadoUsername(string username)
        {
            // A blank Usuario, not null, is returned when nothing matches. Callers must test a
            // field such as IdUsuario rather than null.
            Usuario usuario = new Usuario();

            using (QuataNoEntities db = new QuataNoEntities())
            {
                // Unlike the other lookups, the username is compared exactly as given, without
                // trimming.
                var resultado = db.Usuario.FirstOrDefault(x => x.Username == username && x.Habilitado == true && x.EsBorrado == false);
                if(resultado != null)
                {
                    usuario = resultado;
                }
            }

            return usuario;
        }

        /// <summary>
        /// Obtiene un usuario dado su id
        /// </summary>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public static Usuario ObtenerUsuarioDadoIdUsuario(int idUsuario)
        {
            // As with the username lookup, a miss returns an empty Usuario rather than null.
            Usuario usuario = new Usuario();

            using (QuataNoEntities db = new QuataNoEntities())
            {
                var resultado = db.Usuario.FirstOrDefault(x => x.IdUsuario == idUsuario && x.Habilitado == true && x.EsBorrado == false);
                if (resultado != null)
                {
                    usuario = resultado;
                }
            }

            return usuario;
        }

        /// <summary>
        /// Obtiene la lista de todos los usuarios activos en el sistema
        /// </summary>
        /// <returns></returns>
        public static List<Usuario> ObtenerListaUsuariosActivos()
        {
            // Always returns a list, empty when no user is active, so callers never receive null.
            List<Usuario> lista = new List<Usuario>();

            using (QuataNoEntities db = new QuataNoEntities())
            {
                var resultado = db.Usuario.Where(x =>x.Habilitado == true && x.EsBorrado == false).ToList();
                if (resultado.Any())
                {
                    lista = resultado;
                }
            }

            return lista;
        }

        /// <summary>
        /// Obtiene la lista de usuarios Supervisores
        /// </summary>
        /// <returns></returns>
        public static List<Usuario> ObtenerListaUsuariosSupervisores()
        {
            List<Usuario> lista = new List<Usuario>();

            using (QuataNoEntities db = new QuataNoEntities())
            {
                // The role is matched by its Nombre text through the Rol navigation, so renaming
                // the role row in the database changes who is returned.
                var resultado = db.Usuario.Where(x => x.Rol.Nombre == "Supervisor" && x.Habilitado == true && x.EsBorrado == false).ToList();
                if (resultado.Any())
                {
                    lista = resultado;
                }
            }

            return lista;
        }

        /// <summary>
        /// Obtiene la lista de usuarios Galponeros
        /// </summary>
        /// <returns></returns>
        public static List<Usuario> ObtenerListaUsuariosGalponeros()
        {
            List<Usuario> lista = new List<Usuario>();

            using (QuataNoEntities db = new QuataNoEntities())
            {
                // Same rule as for supervisors, matching the literal role name "Galponero".
                var resultado = db.Usuario.Where(x => x.Rol.Nombre == "Galponero" && x.Habilitado == true && x.EsBorrado == false).ToList();
                if (resultado.Any())
                {
                    lista = resultado;
                }
            }

            return lista;
        }
        #endregion

        #region CAMBIAR PASSWORD
        /// <summary>
        /// Cambia la clave de acceso al sistema
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool CambiarPassword(Usuario modelo)
        {
            bool estado = true;
            
            try
            {
                using (QuataNoEntities db = new QuataNoEntities())
                {
                    // This lookup does not filter on Habilitado or EsBorrado, so a soft-deleted
                    // user's password can still be changed.
                    var resultado = db.Usuario.FirstOrDefault(x => x.IdUsuario == modelo.IdUsuario);

                    if (resultado != null)
                    {
                        // The salt is regenerated together with the hash. Salt and hash must
                        // always be written as a pair, or later logins will fail.
                        string salt = CryptoHelper.GenerateSalt(10);
                        string nuevoPassword = CryptoHelper.EncodePassword(modelo.Password.Trim(), salt);

                        resultado.Password = nuevoPassword;
                        resultado.PasswordSalt = salt;
                        resultado.FechaActualizacion = DateTime.Now;


                        db.SaveChanges();
                    }
                    else
                    {
                        //Si el Usuario no existe en la base de datos devuelvo false
                        estado = false;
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
                var exceptionMessage = string.Concat("UsuarioLogic >> Método: CambiarPassword >> Excepción: ", fullErrorMessage);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> " + exceptionMessage);

                estado = false;
            }
            
            return estado;
        }
        #endregion

        #region ELIMINAR
        /// <summary>
        /// Elimina un usuario
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool EliminarUsuario(Usuario modelo)
        {
            bool estado = true;
            // This placeholder is overwritten by the query result, which may be null.
            Usuario usuario = new Usuario();

            try
            {
                using (QuataNoEntities db = new QuataNoEntities())
                {

                    // The row is fetched by id without the active filters, so deleting an already
                    // deleted user just refreshes its flags and date.
                    usuario = db.Usuario.FirstOrDefault(x => x.IdUsuario == modelo.IdUsuario);

                    if(usuario != null)
                    {
                        //preparo la entidad Usuario para ser borrado, o en este caso hacer un borrado lógico al seleccionado, setiando los flags
                        usuario.Habilitado = false;
                        // Deletion is logical. The row stays in the table with both flags flipped,
                        // which hides it from every filtered lookup.
                        usuario.EsBorrado = true;
                        // On a miss nothing is tracked, SaveChanges writes nothing, and the method
                        // returns false.
                        usuario.FechaActualizacion = DateTime.Now;

                    }
                    else
                    {
                        estado = false;
                    }
                    //aplico los cambios en la bd
                    db.SaveChanges();


                }
            }
            catch (DbEntityValidationException ex)
            {
                //Retrieve the error messages as a list of strings.
                var errorMessages = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                //Join the list to a single string.
                var fullErrorMessage = string.Join("; ", errorMessages);

                //Prefix the joined messages with the class and method name.
                var exceptionMessage = string.Concat("UsuarioLogic >> Método: EliminarUsuario >> Excepción: ", fullErrorMessage);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> " + exceptionMessage);

                estado = false;
            }

            return estado;
        }
        #endregion

        #region ACTUALIZAR
        /// <summary>
        /// Actualiza la información de un Usuario
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool ActualizarUsuario(Usuario modelo)
        {
            bool estado = true;

            try
            {
                using (QuataNoEntities db = new QuataNoEntities())
                {
                    // The row is fetched by id without the active filters, so disabled or deleted
                    // users can also be edited.
                    var resultado = db.Usuario.FirstOrDefault(x => x.IdUsuario == modelo.IdUsuario);

                    if (resultado != null)
                    {
                        // Every update re-hashes modelo.Password with a fresh salt. The caller
                        // must always send the plain password, and an empty one becomes the new
                        // credential.
                        string salt = CryptoHelper.GenerateSalt(10);
                        string passwordNuevo = CryptoHelper.EncodePassword(modelo.Password.Trim(), salt);

                        //seteo los nuevos valores a la Entidad Usuario
                        resultado.IdRol = modelo.IdRol;
                        // Identificacion, TipoIdentificacion and Username are not copied, so those
                        // fields keep their registered values.
                        resultado.Nombre = modelo.Nombre.Trim();
                        resultado.Password = passwordNuevo;
                        resultado.PasswordSalt = salt;
                        resultado.Email = modelo.Email.Trim();
                        resultado.FechaActualizacion = DateTime.Now;


                        db.SaveChanges();
                    }
                    else
                    {
                        //Si el Usuario no existe en la base de datos devuelvo false
                        estado = false;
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
                var exceptionMessage = string.Concat("UsuarioLogic >> Método: ActualizarUsuario >> Excepción: ", fullErrorMessage);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> " + exceptionMessage);

                estado = false;
            }

            return estado;
        }

        #endregion
    }
}
