/*
 * Reads and maintains Catalogo rows grouped by TipoCatalogo, and counts a row as existing only
 * while Habilitado is true and EsBorrado is false. Every method is static and opens its own
 * QuataNoEntities context in a using block. Lookups never return null: a missing list comes back
 * empty, a missing row comes back as a new Catalogo, and a missing id comes back as 0.
 * RegistrarCatalogo asks ValidarCatalogoRegistrado about clashes before it inserts.
 * ActualizarCatalogo and EliminarCatalogo find rows by IdCatalogo alone, report success as a bool
 * and log only entity validation failures.
 */
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;

namespace SyvoZa.BusinessLogic.Logic
{
    public class CatalogoLogic
    {
        /// <summary>
        /// Obtiene por tipo de catalogo los valores existentes para desplegar en un combobox
        /// </summary>
        /// <param name="tipoCatalogo">Nombre del tipo de catálogo</param>
        /// <returns></returns>
        public static List<Catalogo> ObtenerCatalogoDadoTipoCatalogo(string tipoCatalogo)
        {
            // Starts empty so callers always get a list, never null; it is replaced only when the
            // query finds rows.
            List<Catalogo> lista = new List<Catalogo>();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto tipo Catálogo
                TipoCatalogo tiCatalogo = _Context.TipoCatalogo.FirstOrDefault(x => x.Nombre == tipoCatalogo && x.Habilitado == true && x.EsBorrado == false);

                // An unknown, disabled or soft-deleted type name stops here and returns the empty
                // list without querying Catalogo.
                if (tiCatalogo != null)
                {
                    // ToList runs the query while the context is still open, which the return
                    // after the using block needs.
                    List<Catalogo> listaCatalogos = _Context.Catalogo.Where(x => x.IdTipoCatalogo == tiCatalogo.IdTipoCatalogo && x.Habilitado == true && x.EsBorrado == false).ToList();

                    if (listaCatalogos.Any())
                    {
                        lista = listaCatalogos;
                    }
                }
            }

            return lista;
        }

        /// <summary>
        /// Obtiene un registro del catalogo dado su Id
        /// </summary>
        /// <param name="idCatalogo"></param>
        /// <returns></returns>
        public static Catalogo ObtenerCatalogoDadoIdCatalogo(int idCatalogo)
        {
            // A new Catalogo means "not found"; its IdCatalogo keeps the default 0, which callers
            // can test.
            Catalogo catalogo = new Catalogo();

            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto Catálogo
                Catalogo objeto = _Context.Catalogo.FirstOrDefault(x => x.IdCatalogo == idCatalogo && x.Habilitado == true && x.EsBorrado == false);

                if (objeto != null)
                {
                    catalogo = objeto;
                }
            }

            return catalogo;
        }

        /// <summary>
        /// Obtener Id de un catalogo dado Nombre
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static int ObtenerIdCatalogoDadoNombre(string nombre)
        {
            // Returns 0 when no active row has exactly this Nombre; when several do,
            // FirstOrDefault picks one with no order given.
            int idCatalogo = 0;

            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto Catálogo
                Catalogo objeto = _Context.Catalogo.FirstOrDefault(x => x.Nombre == nombre && x.Habilitado == true && x.EsBorrado == false);

                if (objeto != null)
                {
                    idCatalogo = objeto.IdCatalogo;
                }
            }

            return idCatalogo;
        }

        /// <summary>
        /// Obtener Id de un TipoCatalogo dado Nombre
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static int ObtenerIdTipoCatalogoDadoNombre(string nombre)
        {
            // Works like ObtenerIdCatalogoDadoNombre but against TipoCatalogo, so an unknown or
            // inactive name yields 0.
            int idTipoCatalogo = 0;

            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto tipo Catálogo
                TipoCatalogo objeto = _Context.TipoCatalogo.FirstOrDefault(x => x.Nombre == nombre && x.Habilitado == true && x.EsBorrado == false);

                if (objeto != null)
                {
                    idTipoCatalogo = objeto.IdTipoCatalogo;
                }
            }

            return idTipoCatalogo;
        }

        /// <summary>
        /// Obtener Lista de Catálogos activos en 1 solo llamado a BD.
        /// </summary>
        /// <returns></returns>
        public static List<Catalogo> ObtenerListaCatalogosActivos()
        {
            // Loads the active rows of every type in one query; the result is empty, never null,
            // when none exist.
            List<Catalogo> lista = new List<Catalogo>();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                List<Catalogo> listaCatalogos = _Context.Catalogo.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaCatalogos.Any())
                {
                    lista = listaCatalogos;
                }
            }

            return lista;
        }

        /// <summary>
        /// Obtener Lista de Catálogos dado el Nombre del TipoCatalogo
        /// </summary>
        /// <returns></returns>
        public static List<Catalogo> ObtenerListaCatalogosActivosDadoTipoCatalogo(string tipoCatalogo)
        {
            List<Catalogo> lista = new List<Catalogo>();

            //Obtiene el IdTipoCatalogo dado el nombre
            int idTipoCatalogo = ObtenerIdTipoCatalogoDadoNombre(tipoCatalogo);

            // The type id comes from a separate context and query; for an unknown name it is 0,
            // and this filter then matches only rows whose IdTipoCatalogo is 0.
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene los objetos filtrados por IdTipoCatalogo
                List<Catalogo> listaCatalogos = _Context.Catalogo.Where(x => x.IdTipoCatalogo == idTipoCatalogo && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaCatalogos.Any())
                {
                    lista = listaCatalogos;
                }
            }

            return lista;
        }

        /// <summary>
        /// Only DbEntityValidationException is caught; a null Nombre or Descripcion, or a database
        /// error, leaves the method as an exception.
        /// </summary>
        public static bool RegistrarCatalogo(Catalogo modelo)
        {
            bool status = true;
            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {

                    // The clash check spans every type, so a Nombre already used under another
                    // TipoCatalogo also blocks the insert.
                    if (!ValidarCatalogoRegistrado(modelo))
                    {
                        Catalogo nuevoRegistro = new Catalogo()
                        {
                            IdTipoCatalogo = modelo.IdTipoCatalogo,
                            Nombre = modelo.Nombre.Trim(),
                            Descripcion = modelo.Descripcion.Trim(),
                            Valor = !String.IsNullOrEmpty(modelo.Valor) ? modelo.Valor.Trim() : null,
                            //Columnas por defecto
                            FechaCreacion = DateTime.Now,
                            FechaActualizacion = DateTime.Now,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        _Context.Catalogo.Add(nuevoRegistro);
                        // The first save writes the row and fills nuevoRegistro.IdCatalogo from
                        // the database, and IdPadre can only be set after that.
                        _Context.SaveChanges();

                        //Se guarda de nuevo el registro pero usando Idpadre para guardar siempre el mismo valor que pertenece a IdCatalogo
                        int idRecienAgregado = nuevoRegistro.IdCatalogo;
                        nuevoRegistro.IdPadre = idRecienAgregado;

                        // The second save stores IdPadre equal to the key, e.g. a row saved with
                        // IdCatalogo 42 ends with IdPadre 42. The two saves commit separately, so
                        // if this one throws, the row stays without that IdPadre.
                        _Context.SaveChanges();
                    }
                    else
                    {
                        // A clash returns false, the same result as a validation failure, so
                        // callers cannot tell the two apart from the bool.
                        status = false;
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Flattens every property error of every failing entity into one message, e.g.
                // errors "A" and "B" give "A; B", so that one log line shows them all.
                IEnumerable<string> validationErrors = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", validationErrors);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> CatalogoLogic >> Método: RegistrarCatalogo >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Returns true when an active Catalogo of any type has the trimmed Nombre, or, if
        /// modelo.Valor is non-empty, the trimmed Valor. RegistrarCatalogo refuses the insert on
        /// true.
        /// </summary>
        public static bool ValidarCatalogoRegistrado(Catalogo modelo)
        {
            bool status = false;
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                // An empty value matches no entry, as RegistrarCatalogo stores it as null.
                Catalogo consulta = _Context.Catalogo.FirstOrDefault(x => (x.Nombre == modelo.Nombre.Trim() || (!String.IsNullOrEmpty(modelo.Valor) && x.Valor == modelo.Valor.Trim())) && x.Habilitado == true && x.EsBorrado == false);

                if (consulta != null)
                {
                    status = true;
                }

            }

            return status;
        }

        /// <summary>
        /// Eliminar un Catalogo usando IdCatalogo
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool EliminarCatalogo(Catalogo modelo)
        {
            // This is a soft delete: the row is kept and only its flags and FechaActualizacion
            // change, so the Obtener methods stop returning it.
            bool status = true;
            Catalogo objeto = new Catalogo();

            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {
                    //Se obtiene el registro mediante su IdCatalogo
                    objeto = _Context.Catalogo.FirstOrDefault(x => x.IdCatalogo == modelo.IdCatalogo);

                    // The lookup ignores Habilitado and EsBorrado, so an already deleted row is
                    // matched again and only its FechaActualizacion moves. An unknown id leaves
                    // nothing to save, and the result stays true.
                    if (objeto != null)
                    {
                        objeto.Habilitado = false;
                        objeto.EsBorrado = true;
                        objeto.FechaActualizacion = DateTime.Now;
                    }

                    _Context.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                IEnumerable<string> validationErrors = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", validationErrors);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> CatalogoLogic >> Método: EliminarCatalogo >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Actualizar Catalogo usando IdCatalogo
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool ActualizarCatalogo(Catalogo modelo)
        {
            // Updates by IdCatalogo without checking the flags and without running
            // ValidarCatalogoRegistrado. It returns false only when the id does not exist or
            // validation fails.
            bool status = true;
            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {
                    //Se obtiene el registro mediante su IdCatalogo
                    Catalogo objeto = _Context.Catalogo.FirstOrDefault(x => x.IdCatalogo == modelo.IdCatalogo);

                    if (objeto != null)
                    {
                        // Only Nombre, Descripcion, Valor and FechaActualizacion change;
                        // IdTipoCatalogo, IdPadre and the flags keep their stored values.
                        objeto.Nombre = modelo.Nombre.Trim();
                        objeto.Descripcion = modelo.Descripcion.Trim();
                        // A null or empty Valor keeps the stored value, e.g. sending "" leaves a
                        // stored "X" as it was, so this path cannot clear Valor.
                        if (!String.IsNullOrEmpty(modelo.Valor))
                        {
                            objeto.Valor = modelo.Valor.Trim();
                        }
                        objeto.FechaActualizacion = DateTime.Now;

                        _Context.SaveChanges();
                    }
                    else
                    {
                        status = false;
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                IEnumerable<string> validationErrors = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", validationErrors);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> CatalogoLogic >> Método: ActualizarCatalogo >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }
    }
}
