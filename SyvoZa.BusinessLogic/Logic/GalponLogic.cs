/*
 * Creates, reads, updates and soft-deletes Galpon rows from a GalponModel, and counts a row as
 * existing only while Habilitado is true and EsBorrado is false. RegistrarGalpon asks
 * ValidarGalponRegistrado first and refuses a Nombre or Abreviatura already held by an active row.
 * ActualizarGalpon and EliminarGalpon find rows by IdGalpon alone. The model carries Area as text,
 * and both writers parse it to a decimal with the invariant culture. Read methods return an empty
 * list, a new Galpon or a new Usuario instead of null, and one of them passes the galpon's
 * IdGalponero on to UsuarioLogic.
 */
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;

namespace SyvoZa.BusinessLogic.Logic
{
    /// <summary>
    /// Static business operations on poultry houses; each call opens and disposes its own
    /// QuataNoEntities context, so no entity is shared between calls.
    /// </summary>
    public class GalponLogic
    {
        //Crear Galpon
        public static bool RegistrarGalpon(GalponModel modelo)
        {
            // Starts true and turns false only on a name or abbreviation clash or an entity
            // validation failure; other exceptions, such as a parse or database error, reach the
            // caller.
            bool status = true;
            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {

                    // The check opens a second context while _Context is still open. It compares
                    // only against active rows, so the name of a soft-deleted galpon can be used
                    // again.
                    if (!ValidarGalponRegistrado(modelo))
                    {
                        // The trimmed text fields must not be null, and Area must use '.' as its
                        // decimal separator: "120.5" gives 120.5m, while a null Area throws
                        // ArgumentNullException and "abc" throws FormatException, and the catch
                        // handles neither.
                        Galpon nuevoRegistro = new Galpon()
                        {
                            Nombre = modelo.Nombre.Trim(),
                            Descripcion = modelo.Descripcion.Trim(),
                            Abreviatura = modelo.Abreviatura.Trim(),
                            IdGalponero = modelo.IdGalponero,
                            IdSupervisor = modelo.IdSupervisor,
                            Area =decimal.Parse(modelo.Area, System.Globalization.CultureInfo.InvariantCulture),
                            Clima = modelo.Clima,
                            CodigoInternoBodega = modelo.CodigoInternoBodega,
                            Bodega = modelo.Bodega,
                            CodigoArticuloDordalix = modelo.CodigoArticuloDordalix,
                            //Columnas por defecto
                            FechaCreacion = DateTime.Now,
                            FechaActualizacion = DateTime.Now,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        _Context.Galpon.Add(nuevoRegistro);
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
                // Joins all validation messages with "; " so that one log line lists every
                // rejected property.
                IEnumerable<string> validationErrors = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", validationErrors);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> GalponLogic >> Método: RegistrarGalpon >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }

        public static bool ValidarGalponRegistrado(GalponModel modelo)
        {
            // Returns true for the first active row whose Nombre equals the trimmed Nombre or
            // whose Abreviatura equals the trimmed Abreviatura; either match alone is enough.
            bool status = false;
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                Galpon consulta = _Context.Galpon.FirstOrDefault(x => (x.Nombre == modelo.Nombre.Trim() || x.Abreviatura == modelo.Abreviatura.Trim()) && x.Habilitado == true && x.EsBorrado == false);

                if (consulta != null)
                {
                    status = true;
                }

            }

            return status;
        }

        public static List<Galpon> ObtenerListaGalponesActivos()
        {
            // Empty, never null, when no active galpon exists; ToList loads the rows before the
            // context closes.
            List<Galpon> lista = new List<Galpon>();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                List<Galpon> listaGalpones = _Context.Galpon.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaGalpones.Any())
                {
                    lista = listaGalpones;
                }
            }

            return lista;
        }

        public static List<Galpon> ObtenerListaGalponesAsignadosASupervisor(int idSupervisor)
        {
            // Filters by supervisor as well as by the active flags, so an id with no active galpon
            // assigned yields an empty list.
            List<Galpon> lista = new List<Galpon>();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene los objetos según el Id del supervisor
                List<Galpon> listaGalpones = _Context.Galpon.Where(x => x.IdSupervisor == idSupervisor && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (listaGalpones.Any())
                {
                    lista = listaGalpones;
                }
            }

            return lista;
        }

        public static Galpon ObtenerGalponDadoIdGalpon(int idGalpon)
        {
            // Callers receive this new Galpon, with IdGalpon 0, when the id is unknown or the row
            // is disabled or deleted.
            Galpon galpon = new Galpon();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto según el Id
                Galpon objeto = _Context.Galpon.FirstOrDefault(x => x.IdGalpon == idGalpon && x.Habilitado == true && x.EsBorrado == false);

                if (objeto != null)
                {
                    galpon = objeto;
                }
            }

            return galpon;
        }

        public static Usuario ObtenerUsuarioGalponeroDadoIdGalpon(int idGalpon)
        {
            // An empty Usuario comes back when the galpon is missing or inactive; otherwise the
            // result is whatever UsuarioLogic.ObtenerUsuarioDadoIdUsuario returns for IdGalponero.
            Usuario galponero = new Usuario();
            using (QuataNoEntities _Context = new QuataNoEntities())
            {
                //Obtiene el objeto según el Id
                Galpon objeto = _Context.Galpon.FirstOrDefault(x => x.IdGalpon == idGalpon && x.Habilitado == true && x.EsBorrado == false);

                if (objeto != null)
                {
                    galponero = UsuarioLogic.ObtenerUsuarioDadoIdUsuario(objeto.IdGalponero);
                }
            }

            return galponero;
        }

        /// <summary>
        /// Eliminar un Galpon usando IdGalpon
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool EliminarGalpon(Galpon modelo)
        {
            // A soft delete keyed only on IdGalpon: the flags are set to disabled and deleted and
            // FechaActualizacion is stamped, even for a row that is already deleted.
            bool status = true;
            Galpon objeto = new Galpon();

            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {
                    //Se obtiene el registro mediante su IdGalpon
                    objeto = _Context.Galpon.FirstOrDefault(x => x.IdGalpon == modelo.IdGalpon);

                    // With no matching id nothing is marked as changed, SaveChanges writes
                    // nothing, and the result is true.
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

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> GalponLogic >> Método: EliminarGalpon >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Actualizar Galpon usando IdGalpon
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool ActualizarGalpon(GalponModel modelo)
        {
            // Overwrites every editable field without calling ValidarGalponRegistrado. The lookup
            // ignores the active flags, so a soft-deleted galpon can be edited.
            bool status = true;
            try
            {
                using (QuataNoEntities _Context = new QuataNoEntities())
                {
                    //Se obtiene el registro mediante su IdGalpon
                    Galpon objeto = _Context.Galpon.FirstOrDefault(x => x.IdGalpon == modelo.IdGalpon);

                    if (objeto != null)
                    {
                        objeto.Nombre = modelo.Nombre.Trim();
                        objeto.Descripcion = modelo.Descripcion.Trim();
                        objeto.Abreviatura = modelo.Abreviatura.Trim();
                        objeto.IdGalponero = modelo.IdGalponero;
                        objeto.IdSupervisor = modelo.IdSupervisor;

                        // Parsing runs after the earlier fields are set but before SaveChanges, so
                        // a FormatException here drops all of those changes when the context is
                        // disposed unsaved.
                        objeto.Area = decimal.Parse(modelo.Area, System.Globalization.CultureInfo.InvariantCulture);
                        objeto.Clima = modelo.Clima;
                        objeto.CodigoInternoBodega = modelo.CodigoInternoBodega;
                        objeto.CodigoArticuloDordalix = modelo.CodigoArticuloDordalix;
                        objeto.Bodega = modelo.Bodega;
                        objeto.FechaActualizacion = DateTime.Now;

                        _Context.SaveChanges();
                    }
                    else
                    {
                        // False means no row has this IdGalpon at all, whether active or not.
                        status = false;
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                IEnumerable<string> validationErrors = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", validationErrors);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> GalponLogic >> Método: ActualizarGalpon >> Excepción: " + fullErrorMessage);
                status = false;
            }

            return status;
        }
    }
}
