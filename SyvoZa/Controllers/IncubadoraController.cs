/*
 * Handles incubator records in ASP.NET MVC: registration, listing active ones, an edit form,
 * update and deletion, and every action requires an authenticated user. Posted forms pass
 * anti-forgery and model validation before reaching the static IncubadoraLogic and LoteLogic
 * calls, and each success redirects to a Confirmacion action. Deletion errors travel to Listado
 * through the TempData key "ErrorIncubadora", so Eliminar and Listado must agree on that key.
 * Exceptions in the guarded actions are logged with the controller and method name, and the shared
 * Error view is shown.
 */
#region Referencias
using System;
using System.Web.Mvc;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.Utils;
#endregion

namespace SyvoZa.Controllers
{
    public class IncubadoraController : Controller
    {
        #region Vistas
        [Authorize]
        public ActionResult Registro()
        {
            return View();
        }

        [Authorize]
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Registro(Incubadora modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }

            try
            {
                var estadoTrx = IncubadoraLogic.RegistrarIncubadora(modelo);

                // A true result redirects to Confirmacion, so a browser refresh does not resubmit
                // the form. A false result keeps the user on the form with an error message.
                if (estadoTrx)
                {
                    return RedirectToAction("Index", "Confirmacion");
                }

                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                return View();
            }
            catch (Exception e)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Incubadora >> Método: Registro >> Excepción: " + e);
                return View("../Error/Error");
            }
        }

        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                var listaIncubadoras = IncubadoraLogic.ObtenerListaIncubadorasActivas();

                //Verifica si se produjo un error al eliminar la incubadora
                var mensajeError = TempData["ErrorIncubadora"] as string;

                // TempData entries are normally removed once read, so the error message shows on
                // the first Listado after a failed deletion and not on later visits.
                if (!string.IsNullOrEmpty(mensajeError))
                {
                    ViewBag.ErrorMessage = mensajeError;
                }

                return View("Listado", listaIncubadoras);
            }
            catch (Exception e)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Incubadora >> Método: Listado >> Excepción: " + e);
                return View("../Error/Error");
            }
        }

        [Authorize]
        public ActionResult Editar(Incubadora modelo)
        {
            // Only the IdIncubadora of the bound model is used to look up the stored record. There
            // is no try/catch here, so a failing lookup is not logged by this controller.
            var incubadora = IncubadoraLogic.ObtenerIncubadoraDadoIdIncubadora(modelo.IdIncubadora);

            return View(incubadora);
        }

        [Authorize]
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Eliminar(Incubadora modelo)
        {
            var mensajeError = string.Empty;

            if (!ModelState.IsValid)
            {
                mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                // ViewBag would be lost across the redirect, so the message goes in TempData for
                // Listado to read.
                TempData["ErrorIncubadora"] = mensajeError;
                return RedirectToAction("Listado", "Incubadora");
            }

            try
            {
                var tieneLoteActivo = LoteLogic.ValidarLoteActivoDadoIdIncubadora(modelo.IdIncubadora);

                // Deletion goes ahead only when the incubator has no active lot. Otherwise the
                // user is sent back to the list with the active-lot message.
                if (!tieneLoteActivo)
                {
                    var estadoTrx = IncubadoraLogic.EliminarIncubadora(modelo);

                    if (estadoTrx)
                    {
                        return RedirectToAction("EliminarRegistro", "Confirmacion");
                    }

                    mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                    TempData["ErrorIncubadora"] = mensajeError;
                    return RedirectToAction("Listado", "Incubadora");
                }

                mensajeError = WebResource.Resource.MensajeErrorLoteActivo;
                TempData["ErrorIncubadora"] = mensajeError;
                return RedirectToAction("Listado", "Incubadora");
            }
            catch (Exception e)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Incubadora >> Método: Eliminar >> Excepción: " + e);
                return View("../Error/Error");
            }
        }

        [Authorize]
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Actualizar(Incubadora modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                // The posted model is passed back to the Editar view, so the form keeps the values
                // the user entered instead of reloading stored data.
                return View("Editar", modelo);
            }

            try
            {
                var estadoTrx = IncubadoraLogic.ActualizarIncubadora(modelo);

                if (estadoTrx)
                {
                    return RedirectToAction("ActualizarDatos", "Confirmacion");
                }

                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;

                return View("Editar", modelo);
            }
            catch (Exception e)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Incubadora >> Método: Actualizar >> Excepción: " + e);
                return View("../Error/Error");
            }
        }
        #endregion
    }
}
