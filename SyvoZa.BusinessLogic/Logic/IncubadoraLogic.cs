/*
 * Static registration, lookup, update and soft delete of Incubadora rows. Each call opens and
 * disposes its own QuataNoEntities context. An incubator counts as active while Habilitado is true
 * and EsBorrado is false; lookups and the name check see only such rows. EliminarIncubadora flips
 * both flags instead of removing the row. RegistrarIncubadora calls ValidarIncubadoraRegistrada
 * first, so registration rejects a trimmed Nombre that an active incubator already uses. Write
 * methods return false on a duplicate, an unknown Id or a logged validation error; other
 * exceptions propagate.
 */
using SyvoZa.DataAccess;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoZa.BusinessLogic.Logic
{
    public class IncubadoraLogic
    {
        //--------------------------------------------------------------------------
        //--------------------
        //-------------------- MÉTODOS PARA EL MANEJO DE INCUBADORAS
        //--------------------
        //--------------------------------------------------------------------------

        #region Incubadora

        /// <summary>
        /// Registra una nueva incubadora
        /// </summary>
        /// <param name="modelo">Modelo de la incubadora a guardar</param>
        /// <returns></returns>
        public static bool RegistrarIncubadora(Incubadora modelo)
        {
            bool registrado = true;

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // The name check runs in a separate context and matches only active rows, so a
                    // soft-deleted incubator with the same name does not block a new one.
                    if (!ValidarIncubadoraRegistrada(modelo))
                    {
                        // Both Nombre and Descripcion are trimmed, so a null Descripcion throws
                        // NullReferenceException, which the catch below does not handle. For
                        // example, " Sala A " is stored as "Sala A".
                        Incubadora registroIncubadora = new Incubadora
                        {
                            Nombre = modelo.Nombre.Trim(),
                            Descripcion = modelo.Descripcion.Trim(),
                            FechaCreacion = DateTime.Now,
                            FechaActualizacion = DateTime.Now,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        baseDatos.Incubadora.Add(registroIncubadora);
                        // Entity Framework validates the new entity here and throws
                        // DbEntityValidationException if a rule fails.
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
                // Joins the messages of all failing entities with "; " so they fit one log line;
                // two errors "A" and "B" give "A; B".
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> IncubadoraLogic >> Método: RegistrarIncubadora >> Excepción: " + fullErrorMessage);

                registrado = false;
            }

            return registrado;
        }

        /// <summary>
        /// Valida que la incubadora esta registrada o no
        /// </summary>
        /// <param name="modelo">Incubadora a validar</param>
        /// <returns></returns>
        public static bool ValidarIncubadoraRegistrada(Incubadora modelo)
        {
            bool registrado = false;

            using (var baseDatos = new QuataNoEntities())
            {
                // Compares the stored name with the trimmed input, so "Sala A " finds an existing
                // "Sala A". Disabled or deleted incubators are ignored.
                var incubadora = baseDatos.Incubadora.FirstOrDefault(x => x.Nombre == modelo.Nombre.Trim() && x.Habilitado == true && x.EsBorrado == false);

                if (incubadora != null)
                {
                    registrado = true;
                }
            }

            return registrado;
        }

        /// <summary>
        /// Obtiene la lista de incubadoras que estan activas
        /// </summary>
        /// <returns></returns>
        public static List<Incubadora> ObtenerListaIncubadorasActivas()
        {
            var incubadoras = new List<Incubadora>();

            using (var baseDatos = new QuataNoEntities())
            {
                // The list is materialized before the context is disposed and is never null: it is
                // empty when no incubator is active.
                var listaIncubadoras = baseDatos.Incubadora.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaIncubadoras.Any())
                {
                    incubadoras = listaIncubadoras;
                }
            }

            return incubadoras;
        }

        /// <summary>
        /// Obtiene la incubadora dado su Id
        /// </summary>
        /// <param name="idIncubadora">Id de la incubadora a consultar</param>
        /// <returns></returns>
        public static Incubadora ObtenerIncubadoraDadoIdIncubadora(int idIncubadora)
        {
            // Returned when no active incubator has this Id, so callers receive an empty
            // Incubadora instead of null.
            var incubadora = new Incubadora();

            using (var baseDatos = new QuataNoEntities())
            {
                // The returned entity is detached once the context is disposed, so changes to it
                // persist only through ActualizarIncubadora.
                var result = baseDatos.Incubadora.FirstOrDefault(x => x.IdIncubadora == idIncubadora && x.Habilitado == true && x.EsBorrado == false);

                if(result != null)
                {
                    incubadora = result;
                }
            }

            return incubadora;
        }

        /// <summary>
        /// Elimina la incubadora
        /// </summary>
        /// <param name="modelo">Modelo de la incubadora a eliminar</param>
        /// <returns></returns>
        public static bool EliminarIncubadora(Incubadora modelo)
        {
            // Turns false when no incubator matches the Id.
            bool eliminado = true;
            Incubadora incubadora = new Incubadora();

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // Filters on Id only, so an incubator that is already deleted is marked again,
                    // gets a new FechaActualizacion and the call reports true.
                    incubadora = baseDatos.Incubadora.FirstOrDefault(x => x.IdIncubadora == modelo.IdIncubadora);

                    if (incubadora != null)
                    {
                        // The row is kept; clearing Habilitado and setting EsBorrado is enough to
                        // hide it from every lookup and from the name check.
                        incubadora.Habilitado = false;
                        incubadora.EsBorrado = true;
                        incubadora.FechaActualizacion = DateTime.Now;
                    }
                    else
                    {
                        eliminado = false;
                    }

                    // Called even when nothing matched; then nothing is written and eliminado is
                    // already false.
                    baseDatos.SaveChanges();
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> IncubadoraLogic >> Método: EliminarIncubadora >> Excepción: " + fullErrorMessage);

                eliminado = false;
            }

            return eliminado;
        }
        #endregion Incubadora

        /// <summary>
        /// Actualiza la incubadora
        /// </summary>
        /// <param name="modelo">Modelo de la incubadora a actualizar</param>
        /// <returns></returns>
        public static bool ActualizarIncubadora(Incubadora modelo)
        {
            bool actualizado = true;

            try
            {
                using (var baseDatos = new QuataNoEntities())
                {
                    // The lookup ignores Habilitado and EsBorrado, so a soft-deleted incubator can
                    // be edited and stays deleted.
                    var incubadora = baseDatos.Incubadora.FirstOrDefault(x => x.IdIncubadora == modelo.IdIncubadora);

                    if(incubadora != null)
                    {
                        // Unlike RegistrarIncubadora, no name check runs here; the trimmed values
                        // are written as given, and a null Descripcion throws before SaveChanges.
                        incubadora.Nombre = modelo.Nombre.Trim();
                        incubadora.Descripcion = modelo.Descripcion.Trim();
                        incubadora.FechaActualizacion = DateTime.Now;

                        baseDatos.SaveChanges();
                    }
                    else
                    {
                        // An unknown Id is reported as false, as in EliminarIncubadora.
                        actualizado = false;
                    }
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = ex.EntityValidationErrors.
                    SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> IncubadoraLogic >> Método: ActualizarIncubadora >> Excepción: " + fullErrorMessage);

                // A validation failure is logged and reported as false, the same result as an
                // unknown Id.
                actualizado = false;
            }

            return actualizado;
        }
    }
}
