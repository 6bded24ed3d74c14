/*
 * Handles the sale (Venta) screens: the registration form, a listing of lots with their sales,
 * editing and deleting a sale, plus JSON endpoints that the forms call for lookups and
 * calculations. Form actions check ModelState and call VentaLogic. On success they redirect to a
 * Confirmacion action; on failure they re-render with a WebResource message in
 * ViewBag.ErrorMessage. The listing starts at Listado, which picks lots by the user's role;
 * Buscador refreshes the _ListadoResultado partial, and posting a lot renders DetalleVenta with
 * that lot's sales. Caught exceptions go to Log4NetLogger; page actions then show the shared Error
 * view, and JSON actions return success "0" with a message.
 */
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    public class VentaController : Controller
    {
        #region Variables globales


        #endregion Variables globales

        #region Métodos de la clase

        /// <summary>
        /// Builds the sale form only when there is at least one active client and one registered
        /// lot, and puts both lists in ViewBag for the view's selectors.
        /// </summary>
        [Authorize]
        public ActionResult Registro()
        {
            List<Cliente> listaClientes = ClienteLogic.ObtenerListaClientesActivos();

            if (!listaClientes.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenClientes;
                // Renders the client registration view in place of the sale form, with the error
                // message, so a client must exist before a sale can be entered.
                return View(@"../Cliente/Registro");
            }

            List<Lote> listaLotes = LoteLogic.ObtenerListaLotesRegistrados();

            if (!listaLotes.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenLotes;
                return View(@"../Lote/Registro");
            }

            ViewBag.ListaClientes = listaClientes;
            ViewBag.ListaLotes = listaLotes;
            return View();
        }

        /// <summary>
        /// When validation fails or registration returns false, this calls the GET Registro again
        /// so ViewBag.ListaClientes and ViewBag.ListaLotes are filled before the form is shown
        /// again. ErrorMessage is set first and stays in the same ViewBag.
        /// </summary>
        [HttpPost()]
        [ValidateAntiForgeryToken()]
        public ActionResult Registro(VentaModel modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return Registro();
            }

            try
            {
                if (VentaLogic.RegistrarVenta(modelo))
                {
                    return RedirectToAction(@"Index", @"Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                    return Registro();
                }
            }
            catch (Exception ex)
            {
                // The exception is written into the log text, so the log gets the full exception
                // detail.
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: Registro >> Excepción: " + ex);

                return View(@"../Error/Error");
            }
        }

        /// <summary>
        /// Admins get lots from ObtenerListaLotesHabilitadosVentas(0, 3); every other role gets (0,
        /// 1) and EstadoInactivo = 1, which the view receives through ViewBag.
        /// </summary>
        [Authorize]
        public ActionResult Listado()
        {

            try
            {
                List<Lote> listaLotes = new List<Lote>();

                string rol = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                int estadoInactivo = 0;

                // object.Equals also works when the role lookup gives null: the comparison is then
                // false and the user takes the non-admin branch.
                if (object.Equals(rol, Properties.Settings.Default.PerfilAdministrador))
                {
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosVentas(0, 3);
                }
                else
                {
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosVentas(0, 1);
                    estadoInactivo = 1;
                }

                ViewBag.ListaLotes = listaLotes;
                ViewBag.IdLote = 0; //Opción "Todos"
                ViewBag.IdEstado = 1;//Para que aparezca por defecto en el buscador: Activos
                ViewBag.EstadoInactivo = estadoInactivo;

                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: Listado >> Excepción: " + ex);

                return View(@"../Error/Error");
            }
        }

        /// <summary>
        /// Shows the selected lot's sales by rendering the DetalleVenta view directly, not by
        /// redirecting, so the URL stays on Listado. Invalid input falls back to the GET Listado
        /// with its default filters.
        /// </summary>
        [HttpPost()]
        [ValidateAntiForgeryToken()]
        public ActionResult Listado(Lote modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return Listado();
            }

            try
            {
                List<Venta> listaVentas = VentaLogic.ObtenerListaVentasDadoIdLote(modelo.IdLote);

                return View(@"DetalleVenta", listaVentas);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: Listado >> Excepción: " + ex);

                return View(@"../Error/Error");
            }
        }

        /// <summary>
        /// Does the same lookup as the POST Listado for a posted Venta. When the model is invalid,
        /// it gives the view an empty list, so the view still gets a non-null model.
        /// </summary>
        [HttpPost()]
        [ValidateAntiForgeryToken()]
        public ActionResult DetalleVenta(Venta modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View(new List<Venta>());
            }

            try
            {
                List<Venta> listaVentas = VentaLogic.ObtenerListaVentasDadoIdLote(modelo.IdLote);

                return View(listaVentas);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: DetalleVenta >> Excepción: " + ex);

                return View(@"../Error/Error");
            }
        }

        /// <summary>
        /// Returns JSON strings. For example, day 21 gives {"success":"1","DiaCrianza":"21"}. A day
        /// of 0 or less and a thrown exception both give success "0" with the same
        /// MensajeErrorDiaCrianza, so only the log tells them apart.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ObtenerDiaCrianza(int idLote, string fechaVenta)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            try
            {
                int diaCrianza = LoteLogic.ObtenerDiaCrianzaDeRegistroDiario(idLote, fechaVenta);

                if (diaCrianza > 0)
                {
                    data[@"success"] = "1";
                    data[@"DiaCrianza"] = diaCrianza.ToString();
                }
                else
                {
                    data[@"success"] = "0";
                    data[@"mensaje"] = WebResource.Resource.MensajeErrorDiaCrianza;
                }

                return Json(data, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                data[@"success"] = "0";
                data[@"mensaje"] = WebResource.Resource.MensajeErrorDiaCrianza;
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: ObtenerDiaCrianza >> Excepción: " + ex);

                return Json(data, JsonRequestBehavior.AllowGet);
            }
        }

        [AllowAnonymous]
        public JsonResult ObtenerUnidadPeso(int idCliente)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            try
            {
                string tipoCliente = ClienteLogic.ObtenerTipoClienteDadoIdCliente(idCliente);
                // The match is exact and case-sensitive: only "Procesadora" gives "(kilogramos)",
                // and every other value, null included, gives "(libras)".
                string unidadPeso = (object.Equals(tipoCliente, @"Procesadora")) ? "(kilogramos)" : "(libras)";

                data[@"success"] = "1";
                data[@"UnidadPeso"] = unidadPeso;

                return Json(data, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                data[@"success"] = "0";
                data[@"mensaje"] = WebResource.Resource.MensajeErrorExcepcion;
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: ObtenerUnidadPeso >> Excepción: " + ex);

                return Json(data, JsonRequestBehavior.AllowGet);
            }
        }

        [AllowAnonymous]
        public JsonResult ObtenerValoresRegistroVenta(VentaModel modelo)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            try
            {
                // The model comes from the query string or form values and is passed straight to
                // the calculation; only the two derived values are sent back.
                Venta venta = VentaLogic.CalcularValoresRegistroVenta(modelo);

                data[@"success"] = "1";
                // "0.##" with the invariant culture rounds to at most two decimals, drops trailing
                // zeros and always uses a dot, with no group separator. For example 2.456 gives
                // "2.46", 3.0 gives "3" and 1234.5 gives "1234.5".
                data[@"PromedioPeso"] = venta.PromedioPeso.ToString(@"0.##", CultureInfo.InvariantCulture);
                data[@"ValorTotal"] = venta.ValorTotal.ToString(@"0.##", CultureInfo.InvariantCulture);

                return Json(data, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                data[@"success"] = "0";
                data[@"mensaje"] = WebResource.Resource.MensajeErrorCalculoValores;
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: ObtenerValoresRegistroVenta >> Excepción: " + ex);

                return Json(data, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Reached without HttpPost, so IdVenta is bound from the request. Whatever
        /// ObtenerVentaDadoIdVenta returns is passed to the Editar view as is.
        /// </summary>
        [Authorize]
        public ActionResult Editar(VentaModel modelo)
        {
            Venta venta = VentaLogic.ObtenerVentaDadoIdVenta(modelo.IdVenta);

            return View(venta);
        }

        [HttpPost()]
        [ValidateAntiForgeryToken()]
        public ActionResult Actualizar(VentaModel modelo)
        {
            // The stored sale is loaded before validation, so both error paths re-render Editar
            // with the saved record, not with the values the user submitted.
            Venta venta = VentaLogic.ObtenerVentaDadoIdVenta(modelo.IdVenta);

            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                return View(@"Editar", venta);
            }

            try
            {
                if (VentaLogic.ActualizarVenta(modelo))
                {
                    return RedirectToAction(@"ActualizarDatos", @"Confirmacion");
                }
                else
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                    return View(@"Editar", venta);
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: Actualizar >> Excepción: " + ex);

                return View(@"../Error/Error");
            }
        }

        /// <summary>
        /// Answers 1 when VentaLogic.ExistePedido finds the order number for the lot and 0
        /// otherwise. An exception also gives 0, so to the caller a failed check looks like an
        /// order number that does not exist yet.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ValidarNumeroPedido(int idLote, string numeroPedido)
        {
            int response = 0;

            try
            {
                bool existePedido = VentaLogic.ExistePedido(idLote, numeroPedido);

                if (existePedido)
                {
                    response = 1;
                }

                return Json(response, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error(@"Se produjo una excepción en la aplicación >> Controlador: Venta >> Método: ValidarNumeroPedido >> Excepción: " + ex);

                return Json(response, JsonRequestBehavior.AllowGet);
            }
        }

        //Parcial: resultado del listado con AJAX
        [ChildActionOnly]
        public ActionResult _ListadoResultado()
        {
            // Always uses lot 0 with state 1, the same pair the non-admin branch of Listado uses,
            // whatever the user's role. Only a child action can call it.
            List<Lote> listaLotes = LoteLogic.ObtenerListaLotesHabilitadosVentas(0, 1);

            if (!listaLotes.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenLotes;
                // Both branches render the same partial; an empty list only adds the error
                // message.
                return PartialView(@"_ListadoResultado", listaLotes);
            }

            return PartialView(@"_ListadoResultado", listaLotes);
        }

        //Método que permite realizar la búsqueda por el Lote y el Estado.
        [HttpPost()]
        public ActionResult Buscador(int IdLote, int IdEstado)
        {
            List<Lote> listaLotes = new List<Lote>();

            // Choosing a single lot overrides the state filter with 3. For example, an admin who
            // sends (5, 1) gets ObtenerListaLotesHabilitadosVentas(5, 3), while (0, 2) passes
            // through unchanged.
            IdEstado = (IdLote != 0) ? 3 : IdEstado;
            string rol = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);

            if (object.Equals(rol, Properties.Settings.Default.PerfilAdministrador))
            {
                listaLotes = LoteLogic.ObtenerListaLotesHabilitadosVentas(IdLote, IdEstado);
            }
            else
            {
                // Non-admins always get state 1, whatever IdEstado was sent, so (5, 2) becomes (5,
                // 1).
                listaLotes = LoteLogic.ObtenerListaLotesHabilitadosVentas(IdLote, 1);
            }

            if (!listaLotes.Any())
            {
                // An empty result still renders the partial, now with the no-results message in
                // ViewBag.
                ViewBag.ErrorMessage = WebResource.Resource.MensajeBusquedaSinResultados;
            }

            return PartialView(@"_ListadoResultado", listaLotes);
        }

        // Eliminar un registro.
        [HttpPost()]
        [ValidateAntiForgeryToken()]
        public ActionResult Eliminar(VentaModel modelo)
        {
            // Every outcome here ends in a redirect, so errors travel in TempData["ErrorVenta"],
            // which lasts until the next request; ViewBag would be lost across the redirect.
            string mensajeError = string.Empty;

            if (!ModelState.IsValid)
            {
                mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                TempData[@"ErrorVenta"] = mensajeError;

                return RedirectToAction(@"Listado", @"Venta");
            }

            // On success, the user goes to the Confirmacion EliminarRegistro action; a false
            // result falls through to the same error message and redirect as invalid input.
            bool eliminado = VentaLogic.EliminarVenta(modelo.IdVenta);

            if (eliminado)
            {
                return RedirectToAction(@"EliminarRegistro", @"Confirmacion");
            }

            mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
            TempData[@"ErrorVenta"] = mensajeError;

            return RedirectToAction(@"Listado", @"Venta");
        }

        #endregion Métodos de la clase
    }
}
