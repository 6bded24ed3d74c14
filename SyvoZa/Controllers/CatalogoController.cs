/*
 * Handles registering, listing, editing, updating and deleting catalog entries of the
 * "TipoAlimento" catalog type, and passes all storage work to CatalogoLogic. Registration looks up
 * the type id by that name and stamps it on the model before saving, and the listing filters by
 * the same name, so both must use the same string. Successful writes redirect to Confirmacion
 * actions. A failed delete goes back to Listado through TempData["ErrorCatalogo"], which Listado
 * copies into ViewBag. Exceptions raised inside the try blocks are logged through Log4NetLogger
 * and render the shared Error view.
 */
using SyvoZa.DataAccess;
using SyvoZa.BusinessLogic.Logic;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using SyvoZa.Utils;

namespace SyvoZa.Controllers
{
    /// <summary>
    /// Every action needs a signed-in user, and the POST actions also need the anti-forgery token
    /// that the form posts.
    /// </summary>
    public class CatalogoController : Controller
    {
        #region[Pagina Registro Catalogo]
        /// <summary>
        /// Pagina para registrar un número de Catalogo
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Registro()
        {
            // Returns the empty form; the [HttpPost] overload of the same name receives its
            // submission.
            return View();
        }

        /// <summary>
        /// MÉtodo para registrar un número de Catalogo
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Registro(Catalogo modelo)
        {
            // Validación
            if (!ModelState.IsValid)
            {
                // An invalid model never reaches CatalogoLogic; the form is shown again with the
                // incomplete-data message.
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }

            try
            {
                // The type id is looked up by its name on every registration rather than taken
                // from the form.
                int idTipoCatalogoAlimento = CatalogoLogic.ObtenerIdTipoCatalogoDadoNombre("TipoAlimento");

                // This overwrites any IdTipoCatalogo the form posted, so every entry saved here
                // gets the TipoAlimento type.
                modelo.IdTipoCatalogo = idTipoCatalogoAlimento;

                // A false result is not an exception: it shows the MensajeErrorDatosRegistrados
                // message on the form instead of the error page.
                if (CatalogoLogic.RegistrarCatalogo(modelo))
                {
                    // Redirecting after the POST means a browser refresh of the confirmation page
                    // does not resubmit the form.
                    return RedirectToAction("Index", "Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                    return View();
                }
            }
            catch(Exception ex)
            {
                // Concatenating the exception writes its full ToString text, stack trace included,
                // into the log entry.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Catalogo >> Método: Registro >> Excepción: " + ex);

                // The relative name resolves from this controller's view folder to the Error
                // folder's view, and ErrorController is not invoked.
                return View("../Error/Error");
            }
        }
        #endregion

        #region[Pagina Listado - Catalogo]
        /// <summary>
        /// MÉtodo para obtener los catálogos activos
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                // Only active entries of the TipoAlimento type are listed, the same name that
                // Registro uses.
                List<Catalogo> catalogos = CatalogoLogic.ObtenerListaCatalogosActivosDadoTipoCatalogo("TipoAlimento");

                // TempData keeps the message that Eliminar stored before its redirect, and reading
                // it here consumes it, so the message shows only once.
                var error = TempData["ErrorCatalogo"] as string;
                // A missing or empty message leaves ViewBag.ErrorMessage unset.
                if (error != null && !String.IsNullOrEmpty(error))
                {
                    ViewBag.ErrorMessage = error;
                }

                return View(catalogos);
            }
            catch(Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Catalogo >> Método: Listado >> Excepción: " + ex);

                return View("../Error/Error");
            }
        }
        /// <summary>
        /// MÉtodo para ir a página editar - modificar Catalogo
        /// </summary>
        /// <param name="modelo">Modelo de tipo Catalogo</param>
        /// <returns></returns>
        [Authorize]
        public ActionResult Editar(Catalogo modelo)
        {
            // Only IdCatalogo is read from the bound model; the view gets the stored record, not
            // the other fields in the request.
            Catalogo catalogo = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(modelo.IdCatalogo);

            return View(catalogo);
        }

        /// <summary>
        /// Método para modificar a un Catalogo
        /// </summary>
        /// <param name="modelo">El Catalogo que se desea modificar</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Actualizar(Catalogo modelo)
        {
            // Validación
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                // Passing the posted model back keeps the user's edits in the Editar form.
                return View("Editar", modelo);
            }
            try
            {
                // A false result from the update gives the same message as a failed validation.
                if (CatalogoLogic.ActualizarCatalogo(modelo))
                {
                    return RedirectToAction("ActualizarDatos", "Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                    return View("Editar", modelo);
                }
            }
            catch(Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Catalogo >> Método: Actualizar >> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Método para eliminar un catalogo
        /// </summary>
        /// <param name="modelo">El Catalogo que se desea eliminar</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Eliminar(Catalogo modelo)
        {
            // The message has to travel in TempData because each failure path redirects, and
            // ViewBag does not survive a redirect.
            string mensajeError = String.Empty;
            // Validación
            if (!ModelState.IsValid)
            {
                mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                TempData["ErrorCatalogo"] = mensajeError;

                // Invalid input is not shown on a form; it goes back to the listing, which shows
                // the message.
                return RedirectToAction("Listado", "Catalogo");
            }
            try
            {
                if (CatalogoLogic.EliminarCatalogo(modelo))
                {
                    // On success the user sees the Confirmacion delete page instead of the
                    // listing.
                    return RedirectToAction("EliminarRegistro", "Confirmacion");
                }
                else
                {
                    mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                    TempData["ErrorCatalogo"] = mensajeError;

                    return RedirectToAction("Listado", "Catalogo");
                }
            }
            catch(Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Catalogo >> Método: Eliminar >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }


        #endregion
    }
}
