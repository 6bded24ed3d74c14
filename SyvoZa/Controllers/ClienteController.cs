/*
 * Registers, lists, edits, updates and deletes clients, and passes all storage work to
 * ClienteLogic. Successful writes redirect to Confirmacion actions so that a refresh does not
 * repeat the POST. Validation or update failures show the form again with a resource message. A
 * failed delete instead goes to Listado, which reads TempData["ErrorCliente"] into ViewBag.
 * Exceptions inside the try blocks are logged through Log4NetLogger and render the shared Error
 * view.
 */
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    /// <summary>
    /// Every action needs a signed-in user, and the POST actions also need the form's anti-forgery
    /// token.
    /// </summary>
    public class ClienteController : Controller
    {
        #region[Página Registro Cliente]
        /// <summary>.
        /// Pagina para registrar un número de cliente
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Registro()
        {
            // Returns the empty registration form; the [HttpPost] overload handles its submission.
            return View();
        }

        /// <summary>
        /// MÉtodo para registrar un número de cliente
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Registro(Cliente modelo)
        {
            // Validación
            if (!ModelState.IsValid)
            {
                // An invalid model is rejected before ClienteLogic is called.
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }

            try
            {
                // Unlike catalog registration, the bound model is saved as posted, with no field
                // filled in by the controller.
                if (ClienteLogic.RegistrarCliente(modelo))
                {
                    return RedirectToAction("Index", "Confirmacion");
                }
                else
                {
                    // A false result shows MensajeErrorDatosRegistrados on the form rather than
                    // the error page.
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                    return View();
                }
            }
            catch (Exception ex)
            {
                // The whole exception text, stack trace included, goes into the log line.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Cliente >> Método: Registro >> Excepción: " + ex);

                // Resolves from this controller's view folder to the Error folder's view without
                // going through ErrorController.
                return View("../Error/Error");
            }
        }
        #endregion

        #region[Página Listado - Cliente]
        /// <summary>
        /// MÉtodo para obtener los Clientes activos
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                // Only clients that ClienteLogic returns as active are listed.
                List<Cliente> clientes = ClienteLogic.ObtenerListaClientesActivos();

                // This reads and consumes the message left by Eliminar, so it appears on the first
                // listing after the redirect only.
                var error = TempData["ErrorCliente"] as string;
                // Null or empty values leave ViewBag.ErrorMessage unset.
                if (error != null && !String.IsNullOrEmpty(error))
                {
                    ViewBag.ErrorMessage = error;
                }

                return View(clientes);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Cliente >> Método: Listado >> Excepción: " + ex);

                return View("../Error/Error");
            }
        }
        /// <summary>
        /// MÉtodo para ir a página editar - modificar Cliente
        /// </summary>
        /// <param name="modelo">Modelo de tipo Cliente</param>
        /// <returns></returns>
        [Authorize]
        public ActionResult Editar(Cliente modelo)
        {
            // Only IdCliente is taken from the request; the form is filled from the stored client.
            Cliente cliente = ClienteLogic.ObtenerClienteDadoIdCliente(modelo.IdCliente);

            return View(cliente);
        }

        /// <summary>
        /// Método para modificar a un Cliente
        /// </summary>
        /// <param name="modelo">El Cliente que se desea modificar</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Actualizar(Cliente modelo)
        {
            // Validación
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                // Returning the posted model keeps what the user typed in the Editar view.
                return View("Editar", modelo);
            }
            try
            {
                // A false update gives the same message as an invalid model.
                if (ClienteLogic.ActualizarCliente(modelo))
                {
                    return RedirectToAction("ActualizarDatos", "Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                    return View("Editar", modelo);
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Cliente >> Método: Actualizar >> Excepción: " + ex);

                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Método para eliminar un Cliente
        /// </summary>
        /// <param name="modelo">El Cliente que se desea eliminar</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize]
        public ActionResult Eliminar(Cliente modelo)
        {
            // TempData carries the message because both failure paths redirect, which would drop
            // ViewBag.
            string mensajeError = String.Empty;
            // Validación
            if (!ModelState.IsValid)
            {
                mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                TempData["ErrorCliente"] = mensajeError;

                // Invalid input sends the user back to the listing with the delete error message.
                return RedirectToAction("Listado", "Cliente");
            }
            try
            {
                if (ClienteLogic.EliminarCliente(modelo))
                {
                    // On success the user sees the Confirmacion delete page instead of the
                    // listing.
                    return RedirectToAction("EliminarRegistro", "Confirmacion");
                }
                else
                {
                    mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                    TempData["ErrorCliente"] = mensajeError;

                    return RedirectToAction("Listado", "Cliente");
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Cliente >> Método: Eliminar >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }
        #endregion


    }
}
