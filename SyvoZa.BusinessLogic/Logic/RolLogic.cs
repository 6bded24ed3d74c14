using SyvoZa.DataAccess;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Static business rules for roles; each call opens its own QuataNoEntities context and
    /// disposes it before returning, so returned entities are detached.
    /// </summary>
    public class RolLogic
    {

        /// <summary>
        /// Registra el rol dependiendo del modelo
        /// </summary>
        /// <param name="modelo">Datos del rol</param>
        /// <returns></returns>
        public static bool RegistrarRol(Rol modelo)
        {
            // Starts true so only a detected duplicate or a validation failure turns the result
            // false.
            bool registrado = true;

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // The duplicate check runs in a separate context, so a role inserted between
                    // the check and SaveChanges is not caught here.
                    if (!ValidarRolRegistrado(modelo))
                    {
                        // Nombre is stored trimmed, as ValidarRolRegistrado compares against the
                        // trimmed name; Descripcion is copied untrimmed.
                        Rol registroRol = new Rol
                        {
                            Nombre = modelo.Nombre.Trim(),
                            Descripcion = modelo.Descripcion,
                            FechaCreacion = DateTime.Now,
                            FechaActualizacion = DateTime.Now,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        baseDatos.Rol.Add(registroRol);
                        baseDatos.SaveChanges();
                    }
                    else
                    {
                        registrado = false;
                    }
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // Flattens every property error of every invalid entity into one string so a
                // single log line shows all causes.
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                // Only entity validation failures are caught; database or null reference errors
                // propagate to the caller.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> RolLogic >> Método: RegistrarRol >> Excepción: " + fullErrorMessage);

                registrado = false;
            }

            return registrado;

        }

        /// <summary>
        /// Valida que se haya registrado un rol
        /// </summary>
        /// <param name="modelo">Datos del rol</param>
        /// <returns></returns>
        public static bool ValidarRolRegistrado(Rol modelo)
        {
            bool registrado = false;

            using (var baseDatos = new QuataNoEntities())
            {
                // Only enabled, not deleted roles count as duplicates, so a name from a
                // soft-deleted role can be registered again.
                var rol = baseDatos.Rol.FirstOrDefault(x => x.Nombre == modelo.Nombre.Trim() && x.Habilitado == true && x.EsBorrado == false);

                if (rol != null)
                {
                    registrado = true;
                }
            }
            
            return registrado;
        }

        /// <summary>
        /// Obtiene el nombre del rol dependiendo del username enviado
        /// </summary>
        /// <param name="username">username consultado</param>
        /// <returns></returns>
        public static string ObtenerRolDadoUsername(string username)
        {
            // Returns an empty string, never null, when the user or its role is missing, disabled
            // or deleted.
            var rol = string.Empty;

            using (var baseDatos = new QuataNoEntities())
            {
                var usuario = baseDatos.Usuario.FirstOrDefault(x => x.Username == username && x.Habilitado == true && x.EsBorrado == false);

                if (usuario != null)
                {
                    // A disabled or deleted role yields an empty string even when the user itself
                    // is active.
                    var nombreRol = baseDatos.Rol.Where(x => x.IdRol == usuario.IdRol && x.Habilitado == true && x.EsBorrado == false).Select(x => x.Nombre).FirstOrDefault();

                    if(nombreRol != null)
                    {
                        rol = nombreRol;
                    }
                }
            }

            return rol;
        }

        /// <summary>
        /// Obtiene el nombre del rol dependiendo del Id del Usuario enviado
        /// </summary>
        /// <param name="idUsuario">Id Usuario consultado</param>
        /// <returns></returns>
        public static string ObtenerRolDadoIdUsuario(int idUsuario)
        {
            var rol = string.Empty;

            using (var baseDatos = new QuataNoEntities())
            {
                var usuario = baseDatos.Usuario.FirstOrDefault(x => x.IdUsuario == idUsuario && x.Habilitado == true && x.EsBorrado == false);

                if (usuario != null)
                {
                    var nombreRol = baseDatos.Rol.Where(x => x.IdRol == usuario.IdRol && x.Habilitado == true && x.EsBorrado == false).Select(x => x.Nombre).FirstOrDefault();

                    if (nombreRol != null)
                    {
                        rol = nombreRol;
                    }
                }
            }

            return rol;
        }

        /// <summary>
        /// Obtiene la lista de roles que esten activos
        /// </summary>
        /// <returns></returns>
        public static List<Rol> ObtenerListaRolesActivos()
        {
            // The empty list is returned rather than null when no active role exists.
            var roles = new List<Rol>();

            using (var baseDatos = new QuataNoEntities())
            {
                var listaRoles = baseDatos.Rol.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if(listaRoles.Any())
                {
                    roles = listaRoles;
                }
            }

            return roles;
        }
    }
}
