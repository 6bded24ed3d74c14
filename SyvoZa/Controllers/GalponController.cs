using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebResource;

using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;

namespace SyvoZa.Controllers
{
    /// <summary>
    /// Back-office controller for poultry houses: register, list active, edit and delete. All
    /// actions require a signed-in user, and every POST checks the anti-forgery token.
    /// </summary>
    public class GalponController : Controller
    {
        #region "Registro"

        /// <summary>
        /// Acción del controlador de galpón para visualizar la vista de registro de galpones.
        /// </summary>
        /// <returns>Vista "Registro" del controlador Galpón.</returns>
        [Authorize]
        public ActionResult Registro()
        {
            // Obtención de la lista de supervisores.
            List<Usuario> listaSupervisores = UsuarioLogic.ObtenerListaUsuariosSupervisores();

            // Verificación de la ausencia de supervisores en la aplicación.
            if (!listaSupervisores.Any())
            {
                // A house cannot be assigned without a supervisor, so the user is sent to the user
                // registration view to create one first. The view is rendered by path, so the URL
                // stays on this controller.
                ViewBag.ErrorMessage = Resource.MensajeErrorNoExistenSupervisores;
                return View("../Usuario/Registro");
            }

            // Obtención de la lista de galponeros.
            var listaGalponeros = UsuarioLogic.ObtenerListaUsuariosGalponeros();

            // Verificación de la ausencia de galponeros en la aplicación.
            if (!listaGalponeros.Any())
            {
                // Same rule for house workers: both lists must be non-empty before the form can be
                // shown.
                ViewBag.ErrorMessage = Resource.MensajeErrorNoExistenGalponeros;
                return View("../Usuario/Registro");
            }

            // Envío de datos a la página de registro.
            ViewBag.ListaSupervisores = listaSupervisores;
            // These lists feed the supervisor and house worker selectors in the view.
            ViewBag.ListaGalponeros = listaGalponeros;
            ViewBag.ErrorMessage = TempData["ErrorGalpon"] as string ?? ViewBag.ErrorMessage;

            return View();
        }

        /// <summary>
        /// Acción del controlador de galpón para procesar la solicitud de registro del nuevo galpón.
        /// </summary>
        /// <param name="modelo">Objeto con los datos del galpón a registrar.</param>
        /// <returns>Redirección a la página de confirmación o vista de registro de galpón con los mensajes de error.</returns>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Registro(GalponModel modelo)
        {
            // Invalid or incomplete posted data re-renders the form and does not call the business
            // logic.
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorDatosIncompletos;
                return Registro();
            }

            try
            {
                // Realización del registro del nuevo galpón.
                bool registrado = GalponLogic.RegistrarGalpon(modelo);

                // Visualización de confirmación de acuerdo al resultado de la solicitud.
                if (registrado)
                {
                    return RedirectToAction("Index", "Confirmacion");
                }
                else
                {
                    // A false result from the business logic means the house was not stored, so
                    // the form is shown again with a message instead of the confirmation.
                    ViewBag.ErrorMessage = Resource.MensajeErrorDatosRegistrados;
                    return Registro();
                }
            }
            catch (Exception ex)
            {
                // Concatenating the exception writes its full ToString output, including the stack
                // trace, to the log.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación " +
                                    ">> Controlador: Galpon " +
                                    ">> Método: Registro " +
                                    ">> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        #endregion

        #region "Listado"

        /// <summary>
        /// Acción del controlador de galpón para visualizar la vista de listado de galpon.
        /// </summary>
        /// <returns>Vista "Listado" del controlador Galpón.</returns>
        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                // Obtención de la lista de galpones activos.
                List<Galpon> listaGalpones = GalponLogic.ObtenerListaGalponesActivos();

                // Redirección al registro de galpón si no hay datos.
                if (!listaGalpones.Any())
                {
                    // With no active houses there is nothing to list, so the user is redirected to
                    // registration and the empty list is never rendered.
                    TempData["ErrorGalpon"] = Resource.MensajeErrorNoExistenGalpones;
                    return RedirectToAction("Registro", "Galpon");
                }

                // Manejo de error
                string error = TempData["ErrorGalpon"] as string;

                // Envío de datos a la página de listado.
                if (!string.IsNullOrEmpty(error))
                {
                    // Eliminar writes this TempData entry before redirecting here. TempData
                    // survives exactly one redirect and is cleared once read, so the message
                    // appears only once.
                    ViewBag.ErrorMessage = error;
                }

                return View(listaGalpones);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación " +
                                    ">> Controlador: Galpon " +
                                    ">> Método: Listado " +
                                    ">> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        #endregion

        #region "Editar"

        /// <summary>
        /// Acción del controlador de galpón para visualizar la vista de edición de los datos de galpon.
        /// </summary>
        /// <returns>Vista "Editar" del controlador Galpón.</returns>
        [Authorize]
        public ActionResult Editar(Galpon modelo)
        {
            // Obtención de la lista de supervisores.
            List<Usuario> listaSupervisores = UsuarioLogic.ObtenerListaUsuariosSupervisores();

            // Verificación de la ausencia de supervisores en la aplicación.
            if (!listaSupervisores.Any())
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorNoExistenSupervisores;
                return View("../Usuario/Registro");
            }

            // Obtención de la lista de galponeros.
            var listaGalponeros = UsuarioLogic.ObtenerListaUsuariosGalponeros();

            // Verificación de la ausencia de galponeros en la aplicación.
            if (!listaGalponeros.Any())
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorNoExistenGalponeros;
                return View("../Usuario/Registro");
            }

            // Envío de datos a la página de registro.
            ViewBag.ListaSupervisores = listaSupervisores;
            ViewBag.ListaGalponeros = listaGalponeros;

            // Obtención de los datos del galpón a mofificar.
            var galpon = GalponLogic.ObtenerGalponDadoIdGalpon(modelo.IdGalpon);

            return View(galpon);
        }

        #endregion

        #region "Eliminar"

        /// <summary>
        /// Acción del controlador de galpón para elminar el registro del galpón solicitado.
        /// </summary>
        /// <returns>Redirección a la página de confirmación o vista del listado de galpones con los mensajes de error.</returns>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Eliminar(Galpon modelo)
        {
            // Every failure path below stores its message under the "ErrorGalpon" key, which must
            // match the key read in Listado.
            string errorMessage = string.Empty;

            if (!ModelState.IsValid)
            {
                errorMessage = Resource.MensajeErrorEliminarRegistro;
                // TempData is used rather than ViewBag because the redirect starts a new request,
                // and ViewBag does not survive it.
                TempData["ErrorGalpon"] = errorMessage;

                return RedirectToAction("Listado", "Galpon");
            }

            // The active-flock check runs before the delete, so a house that still holds an active
            // flock is never removed. It gets its own message instead.
            try
            {
                // Verifica que no exista lote activo en el galpon
                if (!LoteLogic.ValidarLoteActivoDadoIdGalpon(modelo.IdGalpon))
                {
                    // Eliminación del registro de galpón.
                    bool eliminado = GalponLogic.EliminarGalpon(modelo);

                    // Visualización de confirmación de acuerdo al resultado de la solicitud.
                    if (eliminado)
                    {
                        // Delete has its own confirmation action, separate from the ones used by
                        // register and update.
                        return RedirectToAction("EliminarRegistro", "Confirmacion");
                    }
                    else
                    {
                        errorMessage = Resource.MensajeErrorEliminarRegistro;
                        TempData["ErrorGalpon"] = errorMessage;

                        return RedirectToAction("Listado", "Galpon");
                    }
                }
                else 
                { 
                    errorMessage = Resource.MensajeErrorLoteActivo;
                    TempData["ErrorGalpon"] = errorMessage;
                    return RedirectToAction("Listado", "Galpon");
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación " +
                                    ">> Controlador: Galpon " +
                                    ">> Método: Eliminar " +
                                    ">> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        #endregion

        #region "Actualizar"

        /// <summary>
        /// Acción del controlador de galpón para actualizar el registro de los datos de galpon.
        /// </summary>
        /// <returns>Redirección a la página de confirmación o vista de registro de galpón con los mensajes de error.</returns>
        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Actualizar(GalponModel modelo)
        {
            // The stored house and the selector lists are loaded before validation because both
            // failure paths re-render Editar with the persisted data, not the posted values.
            var galpon = GalponLogic.ObtenerGalponDadoIdGalpon(modelo.IdGalpon);
            ViewBag.ListaSupervisores = UsuarioLogic.ObtenerListaUsuariosSupervisores();
            ViewBag.ListaGalponeros = UsuarioLogic.ObtenerListaUsuariosGalponeros();

            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorActualizarRegistro;
                return View("Editar", galpon);
            }

            try
            {
                // Actualización de datos del galpón.
                bool actualizado = GalponLogic.ActualizarGalpon(modelo);

                // Visualización de confirmación de acuerdo al resultado de la solicitud.
                if (actualizado)
                {
                    // Confirmation is shown through a redirect, so a browser refresh does not
                    // resend the update.
                    return RedirectToAction("ActualizarDatos", "Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = Resource.MensajeErrorActualizarRegistro;
                    return View("Editar", galpon);
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación " +
                                    ">> Controlador: Galpon " +
                                    ">> Método: Actualizar " +
                                    ">> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        #endregion
    }
}
