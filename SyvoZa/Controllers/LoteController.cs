/*
 * Serves the pages and JSON endpoints for lots (Lote) and their daily records: registering and
 * editing a lot, choosing a lot to log a day, saving or correcting that day, and finishing,
 * deleting or exporting a lot. The controller keeps no fields and hands the work to static
 * LoteLogic, GalponLogic, UsuarioLogic and RolLogic calls. Role-aware actions re-read the user's
 * profile by name to pick a supervisor, galponero or general query. Errors survive redirects
 * through TempData["ErrorLote"]. Daily records saved by RegistroDiario or corrected by
 * ActualizarRegistroDiario are mirrored into DatosDordalix rows, and edits recompute the later
 * records.
 */
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    /// <summary>
    /// Holds no instance state, so each action builds what it needs from the logic layer and the
    /// logged-in user's name. Role checks compare the string from RolLogic.ObtenerRolDadoUsername
    /// with profile names kept in application settings, using object Equals. A profile matching
    /// neither the supervisor nor the galponero setting falls through to the unfiltered query in
    /// each action.
    /// </summary>
    public class LoteController : Controller
    {
        /// <summary>
        /// Shows the new-lot form only after its prerequisites exist, checked in a fixed order:
        /// active incubators first, then galpones, then open lots. A missing incubator list renders
        /// the incubator registration view in place. A missing galpon list redirects with a
        /// TempData message, because a redirect would otherwise lose a ViewBag value.
        /// </summary>
        [Authorize]
        public ActionResult Registro()
        {
            var listaIncubadoras = SyvoZa.BusinessLogic.Logic.IncubadoraLogic.ObtenerListaIncubadorasActivas();
            // With no active incubator the lot form has nothing to offer in its incubator list, so
            // the incubator registration view is rendered directly instead.
            if (!listaIncubadoras.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenIncubadoras;
                return View("../Incubadora/Registro");
            }

            var listaGalpones = new List<Galpon>();
            // Supervisors only see the galpones assigned to their own user id; every other profile
            // sees all active galpones.
            var perfilUsuario = BusinessLogic.Logic.RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
            if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
            {
                listaGalpones =
                    BusinessLogic.Logic.GalponLogic.ObtenerListaGalponesAsignadosASupervisor(
                        BusinessLogic.Logic.UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
            }
            else
            {
                listaGalpones = SyvoZa.BusinessLogic.Logic.GalponLogic.ObtenerListaGalponesActivos();
            }

            // The Galpon controller's Registro action is expected to read the "ErrorGalpon" key,
            // since the message travels across the redirect in TempData.
            if (!listaGalpones.Any())
            {
                TempData["ErrorGalpon"] = WebResource.Resource.MensajeErrorNoExistenGalpones;
                return RedirectToAction("Registro", "Galpon");
            }
            // Having no open lot does not block registration; it only leaves a message for the
            // view, and that message can still be replaced on the next step.
            var listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertos();
            if (!listaLotes.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenLotes;

            }

            // A message left in TempData by a failed POST takes priority over the no-open-lots
            // message. When the key is absent, "as string" yields null and the ?? keeps whatever
            // ViewBag already held. For example, after an invalid submission the incomplete-data
            // text replaces the no-lots text.
            ViewBag.ErrorMessage = TempData["ErrorLote"] as string ?? ViewBag.ErrorMessage;
            ViewBag.ListaIncubadoras = listaIncubadoras;
            ViewBag.ListaGalpones = listaGalpones;
            return View();
        }

        /// <summary>
        /// Saves a new lot. An invalid model redirects back to the GET action with the message in
        /// TempData, so that the GET action can rebuild the incubator and galpon lists the form
        /// needs.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Registro(LoteModel modelo)
        {
            if (!ModelState.IsValid)
            {
                TempData["ErrorLote"] = WebResource.Resource.MensajeErrorDatosIncompletos;
                return RedirectToAction("Registro","Lote");
            }
            try
            {
                // The owning user is resolved from the authenticated name. If no user is found,
                // dereferencing IdUsuario throws and the catch below renders the shared error
                // view.
                var idUsuario = BusinessLogic.Logic.UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                modelo.IdUsuario = idUsuario;

                // The creation date is taken from the date of the last lot registered in the
                // chosen galpon, not from the current clock.
                var fechaCreacionLote =
                    BusinessLogic.Logic.LoteLogic.ObtenerFechaUltimoLoteRegistradoPorGalpon(modelo.IdGalpon);
                modelo.FechaCreacion = fechaCreacionLote;
                
                //Registrar Lote
                if (BusinessLogic.Logic.LoteLogic.RegistrarLote(modelo))
                {
                    return RedirectToAction("Index", "Confirmacion");
                }

                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                return View();
            }
            catch (Exception ex)
            {
                // The log line names the controller and method so that entries from the several
                // catch blocks in this class can be told apart.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: Registro >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Lists lots for management. Supervisors get lots assigned to them, filtered with state 1,
        /// and EstadoInactivo is set to 1 for the view. Other profiles get all enabled lots with
        /// state 3 and EstadoInactivo 0. An empty result sends the user to lot registration without
        /// a message. A message left in TempData by FinalizarLote or EliminarLote is shown here.
        /// </summary>
        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                List<Lote> listaLotes = new List<Lote>();
                var estadoInactivo = 0;
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    // The first argument 0 is passed where Buscador passes the chosen IdLote, so 0
                    // asks for the unfiltered starting list.
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosAsignadosASupervisor(0, 1, idUsuario);
                    estadoInactivo = 1;
                }
                else
                {
                    listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesHabilitados(0,3);
                }

                // With nothing to list, the user is sent to create a lot instead of being shown an
                // empty table.
                if (!listaLotes.Any())
                {
                    return RedirectToAction("Registro", "Lote");
                }

                var textoError = TempData["ErrorLote"] as string;
                if (!string.IsNullOrEmpty(textoError))
                {
                    ViewBag.ErrorMessage = textoError;
                }
               
                ViewBag.ListaLotes = listaLotes;
                // These seed the view's search filters with IdLote 0 and IdEstado 1, the same pair
                // that Buscador later receives from the form.
                ViewBag.IdLote = 0;
                ViewBag.IdEstado = 1;
                ViewBag.EstadoInactivo = estadoInactivo;
                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: Listado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Starts the daily-record flow by listing the open lots the user may log. Supervisors and
        /// galponeros each see only the lots assigned to them, and any other profile sees every
        /// open lot. An empty list redirects to lot registration with a message. At least one
        /// active "TipoAlimento" catalog entry must also exist, otherwise the catalog registration
        /// view is rendered. The lot list itself is the view model.
        /// </summary>
        [Authorize]
        public ActionResult Seleccionar()
        {
            try
            {
                List<Lote> listaLotes = new List<Lote>();
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                {
                    listaLotes =
                        BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertosAsignadosASupervisor(
                            UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                }
                else if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                {
                    listaLotes =
                        BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertosAsignadosAGalponero(
                            UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                }
                else
                {
                    listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertos();
                }

                if (!listaLotes.Any())
                {
                    TempData["ErrorLote"] = WebResource.Resource.MensajeErrorNoExistenLotes;
                    return RedirectToAction("Registro", "Lote");
                }

                // The catalog type is matched by the literal "TipoAlimento"; renaming the type in
                // the catalog data would send every user to catalog registration.
                var listaCatalogo = BusinessLogic.Logic.CatalogoLogic
                    .ObtenerListaCatalogosActivosDadoTipoCatalogo("TipoAlimento");
                if (!listaCatalogo.Any())
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorTipoAlimento;
                    return View("../Catalogo/Registro");
                }

                return View(listaLotes);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: Seleccionar >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Handles the chosen lot. When ValidarRegistroDiarioPorFecha returns true for the lot and
        /// the current time, the selection page is shown again with MensajeErrorFechaRegistro, so a
        /// new record for that day cannot be started. Otherwise the lot is loaded and a galponero
        /// gets the RegistroDiarioGalponero form, while every other profile gets RegistroDiario.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Seleccionar(Lote modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                var tieneRegistroDiarioPorFecha =
                    BusinessLogic.Logic.LoteLogic.ValidarRegistroDiarioPorFecha(modelo.IdLote, DateTime.Now);

                // The lot list is rebuilt with the same role rules as the GET action, because the
                // re-rendered selection view needs its model again.
                if (tieneRegistroDiarioPorFecha)
                {
                    var listaLotes = new List<Lote>();
                    if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                    {
                        listaLotes =
                        BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertosAsignadosASupervisor(
                            UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                    }
                    else if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                    {
                        listaLotes =
                                BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertosAsignadosAGalponero(
                                    UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
                    }
                    else
                    {
                        listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesAbiertos();
                    }

                    // The role-filtered list can be empty by now, for instance if the lot was
                    // closed meanwhile; that case goes to lot registration with a message, as in
                    // the GET action.
                    if (!listaLotes.Any())
                    {
                        TempData["ErrorLote"] = WebResource.Resource.MensajeErrorNoExistenLotes;
                        return RedirectToAction("Registro", "Lote");
                    }
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorFechaRegistro;
                    return View(listaLotes);
                }
                else
                {
                    var lote = BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);
                    // The galponero form posts to RegistroDiarioGalponero, which saves the record
                    // without writing DatosDordalix rows.
                    if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                    {
                        return View("RegistroDiarioGalponero", lote);
                    }
                    else
                    {
                        return View("RegistroDiario", lote);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: Seleccionar >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Plain GET entry for the daily form; the normal path reaches this view through
        /// Seleccionar, which also supplies the lot model.
        /// </summary>
        [Authorize]
        public ActionResult RegistroDiario()
        {
            return View();
        }

        [Authorize]
        public ActionResult RegistroDiarioGalponero()
        {
            return View();
        }

        /// <summary>
        /// Returns the computed daily values for the form as a JSON dictionary of strings, without
        /// saving anything in this method. The day name and date are set to today in Spanish and to
        /// the current time before CalcularValoresRegistroDiario runs. That differs from the saving
        /// actions, which derive the date from the previous record. A "success" of "1" carries the
        /// values; "0" carries a "mensaje" instead.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ObtenerValoresRegistroDiario(DetalleLoteModel modelo)
        {
            var diccionario = new Dictionary<string, string>();
            try
            {
                // GetDayName for the es-ES culture gives the Spanish day name, for instance
                // "lunes" for Monday.
                var diaSemana = new CultureInfo("es-ES").DateTimeFormat.GetDayName(DateTime.Today.DayOfWeek);
                modelo.Dia = diaSemana;
                modelo.Fecha = DateTime.Now;
                var detalleLote = LoteLogic.CalcularValoresRegistroDiario(modelo);

                diccionario["success"] = "1";
                diccionario["MortalidadDiaria"] = detalleLote.MortalidadDiaria.ToString();
                diccionario["MortalidadAcumulada"] = detalleLote.MortalidadAcumulada.ToString();
                // Ratios are sent as percentages with at most two decimals and a dot separator
                // whatever the server culture, so 0.03456 becomes "3.46" and 0.1 becomes "10".
                diccionario["PorcentajeMortalidadDiaria"] = (detalleLote.PorcentajeMortalidadDiaria * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["PorcentajeMortalidadAcumulada"] = (detalleLote.PorcentajeMortalidadAcumulada * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["SaldoPollos"] = detalleLote.SaldoPollos.ToString();
                // The "G29" general format prints every significant digit without trailing zeros,
                // so a value of 12.50 is sent as "12.5".
                diccionario["Sacos"] = detalleLote.Sacos.ToString("G29");
                // InvariantCulture keeps the decimal point as "." so the client parses the same
                // text under any server culture; the fields built with plain ToString() use the
                // current culture instead.
                diccionario["AcumuladoIngresos"] = detalleLote.AcumuladoIngresos.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["ConsumoDiaSacosRegistro"] = detalleLote.ConsumoDiaSacosRegistro.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["ConsumoAcumulado"] = detalleLote.ConsumoAcumulado.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["Saldo"] = detalleLote.Saldo.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["GramosRegistro"] = detalleLote.GramosRegistro.ToString();
                diccionario["ConsumoAcumuladoRealGramos"] = detalleLote.ConsumoAcumuladoRealGramos.ToString();
                diccionario["ConsumoSacosTomaFisica"] = detalleLote.ConsumoSacosTomaFisica.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["GramosTomaFisica"] = detalleLote.GramosTomaFisica.ToString();
                diccionario["ConsumoAcumuladoTomaFisicaGramos"] = detalleLote.ConsumoAcumuladoTomaFisicaGramos.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["PorcentajeConsumoReferencia"] = (detalleLote.PorcentajeConsumoReferencia * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["DiferenciaMaHe"] = (detalleLote.DiferenciaMaHe * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["PesoMixto"] = detalleLote.PesoMixto.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["GananciaDia"] = detalleLote.GananciaDia.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["MixtoPeso"] = (detalleLote.MixtoPeso * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["ConversionTomaFisica"] = detalleLote.ConversionTomaFisica.ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["ConversionTomaFisicaDiv"] = (detalleLote.ConversionTomaFisicaDiv * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["GananciaDiaria"] = (detalleLote.GananciaDiaria * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["MachosPeso"] = (detalleLote.MachosPeso * 100).ToString("0.##", CultureInfo.InvariantCulture);
                diccionario["HembrasPeso"] = (detalleLote.HembrasPeso * 100).ToString("0.##", CultureInfo.InvariantCulture);
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // The error reply is still a normal JSON result, so the client has to test
                // "success" rather than the HTTP status.
                diccionario["success"] = "0";
                diccionario["mensaje"] = WebResource.Resource.MensajeErrorCalculoValores;
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ObtenerValoresRegistroDiario >> Excepción: " + ex);
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Saves a new daily record. The record's date is the day after the lot's last saved
        /// record, so records stay consecutive whatever today is. The typed FechaNuevoRegistro is
        /// used only for a lot's first record. The age is then raised to the lot's computed
        /// minimum, the derived values are calculated, and the row is stored. A positive id means
        /// success, and that id is used to write the matching DatosDordalix rows before the
        /// redirect.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult RegistroDiario(DetalleLoteModel modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                
                var culturaEspanol = new CultureInfo("es-ES");
                var fechaRegistroDiario = DateTime.Now;
                var ultimoRegistroDiario =LoteLogic.ObtenerUltimoRegistroDiarioIngresadoDadoIdLote(modelo.IdLote);
                if (ultimoRegistroDiario != null)
                {
                    // Date is used so the time of the previous record is dropped: a last record on
                    // a Wednesday afternoon yields Thursday at midnight.
                    fechaRegistroDiario = ultimoRegistroDiario.Fecha.Date.AddDays(1);
                }
                else
                {
                    // Only the first record of a lot takes the user's date. It is parsed in
                    // day/month/year order under es-ES, and a malformed string throws into the
                    // catch below.
                    fechaRegistroDiario = DateTime.Parse(modelo.FechaNuevoRegistro, CultureInfo.CreateSpecificCulture("es-ES"));
                }
                var diaDeLaSemana = culturaEspanol.DateTimeFormat.GetDayName(fechaRegistroDiario.DayOfWeek);

                modelo.Dia = diaDeLaSemana;
                modelo.Fecha = fechaRegistroDiario;

                // The posted age is only a lower bound. A posted Edad of 5 with a minimum of 7 is
                // stored as 7, while a posted 9 stays 9.
                var edadMinimaRegistro = BusinessLogic.Logic.LoteLogic.CalcularEdadParaRegistroDiarioPorLote(modelo.IdLote);

                if (modelo.Edad < edadMinimaRegistro) { modelo.Edad = edadMinimaRegistro; }
           
                // CalcularValoresRegistroDiario fills the derived fields first, and
                // RegistroDiarioLote then returns the new record id, with 0 or less meaning not
                // saved.
                var idDetalleLote =
                    BusinessLogic.Logic.LoteLogic.RegistroDiarioLote(
                        BusinessLogic.Logic.LoteLogic.CalcularValoresRegistroDiario(modelo));
                if (idDetalleLote > 0)
                {
                    // This has to run after the save because it reloads the record by the returned
                    // id. It logs its own failures, so the user still reaches the confirmation
                    // page if the DatosDordalix rows fail.
                    InsertarRegistroLocalDatosDordalix(idDetalleLote);
                    return RedirectToAction("Index", "Confirmacion");
                }
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: RegistroDiario >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Same save sequence as RegistroDiario: date after the last record, or the typed date for
        /// a first record, then age floor, calculation and store. It writes no DatosDordalix rows.
        /// On a failed save it re-renders the form with the lot reloaded, since the galponero view
        /// needs the lot as its model.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult RegistroDiarioGalponero(DetalleLoteModel modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                var culturaEspanol = new CultureInfo("es-ES");
                var fechaRegistroDiario = DateTime.Now;
                var ultimoRegistroDiario = LoteLogic.ObtenerUltimoRegistroDiarioIngresadoDadoIdLote(modelo.IdLote);
                if (ultimoRegistroDiario != null)
                {
                    fechaRegistroDiario = ultimoRegistroDiario.Fecha.Date.AddDays(1);
                }
                else
                {
                    fechaRegistroDiario = DateTime.Parse(modelo.FechaNuevoRegistro, CultureInfo.CreateSpecificCulture("es-ES"));
                }
                
                var diaDeLaSemana = culturaEspanol.DateTimeFormat.GetDayName(fechaRegistroDiario.DayOfWeek);

                modelo.Dia = diaDeLaSemana;
                modelo.Fecha = fechaRegistroDiario;

                var edadMinimaRegistro = BusinessLogic.Logic.LoteLogic.CalcularEdadParaRegistroDiarioPorLote(modelo.IdLote);

                if (modelo.Edad < edadMinimaRegistro) { modelo.Edad = edadMinimaRegistro; }

                
                var idDetalleLote = BusinessLogic.Logic.LoteLogic.RegistroDiarioLote(BusinessLogic.Logic.LoteLogic.CalcularValoresRegistroDiario(modelo));
                if (idDetalleLote > 0)
                {
                    return RedirectToAction("Index", "Confirmacion");
                }
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                return View(BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote));
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: RegistroDiarioGalponero >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Corrects one saved daily record. The stored record is read first, because it supplies
        /// the model for the edit view on failure and the lot id and age for the follow-up work.
        /// After a successful update, the DatosDordalix rows for this record are rewritten. Every
        /// later active record of the lot is then recalculated and stored again, each result being
        /// logged. Errors in that follow-up are only logged, so the user still reaches the
        /// confirmation page.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ActualizarRegistroDiario(DetalleLoteModel modelo)
    {
            var registroDiario =
                BusinessLogic.Logic.LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(modelo.IdDetalleLote);
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                return View("EditarRegistroDiario", registroDiario);
            }
            try
            {
                // FechaNuevoRegistro is read as day/month/year under es-ES; unlike new records, an
                // edited record keeps the date the user typed.
                modelo.Fecha = DateTime.Parse(modelo.FechaNuevoRegistro, CultureInfo.CreateSpecificCulture("es-ES"));
                if (BusinessLogic.Logic.LoteLogic.ActualizarRegistroDiario(
                    BusinessLogic.Logic.LoteLogic.CalcularValoresRegistroDiario(modelo)))
                {
                    try
                    {
                        ActualizarRegistroLocalDatosDordalix(modelo.IdDetalleLote);

                        // registroDiario was loaded before the update, so its Edad is the age as
                        // stored before this edit.
                        var listaRegistroDiarios =
                            LoteLogic.ObtenerListaRegistrosDiariosActivosPorLote(registroDiario.IdLote);
                        //Remover Registros menores a la edad del registro actualizado
                        listaRegistroDiarios.RemoveAll(x => x.Edad <= registroDiario.Edad);
                        // Only records older than the edited one are left in the list. With an
                        // edited Edad of 10, records aged 11 and 12 are recalculated, while those
                        // aged 10 or below are skipped.
                        if (listaRegistroDiarios.Any())
                        {
                            foreach (var registroPosterior in listaRegistroDiarios)
                            {
                                // Each later record is turned back into a calculation model and
                                // recomputed in the order the list holds, so that each one is
                                // recalculated after the change to the record before it.
                                var registroDiarioModelo =
                                    LoteLogic.ObtenerModeloRegistroDiarioParaCalculos(registroPosterior);
                                var resultado =
                                    LoteLogic.ActualizarRegistroDiario(
                                        LoteLogic.CalcularValoresRegistroDiario(registroDiarioModelo));
                                Log4NetLogger.Info("Actualización de Registro Diario Posterior >> IdDetalleLote: " +
                                                   registroDiarioModelo.IdDetalleLote + " >> Resultado: " +
                                                   (resultado ? "Actualizado" : "No Actualizado"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetLogger.Error("Se produjo un error al Actualizar el Registro Diario Posterior >> Excepción: " + ex);
                    }
                    return RedirectToAction("ActualizarRegistroDiario", "Confirmacion");
                }
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                return View("EditarRegistroDiario", registroDiario);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ActualizarRegistroDiario >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Lists the lots that already have daily records, so the user can pick one to browse or
        /// edit its days. Supervisors and galponeros get their assigned lots with state 1 and
        /// EstadoInactivo 1. Any other profile gets all such lots with state 3. An empty list
        /// redirects to lot registration with a message.
        /// </summary>
        [Authorize]
        public ActionResult SeleccionarListado()
        {
            try
            {
                List<Lote> listaLotes = new List<Lote>();
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                var estadoInactivo = 0;
                if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoASupervisor(0,1,idUsuario);
                    estadoInactivo = 1;
                }else if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoAGalponero(0, 1, idUsuario);
                    estadoInactivo = 1;
                }
                else
                {
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiarios(0, 3);
                }

                if (!listaLotes.Any())
                {
                    TempData["ErrorLote"] = WebResource.Resource.MensajeErrorNoExistenLotes;
                    return RedirectToAction("Registro", "Lote");
                }

                ViewBag.ListaLotes = listaLotes;
                ViewBag.IdLote = 0;
                ViewBag.IdEstado = 1;
                ViewBag.EstadoInactivo = estadoInactivo;
                return View();
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: SeleccionarListado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }
        /// <summary>
        /// Opens the day listing for the chosen lot, passing the lot loaded by id as the model of
        /// the ListadoDiario view.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult SeleccionarListado(Lote modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                var lote = BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);
                return View("ListadoDiario", lote);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: SeleccionarListado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        [Authorize]
        public ActionResult ListadoDiario()
        {
            return View();
        }

        /// <summary>
        /// Shows one daily record read-only; the record is reloaded by IdDetalleLote, so only that
        /// field of the posted model is used.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ListadoDiario(DetalleLote modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                var registroDiario = BusinessLogic.Logic.LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(modelo.IdDetalleLote);
                return View("VisualizarRegistroDiario", registroDiario);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ListadoDiario >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Opens the edit form for one daily record, loaded by id, rendering the
        /// EditarRegistroDiario view with that record.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditarListadoDiario(DetalleLote modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            try
            {
                var registroDiario =
                    BusinessLogic.Logic.LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(modelo.IdDetalleLote);
                return View("EditarRegistroDiario", registroDiario);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: EditarListadoDiario >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Opens the edit form only within the configured window. Both dates are cut to midnight,
        /// so the difference counts calendar days. With DiasPosterioresEdicionRegistroDiario set to
        /// 3, a record created 3 days ago can still be edited, but one created 4 days ago is
        /// refused. Administrators skip the check. A refusal shows the lot's day listing with the
        /// formatted message.
        /// </summary>
        [Authorize]
        public ActionResult EditarRegistroDiario(DetalleLote modelo)
        {
            var registroDiario =
                BusinessLogic.Logic.LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(modelo.IdDetalleLote);
            // The lot is loaded up front because both outcomes need it: the refusal view takes it
            // as its model, and the edit view reads it through registroDiario.Lote.
            var lote = BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(registroDiario.IdLote);

            //Validar los dias de la fecha de creacion (configurable en webconfig)
            var fechaActual = DateTime.Now.Date;
            var fechaCreacionRegistro = registroDiario.FechaCreacion.Date;
            //diferencia en dias entre las fechas
            var diasDiferencia = (fechaActual - fechaCreacionRegistro).Days;

            // The limit is inserted into the resource message through String.Format, so the text
            // is expected to hold a {0} placeholder.
            if (!Equals(BusinessLogic.Logic.RolLogic.ObtenerRolDadoUsername(User.Identity.Name), Properties.Settings.Default.PerfilAdministrador) 
                && diasDiferencia > Properties.Settings.Default.DiasPosterioresEdicionRegistroDiario)
            {
                var mensajeError = String.Format(WebResource.Resource.MensajeErrorDiasEdicionRegistroDiario,
                    Properties.Settings.Default.DiasPosterioresEdicionRegistroDiario.ToString());
                ViewBag.ErrorMessage = mensajeError;
                return View("ListadoDiario", lote);
            }
            registroDiario.Lote = lote;
            return View(registroDiario);

        }

        /// <summary>
        /// Closes a lot. A lot whose DatosDordalix rows are still pending cannot be finished, so
        /// that check runs before FinalizarLote. Failures return to the lot list with the reason in
        /// TempData, where Listado displays it. A false result from FinalizarLote returns to the
        /// list without a message.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult FinalizarLote(FinalizarLoteModel modelo)
        {
            if (!ModelState.IsValid)
            {
                var mensajeError = WebResource.Resource.MensajeErrorDatosIncompletos;
                TempData["ErrorLote"] = mensajeError;
                return RedirectToAction("Listado","Lote");
            }
            try
            {
                //Validar que el Lote no tenga registros dordalix pendientes
                var tieneRegistrosDordalixPendientes = LoteLogic.ValidarLoteConRegistrosDordalixPendientes(modelo.IdLote);
                if (tieneRegistrosDordalixPendientes)
                {
                    var mensajeError = WebResource.Resource.MensajeErrorDatosDordalixPendientes;
                    TempData["ErrorLote"] = mensajeError;
                    return RedirectToAction("Listado", "Lote");
                }

                if (BusinessLogic.Logic.LoteLogic.FinalizarLote(modelo))
                {
                    return RedirectToAction("FinalizarLote", "Confirmacion");
                }
                return RedirectToAction("Listado","Lote");
                
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: FinalizarLote >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Loads the lot chosen in the list and renders the view of the same name with it, so the
        /// finishing date can be entered before FinalizarLote is posted.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult FechaFinalizacionLote(Lote modelo)
        {
            if (!ModelState.IsValid)
            {
                TempData["ErrorLote"] = WebResource.Resource.MensajeErrorDatosIncompletos;
                return RedirectToAction("Listado", "Lote");
            }

            try
            {
                var lote = BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);
                return View(lote);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: FechaFinalizacionLote >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Tells the lot form whether the galpon can take a new lot and which number it would get.
        /// A galpon with any open lot is refused with MensajeErrorLoteAbierto. Otherwise the number
        /// is the count of lots registered in the galpon for the current year plus one, so two
        /// earlier lots this year give "3". Numbering therefore restarts each calendar year of the
        /// server clock.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ValidarRegistroNuevoLote(int idGalpon)
        {
            var diccionario = new Dictionary<string, string>();
            try
            {
                var lotesAbiertos =
                    LoteLogic.ObtenerListaLotesAbiertosPorGalpon(idGalpon);
                if ((!lotesAbiertos.Any()))
                {
                    var anio = DateTime.Now.Year;
                    var numeroLote = LoteLogic.ObtenerCantidadLotesRegistradosPorGalpon(idGalpon, anio) + 1;
                   
                    
                    diccionario["success"] = "1";
                    diccionario["NumeroLote"] = numeroLote.ToString();
                }
                else
                {
                    diccionario["success"] = "0";
                    diccionario["mensaje"] = WebResource.Resource.MensajeErrorLoteAbierto;
                }
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                diccionario["success"] = "0";
                diccionario["mensaje"] = WebResource.Resource.MensajeErrorValidacionLote;
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ValidarRegistroNuevoLote >> Excepción: " + ex);
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Answers the client with a bare 1 or 0 from LoteLogic.ValidarLote for the galpon, lot
        /// number and year. The answer is 0 only when ValidarLote returns false; an exception is
        /// logged and leaves the initial 1 as the reply.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ValidarLoteID(int idGalpon, int idLote, int anio)
        {
            int resultado = 1;
            try
            {
                if (!LoteLogic.ValidarLote(idGalpon, idLote, anio))
                {
                    resultado = 0;//no valido
                }
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ValidarLoteID >> Excepción: " + ex);
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Finds the daily record of a lot for a given date string, which is passed unchanged to
        /// BuscarRegistroDiarioPorLote. It returns the data the edit screen needs, plus an
        /// "EditarCondicionado" flag. The flag is "1" for administrators. For anyone else it is "0"
        /// once ValidarEstadoEnvioDordalixDadoNumeroDocumento returns true for the record's
        /// document number. No match, or any exception, returns "success" "0" with the search
        /// message.
        /// </summary>
        [Authorize]
        public JsonResult BuscarRegistroDiario(int idLote, string fechaRegistro)
        {
            var diccionario = new Dictionary<string, string>();
            try
            {
                var registroDiario = BusinessLogic.Logic.LoteLogic.BuscarRegistroDiarioPorLote(idLote, fechaRegistro);
                if (registroDiario != null)
                {
                    diccionario["success"] = "1";
                    diccionario["Lote"] =BusinessLogic.Logic.LoteLogic.ObtenerLoteDadoIdLote(idLote).Nombre.ToString();
                    diccionario["Edad"] = registroDiario.Edad.ToString();
                    diccionario["Dia"] = registroDiario.Dia.ToString();
                    // In a custom format "/" is the current culture's date separator, so the text
                    // is day/month/year with the server culture's separator.
                    diccionario["FechaCreacion"] = registroDiario.Fecha.ToString("dd/MM/yyyy");
                    diccionario["IdDetalleLote"] = registroDiario.IdDetalleLote.ToString();
                    var editarCondicionado = "1";

                    if (!Equals(RolLogic.ObtenerRolDadoUsername(User.Identity.Name),
                        Properties.Settings.Default.PerfilAdministrador))
                    {
                        if (DatosDordalixLogic.ValidarEstadoEnvioDordalixDadoNumeroDocumento(registroDiario.NumeroDocumentoDordalix))
                        {
                            editarCondicionado = "0";
                        }
                    }
                    diccionario["EditarCondicionado"] = editarCondicionado;
                }
                else
                {
                    diccionario["success"] = "0";
                    diccionario["mensaje"] = WebResource.Resource.MensajeErrorBusquedaRegistroDiario;
                }
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                diccionario["success"] = "0";
                diccionario["mensaje"] = WebResource.Resource.MensajeErrorBusquedaRegistroDiario;
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: BuscarRegistroDiario >> Excepción: " + ex);
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Prepares the lot edit form with the same incubator and role-filtered galpon lists as
        /// registration, but without the empty-list checks. The posted model only supplies IdLote;
        /// the lot itself is reloaded for the "Editar" view.
        /// </summary>
        [Authorize]
        public ActionResult EditarLote(Lote modelo)
        {
            var listaIncubadoras = IncubadoraLogic.ObtenerListaIncubadorasActivas();
            var listaGalpones = new List<Galpon>();
            if (Equals(RolLogic.ObtenerRolDadoUsername(User.Identity.Name), Properties.Settings.Default.PerfilSupervisor))
            {
                listaGalpones =
                    GalponLogic.ObtenerListaGalponesAsignadosASupervisor(
                        UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario);
            }
            else
            {
                listaGalpones = GalponLogic.ObtenerListaGalponesActivos();
            }
            ViewBag.ListaIncubadoras = listaIncubadoras;
            ViewBag.ListaGalpones = listaGalpones;
            var lote = LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);
            return View("Editar", lote);
        }

        /// <summary>
        /// Saves changes to a lot. The stored lot is loaded first so that both failure paths can
        /// re-render "Editar". After a successful ActualizarLote, every active daily record of the
        /// lot, with no age filter, is recalculated and stored again, because values such as
        /// accumulated mortality depend on lot data. Each result is only logged. An exception in
        /// that loop reaches the outer catch and shows the error view, although the lot itself is
        /// already updated.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
    public ActionResult ActualizarLote(LoteModel modelo)
    {
        var lote = LoteLogic.ObtenerLoteDadoIdLote(modelo.IdLote);
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                return View("Editar", lote);
            }
            try
            {
                var idUsuario = BusinessLogic.Logic.UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                modelo.IdUsuario = idUsuario;
                // Codigo is rebuilt from the lot number and year joined by one space, so a Lote1
                // of 5 and an Anio of N give "5 N".
                modelo.Codigo = modelo.Lote1 + " " + modelo.Anio;

                if (BusinessLogic.Logic.LoteLogic.ActualizarLote(modelo))
                {
                    //Actualizar Registros Calculados >> Mortalidad Acumulada >> Porcentaje Mortalidad Diaria y acumulada
                    var listaRegistroDiario = LoteLogic.ObtenerListaRegistrosDiariosActivosPorLote(modelo.IdLote);
                    if (listaRegistroDiario.Any())
                    {
                        foreach (var registroDiario in listaRegistroDiario)
                        {
                            var registroDiarioModelo = LoteLogic.ObtenerModeloRegistroDiarioParaCalculos(registroDiario);
                            var resultado = LoteLogic.ActualizarRegistroDiario(LoteLogic.CalcularValoresRegistroDiario(registroDiarioModelo));
                            Log4NetLogger.Info("Actualización de Registro Diario Posterior >> IdDetalleLote: " + registroDiarioModelo.IdDetalleLote + " >> Resultado: " + (resultado ? "Actualizado" : "No Actualizado"));
                        }
                    }
                  
                    return RedirectToAction("ActualizarDatos", "Confirmacion");
                }
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                return View("Editar", lote);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ActualizarLote >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }
    /// <summary>
    /// Deletes a lot through LoteLogic.EliminarLote and reports success on the confirmation page.
    /// An invalid model or a false result returns to the lot list, with the message carried in
    /// TempData for Listado to show.
    /// </summary>
    [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EliminarLote(Lote modelo)
        {
            
            var mensajeError = string.Empty;
            if (!ModelState.IsValid)
            {
                mensajeError = WebResource.Resource.MensajeErrorEliminarRegistro;
                TempData["ErrorLote"] = mensajeError;
                return RedirectToAction("Listado", "Lote");
            }
            try
            {

                //Elimna Lote , Registro Diario del Lote
                if (BusinessLogic.Logic.LoteLogic.EliminarLote(modelo))
                {
                    return RedirectToAction("EliminarRegistro", "Confirmacion");
                }
                mensajeError = WebResource.Resource.MensajeErrorRegistro;
                TempData["ErrorLote"] = mensajeError;
                return RedirectToAction("Listado", "Lote");

            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: EliminarLote >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        /// <summary>
        /// Builds the lot's daily records into an Excel workbook with the site logo and streams it
        /// as RegistroDiario.xlsx. The logo path is resolved on disk with Server.MapPath because
        /// the generator reads a file path. Any exception is logged and the action returns null.
        /// </summary>
        [Authorize]
        public FileStreamResult ExportarExcelRegistroDiario(int pagina, int idLote)
        {
            try
            {
                var listaRegistrosDiario = LoteLogic.ObtenerRegistroDiarioPorLoteParaExportacion(idLote);
                var rutaFoto = Server.MapPath("~/assets/images/logo.png");

                
                var excel = new ExcelLogic();
                var stream = excel.GenerarReporteRegistroDiario(listaRegistrosDiario, rutaFoto);
                // The generator leaves the stream positioned after what it wrote, so it is
                // rewound; otherwise the response would start reading at the end and send nothing.
                stream.Position = 0;
                return new MicrosoftExcelStreamResult(stream, "RegistroDiario.xlsx");
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ExportarExcelRegistroDiario >> Excepción: " + ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the DatosDordalix rows for a newly saved daily record. It generates a document
        /// number from the configured prefix, stores that number on the record, and then writes one
        /// mortality row followed by one row per consumption item, all sharing that number. Rows
        /// are numbered from 1, the mortality row first. Every exception is caught and logged here,
        /// so a failure never reaches the calling action.
        /// </summary>
        [NonAction]
        public void InsertarRegistroLocalDatosDordalix(int idDetalleLote)
        {
            try
            {
                
                //Generar Nro Documento de Dordalix
                var numeroDocumentoDordalix = DatosDordalixLogic.GenerarNumeroDocumentoDordalix(Properties.Settings.Default.PrefijoDocumentoDordalix);
                var registroDiario = LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(idDetalleLote);
                // The number is kept on the record as well, because
                // ActualizarRegistroLocalDatosDordalix and BuscarRegistroDiario later read it from
                // there.
                registroDiario.NumeroDocumentoDordalix = numeroDocumentoDordalix;
                var lote = LoteLogic.ObtenerLoteDadoIdLote(registroDiario.IdLote);
                var galpon = GalponLogic.ObtenerGalponDadoIdGalpon(lote.IdGalpon);
                //Actualizar Registro Diario con el Nro Documento de Dordalix
                if (galpon.IdGalpon != 14)
                {
                    LoteLogic.ActualizarNumeroDocumentoDordalixRegistroDiario(registroDiario);
                }
                var nroRenglon = 1;



                //Insertando Datos para Dordalix de Mortalidad
                var datosDordalix = new DatosDordalix();
                datosDordalix.Codemp = Properties.Settings.Default.DordalixCodemp;
                datosDordalix.Tiporg = Properties.Settings.Default.DordalixTiporgMortalidad;
                datosDordalix.Numdoc = numeroDocumentoDordalix;
                // Any exception while reading CodigoArticuloDordalix leaves the article code empty
                // instead of abandoning the whole set of rows.
                try
                {
                    datosDordalix.Codart = galpon.CodigoArticuloDordalix;
                }
                catch (Exception ex)
                {
                    datosDordalix.Codart = string.Empty;
                }
                datosDordalix.Numren = nroRenglon;
                datosDordalix.Tipdoc = Properties.Settings.Default.DordalixTipdoc;
                datosDordalix.Codalm = Properties.Settings.Default.DordalixCodalmMortalidad;
                datosDordalix.Coduni = Properties.Settings.Default.DordalixCoduniMortalidad;
                // The mortality row's quantity is the record's daily mortality, set both here and
                // in Cantid below.
                datosDordalix.Cantot = registroDiario.MortalidadDiaria;


                // With unit cost and total cost at 0, Totven also comes out as 0 whatever the
                // mortality count, and Preuni, Totren and Totext copy those zeros.
                datosDordalix.Cosuni = 0;

                datosDordalix.Costot = 0;

                datosDordalix.Totven = datosDordalix.Cosuni * datosDordalix.Cantot;// precio medio * cantidades
                datosDordalix.Codcli = Properties.Settings.Default.DordalixCodcli;
                datosDordalix.Codven = Properties.Settings.Default.DordalixCodven;
                datosDordalix.Codusu = Properties.Settings.Default.DordalixCodusu;
                datosDordalix.Codmon = Properties.Settings.Default.DordalixCodmon;
                datosDordalix.Codcen = galpon.CodigoInternoBodega;
                datosDordalix.Ordenproduccion = lote.OrdenProduccion;
                // Numite and Numren carry the same counter, so each row's item number equals its
                // line number.
                datosDordalix.Numite = nroRenglon;
                datosDordalix.Nomart = Properties.Settings.Default.DordalixNomart;
                datosDordalix.Cantid = registroDiario.MortalidadDiaria;
                datosDordalix.Preuni = datosDordalix.Cosuni;
                datosDordalix.Totren = datosDordalix.Costot;
                datosDordalix.Codiva = Properties.Settings.Default.DordalixCodiva;
                datosDordalix.Valcot = Properties.Settings.Default.DordalixValcot;
                datosDordalix.Totext = datosDordalix.Costot;
                datosDordalix.FechaCreacion = registroDiario.Fecha;



                if (galpon.IdGalpon != 14)
                {
                    DatosDordalixLogic.InsertarDatosDordalix(datosDordalix);
                }
                //Guardar Insumos de Consumo de Registro Diario
                var listaConsumosParaDordalix = LoteLogic.ObtenerConsumosPorRegistroDiarioParaDordalix(registroDiario);
                if (listaConsumosParaDordalix.Any())
                {
                    foreach (var consumo in listaConsumosParaDordalix)
                    {
                        // The counter is increased before each consumption row, so with three
                        // consumptions the rows are numbered 2, 3 and 4 after the mortality row 1.
                        nroRenglon = nroRenglon + 1;
                        var datosDordalixConsumo = new DatosDordalix();
                        datosDordalixConsumo.Codemp = Properties.Settings.Default.DordalixCodemp;
                        datosDordalixConsumo.Tiporg = Properties.Settings.Default.DordalixTiporgConsumo;
                        datosDordalixConsumo.Numdoc = numeroDocumentoDordalix;
                        datosDordalixConsumo.Codart = consumo.Item1;
                        datosDordalixConsumo.Numren = nroRenglon;
                        datosDordalixConsumo.Tipdoc = Properties.Settings.Default.DordalixTipdoc;
                        // Consumption rows use the galpon's own Bodega as the warehouse, while the
                        // mortality row uses a warehouse from settings.
                        datosDordalixConsumo.Codalm = galpon.Bodega;
                        datosDordalixConsumo.Coduni = Properties.Settings.Default.DordalixCoduniConsumo;
                        // The quantity is Item2 multiplied by 40, so an Item2 of 2.5 gives 100.
                        // With a unit cost of 1, Totven becomes 100 as well.
                        datosDordalixConsumo.Cantot = consumo.Item2 * 40;

                        datosDordalixConsumo.Cosuni = 1;

                        datosDordalixConsumo.Costot = 1;

                        datosDordalixConsumo.Totven = datosDordalixConsumo.Cosuni * datosDordalixConsumo.Cantot;// precio medio * cantidades
                        datosDordalixConsumo.Codcli = Properties.Settings.Default.DordalixCodcli;
                        datosDordalixConsumo.Codven = Properties.Settings.Default.DordalixCodven;
                        datosDordalixConsumo.Codusu = Properties.Settings.Default.DordalixCodusu;
                        datosDordalixConsumo.Codmon = Properties.Settings.Default.DordalixCodmon;
                        datosDordalixConsumo.Codcen = galpon.CodigoInternoBodega;
                        datosDordalixConsumo.Ordenproduccion = lote.OrdenProduccion;
                        datosDordalixConsumo.Numite = nroRenglon;
                        datosDordalixConsumo.Nomart = Properties.Settings.Default.DordalixNomart;
                        datosDordalixConsumo.Cantid = consumo.Item2 * 40;
                        datosDordalixConsumo.Preuni = datosDordalixConsumo.Cosuni;
                        datosDordalixConsumo.Totren = datosDordalixConsumo.Costot;
                        datosDordalixConsumo.Codiva = Properties.Settings.Default.DordalixCodiva;
                        datosDordalixConsumo.Valcot = Properties.Settings.Default.DordalixValcot;
                        datosDordalixConsumo.Totext = datosDordalixConsumo.Costot;
                        datosDordalixConsumo.FechaCreacion = registroDiario.Fecha;

                        if (galpon.IdGalpon != 14)
                        {
                            DatosDordalixLogic.InsertarDatosDordalix(datosDordalixConsumo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: InsertarRegistroLocalDatosDordalix >> Excepción: " + ex);
            }

        }

        /// <summary>
        /// Rewrites the DatosDordalix rows of an edited daily record. It uses the same row layout
        /// and numbering as the insert method, but takes the document number already stored on the
        /// record and calls ActualizarDatosDordalix for each row. Unlike the insert path, it has no
        /// IdGalpon 14 condition. Exceptions are logged and not rethrown, so
        /// ActualizarRegistroDiario continues with its recalculation either way.
        /// </summary>
        [NonAction]
        public void ActualizarRegistroLocalDatosDordalix(int idDetalleLote)
        {
            try
            {
                var registroDiario = LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(idDetalleLote);

                var lote = LoteLogic.ObtenerLoteDadoIdLote(registroDiario.IdLote);
                var galpon = GalponLogic.ObtenerGalponDadoIdGalpon(lote.IdGalpon);
                var nroRenglon = 1;



                //Insertando Datos para Dordalix de Mortalidad
                var datosDordalix = new DatosDordalix();
                datosDordalix.Codemp = Properties.Settings.Default.DordalixCodemp;
                datosDordalix.Tiporg = Properties.Settings.Default.DordalixTiporgMortalidad;
                // The document number is read back from the record instead of generated, so the
                // rewritten rows carry the same Numdoc as the rows written at insert time.
                datosDordalix.Numdoc = registroDiario.NumeroDocumentoDordalix;
                try
                {
                    datosDordalix.Codart = galpon.CodigoArticuloDordalix;
                }
                catch (Exception ex)
                {
                    datosDordalix.Codart = string.Empty;
                }
                datosDordalix.Numren = nroRenglon;
                datosDordalix.Tipdoc = Properties.Settings.Default.DordalixTipdoc;
                datosDordalix.Codalm = Properties.Settings.Default.DordalixCodalmMortalidad;
                datosDordalix.Coduni = Properties.Settings.Default.DordalixCoduniMortalidad;
                // Mortality is re-read from the record after its update, so the row carries the
                // corrected count; this row gets no FechaCreacion here.
                datosDordalix.Cantot = registroDiario.MortalidadDiaria;


                datosDordalix.Cosuni = 0;

                datosDordalix.Costot = 0;

                datosDordalix.Totven = datosDordalix.Cosuni * datosDordalix.Cantot;// precio medio * cantidades
                datosDordalix.Codcli = Properties.Settings.Default.DordalixCodcli;
                datosDordalix.Codven = Properties.Settings.Default.DordalixCodven;
                datosDordalix.Codusu = Properties.Settings.Default.DordalixCodusu;
                datosDordalix.Codmon = Properties.Settings.Default.DordalixCodmon;
                datosDordalix.Codcen = galpon.CodigoInternoBodega;
                datosDordalix.Ordenproduccion = lote.OrdenProduccion;
                datosDordalix.Numite = nroRenglon;
                datosDordalix.Nomart = Properties.Settings.Default.DordalixNomart;
                datosDordalix.Cantid = registroDiario.MortalidadDiaria;
                datosDordalix.Preuni = datosDordalix.Cosuni;
                datosDordalix.Totren = datosDordalix.Costot;
                datosDordalix.Codiva = Properties.Settings.Default.DordalixCodiva;
                datosDordalix.Valcot = Properties.Settings.Default.DordalixValcot;
                datosDordalix.Totext = datosDordalix.Costot;




                //Editando Datos para Dordalix de Mortalidad
                BusinessLogic.Logic.DatosDordalixLogic.ActualizarDatosDordalix(datosDordalix);

                // The consumption list is rebuilt from the updated record, and the rows are
                // renumbered from 2 in the order that list returns.
                var listaConsumosParaDordalix = LoteLogic.ObtenerConsumosPorRegistroDiarioParaDordalix(registroDiario);

                //Guardar Insumos de Consumo de Registro Diario
                if (listaConsumosParaDordalix.Any())
                {
                    foreach (var consumo in listaConsumosParaDordalix)
                    {
                        nroRenglon = nroRenglon + 1;
                        var datosDordalixConsumo = new DatosDordalix();
                        datosDordalixConsumo.Codemp = Properties.Settings.Default.DordalixCodemp;
                        datosDordalixConsumo.Tiporg = Properties.Settings.Default.DordalixTiporgConsumo;
                        datosDordalixConsumo.Numdoc = registroDiario.NumeroDocumentoDordalix;
                        datosDordalixConsumo.Codart = consumo.Item1;
                        datosDordalixConsumo.Numren = nroRenglon;
                        datosDordalixConsumo.Tipdoc = Properties.Settings.Default.DordalixTipdoc;
                        datosDordalixConsumo.Codalm = galpon.Bodega;
                        datosDordalixConsumo.Coduni = Properties.Settings.Default.DordalixCoduniConsumo;
                        datosDordalixConsumo.Cantot = consumo.Item2 * 40;

                        datosDordalixConsumo.Cosuni = 1;

                        datosDordalixConsumo.Costot = 1;

                        datosDordalixConsumo.Totven = datosDordalixConsumo.Cosuni * datosDordalixConsumo.Cantot;// precio medio * cantidades
                        datosDordalixConsumo.Codcli = Properties.Settings.Default.DordalixCodcli;
                        datosDordalixConsumo.Codven = Properties.Settings.Default.DordalixCodven;
                        datosDordalixConsumo.Codusu = Properties.Settings.Default.DordalixCodusu;
                        datosDordalixConsumo.Codmon = Properties.Settings.Default.DordalixCodmon;
                        datosDordalixConsumo.Codcen = galpon.CodigoInternoBodega;
                        datosDordalixConsumo.Ordenproduccion = lote.OrdenProduccion;
                        datosDordalixConsumo.Numite = nroRenglon;
                        datosDordalixConsumo.Nomart = Properties.Settings.Default.DordalixNomart;
                        datosDordalixConsumo.Cantid = consumo.Item2 * 40;
                        datosDordalixConsumo.Preuni = datosDordalixConsumo.Cosuni;
                        datosDordalixConsumo.Totren = datosDordalixConsumo.Costot;
                        datosDordalixConsumo.Codiva = Properties.Settings.Default.DordalixCodiva;
                        datosDordalixConsumo.Valcot = Properties.Settings.Default.DordalixValcot;
                        datosDordalixConsumo.Totext = datosDordalixConsumo.Costot;


                        // Tiporg was set to this same setting a few lines up, so each consumption
                        // row takes the record's FechaCreacion. The insert path uses the record's
                        // Fecha instead.
                        if (datosDordalixConsumo.Tiporg == Properties.Settings.Default.DordalixTiporgConsumo)
                        {
                            datosDordalixConsumo.FechaCreacion = registroDiario.FechaCreacion;
                        }
                        //Editando Datos para Dordalix de Consumo
                        BusinessLogic.Logic.DatosDordalixLogic.ActualizarDatosDordalix(datosDordalixConsumo);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ActualizarRegistroLocalDatosDordalix >> Excepción: " + ex);
            }

        }

        /// <summary>
        /// Turns a date typed in day/month/year order into its Spanish day name for the form, for
        /// instance "lunes" for a Monday. A string that does not parse is answered with "success"
        /// "0" and the day-of-week error message.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ObtenerDiaSemana(string fecha)
        {
            var diccionario = new Dictionary<string, string>();
            try
            {
                var culturaEspanol = new CultureInfo("es-ES");
               var fechaRegistro = DateTime.Parse(fecha, CultureInfo.CreateSpecificCulture("es-ES"));
               var diaSemana = culturaEspanol.DateTimeFormat.GetDayName(fechaRegistro.DayOfWeek);
               
                diccionario["success"] = "1";
                diccionario["DiaSemana"] = diaSemana.ToString();
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                diccionario["success"] = "0";
                diccionario["mensaje"] = WebResource.Resource.MensajeErrorDiaSemana;
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: ObtenerDiaSemana >> Excepción: " + ex);
                return Json(diccionario, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Child action that renders the lot result table inside a page. Supervisors get their
        /// assigned lots and everyone else gets all enabled lots, both with state 1, whereas
        /// Listado uses state 3 for non-supervisors. An empty list is rendered as an empty table
        /// with no message. When rows exist, a TempData error is passed on to ViewBag as well.
        /// </summary>
        [ChildActionOnly]
        public ActionResult _ListadoResultadoLotes()
        {
            var listaLotes = new List<Lote>();

            var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
            if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
            {
                var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                listaLotes = LoteLogic.ObtenerListaLotesHabilitadosAsignadosASupervisor(0, 1, idUsuario);
            }
            else
            {
                listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesHabilitados(0, 1);
            }

            if (!listaLotes.Any())
            {
                return PartialView("_ListadoResultadoLotes", listaLotes);
            }

            var textoError = TempData["ErrorLote"] as string;
            if (!string.IsNullOrEmpty(textoError))
            {
                ViewBag.ErrorMessage = textoError;
            }
            return PartialView("_ListadoResultadoLotes",listaLotes);
        }
        /// <summary>
        /// Child action for the table of lots that have daily records, filtered by role with state
        /// 1 in every branch. Both outcomes render the same partial, and an empty list only adds
        /// the no-lots message.
        /// </summary>
        [ChildActionOnly]
        public ActionResult _SeleccionarListadoResultado()
        {
            try
            {
                var listaLotes = new List<Lote>();
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoASupervisor(0, 1, idUsuario);
                }
                else if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoAGalponero(0, 1, idUsuario);
                }
                else
                {
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiarios(0, 1);
                }


                if (!listaLotes.Any())
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorNoExistenLotes;
                    return PartialView("_SeleccionarListadoResultado", listaLotes);
                }

                return PartialView("_SeleccionarListadoResultado",listaLotes);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: _SeleccionarListadoResultado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

       
        
        /// <summary>
        /// Search behind the lot list. Supervisors are always limited to their assigned lots with
        /// state 1, whatever IdEstado is posted; other profiles search by the posted IdLote and
        /// IdEstado. The result replaces the table through the same partial that
        /// _ListadoResultadoLotes renders.
        /// </summary>
        [HttpPost]
        public ActionResult Buscador(int IdLote, int IdEstado)
        {
            var listaLotes = new List<Lote>();
            if (Equals(RolLogic.ObtenerRolDadoUsername(User.Identity.Name), Properties.Settings.Default.PerfilSupervisor))
            {
                var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                listaLotes = LoteLogic.ObtenerListaLotesHabilitadosAsignadosASupervisor(IdLote, 1, idUsuario);
            }
            else
            {
                listaLotes = BusinessLogic.Logic.LoteLogic.ObtenerListaLotesHabilitados(IdLote, IdEstado);
            }

            if (!listaLotes.Any())
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeBusquedaSinResultados;
            }
            return PartialView("_ListadoResultadoLotes",listaLotes);
        }

        /// <summary>
        /// Search behind the list of lots with daily records. Supervisors and galponeros are
        /// limited to their assigned lots with state 1, and only other profiles may choose
        /// IdEstado. No matches adds the no-results message to the returned partial.
        /// </summary>
        [HttpPost]
        public ActionResult BuscadorLotesConRegistro(int IdLote, int IdEstado)
        {
            try
            {
                var listaLotes = new List<Lote>();
                var perfilUsuario = RolLogic.ObtenerRolDadoUsername(User.Identity.Name);
                if (Equals(perfilUsuario, Properties.Settings.Default.PerfilSupervisor))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoASupervisor(IdLote, 1, idUsuario);
                }
                else if (Equals(perfilUsuario, Properties.Settings.Default.PerfilGalponero))
                {
                    var idUsuario = UsuarioLogic.ObtenerUsuarioDadoUsername(User.Identity.Name).IdUsuario;
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoAGalponero(IdLote, 1, idUsuario);
                }
                else
                {
                    listaLotes = LoteLogic.ObtenerListaLotesHabilitadosConRegistroDiarios(IdLote, IdEstado);
                }

                if (!listaLotes.Any())
                {
                    ViewBag.ErrorMessage = WebResource.Resource.MensajeBusquedaSinResultados;
                }
                return PartialView("_SeleccionarListadoResultado",listaLotes);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: BuscadorLotesConRegistro >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }


        //Actualizar registro diario
        private bool UpdateRegistroDiario(DetalleLoteModel modelo)
        {
            // Recalculates and stores an edited daily record, rewrites its DatosDordalix rows, and
            // recalculates the later records, like ActualizarRegistroDiario but returning a bool.
            // The result starts true and becomes false only when an exception escapes the outer
            // try. A false return from ActualizarRegistroDiario still leaves it true.
            var resultado = true;

            // The date goes through text and back, so its time of day is dropped: it is written
            // day-first, with "yyy" giving a four-digit year in full, and parsed as day/month/year
            // under es-ES.
            modelo.FechaNuevoRegistro = modelo.Fecha.ToString("dd/MM/yyy");
            // This read happens before the update, so the age used below to pick later records is
            // the one stored before this change.
            var registroDiario = BusinessLogic.Logic.LoteLogic.ObtenerRegistroDiarioDadoIdDetalleLote(modelo.IdDetalleLote);
            try
            {
                modelo.Fecha = DateTime.Parse(modelo.FechaNuevoRegistro,
                    CultureInfo.CreateSpecificCulture("es-ES"));
                if (BusinessLogic.Logic.LoteLogic.ActualizarRegistroDiario(
                    BusinessLogic.Logic.LoteLogic.CalcularValoresRegistroDiario(modelo)))
                {
                    try
                    {
                        ActualizarRegistroLocalDatosDordalix(modelo.IdDetalleLote);

                        //Actualizar Registros Calculados >> Mortalidad Acumulada >> Porcentaje Mortalidad Diaria y acumulada
                        var listaRegistroDiario =
                            LoteLogic.ObtenerListaRegistrosDiariosActivosPorLote(registroDiario.IdLote);
                        //Remover Registros menores a la edad del registro actualizado
                        listaRegistroDiario.RemoveAll(x => x.Edad <= registroDiario.Edad);
                        if (listaRegistroDiario.Any())
                        {
                            foreach (var registroDiarioAux in listaRegistroDiario)
                            {
                                var registroDiarioModelo =
                                    LoteLogic.ObtenerModeloRegistroDiarioParaCalculos(registroDiarioAux);
                                var resultadoRegistro =
                                    LoteLogic.ActualizarRegistroDiario(
                                        LoteLogic.CalcularValoresRegistroDiario(registroDiarioModelo));
                                Log4NetLogger.Info("Actualización de Registro Diario Posterior >> IdDetalleLote: " +
                                                   registroDiarioModelo.IdDetalleLote + " >> Resultado: " +
                                                   (resultadoRegistro ? "Actualizado" : "No Actualizado"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetLogger.Error("Se produjo un error al Actualizar el Registro Diario Posterior >> Excepción: " + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Lote >> Método: UpdateRegistroDiario >> Excepción: " + ex);
                resultado = false;
            }
            return resultado;
        }

    }
}
