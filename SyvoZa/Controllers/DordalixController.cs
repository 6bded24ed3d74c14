/*
 * Handles the exchange of daily flock records between this application and the Dordalix service.
 * Listado selects the open lots the signed-in user may see, based on role. On post, it opens the
 * daily-record form for the chosen lot, unless LoteLogic.ValidarRegistroDiarioPorFecha flags the
 * current date. ObtenerDatosDordalix returns, as JSON, the daily records whose document number is
 * not yet flagged as sent; for a record with no number, InsertarRegistroLocalDatosDordalixFaltante
 * first creates the number and the stored mortality and consumption lines.
 * InsertarRegistroDordalix sends those stored lines per document number through
 * ServiceDordalixClient. ActualizarRegistroDordalix pushes accumulated totals, and ValidarConexion
 * tests the service.
 */
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Properties;
using SyvoZa.ServiceDordalixReference;
using SyvoZa.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using WebResource;

namespace SyvoZa.Controllers
{
    /// <summary>
    /// MVC controller with no fields of its own; state is passed between requests only through
    /// TempData, the lot and daily-record tables behind LoteLogic, and the stored Dordalix lines
    /// behind DatosDordalixLogic. Caught exceptions are logged through Log4NetLogger; page actions
    /// then show the shared error view, the JSON action returns an error dictionary and the void
    /// actions only log.
    /// </summary>
    public class DordalixController : Controller
    {
        /// <summary>
        /// GET: Dordalix/Listado
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult Listado()
        {
            // Any exception from the role, user or lot lookups lands in the catch below and shows
            // the shared error view instead of the list.
            try
            {
                // Starts as an empty list so the Any check below works even if no branch assigns a
                // new one.
                var lotes = new List<Lote>();

                // The role name is compared with the configured profile names below, so it must
                // match Settings.Default.PerfilSupervisor or PerfilGalponero exactly to narrow the
                // list; any other role, including none, sees every open lot.
                var rolUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);

                if (Equals(rolUsuario, Settings.Default.PerfilSupervisor))
                {
                    // A supervisor sees only the open lots assigned to their user id, which is
                    // looked up again from the same user name.
                    lotes = LoteLogic.ObtenerListaLotesAbiertosAsignadosASupervisor(UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                }
                else if (Equals(rolUsuario, Settings.Default.PerfilGalponero))
                {
                    // A galponero likewise sees only the open lots assigned to them.
                    lotes = LoteLogic.ObtenerListaLotesAbiertosAsignadosAGalponero(UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                }
                else
                {
                    lotes = LoteLogic.ObtenerListaLotesAbiertos();
                }

                // With no visible lot the list page would be empty, so the user is sent to lot
                // registration instead; TempData keeps the message across that redirect.
                if (!lotes.Any())
                {
                    TempData["ErrorLote"] = Resource.MensajeErrorNoExistenLotes;
                    return RedirectToAction("Registro", "Lote");
                }

                // Lots whose IdGalpon equals 14 are never offered here; the empty-list check above
                // runs before this filter, so if every lot has IdGalpon 14 the page still renders
                // with an empty list.
                var lotesFiltrados = from lote in lotes
                    where !(lote.IdGalpon == 14)
                    select lote;

                // The view reads the lot choices from ViewBag.ListaLotes rather than from a model.
                ViewBag.ListaLotes = lotesFiltrados.ToList();
                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: Listado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Método para ir al formulario de registro diario de lote cuando la página es recargada
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        [ValidateAntiForgeryToken, HttpPost]
        public ActionResult Listado(Lote modelo)
        {
            // On an invalid model the GET action is reused to rebuild the lot list within this
            // same request, so the ViewBag message set here is still present when that view
            // renders.
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = Resource.MensajeErrorDatosIncompletos;
                return Listado();
            }

            try
            {
                // The role is read before the date check because it decides both which lots are
                // relisted and which form view is opened.
                var rolUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);

                // When this check returns true for the chosen lot and the current server time, the
                // user stays on the list with MensajeErrorFechaRegistro instead of reaching the
                // form.
                if (LoteLogic.ValidarRegistroDiarioPorFecha(modelo.IdLote, DateTime.Now))
                {
                    // Rebuilds the lot list with the same role rules as the GET action, since this
                    // post has to render the list view again.
                    var lotes = new List<Lote>();

                    if (Equals(rolUsuario, Settings.Default.PerfilSupervisor))
                    {
                        lotes = LoteLogic.ObtenerListaLotesAbiertosAsignadosASupervisor(UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                    }
                    else if (Equals(rolUsuario, Settings.Default.PerfilGalponero))
                    {
                        lotes = LoteLogic.ObtenerListaLotesAbiertosAsignadosAGalponero(UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                    }
                    else
                    {
                        lotes = LoteLogic.ObtenerListaLotesAbiertos();
                    }

                    // As in the GET action, no visible lot sends the user to lot registration with
                    // the message kept in TempData.
                    if (!lotes.Any())
                    {
                        TempData["ErrorLote"] = Resource.MensajeErrorNoExistenLotes;
                        return RedirectToAction("Registro", "Lote");
                    }

                    ViewBag.ErrorMessage = Resource.MensajeErrorFechaRegistro;
                    // Applies the same IdGalpon 14 exclusion as the GET action, so both renderings
                    // offer the same lots.
                    ViewBag.ListaLotes = lotes.Where(x => x.IdGalpon != 14).ToList();
                    return View();
                }

                // The form is loaded with the lot as stored, not with the posted model, so only
                // IdLote is taken from the posted data.
                var lote = LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);

                // A galponero gets the RegistroDiarioGalponero form from the Lote views; every
                // other role gets RegistroDiario.
                return Equals(rolUsuario, Settings.Default.PerfilGalponero) ? View("../Lote/RegistroDiarioGalponero", lote) : View("../Lote/RegistroDiario", lote);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: Listado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Método para obtener los registros de DORDALIX de acuerdo al lote
        /// </summary>
        /// <param name="idLote">Id del Lote</param>
        /// <returns>Datos de Dordalix</returns>
        [Authorize]
        public JsonResult ObtenerDatosDordalix(int idLote)
        {
            // Used only for the error replies; the success reply is the list built below, so
            // callers must handle two JSON shapes.
            var resultado = new Dictionary<string, string>();

            try
            {
                /* Obtener los registros de Dordalix */
                /* ------------------------------ */
                var registrosDiarios = LoteLogic.ObtenerListaRegistrosDiariosActivosPorLote(idLote);

                var registrosDordalix = new List<RegistroDiarioDordalixModel>();

                if (registrosDiarios.Any())
                {
                    foreach (var registroDiario in registrosDiarios)
                    {
                        // The configured start date is parsed on each pass with the server
                        // culture, and its time part is dropped; a setting that does not parse
                        // throws, and the catch returns MensajeErrorDordalixObtenerRegistros.
                        var fechaInicio = DateTime.Parse(Settings.Default.FechaInicioEnvioDordalix).Date;

                        // Records dated before the start date are skipped; for example, with a
                        // start of 01/03 a record dated 28/02 is never listed or given a document
                        // number.
                        if (!(registroDiario.Fecha >= fechaInicio))
                        {
                            continue;
                        }

                        // A record without a document number gets one here, together with its
                        // stored Dordalix lines, before it is listed.
                        if (string.IsNullOrEmpty(registroDiario.NumeroDocumentoDordalix))
                        {
                            InsertarRegistroLocalDatosDordalixFaltante(registroDiario.IdDetalleLote);
                        }

                        // The record is read again because the copy from the list above still
                        // holds the old, empty document number.
                        var registro = LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(registroDiario.IdDetalleLote);

                        // Records whose document number this check flags are left out, so the list
                        // holds only the ones still to be sent.
                        if (DatosDordalixLogic.ValidarEstadoEnvioDordalixDadoNumeroDocumento(registro.NumeroDocumentoDordalix))
                        {
                            continue;
                        }

                        // All fields are sent as strings, and the date is formatted
                        // day/month/year; the document number comes from the reloaded record.
                        var registroDiarioDordalix = new RegistroDiarioDordalixModel
                        {
                            IdDetalleLote = registroDiario.IdDetalleLote.ToString(), 
                            IdLote = registroDiario.IdLote.ToString(), 
                            Edad = registroDiario.Edad.ToString(), 
                            Dia = registroDiario.Dia.ToString(), 
                            Fecha = registroDiario.Fecha.ToString("dd/MM/yyyy"), 
                            DocumentoDordalix = registro.NumeroDocumentoDordalix.ToString() 
                        };

                        registrosDordalix.Add(registroDiarioDordalix);
                    }

                    JsonConvert.SerializeObject(registrosDordalix.ToList());

                    // Sends the list even when every record was skipped; the client then gets an
                    // empty array, not the error dictionary.
                    return Json(registrosDordalix, JsonRequestBehavior.AllowGet);
                }

                // Reached only when the lot has no active daily records at all.
                resultado["error"] = "1";
                resultado["mensaje"] = Resource.MensajeErrorDordalixSinRegistros;
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure while listing, including one from a service or logic call, is turned
                // into the same error reply shape, with the exception only logged.
                resultado["error"] = "1";
                resultado["mensaje"] = Resource.MensajeErrorDordalixObtenerRegistros;
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: ObtenerDatosDordalix >> Excepción: " + ex);
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Método para insertar los registros de Dordalix diarios de aves
        /// </summary>
        /// <param name="registrosDordalix">Registros Dordalix</param>
        /// <returns></returns>
        [ValidateAntiForgeryToken, HttpPost]
        public ActionResult InsertarRegistroDordalix(string[] registrosDordalix)
        {
            // A null array makes the foreach below throw, which the outer catch turns into the
            // shared error view.
            try
            {
                /* Eliminar duplicados para no enviar múltiples veces */
                /* -------------------------------------------------- */
                var documentosDordalix = new List<string>();

                // Removes repeated numbers while keeping the order in which they first appear; for
                // example, A, B, A becomes A, B, so document A is sent only once.
                foreach (var documento in registrosDordalix)
                {
                    if (!documentosDordalix.Contains(documento))
                    {
                        documentosDordalix.Add(documento);
                    }
                }
                
                // Holds the mortality line of the current document; it lives outside the loop, so
                // its Numdoc is emptied after each send to keep it from being sent again under the
                // next document.
                var datosDordalixMortalidad = new DatosDordalix();

                // Collects the consumption lines of the current document and is cleared after they
                // are sent.
                var datosDordalixConsumo = new List<DatosDordalix>();

                // Set when the service returns false for any line; processing of the remaining
                // lines and documents continues, and the flag only chooses the final redirect.
                var errorDordalix = false;

                /* Obtener los registros de Mortalidad y Consumo en la lista "documentosDordalix" */
                /* --------------------------------------------------------------------------- */
                foreach (var numeroDocumentoDordalix in documentosDordalix)
                {
                    // Loads every stored line for this document number; each line is routed by its
                    // Tiporg value.
                    var registrosDordalixCursor = DatosDordalixLogic.ObtenerListaDatosDordalixDadoNumeroDocumento(numeroDocumentoDordalix);

                    foreach (var registroDordalixCursor in registrosDordalixCursor)
                    {
                        // A line whose Tiporg equals the configured mortality type replaces the
                        // held mortality line, so if a document has several, only the last one
                        // read is sent; every other type counts as consumption.
                        if (Equals(registroDordalixCursor.Tiporg, Settings.Default.DordalixTiporgMortalidad))
                        {
                            datosDordalixMortalidad = registroDordalixCursor;
                        }
                        else
                        {
                            datosDordalixConsumo.Add(registroDordalixCursor);
                        }
                    }

                    /* Enviar los registros a DORDALIX */
                    /* ---------------------------- */
                    try
                    {
                        // A new service client is created for each document; an exception from it
                        // or from any call below stops the whole action with the error view, while
                        // lines already sent stay sent and marked.
                        var cliente = new ServiceDordalixClient();

                        // An empty Numdoc means this document had no mortality line, for instance
                        // a day with zero deaths, so nothing is sent for it.
                        if (!string.IsNullOrEmpty(datosDordalixMortalidad.Numdoc))
                        {
                            // The creation date is sent in year-month-day form, unlike the
                            // day/month/year form used in the JSON list.
                            var fechaCreacion = datosDordalixMortalidad.FechaCreacion.ToString("yyyy-MM-dd");

                            var resultado = cliente.InsertarRegistroDordalix
                            (
                                datosDordalixMortalidad.Codemp,
                                datosDordalixMortalidad.Tiporg,
                                datosDordalixMortalidad.Numdoc,
                                datosDordalixMortalidad.Codart,
                                datosDordalixMortalidad.Numren,
                                datosDordalixMortalidad.Tipdoc,
                                datosDordalixMortalidad.Codalm,
                                datosDordalixMortalidad.Coduni,
                                datosDordalixMortalidad.Cantot,
                                datosDordalixMortalidad.Cosuni,
                                datosDordalixMortalidad.Costot,
                                datosDordalixMortalidad.Totven,
                                datosDordalixMortalidad.Codcli,
                                datosDordalixMortalidad.Codven,
                                datosDordalixMortalidad.Codusu,
                                datosDordalixMortalidad.Codmon,
                                datosDordalixMortalidad.Codcen,
                                datosDordalixMortalidad.Ordenproduccion,
                                datosDordalixMortalidad.Numite,
                                datosDordalixMortalidad.Nomart,
                                datosDordalixMortalidad.Cantid,
                                datosDordalixMortalidad.Preuni,
                                datosDordalixMortalidad.Totren,
                                datosDordalixMortalidad.Codiva,
                                datosDordalixMortalidad.Valcot,
                                datosDordalixMortalidad.Totext,
                                fechaCreacion

                            );

                            // A false reply is logged with the document number and flags the
                            // request, but the line is left unmarked locally.
                            if (resultado == false)
                            {
                                Log4NetLogger.Error("No se pudo insertar en DORDALIX la Mortalidad >> NumeroDocumentoDordalix: " + numeroDocumentoDordalix);
                                errorDordalix = true;
                            }
                            else
                            {
                                // Only lines the service accepted are marked as inserted.
                                DatosDordalixLogic.ActualizarDatosDordalixInsertado(datosDordalixMortalidad);
                            }

                            // Cleared whether or not the send succeeded, so a following document
                            // without its own mortality line does not resend this one.
                            datosDordalixMortalidad.Numdoc = string.Empty;
                        }

                        // Each consumption line of the document is sent separately, with the same
                        // success and failure handling as the mortality line.
                        if (datosDordalixConsumo.Any())
                        {
                            foreach (var registroDordalixConsumo in datosDordalixConsumo)
                            {
                                var fechaCreacion = registroDordalixConsumo.FechaCreacion.ToString("yyyy-MM-dd");

                                var resultado = cliente.InsertarRegistroDordalix
                                (
                                    registroDordalixConsumo.Codemp,
                                    registroDordalixConsumo.Tiporg,
                                    registroDordalixConsumo.Numdoc,
                                    registroDordalixConsumo.Codart,
                                    registroDordalixConsumo.Numren,
                                    registroDordalixConsumo.Tipdoc,
                                    registroDordalixConsumo.Codalm,
                                    registroDordalixConsumo.Coduni,
                                    registroDordalixConsumo.Cantot,
                                    registroDordalixConsumo.Cosuni,
                                    registroDordalixConsumo.Costot,
                                    registroDordalixConsumo.Totven,
                                    registroDordalixConsumo.Codcli,
                                    registroDordalixConsumo.Codven,
                                    registroDordalixConsumo.Codusu,
                                    registroDordalixConsumo.Codmon,
                                    registroDordalixConsumo.Codcen,
                                    registroDordalixConsumo.Ordenproduccion,
                                    registroDordalixConsumo.Numite,
                                    registroDordalixConsumo.Nomart,
                                    registroDordalixConsumo.Cantid,
                                    registroDordalixConsumo.Preuni,
                                    registroDordalixConsumo.Totren,
                                    registroDordalixConsumo.Codiva,
                                    registroDordalixConsumo.Valcot,
                                    registroDordalixConsumo.Totext,
                                    fechaCreacion
                                );

                                if (resultado == false)
                                {
                                    Log4NetLogger.Error("No se pudo insertar en DORDALIX el Consumo >> NumeroDocumentoDordalix: " + numeroDocumentoDordalix);
                                    errorDordalix = true;
                                }
                                else
                                {
                                    DatosDordalixLogic.ActualizarDatosDordalixInsertado(registroDordalixConsumo);
                                }
                            }

                            // Emptied so the next document starts without this document's
                            // consumption lines.
                            datosDordalixConsumo.Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetLogger.Error("Se produjo una excepción de la aplicación al insertar en DORDALIX >> Excepción: " + ex);
                        return View("../Error/Error");
                    }
                }

                // Any rejected line sends the user to the Dordalix error page, even if the other
                // lines were accepted.
                if (errorDordalix)
                {
                    return RedirectToAction("ErrorDordalix", "Error");
                }

                return RedirectToAction("Index", "Confirmacion");
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: InsertarRegistroDordalix >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Método para actualizar los registros de Dordalix diarios de aves
        /// </summary>
        /// <param name="idDetalleLote">Id del Detalle del Lote</param>
        [Authorize]
        [ValidateAntiForgeryToken(Order = 1), HttpPost] // after the sign-in check, so an anonymous call goes to the sign-in page
        public void ActualizarRegistroDordalix(int idDetalleLote)
        {
            // Failures here are only logged; the void action returns an empty response either way,
            // so the caller cannot tell a failed update from a successful one.
            try
            {
                // The document number comes from the stored daily record, so this must run after
                // that record has been given a number.
                var registroDiario = LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(idDetalleLote);

                var numeroDocumentoDordalix = registroDiario.NumeroDocumentoDordalix;

                try
                {
                    // The inner try keeps service errors apart from lookup errors only in the log
                    // message; both are swallowed.
                    var cliente = new ServiceDordalixClient();
                    /* Mortalidad */
                    cliente.ActualizarRegistroDordalix(numeroDocumentoDordalix, Settings.Default.DordalixTiporgMortalidad, registroDiario.MortalidadAcumulada);
                    /* Consumo */
                    cliente.ActualizarRegistroDordalix(numeroDocumentoDordalix, Settings.Default.DordalixTiporgConsumo, registroDiario.ConsumoAcumulado);
                }
                catch (Exception ex)
                {
                    // The second update is not attempted when the first one throws, since both
                    // share this try.
                    Log4NetLogger.Error("Se produjo una excepción de la aplicación al actualizar en DORDALIX >> Excepción: " + ex);
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: ActualizarRegistroDordalix >> Excepción: " + ex);
            }
        }

        /// <summary>
        /// Método para insertar en la tabla "DORDALIX_ENVIO" los datos de Dordalix en aquellos registros que no se han insertado por algún motivo
        /// </summary>
        /// <param name="idDetalleLote">Id del Detalle del Lote</param>
        [NonAction]
        public void InsertarRegistroLocalDatosDordalixFaltante(int idDetalleLote)
        {
            // Callable only from this controller's code because of NonAction; ObtenerDatosDordalix
            // uses it for records that have no document number yet.
            try
            {
                /* Generar el número de documento */
                /* ------------------------------ */
                var numeroDocumentoDordalix = DatosDordalixLogic.GenerarNumeroDocumentoDordalix(Settings.Default.PrefijoDocumentoDordalix);

                /* Actualizar el número de documento Dordalix */
                /* --------------------------------------- */
                var registroDiario = LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(idDetalleLote);

                // The number is saved on the daily record before any line is built, so the record
                // keeps its number even if a later step here fails.
                registroDiario.NumeroDocumentoDordalix = numeroDocumentoDordalix;

                LoteLogic.ActualizarNumeroDocumentoDordalixRegistroDiario(registroDiario);

                /* Dordalix: Mortalidad */
                /* ----------------- */
                var lote = LoteLogic.ObtenerLoteDadoIdLote(registroDiario.IdLote);

                // The shed of the lot supplies the article code, cost centre and store code used
                // on the lines below.
                var galpon = GalponLogic.ObtenerGalponDadoIdGalpon(lote.IdGalpon);

                // Line numbers start at 1 for mortality; consumption lines take 2, 3 and so on,
                // even when the mortality line is not written.
                var nroRenglon = 1;

                var datosDordalixMortalidad = new DatosDordalix();

                datosDordalixMortalidad.Codemp = Settings.Default.DordalixCodemp;

                datosDordalixMortalidad.Tiporg = Settings.Default.DordalixTiporgMortalidad;

                datosDordalixMortalidad.Numdoc = numeroDocumentoDordalix;

                // If reading the shed's article code throws, the line is built with an empty code
                // instead of stopping.
                try
                {
                    datosDordalixMortalidad.Codart = galpon.CodigoArticuloDordalix;
                }
                catch (Exception)
                {
                    datosDordalixMortalidad.Codart = string.Empty;
                }
                
                datosDordalixMortalidad.Numren = nroRenglon;

                datosDordalixMortalidad.Tipdoc = Settings.Default.DordalixTipdoc;

                datosDordalixMortalidad.Codalm = Settings.Default.DordalixCodalmMortalidad;

                datosDordalixMortalidad.Coduni = Settings.Default.DordalixCoduniMortalidad;

                datosDordalixMortalidad.Cantot = registroDiario.MortalidadDiaria;

                // Unit and total cost are zero, so Totven is 0 times the death count, and Preuni,
                // Totren and Totext below copy these zeros.
                datosDordalixMortalidad.Cosuni = 0.0M;
                datosDordalixMortalidad.Costot = 0.0M;

                // Example: 12 deaths give Totven 0.0 times 12, which is 0.
                datosDordalixMortalidad.Totven = datosDordalixMortalidad.Cosuni * datosDordalixMortalidad.Cantot;

                datosDordalixMortalidad.Codcli = Settings.Default.DordalixCodcli;

                datosDordalixMortalidad.Codven = Settings.Default.DordalixCodven;

                datosDordalixMortalidad.Codusu = Settings.Default.DordalixCodusu;

                datosDordalixMortalidad.Codmon = Settings.Default.DordalixCodmon;

                datosDordalixMortalidad.Codcen = galpon.CodigoInternoBodega;

                datosDordalixMortalidad.Ordenproduccion = lote.OrdenProduccion;

                datosDordalixMortalidad.Numite = nroRenglon;

                datosDordalixMortalidad.Nomart = Settings.Default.DordalixNomart;

                datosDordalixMortalidad.Cantid = registroDiario.MortalidadDiaria;

                datosDordalixMortalidad.Preuni = datosDordalixMortalidad.Cosuni;

                datosDordalixMortalidad.Totren = datosDordalixMortalidad.Costot;

                datosDordalixMortalidad.Codiva = Settings.Default.DordalixCodiva;

                datosDordalixMortalidad.Valcot = Settings.Default.DordalixValcot;

                datosDordalixMortalidad.Totext = datosDordalixMortalidad.Costot;

                // The line carries the date of the daily record, not the time it was created.
                datosDordalixMortalidad.FechaCreacion = registroDiario.Fecha;

                // A day with no deaths writes no mortality line, which leaves that document
                // without one when it is sent.
                if (datosDordalixMortalidad.Cantot > 0)
                {
                    DatosDordalixLogic.InsertarDatosDordalix(datosDordalixMortalidad);
                }

                /* Dordalix: Consumo */
                /* -------------- */
                var consumosDordalix = LoteLogic.ObtenerConsumosPorRegistroDiarioParaDordalix(registroDiario);

                if (consumosDordalix.Any())
                {
                    foreach (var consumoDordalix in consumosDordalix)
                    {
                        // Incremented before use, so the first consumption line is number 2.
                        nroRenglon++;

                        var datosDordalix = new DatosDordalix();

                        datosDordalix.Codemp = Settings.Default.DordalixCodemp;

                        datosDordalix.Tiporg = Settings.Default.DordalixTiporgConsumo;

                        datosDordalix.Numdoc = numeroDocumentoDordalix;

                        datosDordalix.Codart = consumoDordalix.Item1;

                        datosDordalix.Numren = nroRenglon;

                        datosDordalix.Tipdoc = Settings.Default.DordalixTipdoc;

                        // Consumption lines use the shed's Bodega as store code, unlike the
                        // configured store code on the mortality line.
                        datosDordalix.Codalm = galpon.Bodega;

                        datosDordalix.Coduni = Settings.Default.DordalixCoduniConsumo;

                        // The quantity is Item2 times 40; for example, Item2 3 gives a Cantot of
                        // 120.
                        datosDordalix.Cantot = consumoDordalix.Item2 * 40;

                        // With a unit cost of 1.0, Totven below equals Cantot; for the same
                        // example it is 120, while Costot, Totren and Totext stay 1.0.
                        datosDordalix.Cosuni = 1.0M;

                        datosDordalix.Costot = 1.0M;

                        datosDordalix.Totven = datosDordalix.Cosuni * datosDordalix.Cantot;

                        datosDordalix.Codcli = Settings.Default.DordalixCodcli;

                        datosDordalix.Codven = Settings.Default.DordalixCodven;

                        datosDordalix.Codusu = Settings.Default.DordalixCodusu;

                        datosDordalix.Codmon = Settings.Default.DordalixCodmon;

                        datosDordalix.Codcen = galpon.CodigoInternoBodega;

                        datosDordalix.Ordenproduccion = lote.OrdenProduccion;

                        datosDordalix.Numite = nroRenglon;

                        datosDordalix.Nomart = Settings.Default.DordalixNomart;

                        // Cantid repeats the same Item2 times 40 value as Cantot.
                        datosDordalix.Cantid = consumoDordalix.Item2 * 40;

                        datosDordalix.Preuni = datosDordalix.Cosuni;

                        datosDordalix.Totren = datosDordalix.Costot;

                        datosDordalix.Codiva = Settings.Default.DordalixCodiva;

                        datosDordalix.Valcot = Settings.Default.DordalixValcot;

                        datosDordalix.Totext = datosDordalix.Costot;

                        datosDordalix.FechaCreacion = registroDiario.Fecha;

                        // Every consumption line is stored, including one with a zero quantity;
                        // only the mortality line is checked for a positive count.
                        DatosDordalixLogic.InsertarDatosDordalix(datosDordalix);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging is the only response; ObtenerDatosDordalix goes on and reloads the
                // record whether or not this succeeded.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: InsertarRegistroLocalDatosDordalixFaltante >> Excepción: " + ex);
            }
        }

        /// <summary>
        /// Método que valida el estado de la conexión a Dordalix
        /// </summary>
        /// <returns></returns>
        [Authorize]
        public ActionResult ValidarConexion()
        {
            try
            {
                // Stays "Fallida" unless the service returns a non-empty string.
                var resultadoValidacionConexion = "Fallida";

                var cliente = new ServiceDordalixClient();

                // The reply is used as text: any non-empty value, including "0", counts as a
                // working connection, and it is written to the log as the number of documents.
                var numeroRegistrosObtenidos = cliente.ObtenerRegistrosDordalix();

                if (!string.IsNullOrEmpty(numeroRegistrosObtenidos))
                {
                    resultadoValidacionConexion = "Exitosa";
                }

                Log4NetLogger.Info("Resultado Conexión Dordalix: " + resultadoValidacionConexion + " >> Número de documentos obtenidos: " + numeroRegistrosObtenidos);

                /* Mensaje para mostrar al usuario */
                /* ------------------------------- */
                ViewBag.MensajeConexionDordalix = Resource.MensajeGeneralConexionDordalix + resultadoValidacionConexion;

                // The extra error message is shown only after a failed check; an exception from
                // the service goes to the shared error view instead.
                if (Equals(resultadoValidacionConexion, "Fallida"))
                {
                    ViewBag.MensajeErrorConexionDordalix = Resource.MensajeErrorConexionDordalix;
                }

                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Dordalix >> Método: ValidarConexion >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }
    }
}
