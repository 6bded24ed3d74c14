/*
 * Static create, read, update and soft-delete operations for Cliente rows. Each call opens its own
 * QuataNoEntities context and disposes it before returning. Lookups and the duplicate check see
 * only rows with Habilitado true and EsBorrado false. EliminarCliente clears those flags instead
 * of removing the row, so a deleted client drops out of every lookup here. RegistrarCliente first
 * calls ValidarClienteRegistrado, which rejects a trimmed Identificacion that an active client
 * already uses. Write methods report the outcome as a bool and log only entity validation
 * failures; any other exception reaches the caller.
 */
using SyvoZa.DataAccess;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Holds no state: every member is static, and one call never sees entities loaded by another.
    /// </summary>
    public class ClienteLogic
    {
        //--------------------------------------------------------------------------
        //--------------------
        //-------------------- MÉTODOS PARA EL MANEJO DE LOS CLIENTES
        //--------------------
        //--------------------------------------------------------------------------

        #region Clientes

        /// <summary>
        /// Registra el cliente
        /// </summary>
        /// <param name="modelo">Datos del cliente a registrar</param>
        /// <returns></returns>
        public static bool RegistrarCliente(Cliente modelo)
        {
            // Starts true and becomes false only when the Identificacion is already taken or
            // Entity Framework validation fails.
            bool registrado = true;

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // The check runs in a second context of its own. A soft-deleted client with
                    // the same Identificacion does not block registration, because only active
                    // rows are matched.
                    if (!ValidarClienteRegistrado(modelo))
                    {
                        // Only Identificacion and Nombre are trimmed, so " 123 " is stored as
                        // "123" and matches the trimmed value a later duplicate check compares.
                        // The new row is always created enabled and not deleted.
                        Cliente registroCliente = new Cliente()
                        {
                            Identificacion = modelo.Identificacion.Trim(),
                            TipoIdentificacion = modelo.TipoIdentificacion,
                            Nombre = modelo.Nombre.Trim(),
                            Ciudad = modelo.Ciudad,
                            Telefono = modelo.Telefono,
                            Direccion = modelo.Direccion,
                            FechaCreacion = DateTime.Now,
                            FechaActualizacion = DateTime.Now,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        baseDatos.Cliente.Add(registroCliente);
                        // Entity Framework validates the entity here and throws
                        // DbEntityValidationException if a rule fails; the catch below handles it.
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
                // Flattens every error of every failing entity into one sequence of messages; for
                // example, two errors "A" and "B" become "A; B".
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> ClienteLogic >> Método: RegistrarCliente >> Excepción: " + fullErrorMessage);

                // Returning false rather than rethrowing lets callers treat a validation failure
                // like a duplicate.
                registrado = false;
            }

            return registrado;
        }

        /// <summary>
        /// Valida que el cliente este registrado o no 
        /// </summary>
        /// <param name="modelo">Datos del cliente a consultar</param>
        /// <returns></returns>
        public static bool ValidarClienteRegistrado(Cliente modelo)
        {
            bool registrado = false;

            using (var baseDatos = new QuataNoEntities())
            {
                // Compares the stored value with the trimmed input, so " 123" and "123" count as
                // the same client. A disabled or deleted client with that Identificacion returns
                // false.
                var cliente = baseDatos.Cliente.FirstOrDefault(x => x.Identificacion == modelo.Identificacion.Trim() && x.Habilitado == true && x.EsBorrado == false);

                if (cliente != null)
                {
                    registrado = true;
                }
            }

            return registrado;
        }

        /// <summary>
        /// Busca el cliente dado su Id
        /// </summary>
        /// <param name="idCliente">Id del cliente a buscar</param>
        /// <returns></returns>
        public static Cliente ObtenerClienteDadoIdCliente(int idCliente)
        {
            // Returned when nothing matches, so callers get an empty Cliente instead of null and
            // must check its fields to tell the two cases apart.
            var cliente = new Cliente();

            using (var baseDatos = new QuataNoEntities())
            {
                // The entity is returned after its context is disposed, so it is detached, and
                // edits to it are not saved unless they go through ActualizarCliente.
                var result = baseDatos.Cliente.FirstOrDefault(x => x.IdCliente == idCliente && x.Habilitado == true && x.EsBorrado == false);

                if (result != null)
                {
                    cliente = result;
                }
            }

            return cliente;
        }

        /// <summary>
        /// Obtiene la lista de clientes que se encuetran activos
        /// </summary>
        /// <returns></returns>
        public static List<Cliente> ObtenerListaClientesActivos()
        {
            var clientes = new List<Cliente>();

            using (var baseDatos = new QuataNoEntities())
            {
                // ToList runs the query while the context is still open. The returned list is
                // never null: it is empty when no client is active.
                var listaClientes = baseDatos.Cliente.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaClientes.Any())
                {
                    clientes = listaClientes;
                }
            }

            return clientes;
        }

        /// <summary>
        /// Busca el tipo de cliente dado su Id
        /// </summary>
        /// <param name="idCliente">Id del cliente a buscar</param>
        /// <returns></returns>
        public static string ObtenerTipoClienteDadoIdCliente(int idCliente)
        {
            var tipo = string.Empty;

            using (var baseDatos = new QuataNoEntities())
            {
                // Uses the same active filter as ObtenerClienteDadoIdCliente, so a missing,
                // disabled or deleted client yields an empty string.
                var result = baseDatos.Cliente.FirstOrDefault(x => x.IdCliente == idCliente && x.Habilitado == true && x.EsBorrado == false);

                if (result != null)
                {
                    // TipoIdentificacion is passed to CatalogoLogic as a catalog Id, and the name
                    // of that catalog entry becomes the result.
                    tipo = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(result.TipoIdentificacion).Nombre;
                }
            }

            return tipo;
        }

        /// <summary>
        /// Permite autocompletar los clientes ingresados al sistema
        /// </summary>
        /// <returns></returns>
        public static List<string> AutocompletarBusquedaClientes(string nombre)
        {
            var clientesNombre = new List<string>();

            using (var baseDatos = new QuataNoEntities())
            {
                // Contains is turned into a substring match in the database query. The result has
                // one name per matching row, so two clients with the same Nombre give that name
                // twice.
                var listaClientes = baseDatos.Cliente.Where(x => x.Nombre.Contains(nombre) && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaClientes.Any())
                {
                    clientesNombre.AddRange(listaClientes.Select(cli => cli.Nombre));
                }
            }

            return clientesNombre;
        }

        /// <summary>
        /// Elimina el cliente
        /// </summary>
        /// <param name="modelo">Modelo del cliente a eliminar</param>
        /// <returns></returns>
        public static bool EliminarCliente(Cliente modelo)
        {
            bool eliminado = true;
            Cliente cliente = new Cliente();

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // Matches on IdCliente alone, without the Habilitado and EsBorrado filters, so
                    // an already deleted client is marked again, gets a new FechaActualizacion and
                    // the call returns true.
                    cliente = baseDatos.Cliente.FirstOrDefault(x => x.IdCliente == modelo.IdCliente);

                    if (cliente != null)
                    {
                        // This is a soft delete: the row stays in the table, but every lookup in
                        // this class filters it out by these two flags.
                        cliente.Habilitado = false;
                        cliente.EsBorrado = true;
                        cliente.FechaActualizacion = DateTime.Now;
                    }

                    // Runs even when no row matched; nothing is then written, and the method still
                    // returns true.
                    baseDatos.SaveChanges();
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> ClienteLogic >> Método: EliminarCliente >> Excepción: " + fullErrorMessage);

                eliminado = false;
            }

            return eliminado;
        }

        /// <summary>
        /// Actualiza el cliente
        /// </summary>
        /// <param name="modelo">Modelo del cliente a actualizar</param>
        /// <returns></returns>
        public static bool ActualizarCliente(Cliente modelo)
        {
            bool actualizado = true;

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // The lookup ignores the active flags, so a soft-deleted client can still be
                    // edited and stays deleted.
                    var cliente = baseDatos.Cliente.FirstOrDefault(x => x.IdCliente == modelo.IdCliente);

                    if (cliente != null)
                    {
                        // Identificacion and TipoIdentificacion are not copied, so the values
                        // checked for uniqueness at registration keep what was registered.
                        cliente.Nombre = modelo.Nombre.Trim();
                        cliente.Ciudad = modelo.Ciudad;
                        cliente.Telefono = modelo.Telefono;
                        cliente.Direccion = modelo.Direccion;
                        cliente.FechaActualizacion = DateTime.Now;

                        baseDatos.SaveChanges();
                    }
                    else
                    {
                        // An unknown Id returns false without calling SaveChanges.
                        actualizado = false;
                    }
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> ClienteLogic >> Método: ActualizarCliente >> Excepción: " + fullErrorMessage);

                actualizado = false;
            }

            return actualizado;
        }
        #endregion Clientes
    }
}
