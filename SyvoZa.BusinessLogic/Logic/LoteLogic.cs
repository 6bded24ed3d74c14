/*
 * Provides the Entity Framework logic for lots (Lote) and their daily records (DetalleLote):
 * creating, updating, closing and hard-deleting lots, saving daily records, and deriving a daily
 * record's mortality, feed and weight figures from earlier records and age-based Parametro rows.
 * Every method that touches the database opens its own QuataNoEntities context in a using block
 * and returns entities after that context is disposed. Most reads keep only rows with Habilitado
 * true and EsBorrado false. For daily records, ObtenerModeloRegistroDiarioParaCalculos turns a
 * stored record into a string-based DetalleLoteModel, CalcularValoresRegistroDiario parses it back
 * and fills the derived fields, and RegistroDiarioLote or ActualizarRegistroDiario persist the
 * result. Write methods catch only DbEntityValidationException, log the joined messages and report
 * failure as false or 0. The filter region's list methods each end in FiltrarLotes, which narrows
 * by lot id and a numeric state code.
 */
namespace SyvoZa.BusinessLogic.Logic
{
    using SyvoZa.DataAccess;
    using SyvoZa.DataAccess.Models;
    using SyvoZa.Utils;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Validation;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Clase para la lógica de los lotes
    /// </summary>
    public class LoteLogic
    {
        /// <summary>
        /// Registrar Lote
        /// </summary>
        /// <param name="modelo">modelo de lote</param>
        /// <returns>identificador del lote</returns>
        public static bool RegistrarLote(LoteModel modelo)
        {
            // Stays true unless a duplicate is found or entity validation fails; any other
            // exception, including from the parses below, is not caught here and reaches the
            // caller.
            bool resultado = true;

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // The duplicate check opens its own context and matches the trimmed name,
                    // galpón, lot number and year among active, non-deleted lots; a match skips
                    // the insert and returns false.
                    if (!ValidarLoteRegistrado(modelo))
                    {
                        // Copies the galpón's current area onto the lot, so the lot keeps the area
                        // it had at creation even if the galpón is edited later; only
                        // ActualizarLote refreshes it.
                        decimal areaActualGalpon = GalponLogic.ObtenerGalponDadoIdGalpon(modelo.IdGalpon).Area;

                        // The code is the lot number and the year separated by one space, for
                        // example Lote1 = 5 and Anio = 12 give "5 12"; ActualizarLote does not
                        // rebuild it.
                        string codigo = modelo.Lote1 + " " + modelo.Anio;
                        // CostoPolloBB is parsed with the invariant culture, which reads a point
                        // as the decimal separator and treats a comma as a group separator. Trim
                        // is called on the four text fields, so each must be non-null.
                        // FechaFinalizacion is provisional, creation date plus 63 days, so a lot
                        // created on day D shows D+63 until FinalizarLote writes the real closing
                        // date; ObtenerFechaUltimoLoteRegistradoPorGalpon reads this value.
                        var SaveLote = new Lote()
                        {
                            IdIncubadora = modelo.IdIncubadora,
                            IdGalpon = modelo.IdGalpon,
                            IdUsuario = modelo.IdUsuario,
                            Lote1 = modelo.Lote1,
                            Anio = modelo.Anio,
                            CantidadPollos = modelo.CantidadPollos,
                            Raza = modelo.Raza,
                            TipoPollo = modelo.TipoPollo,
                            CostoPolloBB = decimal.Parse(modelo.CostoPolloBB, CultureInfo.InvariantCulture),
                            AreaActualGalpon = areaActualGalpon,
                            Codigo = codigo,
                            OrdenProduccion = modelo.OrdenProduccion.Trim(),
                            Nombre = modelo.Nombre.Trim(),
                            Descripcion = modelo.Descripcion.Trim(),
                            LoteReproductoras = modelo.LoteReproductoras.Trim(),
                            FechaCreacion = modelo.FechaCreacion,
                            FechaFinalizacion = modelo.FechaCreacion.AddDays(63d), // Fecha inicial que se guarda para las consultas
                            FechaActualizacion = DateTime.Now,
                            EsLoteAbierto = true,
                            Habilitado = true,
                            EsBorrado = false
                        };

                        // Nothing reaches the database until SaveChanges, which is also where
                        // entity validation errors are raised.
                        entidad.Lote.Add(SaveLote);

                        entidad.SaveChanges();
                    }
                    else
                    {
                        resultado = false;
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Flattens the validation errors of every failing entity into one string, so two
                // messages "A" and "B" are logged as "A; B".
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: RegistrarLote >> Excepción: " + fullError);
                // Validation failure is reported to the caller only as false; the detail exists
                // only in the log.
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Actualizar Lote
        /// </summary>
        /// <param name="modelo">modelo de lote</param>
        /// <returns>identificador del lote</returns>
        public static bool ActualizarLote(LoteModel modelo)
        {
            // Returns false when the lot id is not found or validation fails; other exceptions
            // reach the caller.
            bool resultado = true;

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // Looks up by id alone, without the Habilitado or EsBorrado filters, so
                    // disabled or soft-deleted lots can also be updated.
                    var SaveLote = entidad.Lote.FirstOrDefault(x => x.IdLote == modelo.IdLote);

                    if (SaveLote != null)
                    {
                        // The area snapshot is re-read from the galpón named in the model, so
                        // moving a lot to another galpón also updates AreaActualGalpon.
                        decimal area = GalponLogic.ObtenerGalponDadoIdGalpon(modelo.IdGalpon).Area;

                        SaveLote.IdIncubadora = modelo.IdIncubadora;
                        SaveLote.IdGalpon = modelo.IdGalpon;
                        SaveLote.IdUsuario = modelo.IdUsuario;
                        SaveLote.Lote1 = modelo.Lote1;
                        SaveLote.Anio = modelo.Anio;
                        SaveLote.CantidadPollos = modelo.CantidadPollos;
                        SaveLote.Raza = modelo.Raza;
                        SaveLote.TipoPollo = modelo.TipoPollo;

                        // Same invariant-culture parse as in RegistrarLote: "0.45" gives 0.45, and
                        // a comma is read as a group separator.
                        SaveLote.CostoPolloBB = decimal.Parse(modelo.CostoPolloBB, CultureInfo.InvariantCulture);
                        SaveLote.AreaActualGalpon = area;

                        // Codigo comes from the model rather than from Lote1 and Anio, so changing
                        // the number or year here leaves the code as sent by the caller; it must
                        // be non-null for Trim.
                        SaveLote.Codigo = modelo.Codigo.Trim();
                        SaveLote.OrdenProduccion = modelo.OrdenProduccion.Trim();
                        SaveLote.Nombre = modelo.Nombre.Trim();
                        SaveLote.Descripcion = modelo.Descripcion.Trim();
                        SaveLote.LoteReproductoras = modelo.LoteReproductoras.Trim();
                        // FechaCreacion, FechaFinalizacion, EsLoteAbierto and the deletion flags
                        // are left unchanged by an update.
                        SaveLote.FechaActualizacion = DateTime.Now;

                        // The entity was loaded by this context and is tracked, so only the
                        // changed columns are written.
                        entidad.SaveChanges();
                    }
                    else
                    {
                        // An unknown id saves nothing and is reported as false.
                        resultado = false;
                    }
                }
            }
            catch (DbEntityValidationException ex)
            {
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                // Logged with the method name so failures can be told apart from those of the
                // other write methods.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: ActualizarLote >> Excepción: " + fullError);
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Validar lote
        /// </summary>
        /// <param name="modelo">modelo del lote</param>
        /// <returns>booleano de validación existencia lote</returns>
        public static bool ValidarLoteRegistrado(LoteModel modelo)
        {
            // Returns true when a matching lot already exists, which is the opposite sense of
            // ValidarLote.
            bool resultado = false;

            using (var entidad = new QuataNoEntities())
            {
                // Nombre is trimmed before comparison, so " Lote A" matches a stored "Lote A"; a
                // null Nombre throws. Closed lots still count, since EsLoteAbierto is not checked.
                var loteRegistrado = entidad.Lote.FirstOrDefault(x => x.Nombre == modelo.Nombre.Trim() && x.IdGalpon == modelo.IdGalpon && x.Lote1 == modelo.Lote1 && x.Anio == modelo.Anio && x.Habilitado == true && x.EsBorrado == false);

                if (loteRegistrado != null)
                {
                    resultado = true;
                }
            }

            // False means no active lot has this name, galpón, number and year, and RegistrarLote
            // may insert.
            return resultado;
        }

        /// <summary>
        /// Validar lote a registrar
        /// </summary>
        /// <param name="idGalpon"></param>
        /// <param name="lote"></param>
        /// <param name="anio"></param>
        public static bool ValidarLote(int idGalpon, int lote, int anio)
        {
            // Returns true when the number is free; unlike ValidarLoteRegistrado, the name is not
            // part of the check, so a lot with the same galpón, number and year but a different
            // name is rejected here.
            bool resultado = true;

            using (var entidad = new QuataNoEntities())
            {
                // Only active, non-deleted lots count, so soft-deleting a lot frees its number and
                // year for reuse.
                var loteRegistrado = entidad.Lote.FirstOrDefault(x => x.IdGalpon == idGalpon && x.Lote1 == lote && x.Anio == anio && x.Habilitado == true && x.EsBorrado == false);

                if (loteRegistrado != null)
                {
                    resultado = false;
                }
            }

            // False means an active lot with this galpón, number and year already exists.
            return resultado;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos
        /// </summary>
        /// <returns>Lista de lotes abiertos</returns>
        public static List<Lote> ObtenerListaLotesAbiertos()
        {
            // Returns an empty list, never null, when nothing matches.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Open means EsLoteAbierto true; FinalizarLote sets it to false.
                var lotesAbiertos = entidad.Lote.Where(x => x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    listLotes = lotesAbiertos;
                }
            }

            // Loaded without Include, so navigation properties such as Galpon are not loaded here
            // and the context that could load them is already disposed.
            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos asignados a supervisor
        /// </summary>
        /// <param name="idSupervisor"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesAbiertosAsignadosASupervisor(int idSupervisor)
        {
            // Empty list when the supervisor has no open lots.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // The supervisor is matched through the lot's Galpon navigation, which becomes a
                // join in the generated SQL.
                var lotesAbiertos = entidad.Lote.Where(x => x.Galpon.IdSupervisor == idSupervisor && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    listLotes = lotesAbiertos;
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos asignados a galponero
        /// </summary>
        /// <param name="idGalponero"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesAbiertosAsignadosAGalponero(int idGalponero)
        {
            // Empty list when the galponero has no open lots.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Same as the supervisor variant but matched on the galpón's IdGalponero.
                var lotesAbiertos = entidad.Lote.Where(x => x.Galpon.IdGalponero == idGalponero && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    listLotes = lotesAbiertos;
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registros diarios
        /// </summary>
        /// <returns>Lista de lotes abiertos</returns>
        public static List<Lote> ObtenerListaLotesAbiertosConRegistroDiarios()
        {
            // Starts empty and gains only lots that have at least one daily record.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Loads every open, active lot and then checks each one for daily records
                // separately.
                var lotesAbiertos = entidad.Lote.Where(x => x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    foreach (var lote in lotesAbiertos)
                    {
                        // One query per open lot; records are counted regardless of their
                        // Habilitado or EsBorrado flags, so a lot whose only records are
                        // soft-deleted still qualifies.
                        var registrosDiarios = entidad.DetalleLote.Where(x => x.IdLote == lote.IdLote).ToList();
                        if (registrosDiarios.Any())
                        {
                            // Lots keep the order in which they were loaded, one entry per lot.
                            listLotes.Add(lote);
                        }
                    }
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registros diarios asignados a supervisor
        /// </summary>
        /// <param name="idSupervisor"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesAbiertosConRegistroDiariosAsignadoASupervisor(int idSupervisor)
        {
            // Lists open lots that have daily records and belong to the supervisor's galpones.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // All open lots are loaded first; the supervisor filter is applied only in the
                // per-lot record query below.
                var lotesAbiertos = entidad.Lote.Where(x => x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    foreach (var lote in lotesAbiertos)
                    {
                        // A lot in another supervisor's galpón returns no records here and is
                        // skipped, so the result holds only the supervisor's lots.
                        var registrosDiarios = entidad.DetalleLote.Where(x => x.Lote.Galpon.IdSupervisor == idSupervisor && x.IdLote == lote.IdLote).ToList();
                        if (registrosDiarios.Any())
                        {
                            listLotes.Add(lote);
                        }
                    }
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registros diarios asignados a galponero
        /// </summary>
        /// <param name="idGalponero"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesAbiertosConRegistroDiariosAsignadoAGalponero(int idGalponero)
        {
            // Lists open lots that have daily records and belong to the galponero's galpones.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // As in the supervisor variant, every open lot is loaded and then tested one by
                // one.
                var lotesAbiertos = entidad.Lote.Where(x => x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    foreach (var lote in lotesAbiertos)
                    {
                        // The galponero is matched through the record's lot and galpón, so lots in
                        // other galpones yield no rows and are left out.
                        var registrosDiarios = entidad.DetalleLote.Where(x => x.Lote.Galpon.IdGalponero == idGalponero && x.IdLote == lote.IdLote).ToList();
                        if (registrosDiarios.Any())
                        {
                            listLotes.Add(lote);
                        }
                    }
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes abiertos por galpon
        /// </summary>
        /// <returns>Lista de lotes abiertos</returns>
        public static List<Lote> ObtenerListaLotesAbiertosPorGalpon(int idGalpon)
        {
            // Empty list when the galpón has no open lot.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Combines the galpón id with the same open, enabled and not-deleted flags as the
                // other open-lot lists.
                var lotesAbiertos = entidad.Lote.Where(x => x.IdGalpon == idGalpon && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesAbiertos.Any())
                {
                    listLotes = lotesAbiertos;
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lista de lotes registrados
        /// </summary>
        /// <returns>Lista de lotes registrados</returns>
        public static List<Lote> ObtenerListaLotesRegistrados()
        {
            // Unlike the open-lot lists, this includes closed lots.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Only the soft-deletion flags filter here, so every enabled, non-deleted lot is
                // returned whatever its state.
                var lotesRegistrados = entidad.Lote.Where(x => x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesRegistrados.Any())
                {
                    listLotes = lotesRegistrados;
                }
            }

            return listLotes;
        }

        /// <summary>
        /// Obtener lote dado Id lote
        /// </summary>
        /// <param name="idLote">id del lote</param>
        /// <returns>lote</returns>
        public static Lote ObtenerLoteDadoIdLote(int idLote)
        {
            // Returns a new empty Lote rather than null when no active lot has this id, so callers
            // see IdLote 0 and CantidadPollos 0; CalcularValoresRegistroDiario then divides by
            // that zero and falls into its catch.
            var lote = new Lote();

            using (var entidad = new QuataNoEntities())
            {
                // Disabled or soft-deleted lots are treated as not found.
                var loteRegistrado = entidad.Lote.FirstOrDefault(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false);

                if (loteRegistrado != null)
                {
                    lote = loteRegistrado;
                }
            }

            return lote;
        }

        /// <summary>
        /// Obtener cantidad de lotes registrados por galpon
        /// </summary>
        /// <param name="idGalpon">id del galpon</param>
        /// <param name="anio">año actual</param>
        /// <returns>cantidad de lotes registrados</returns>
        public static int ObtenerCantidadLotesRegistradosPorGalpon(int idGalpon, int anio)
        {
            // Returns 0 when the galpón has no active lots in that year.
            int cantidadLotes = 0;

            using (var entidad = new QuataNoEntities())
            {
                // Closed lots are counted too; the rows are loaded and counted in memory.
                var lotesRegistrados = entidad.Lote.Where(x => x.IdGalpon == idGalpon && x.Anio == anio && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (lotesRegistrados.Any())
                {
                    cantidadLotes = lotesRegistrados.Count;
                }
            }

            return cantidadLotes;
        }

        /// <summary>
        /// Obtener fecha de finalización del último lote registrado por galpon
        /// </summary>
        /// <param name="idGalpon">id del galpon</param>
        /// <returns>última fecha de finalización de lote</returns>
        public static DateTime ObtenerFechaUltimoLoteRegistradoPorGalpon(int idGalpon)
        {
            // Starts as today's date with the time cut off, which is what a galpón with no lots
            // gets back.
            DateTime proximaFechaCreacionLoteGalpon;
            DateTime fechaActual = DateTime.Now;
            proximaFechaCreacionLoteGalpon = fechaActual.Date;

            using (var entidad = new QuataNoEntities())
            {
                // The latest lot is the one with the highest IdLote, not the one with the latest
                // date.
                var ultimoLote = entidad.Lote.Where(x => x.IdGalpon == idGalpon && x.Habilitado == true && x.EsBorrado == false).OrderByDescending(x => x.IdLote).FirstOrDefault();

                if (ultimoLote != null)
                {
                    fechaActual = ultimoLote.FechaFinalizacion; // Se estaba utilizando la fecha de creación, debe de ser fecha de finalización
                    // The time of day is dropped, so a closing at 15:00 on day D still gives
                    // midnight.
                    fechaActual = fechaActual.Date;

                    // The next possible start is the day after the closing date: closing on day D
                    // gives D+1. For a lot still open, FechaFinalizacion holds the provisional
                    // creation date plus 63, so creation on day C gives C+64.
                    proximaFechaCreacionLoteGalpon = fechaActual.AddDays(1d);
                }
            }

            return proximaFechaCreacionLoteGalpon;
        }

        /// <summary>
        /// Registro diario para el lote
        /// </summary>
        /// <param name="modelo">detalle lote</param>
        /// <returns>id detalle lote</returns>
        public static int RegistroDiarioLote(DetalleLote modelo)
        {
            // Returns the new record's id, or 0 when entity validation fails; other exceptions
            // reach the caller.
            int idregistroDiario = 0;

            using (var entidad = new QuataNoEntities())
            {
                // A fresh entity is built from the given one, so only this new object is attached
                // to the context and the caller's object is not. NumeroDocumentoDordalix is not
                // copied; ActualizarNumeroDocumentoDordalixRegistroDiario sets it later. An empty
                // ProgramaLuzHorarios is stored as "0", an empty Observaciones as an empty string,
                // and both timestamps are set to now.
                var saveRegistroDiario = new DetalleLote()
                {
                    IdLote = modelo.IdLote,
                    Edad = modelo.Edad,
                    Dia = modelo.Dia,
                    Fecha = modelo.Fecha,
                    IdGalponero = modelo.IdGalponero,
                    Secos = modelo.Secos,
                    Asciticos = modelo.Asciticos,
                    Descartes = modelo.Descartes,
                    Eliminados = modelo.Eliminados,
                    MortalidadDiaria = modelo.MortalidadDiaria,
                    MortalidadAcumulada = modelo.MortalidadAcumulada,
                    PorcentajeMortalidadDiaria = modelo.PorcentajeMortalidadDiaria,
                    PorcentajeMortalidadAcumulada = modelo.PorcentajeMortalidadAcumulada,
                    SaldoPollos = modelo.SaldoPollos,
                    Sacos = modelo.Sacos,
                    GramosDia = modelo.GramosDia,
                    AcumuladoGramosDia = modelo.AcumuladoGramosDia,
                    Ingreso = modelo.Ingreso,
                    AcumuladoIngresos = modelo.AcumuladoIngresos,
                    TipoAlimento = modelo.TipoAlimento,
                    ConsumoB1 = modelo.ConsumoB1,
                    TipoAlimentoB1 = modelo.TipoAlimentoB1,
                    ConsumoB2 = modelo.ConsumoB2,
                    TipoAlimentoB2 = modelo.TipoAlimentoB2,
                    ConsumoB3 = modelo.ConsumoB3,
                    TipoAlimentoB3 = modelo.TipoAlimentoB3,
                    ConsumoB4 = modelo.ConsumoB4,
                    TipoAlimentoB4 = modelo.TipoAlimentoB4,
                    CatalogoAlimento = modelo.CatalogoAlimento,
                    TipoAlimentoComercial = modelo.TipoAlimentoComercial,
                    ConsumoAlimentoComercial = modelo.ConsumoAlimentoComercial,
                    ConsumoDiaSacosRegistro = modelo.ConsumoDiaSacosRegistro,
                    ConsumoAcumulado = modelo.ConsumoAcumulado,
                    Saldo = modelo.Saldo,
                    TomaFisicaSilosSacos = modelo.TomaFisicaSilosSacos,
                    GramosRegistro = modelo.GramosRegistro,
                    ConsumoAcumuladoRealGramos = modelo.ConsumoAcumuladoRealGramos,
                    ConsumoSacosTomaFisica = modelo.ConsumoSacosTomaFisica,
                    GramosTomaFisica = modelo.GramosTomaFisica,
                    ConsumoAcumuladoTomaFisicaGramos = modelo.ConsumoAcumuladoTomaFisicaGramos,
                    PorcentajeConsumoReferencia = modelo.PorcentajeConsumoReferencia,
                    PesoMachos = modelo.PesoMachos,
                    PesoHembras = modelo.PesoHembras,
                    DiferenciaMaHe = modelo.DiferenciaMaHe,
                    PesoMixto = modelo.PesoMixto,
                    GananciaDia = modelo.GananciaDia,
                    DatosBalanzaCV = modelo.DatosBalanzaCV,
                    DatosBalanzaPP = modelo.DatosBalanzaPP,
                    DatosBalanzaP = modelo.DatosBalanzaP,
                    DatosBalanzaGana = modelo.DatosBalanzaGana,
                    DatosReferenciaMixtoPeso = modelo.DatosReferenciaMixtoPeso,
                    DatosReferenciaMixtoConversion = modelo.DatosReferenciaMixtoConversion,
                    DatosReferenciaMixtoGanancia = modelo.DatosReferenciaMixtoGanancia,
                    DatosReferenciaMachoPeso = modelo.DatosReferenciaMachoPeso,
                    DatosReferenciaMachoConversion = modelo.DatosReferenciaMachoConversion,
                    DatosReferenciaMachoGanancia = modelo.DatosReferenciaMachoGanancia,
                    DatosReferenciaHembraPeso = modelo.DatosReferenciaHembraPeso,
                    DatosReferenciaHembraConversion = modelo.DatosReferenciaHembraConversion,
                    DatosReferenciaHembraGanancia = modelo.DatosReferenciaHembraGanancia,
                    MixtoPeso = modelo.MixtoPeso,
                    ConversionRegistro = modelo.ConversionRegistro,
                    ConversionTomaFisica = modelo.ConversionTomaFisica,
                    ConversionTomaFisicaDiv = modelo.ConversionTomaFisicaDiv,
                    GananciaDiaria = modelo.GananciaDiaria,
                    MachosPeso = modelo.MachosPeso,
                    HembrasPeso = modelo.HembrasPeso,
                    Temperatura = modelo.Temperatura,
                    TemperaturaMaxima = modelo.TemperaturaMaxima,
                    TemperaturaMinima = modelo.TemperaturaMinima,
                    TemperaturaCV = modelo.TemperaturaCV,
                    TemperaturaHoboTMax = modelo.TemperaturaHoboTMax,
                    TempraturaHoboTMin = modelo.TempraturaHoboTMin,
                    CrianzaM2Piso = modelo.CrianzaM2Piso,
                    CrianzaM2Papel = modelo.CrianzaM2Papel,
                    FugasAberturas = modelo.FugasAberturas,
                    ConsumoGas = modelo.ConsumoGas,
                    HumedadRelativa = modelo.HumedadRelativa,
                    CalidadCama = modelo.CalidadCama,
                    CalefacionVentilacion = modelo.CalefacionVentilacion,
                    CriadorasVentiladores = modelo.CriadorasVentiladores,
                    CieloRasoPorcentajeAbertura = modelo.CieloRasoPorcentajeAbertura,
                    ManejoComederos = modelo.ManejoComederos,
                    CantidadManejoComederos = modelo.CantidadManejoComederos,
                    AlturaComederos = modelo.AlturaComederos,
                    AlturaBebederos = modelo.AlturaBebederos,
                    ProgramaLuzHorarios = !string.IsNullOrEmpty(modelo.ProgramaLuzHorarios) ? modelo.ProgramaLuzHorarios : "0",
                    LecturasAgua = modelo.LecturasAgua,
                    ConsumoAguaLitros = modelo.ConsumoAguaLitros,
                    CloroPrimerBebedero = modelo.CloroPrimerBebedero,
                    CloroUltimoBebedero = modelo.CloroUltimoBebedero,
                    MedicacionesVacunaciones = modelo.MedicacionesVacunaciones,
                    Fumigaciones = modelo.Fumigaciones,
                    Observaciones = !string.IsNullOrEmpty(modelo.Observaciones) ? modelo.Observaciones : string.Empty,
                    CostoReferenteDiario = modelo.CostoReferenteDiario,
                    FechaCreacion = DateTime.Now,
                    FechaActualizacion = DateTime.Now,
                    Habilitado = true,
                    EsBorrado = false
                };
                try
                {
                    // Add and SaveChanges sit inside the try, so a validation failure leaves
                    // idregistroDiario at 0.
                    entidad.DetalleLote.Add(saveRegistroDiario);
                    entidad.SaveChanges();

                    // After SaveChanges, Entity Framework has written the database-generated key
                    // back into the entity, which is why the id is read only now.
                    idregistroDiario = saveRegistroDiario.IdDetalleLote;
                }
                catch (DbEntityValidationException ex)
                {
                    var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                    var fullError = string.Join("; ", error);

                    Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: RegistroDiarioLote >> Excepción: " + fullError);
                    // Explicitly 0 so callers can test for failure with a zero check.
                    idregistroDiario = 0;
                }
            }

            return idregistroDiario;
        }

        /// <summary>
        /// Obtener cantidad de registros diarios por lote
        /// </summary>
        /// <param name="idLote">id del lote</param>
        /// <returns>cantidad de registros diarios</returns>
        public static int ObtenerCantidadRegistrosDiariosPorLote(int idLote)
        {
            // Returns 0 when the lot has no active records.
            int cantidadRegistros = 0;

            using (var entidad = new QuataNoEntities())
            {
                // Rows are loaded and counted in memory.
                var detalleLote = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (detalleLote.Any())
                {
                    cantidadRegistros = detalleLote.Count;
                }
            }

            return cantidadRegistros;
        }

        /// <summary>
        /// Obtener el último registro diario activo dado un Id lote
        /// </summary>
        /// <param name="idLote">id del lote</param>
        /// <returns>útimo registro diario</returns>
        public static DetalleLote ObtenerUltimoRegistroDiarioIngresadoDadoIdLote(int idLote)
        {
            // The placeholder is replaced by the query result, so this method returns null, not an
            // empty record, when the lot has no active records; ValidarRegistroDiarioPorFecha
            // checks for that null.
            var detalleLote = new DetalleLote();
            
            using (var entidad = new QuataNoEntities())
            {
                // Latest is by Fecha; if two records share a Fecha, which one is returned is not
                // fixed by the query.
                detalleLote = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).OrderByDescending(x => x.Fecha).FirstOrDefault();
            }

            return detalleLote;
        }

        /// <summary>
        /// Obtiene lista de registros diarios para DORDALIX
        /// </summary>
        /// <param name="idLote"></param>
        /// <param name="idDetalleLote"></param>
        /// <returns>lista con registros diarios para mostrar en ddl</returns>
        public static List<DetalleLote> ObtenerListaRegistrosDiariosDadoIdLote(int idLote, int idDetalleLote)
        {
            // Returns the lot's active records, minus the one being edited when idDetalleLote is
            // positive.
            var listItems = new List<DetalleLote>();
            // Placeholder for the edited record; if no item matches, this placeholder is what
            // Remove receives below.
            DetalleLote registroEditado = new DetalleLote();

            using (var entidad = new QuataNoEntities())
            {
                var detalleLote = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (detalleLote.Any())
                {
                    listItems = detalleLote;

                    // An id of 0 or less means a new record, so the whole list is returned.
                    if (idDetalleLote > 0)
                    {
                        // Se remueve el registro en caso de edicion
                        foreach (var item in listItems)
                        {
                            // Scans the whole list; if ids were repeated, the last match would be
                            // the one removed.
                            if (idDetalleLote == item.IdDetalleLote)
                            {
                                registroEditado = item;
                            }
                        }

                        // Removes only the single matched record, not every record from that day.
                        listItems.Remove(registroEditado);
                    }
                }
            }

            return listItems;
        }

        /// <summary>
        /// Obtener registros diarios activos
        /// </summary>
        /// <param name="idLote">id del lote</param>
        /// <returns>detalles de los lotes</returns>
        public static List<DetalleLote> ObtenerListaRegistrosDiariosActivosPorLote(int idLote)
        {
            // Returns an empty list when the lot has no active records.
            var listItems = new List<DetalleLote>();

            using (var entidad = new QuataNoEntities())
            {
                // Distinct runs in SQL over whole rows before materializing.
                var detallesLote = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).Distinct().ToList();

                if (detallesLote.Any()) // Sorting
                {
                    // Sorted by age ascending in memory; CalcularValoresRegistroDiario uses this
                    // list as the record history.
                    listItems = detallesLote.OrderBy(x => x.Edad).ToList();
                }
            }

            return listItems;
        }

        /// <summary>
        /// Obtener registro diario dado Id detalle lote
        /// </summary>
        /// <param name="idDetalleLote">id del detalle del lote</param>
        /// <returns>detalle lote</returns>
        public static DetalleLote ObtenerRegistroDiarioDadoIdDetalleLote(int idDetalleLote)
        {
            // An empty DetalleLote, not null, is returned when the id is unknown, disabled or
            // soft-deleted.
            var detalleLote = new DetalleLote();

            using (var entidad = new QuataNoEntities())
            {
                var detalle = entidad.DetalleLote.FirstOrDefault(x => x.IdDetalleLote == idDetalleLote && x.Habilitado == true && x.EsBorrado == false);

                if (detalle != null)
                {
                    detalleLote = detalle;
                }
            }

            return detalleLote;
        }

        /// <summary>
        /// Obtiene una referencia de valores de pesos mixtos dependiendo de la edad
        /// </summary>
        /// <param name="edad"></param>
        /// <returns></returns>
        public static Parametro ObtenerReferenciaPesosMixtos(int edad)
        {
            // Returns an empty Parametro when no active row has the code. In
            // CalcularValoresRegistroDiario, Valor1 is the reference mixed weight, Valor2 the
            // reference conversion and Valor3 the reference gain.
            var referenciaPesos = new Parametro();

            // The code is the prefix followed by the age, so edad 7 looks up "RefPesosMixDia7";
            // one row per age is expected.
            string codigoReferencia = "RefPesosMixDia" + edad;

            using (var entidad = new QuataNoEntities())
            {
                // Only enabled, non-deleted parameter rows count, so disabling a row makes that
                // age behave as if unset.
                var parametroReferencia = entidad.Parametro.FirstOrDefault(x => x.Codigo == codigoReferencia && x.Habilitado == true && x.EsBorrado == false);

                if (parametroReferencia != null)
                {
                    referenciaPesos = parametroReferencia;
                }
            }

            return referenciaPesos;
        }

        /// <summary>
        /// Obtiene una referencia de valores de pesos machos dependiendo de la edad
        /// </summary>
        /// <param name="edad"></param>
        /// <returns></returns>
        public static Parametro ObtenerReferenciaPesosMachos(int edad)
        {
            // Same lookup pattern; CalcularValoresRegistroDiario reads only Valor1, as the
            // reference male weight.
            var referenciaPesos = new Parametro();

            // Edad 7 gives "RefPesosMacDia7".
            string codigoReferencia = "RefPesosMacDia" + edad;

            using (var entidad = new QuataNoEntities())
            {
                var parametroReferencia = entidad.Parametro.FirstOrDefault(x => x.Codigo == codigoReferencia && x.Habilitado == true && x.EsBorrado == false);

                if (parametroReferencia != null)
                {
                    referenciaPesos = parametroReferencia;
                }
            }

            return referenciaPesos;
        }

        /// <summary>
        /// Obtiene una referencia de valores de peso hembras dependiendo de la edad
        /// </summary>
        /// <param name="edad"></param>
        /// <returns></returns>
        public static Parametro ObtenerReferenciaPesosHembras(int edad)
        {
            // Same lookup pattern; CalcularValoresRegistroDiario reads only Valor1, as the
            // reference female weight.
            var referenciaPesos = new Parametro();

            // Edad 7 gives "RefPesosHembDia7".
            string codigoReferencia = "RefPesosHembDia" + edad;

            using (var entidad = new QuataNoEntities())
            {
                var parametroReferencia = entidad.Parametro.FirstOrDefault(x => x.Codigo == codigoReferencia && x.Habilitado == true && x.EsBorrado == false);

                if (parametroReferencia != null)
                {
                    referenciaPesos = parametroReferencia;
                }
            }

            return referenciaPesos;
        }

        /// <summary>
        /// Obtiene una referencia de consumos mixtos dependiendo de la edad
        /// </summary>
        /// <param name="edad"></param>
        /// <returns></returns>
        public static Parametro ObtenerReferenciaConsumoMixto(int edad)
        {
            // In CalcularValoresRegistroDiario, Valor1 becomes the reference grams per day and
            // Valor2 the accumulated reference grams.
            var referenciaConsumo = new Parametro();

            // Edad 7 gives "RefConsMixDia7".
            string codigoReferencia = "RefConsMixDia" + edad;

            using (var entidad = new QuataNoEntities())
            {
                var parametroReferencia = entidad.Parametro.FirstOrDefault(x => x.Codigo == codigoReferencia && x.Habilitado == true && x.EsBorrado == false);

                if (parametroReferencia != null)
                {
                    referenciaConsumo = parametroReferencia;
                }
            }

            return referenciaConsumo;
        }

        /// <summary>
        /// Obner lista de lotes con ventas registradas
        /// </summary>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesConVentasRegistradas()
        {
            // Lists open, active lots that appear in at least one registered sale, with no
            // repeats.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Sales come from VentaLogic, which uses its own context; only the lot lookups
                // below use this one.
                var listaVentas = VentaLogic.ObtenerListaVentasRegistradas();

                if (listaVentas.Any())
                {
                    foreach (var venta in listaVentas)
                    {
                        // One query per sale; sales of closed, disabled or deleted lots find
                        // nothing and are skipped.
                        var lote = entidad.Lote.FirstOrDefault(x => x.IdLote == venta.IdLote && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false);

                        if (lote != null)
                        {
                            listLotes.Add(lote);
                        }
                    }
                }
            }

            // Repeated lookups of the same key in one context return the same tracked instance, so
            // Distinct collapses a lot with several sales into one entry.
            return listLotes.Distinct().ToList();
        }

        /// <summary>
        /// Actualizar datos de registro diario
        /// </summary>
        /// <param name="modelo">detalle de lote</param>
        /// <returns>boolean</returns>
        public static bool ActualizarRegistroDiario(DetalleLote modelo)
        {
            // Returns false only on entity validation failure; other exceptions reach the caller.
            bool resultado = true;
            DetalleLote saveRegistroDiario = new DetalleLote();

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // Looked up by id alone, so disabled or soft-deleted records can also be
                    // updated.
                    saveRegistroDiario = entidad.DetalleLote.FirstOrDefault(x => x.IdDetalleLote == modelo.IdDetalleLote);

                    if (saveRegistroDiario != null)
                    {
                        // Every stored and computed field is overwritten from the model;
                        // FechaCreacion, the deletion flags and NumeroDocumentoDordalix are not
                        // touched, so a Dordalix document number survives an edit.
                        saveRegistroDiario.IdLote = modelo.IdLote;
                        saveRegistroDiario.Edad = modelo.Edad;
                        saveRegistroDiario.Dia = modelo.Dia;
                        saveRegistroDiario.Fecha = modelo.Fecha;
                        saveRegistroDiario.IdGalponero = modelo.IdGalponero;
                        saveRegistroDiario.Secos = modelo.Secos;
                        saveRegistroDiario.Asciticos = modelo.Asciticos;
                        saveRegistroDiario.Descartes = modelo.Descartes;
                        saveRegistroDiario.Eliminados = modelo.Eliminados;
                        saveRegistroDiario.MortalidadDiaria = modelo.MortalidadDiaria;
                        saveRegistroDiario.MortalidadAcumulada = modelo.MortalidadAcumulada;
                        saveRegistroDiario.PorcentajeMortalidadDiaria = modelo.PorcentajeMortalidadDiaria;
                        saveRegistroDiario.PorcentajeMortalidadAcumulada = modelo.PorcentajeMortalidadAcumulada;
                        saveRegistroDiario.SaldoPollos = modelo.SaldoPollos;
                        saveRegistroDiario.Sacos = modelo.Sacos;
                        saveRegistroDiario.GramosDia = modelo.GramosDia;
                        saveRegistroDiario.AcumuladoGramosDia = modelo.AcumuladoGramosDia;
                        saveRegistroDiario.Ingreso = modelo.Ingreso;
                        saveRegistroDiario.AcumuladoIngresos = modelo.AcumuladoIngresos;
                        saveRegistroDiario.TipoAlimento = modelo.TipoAlimento;
                        saveRegistroDiario.ConsumoB1 = modelo.ConsumoB1;
                        saveRegistroDiario.TipoAlimentoB1 = modelo.TipoAlimentoB1;
                        saveRegistroDiario.ConsumoB2 = modelo.ConsumoB2;
                        saveRegistroDiario.TipoAlimentoB2 = modelo.TipoAlimentoB2;
                        saveRegistroDiario.ConsumoB3 = modelo.ConsumoB3;
                        saveRegistroDiario.TipoAlimentoB3 = modelo.TipoAlimentoB3;
                        saveRegistroDiario.ConsumoB4 = modelo.ConsumoB4;
                        saveRegistroDiario.TipoAlimentoB4 = modelo.TipoAlimentoB4;
                        saveRegistroDiario.CatalogoAlimento = modelo.CatalogoAlimento;
                        saveRegistroDiario.TipoAlimentoComercial = modelo.TipoAlimentoComercial;
                        saveRegistroDiario.ConsumoAlimentoComercial = modelo.ConsumoAlimentoComercial;
                        saveRegistroDiario.ConsumoDiaSacosRegistro = modelo.ConsumoDiaSacosRegistro;
                        saveRegistroDiario.ConsumoAcumulado = modelo.ConsumoAcumulado;
                        saveRegistroDiario.Saldo = modelo.Saldo;
                        saveRegistroDiario.TomaFisicaSilosSacos = modelo.TomaFisicaSilosSacos;
                        saveRegistroDiario.GramosRegistro = modelo.GramosRegistro;
                        saveRegistroDiario.ConsumoAcumuladoRealGramos = modelo.ConsumoAcumuladoRealGramos;
                        saveRegistroDiario.ConsumoSacosTomaFisica = modelo.ConsumoSacosTomaFisica;
                        saveRegistroDiario.GramosTomaFisica = modelo.GramosTomaFisica;
                        saveRegistroDiario.ConsumoAcumuladoTomaFisicaGramos = modelo.ConsumoAcumuladoTomaFisicaGramos;
                        saveRegistroDiario.PorcentajeConsumoReferencia = modelo.PorcentajeConsumoReferencia;
                        saveRegistroDiario.PesoMachos = modelo.PesoMachos;
                        saveRegistroDiario.PesoHembras = modelo.PesoHembras;
                        saveRegistroDiario.DiferenciaMaHe = modelo.DiferenciaMaHe;
                        saveRegistroDiario.PesoMixto = modelo.PesoMixto;
                        saveRegistroDiario.GananciaDia = modelo.GananciaDia;
                        saveRegistroDiario.DatosBalanzaCV = modelo.DatosBalanzaCV;
                        saveRegistroDiario.DatosBalanzaPP = modelo.DatosBalanzaPP;
                        saveRegistroDiario.DatosBalanzaP = modelo.DatosBalanzaP;
                        saveRegistroDiario.DatosBalanzaGana = modelo.DatosBalanzaGana;
                        saveRegistroDiario.DatosReferenciaMixtoPeso = modelo.DatosReferenciaMixtoPeso;
                        saveRegistroDiario.DatosReferenciaMixtoConversion = modelo.DatosReferenciaMixtoConversion;
                        saveRegistroDiario.DatosReferenciaMixtoGanancia = modelo.DatosReferenciaMixtoGanancia;
                        saveRegistroDiario.DatosReferenciaMachoPeso = modelo.DatosReferenciaMachoPeso;
                        saveRegistroDiario.DatosReferenciaMachoConversion = modelo.DatosReferenciaMachoConversion;
                        saveRegistroDiario.DatosReferenciaMachoGanancia = modelo.DatosReferenciaMachoGanancia;
                        saveRegistroDiario.DatosReferenciaHembraPeso = modelo.DatosReferenciaHembraPeso;
                        saveRegistroDiario.DatosReferenciaHembraConversion = modelo.DatosReferenciaHembraConversion;
                        saveRegistroDiario.DatosReferenciaHembraGanancia = modelo.DatosReferenciaHembraGanancia;
                        saveRegistroDiario.MixtoPeso = modelo.MixtoPeso;
                        saveRegistroDiario.ConversionRegistro = modelo.ConversionRegistro;
                        saveRegistroDiario.ConversionTomaFisica = modelo.ConversionTomaFisica;
                        saveRegistroDiario.ConversionTomaFisicaDiv = modelo.ConversionTomaFisicaDiv;
                        saveRegistroDiario.GananciaDiaria = modelo.GananciaDiaria;
                        saveRegistroDiario.MachosPeso = modelo.MachosPeso;
                        saveRegistroDiario.HembrasPeso = modelo.HembrasPeso;
                        saveRegistroDiario.Temperatura = modelo.Temperatura;
                        saveRegistroDiario.TemperaturaMaxima = modelo.TemperaturaMaxima;
                        saveRegistroDiario.TemperaturaMinima = modelo.TemperaturaMinima;
                        saveRegistroDiario.TemperaturaCV = modelo.TemperaturaCV;
                        saveRegistroDiario.TemperaturaHoboTMax = modelo.TemperaturaHoboTMax;
                        saveRegistroDiario.TempraturaHoboTMin = modelo.TempraturaHoboTMin;
                        saveRegistroDiario.CrianzaM2Piso = modelo.CrianzaM2Piso;
                        saveRegistroDiario.CrianzaM2Papel = modelo.CrianzaM2Papel;
                        saveRegistroDiario.FugasAberturas = modelo.FugasAberturas;
                        saveRegistroDiario.ConsumoGas = modelo.ConsumoGas;
                        saveRegistroDiario.HumedadRelativa = modelo.HumedadRelativa;
                        saveRegistroDiario.CalidadCama = modelo.CalidadCama;
                        saveRegistroDiario.CalefacionVentilacion = modelo.CalefacionVentilacion;
                        saveRegistroDiario.CriadorasVentiladores = modelo.CriadorasVentiladores;
                        saveRegistroDiario.CieloRasoPorcentajeAbertura = modelo.CieloRasoPorcentajeAbertura;
                        saveRegistroDiario.ManejoComederos = modelo.ManejoComederos;
                        saveRegistroDiario.CantidadManejoComederos = modelo.CantidadManejoComederos;
                        saveRegistroDiario.AlturaComederos = modelo.AlturaComederos;
                        saveRegistroDiario.AlturaBebederos = modelo.AlturaBebederos;
                        // Same defaults as on insert: empty light program becomes "0" and empty
                        // observations become an empty string.
                        saveRegistroDiario.ProgramaLuzHorarios = !string.IsNullOrEmpty(modelo.ProgramaLuzHorarios) ? modelo.ProgramaLuzHorarios : "0";
                        saveRegistroDiario.LecturasAgua = modelo.LecturasAgua;
                        saveRegistroDiario.ConsumoAguaLitros = modelo.ConsumoAguaLitros;
                        saveRegistroDiario.CloroPrimerBebedero = modelo.CloroPrimerBebedero;
                        saveRegistroDiario.CloroUltimoBebedero = modelo.CloroUltimoBebedero;
                        saveRegistroDiario.MedicacionesVacunaciones = modelo.MedicacionesVacunaciones;
                        saveRegistroDiario.Fumigaciones = modelo.Fumigaciones;
                        saveRegistroDiario.Observaciones = !string.IsNullOrEmpty(modelo.Observaciones) ? modelo.Observaciones : string.Empty;
                        saveRegistroDiario.CostoReferenteDiario = modelo.CostoReferenteDiario;
                        saveRegistroDiario.FechaActualizacion = DateTime.Now;
                    }

                    // Runs even when the id was not found; nothing is tracked then, so nothing is
                    // written and the method still returns true.
                    entidad.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: ActualizarRegistroDiario >> Excepción: " + fullError);
                // Only validation failures reach this branch and turn the result to false.
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Finalizar lote
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool FinalizarLote(FinalizarLoteModel modelo)
        {
            // True unless validation fails; an unknown lot id still returns true.
            bool resultado = true;
            Lote updateLote = new Lote();
            // Parsed with es-ES rules, so the day comes before the month. The parse runs before
            // the try, and the catch below handles only validation errors, so a malformed date
            // throws FormatException to the caller.
            DateTime fechaFinalizacion =  DateTime.Parse(modelo.FechaFinalizacion, CultureInfo.CreateSpecificCulture("es-ES"));

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // Looked up by id alone, without the soft-deletion filters.
                    updateLote = entidad.Lote.FirstOrDefault(x => x.IdLote == modelo.IdLote);

                    if (updateLote != null)
                    {
                        // Closing the lot removes it from every open-lot list and validation
                        // above.
                        updateLote.EsLoteAbierto = false;
                        // Replaces the provisional creation-plus-63-days date with the real
                        // closing date, which ObtenerFechaUltimoLoteRegistradoPorGalpon then uses.
                        updateLote.FechaFinalizacion = fechaFinalizacion;
                        updateLote.FechaActualizacion = DateTime.Now;
                    }

                    // With an unknown id nothing is tracked and nothing is written.
                    entidad.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: FinalizarLote >> Excepción: " + fullError);
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Calcular valores del registro diario dado el registro diario y los registros anteriores
        /// </summary>
        /// <param name="modeloInicial"></param>
        /// <returns></returns>
        public static DetalleLote CalcularValoresRegistroDiario(DetalleLoteModel modeloInicial)
        {
            // The whole calculation is wrapped, so any failure, such as a division by zero or a
            // bad parse, is logged and an empty DetalleLote is returned instead of a partial
            // result.
            try
            {
                // The result is a new unsaved entity; the caller decides whether to insert or
                // update it.
                var modelo = new DetalleLote();

                // Only an edit keeps its id; a new record stays at 0 so the insert gets a
                // generated key.
                if (modeloInicial.IdDetalleLote > 0)
                {
                    modelo.IdDetalleLote = modeloInicial.IdDetalleLote;
                }

                modelo.IdLote = modeloInicial.IdLote;
                modelo.Edad = modeloInicial.Edad;
                modelo.Dia = modeloInicial.Dia;
                modelo.Fecha = modeloInicial.Fecha;
                modelo.IdGalponero = modeloInicial.IdGalponero;
                modelo.Secos = modeloInicial.Secos;
                modelo.Asciticos = modeloInicial.Asciticos;
                modelo.Descartes = modeloInicial.Descartes;
                modelo.Eliminados = modeloInicial.Eliminados;
                modelo.MortalidadDiaria = modeloInicial.MortalidadDiaria;
                modelo.MortalidadAcumulada = modeloInicial.MortalidadAcumulada;
                modelo.PorcentajeMortalidadDiaria = modeloInicial.PorcentajeMortalidadDiaria;
                modelo.PorcentajeMortalidadAcumulada = modeloInicial.PorcentajeMortalidadAcumulada;
                modelo.SaldoPollos = modeloInicial.SaldoPollos;
                modelo.Sacos = modeloInicial.Sacos;
                modelo.GramosDia = modeloInicial.GramosDia;
                modelo.AcumuladoGramosDia = modeloInicial.AcumuladoGramosDia;
                // String inputs are converted by ObtenerValorDecimalDeString, which accepts a
                // comma or a point as decimal separator and turns an empty string into 0.
                modelo.Ingreso = ObtenerValorDecimalDeString(modeloInicial.Ingreso);
                modelo.AcumuladoIngresos = ObtenerValorDecimalDeString(modeloInicial.AcumuladoIngresos);
                modelo.TipoAlimento = modeloInicial.TipoAlimento;
                modelo.ConsumoB1 = ObtenerValorDecimalDeString(modeloInicial.ConsumoB1);
                modelo.TipoAlimentoB1 = modeloInicial.TipoAlimentoB1;
                modelo.ConsumoB2 = ObtenerValorDecimalDeString(modeloInicial.ConsumoB2);
                modelo.TipoAlimentoB2 = modeloInicial.TipoAlimentoB2;
                modelo.ConsumoB3 = ObtenerValorDecimalDeString(modeloInicial.ConsumoB3);
                modelo.TipoAlimentoB3 = modeloInicial.TipoAlimentoB3;
                modelo.ConsumoB4 = ObtenerValorDecimalDeString(modeloInicial.ConsumoB4);
                modelo.TipoAlimentoB4 = modeloInicial.TipoAlimentoB4;
                modelo.CatalogoAlimento = modeloInicial.CatalogoAlimento;
                modelo.ConsumoAlimentoComercial = modeloInicial.ConsumoAlimentoComercial;
                modelo.TipoAlimentoComercial = modeloInicial.TipoAlimentoComercial;
                modelo.ConsumoDiaSacosRegistro = ObtenerValorDecimalDeString(modeloInicial.ConsumoDiaSacosRegistro);
                modelo.ConsumoAcumulado = ObtenerValorDecimalDeString(modeloInicial.ConsumoAcumulado);
                modelo.Saldo = ObtenerValorDecimalDeString(modeloInicial.Saldo);
                modelo.TomaFisicaSilosSacos = modeloInicial.TomaFisicaSilosSacos;
                modelo.GramosRegistro = modeloInicial.GramosRegistro;
                modelo.ConsumoAcumuladoRealGramos = modeloInicial.ConsumoAcumuladoRealGramos;
                modelo.ConsumoSacosTomaFisica = ObtenerValorDecimalDeString(modeloInicial.ConsumoSacosTomaFisica);
                modelo.GramosTomaFisica = modeloInicial.GramosTomaFisica;
                modelo.ConsumoAcumuladoTomaFisicaGramos = ObtenerValorDecimalDeString(modeloInicial.ConsumoAcumuladoTomaFisicaGramos);
                modelo.PorcentajeConsumoReferencia = modeloInicial.PorcentajeConsumoReferencia;
                modelo.PesoMachos = ObtenerValorDecimalDeString(modeloInicial.PesoMachos);
                modelo.PesoHembras = ObtenerValorDecimalDeString(modeloInicial.PesoHembras);
                modelo.DiferenciaMaHe = modeloInicial.DiferenciaMaHe;
                modelo.PesoMixto = modeloInicial.PesoMixto;
                modelo.GananciaDia = modeloInicial.GananciaDia;
                modelo.DatosBalanzaCV = ObtenerValorDecimalDeString(modeloInicial.DatosBalanzaCV);
                modelo.DatosBalanzaPP = ObtenerValorDecimalDeString(modeloInicial.DatosBalanzaPP);
                modelo.DatosBalanzaP = ObtenerValorDecimalDeString(modeloInicial.DatosBalanzaP);
                modelo.DatosBalanzaGana = ObtenerValorDecimalDeString(modeloInicial.DatosBalanzaGana);
                modelo.DatosReferenciaMixtoPeso = modeloInicial.DatosReferenciaMixtoPeso;
                modelo.DatosReferenciaMixtoConversion = modeloInicial.DatosReferenciaMixtoConversion;
                modelo.DatosReferenciaMixtoGanancia = modeloInicial.DatosReferenciaMixtoGanancia;
                modelo.DatosReferenciaMachoPeso = modeloInicial.DatosReferenciaMachoPeso;
                modelo.DatosReferenciaMachoConversion = modeloInicial.DatosReferenciaMachoConversion;
                modelo.DatosReferenciaMachoGanancia = modeloInicial.DatosReferenciaMachoGanancia;
                modelo.DatosReferenciaHembraPeso = modeloInicial.DatosReferenciaHembraPeso;
                modelo.DatosReferenciaHembraConversion = modeloInicial.DatosReferenciaHembraConversion;
                modelo.DatosReferenciaHembraGanancia = modeloInicial.DatosReferenciaHembraGanancia;
                modelo.MixtoPeso = modeloInicial.MixtoPeso;
                modelo.ConversionTomaFisica = modeloInicial.ConversionTomaFisica;
                modelo.ConversionTomaFisicaDiv = modeloInicial.ConversionTomaFisicaDiv;
                modelo.GananciaDiaria = modeloInicial.GananciaDiaria;
                modelo.MachosPeso = modeloInicial.MachosPeso;
                modelo.HembrasPeso = modeloInicial.HembrasPeso;
                modelo.Temperatura = ObtenerValorDecimalDeString(modeloInicial.Temperatura);
                modelo.TemperaturaMaxima = ObtenerValorDecimalDeString(modeloInicial.TemperaturaMaxima);
                modelo.TemperaturaMinima = ObtenerValorDecimalDeString(modeloInicial.TemperaturaMinima);
                modelo.CrianzaM2Piso = modeloInicial.CrianzaM2Piso;
                modelo.CrianzaM2Papel = modeloInicial.CrianzaM2Papel;
                modelo.FugasAberturas = modeloInicial.FugasAberturas;
                modelo.ConsumoGas = ObtenerValorDecimalDeString(modeloInicial.ConsumoGas);
                modelo.HumedadRelativa = ObtenerValorDecimalDeString(modeloInicial.HumedadRelativa);
                modelo.CalidadCama = modeloInicial.CalidadCama;
                modelo.CalefacionVentilacion = modeloInicial.CalefacionVentilacion;
                modelo.CriadorasVentiladores = modeloInicial.CriadorasVentiladores;
                modelo.ManejoComederos = modeloInicial.ManejoComederos;
                modelo.CantidadManejoComederos = modeloInicial.CantidadManejoComederos;
                modelo.AlturaComederos = modeloInicial.AlturaComederos;
                modelo.AlturaBebederos = modeloInicial.AlturaBebederos;
                // Same defaults as on save, so the computed record matches what will be stored.
                modelo.ProgramaLuzHorarios = !string.IsNullOrEmpty(modeloInicial.ProgramaLuzHorarios) ? modeloInicial.ProgramaLuzHorarios : "0";
                // Water and chlorine values are rounded to whole numbers with banker's rounding:
                // 2.5 becomes 2, 3.5 becomes 4, 2.6 becomes 3.
                modelo.LecturasAgua = Math.Round(ObtenerValorDecimalDeString(modeloInicial.LecturasAgua), 0, MidpointRounding.ToEven);
                modelo.ConsumoAguaLitros = Math.Round(ObtenerValorDecimalDeString(modeloInicial.ConsumoAguaLitros), 0, MidpointRounding.ToEven);
                modelo.CloroPrimerBebedero = Math.Round(ObtenerValorDecimalDeString(modeloInicial.CloroPrimerBebedero), 0, MidpointRounding.ToEven);
                modelo.CloroUltimoBebedero = Math.Round(ObtenerValorDecimalDeString(modeloInicial.CloroUltimoBebedero), 0, MidpointRounding.ToEven);
                modelo.MedicacionesVacunaciones = modeloInicial.MedicacionesVacunaciones;
                modelo.Fumigaciones = modeloInicial.Fumigaciones;
                modelo.Observaciones = !string.IsNullOrEmpty(modeloInicial.Observaciones) ? modeloInicial.Observaciones : string.Empty;
                modelo.CostoReferenteDiario = modeloInicial.CostoReferenteDiario;
                // The age chooses every reference value below; the values sent by the caller for
                // those fields are overwritten.
                int edad = modeloInicial.Edad;

                // Valores obtenidos por edad
                modelo.GramosDia = Convert.ToInt32(ObtenerReferenciaConsumoMixto(edad).Valor1);
                // Each reference call opens its own context and repeats the same query;
                // consumption reference Valor1 went to GramosDia and Valor2 goes to the
                // accumulated grams.
                modelo.AcumuladoGramosDia = Convert.ToInt32(ObtenerReferenciaConsumoMixto(edad).Valor2);
                // The mixed reference row gives weight (Valor1), conversion (Valor2, parsed with a
                // point as decimal separator) and gain (Valor3).
                modelo.DatosReferenciaMixtoPeso = Convert.ToInt32(ObtenerReferenciaPesosMixtos(edad).Valor1);
                modelo.DatosReferenciaMixtoConversion = decimal.Parse(ObtenerReferenciaPesosMixtos(edad).Valor2, CultureInfo.InvariantCulture);
                modelo.DatosReferenciaMixtoGanancia = Convert.ToInt32(ObtenerReferenciaPesosMixtos(edad).Valor3);
                // Only the weight values are taken from the male and female rows; their conversion
                // and gain fields keep the values copied from the input.
                modelo.DatosReferenciaMachoPeso = Convert.ToInt32(ObtenerReferenciaPesosMachos(edad).Valor1);
                modelo.DatosReferenciaHembraPeso = Convert.ToInt32(ObtenerReferenciaPesosHembras(edad).Valor1);

                // The history is every active record of the lot, sorted by age ascending.
                var registroDiarioAnterior = ObtenerListaRegistrosDiariosActivosPorLote(modelo.IdLote); // Registros Diarios anteriores

                // Eliminar del count el registro diario que se está editando
                if (modeloInicial.IdDetalleLote > 0)
                {
                    // Removes the edited record and every later one, so an edit is computed only
                    // against earlier ages: editing age 5 among records 1 to 7 leaves ages 1 to 4
                    // as history. A new record removes nothing.
                    registroDiarioAnterior.RemoveAll(x => x.Edad >= modeloInicial.Edad); // Eliminando de la lista a buscar, el registro diario que se está editando
                }

                // Mortalidad
                int cantidadPollosInicial = ObtenerLoteDadoIdLote(modelo.IdLote).CantidadPollos;
                // Daily deaths are the sum of the four causes, for example 2 + 1 + 0 + 1 = 4.
                int mortalidadDiaria = modelo.Secos + modelo.Asciticos + modelo.Descartes + modelo.Eliminados;
                // Adds today's deaths to the accumulated value of the remaining record with the
                // latest Fecha, or to 0 when there is none: 10 earlier plus 4 gives 14.
                int mortalidadAcumulada = mortalidadDiaria + (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().MortalidadAcumulada : 0); // Validar si es el primer registro del lote y si está en la base de datos
                // The decimal cast avoids integer division, so 4 deaths out of 1000 birds give
                // 0.004 rather than 0; both values are fractions, not multiplied by 100.
                decimal porcenMortalidadDiaria = (decimal)mortalidadDiaria / cantidadPollosInicial;
                decimal porcenMortalidadAcumulada = (decimal)mortalidadAcumulada / cantidadPollosInicial;
                // Living birds are the initial count minus accumulated deaths: 1000 - 14 = 986.
                int saldoPollos = cantidadPollosInicial - mortalidadAcumulada;

                // Sacos
                decimal sacos = (decimal)(cantidadPollosInicial * modelo.GramosDia) / 40000;
                // Banker's rounding to whole sacks: 1.5 becomes 2, 2.5 becomes 2.
                sacos = Math.Round(sacos, 0, MidpointRounding.ToEven);
                // Accumulated income adds today's income to the latest previous record's
                // accumulated income, chosen by Fecha.
                decimal acumuladoIngresos = modelo.Ingreso + (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().AcumuladoIngresos : 0);
                // Today's consumption is the four B consumptions plus commercial feed, for example
                // 3 + 2 + 0 + 0 + 1 = 6.
                decimal consumoDiaSaco = (modelo.ConsumoB1 + modelo.ConsumoB2 + modelo.ConsumoB3 + modelo.ConsumoB4) + modelo.ConsumoAlimentoComercial;
                // Accumulated consumption follows the same rule as the other running totals: today
                // plus the latest previous record's total by Fecha.
                decimal consumoAcumulado = consumoDiaSaco + (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().ConsumoAcumulado : 0);
                // Stock carries forward from the previous record with the highest age rather than
                // the latest Fecha: 20 in stock plus 10 received minus 6 consumed leaves 24.
                decimal saldo = (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Edad).FirstOrDefault().Saldo : 0) + modelo.Ingreso - (modelo.ConsumoB1 + modelo.ConsumoB2 + modelo.ConsumoB3 + modelo.ConsumoB4) - modelo.ConsumoAlimentoComercial;

                // Datos del consumo Gramos
                decimal consumoGramosDecimal = (((modelo.ConsumoB1 + modelo.ConsumoB2 + modelo.ConsumoB3 + modelo.ConsumoB4) + modelo.ConsumoAlimentoComercial) * 40 * 1000) / saldoPollos;
                // Adds to the latest previous record's accumulated real grams, which is stored as
                // a rounded integer.
                decimal consumoGramosAcumulado = consumoGramosDecimal + (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().ConsumoAcumuladoRealGramos : 0);
                decimal relacionConsumoReferenciaEdad;
                decimal consumoTomaSacosFinal = 0;
                // A negative physical count leaves the consumed sacks at 0; otherwise consumption
                // is total received minus what is still there: 100 received and 40 counted gives
                // 60.
                if (modelo.TomaFisicaSilosSacos >= 0)
                {
                    consumoTomaSacosFinal = acumuladoIngresos - modelo.TomaFisicaSilosSacos;
                }

                // Today's consumption by physical count is the growth of consumed sacks since the
                // previous record, converted the same way: (60 - 54) * 40 * 1000 / 986 = 243.4. It
                // can be negative when the count rises.
                decimal consumoGramosDecimalTomaFisica = ((consumoTomaSacosFinal) - (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().ConsumoSacosTomaFisica : 0)) * 40 * 1000 / saldoPollos;
                decimal consumoGramosDecimalTomaFisicaAcumulado = 0;
                // A negative daily value leaves the accumulated figure at 0 instead of adding it.
                if (consumoGramosDecimalTomaFisica >= 0)
                {
                    consumoGramosDecimalTomaFisicaAcumulado = consumoGramosDecimalTomaFisica + (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().ConsumoAcumuladoTomaFisicaGramos : 0);
                }

                // Compares the physical-count grams, not the registered grams, against the
                // reference grams for the age: 243.4 / 240 = 1.014; a zero reference gives 0.
                if (modelo.GramosDia > 0)
                {
                    relacionConsumoReferenciaEdad = consumoGramosDecimalTomaFisica / modelo.GramosDia;
                }
                else
                {
                    relacionConsumoReferenciaEdad = 0;
                }

                // Pesos
                decimal diferenciaSexos = decimal.Zero;
                // The difference is relative to the female weight; with no female weight it stays
                // 0.
                if (modelo.PesoHembras > 0)
                {
                    diferenciaSexos = (modelo.PesoMachos - modelo.PesoHembras) / modelo.PesoHembras;
                    if (diferenciaSexos < 0)
                    {
                        // Only the size of the gap is kept: males 2100 and females 2000 give 0.05,
                        // and swapping them gives 0.05 too.
                        diferenciaSexos = -diferenciaSexos;
                    }
                }

                // The mixed weight is the plain mean of the two sexes, 2050 in the example above;
                // with one sex missing it is half the other.
                decimal pesoMixto = (modelo.PesoMachos + modelo.PesoHembras) / 2;

                // For the first record of a lot, the gain is the whole mixed weight.
                decimal gananciaDia = pesoMixto;
                if (registroDiarioAnterior.Any())
                {
                    // Otherwise it is today's mixed weight minus the PesoMixto of the latest
                    // previous record by Fecha: 2050 - 1980 = 70.
                    gananciaDia = pesoMixto - (registroDiarioAnterior.Any() ? registroDiarioAnterior.OrderByDescending(x => x.Fecha).FirstOrDefault().PesoMixto : 0);
                }

                // Parámetros de peso
                decimal datosMixtoPeso;
                if (modelo.DatosReferenciaMixtoPeso > 0)
                {
                    // Ratio to the reference mixed weight for the age: 2050 / 2000 = 1.025.
                    datosMixtoPeso = pesoMixto / modelo.DatosReferenciaMixtoPeso;
                }
                else
                {
                    datosMixtoPeso = 0;
                }

                decimal conversionTomaFisica;
                // Live mass in kilograms: 2050 * 986 / 1000 = 2021.3; when it is 0 the conversion
                // is set to 0 instead of dividing.
                decimal kilosMixto = pesoMixto * saldoPollos / 1000;
                if (kilosMixto > 0)
                {
                    // Sacks consumed by physical count, scaled by 40, over the live kilograms: 60
                    // * 40 / 2021.3 = 1.19.
                    conversionTomaFisica = consumoTomaSacosFinal * 40 / kilosMixto;
                }
                else
                {
                    conversionTomaFisica = 0;
                }

                decimal conversionTomaFisicaDivTemp;
                // Reads the reference conversion again with one more query and parses it with a
                // point as decimal separator.
                decimal valorReferenciaMixto = decimal.Parse(ObtenerReferenciaPesosMixtos(modelo.Edad).Valor2, CultureInfo.InvariantCulture);
                if (kilosMixto > 0 && valorReferenciaMixto > 0)
                {
                    // The conversion is divided by the reference: 1.19 / 1.5 = 0.79; a zero
                    // reference or zero mass gives 0.
                    conversionTomaFisicaDivTemp = consumoTomaSacosFinal * 40 / kilosMixto / valorReferenciaMixto;
                }
                else
                {
                    conversionTomaFisicaDivTemp = 0;
                }

                decimal datosGanancia;
                if (modelo.DatosReferenciaMixtoGanancia > 0)
                {
                    // The gain measured on the scale is used when it is positive; otherwise the
                    // computed gananciaDia is: 80 against a reference of 75 gives 1.067.
                    if (modelo.DatosBalanzaGana > 0)
                    {
                        datosGanancia = modelo.DatosBalanzaGana / modelo.DatosReferenciaMixtoGanancia;
                    }
                    else
                    {
                        datosGanancia = gananciaDia / modelo.DatosReferenciaMixtoGanancia;
                    }
                }
                else
                {
                    datosGanancia = 0;
                }

                decimal machosPeso;
                // Ratio of the male weight to the reference for the age, or 0 when there is no
                // reference.
                if (modelo.DatosReferenciaMachoPeso > 0)
                {
                    machosPeso = modelo.PesoMachos / modelo.DatosReferenciaMachoPeso;
                }
                else
                {
                    machosPeso = 0;
                }

                decimal hembrasPeso;
                // Ratio of the female weight to the reference for the age, or 0 when there is no
                // reference.
                if (modelo.DatosReferenciaHembraPeso > 0)
                {
                    hembrasPeso = modelo.PesoHembras / modelo.DatosReferenciaHembraPeso;
                }
                else
                {
                    hembrasPeso = 0;
                }

                /////////////// Actualizar el objeto
                modelo.MortalidadDiaria = mortalidadDiaria;
                modelo.MortalidadAcumulada = mortalidadAcumulada;
                modelo.PorcentajeMortalidadDiaria = porcenMortalidadDiaria;
                modelo.PorcentajeMortalidadAcumulada = porcenMortalidadAcumulada;
                modelo.SaldoPollos = saldoPollos;
                modelo.Sacos = sacos;
                modelo.AcumuladoIngresos = acumuladoIngresos;
                modelo.ConsumoDiaSacosRegistro = consumoDiaSaco;
                modelo.ConsumoAcumulado = consumoAcumulado;
                modelo.Saldo = saldo;
                // Rounded with banker's rounding to whole grams, so 243.4 is stored as 243.
                modelo.GramosRegistro = Convert.ToInt32(Math.Round(consumoGramosDecimal, 0, MidpointRounding.ToEven));
                modelo.ConsumoAcumuladoRealGramos = Convert.ToInt32(Math.Round(consumoGramosAcumulado, 0, MidpointRounding.ToEven));
                modelo.ConsumoSacosTomaFisica = consumoTomaSacosFinal;
                modelo.GramosTomaFisica = Convert.ToInt32(Math.Round(consumoGramosDecimalTomaFisica, 0, MidpointRounding.ToEven));
                // Unlike the daily grams, the accumulated physical-count grams are stored without
                // rounding.
                modelo.ConsumoAcumuladoTomaFisicaGramos = consumoGramosDecimalTomaFisicaAcumulado;
                modelo.PorcentajeConsumoReferencia = relacionConsumoReferenciaEdad;
                modelo.DiferenciaMaHe = diferenciaSexos;
                modelo.PesoMixto = pesoMixto;
                modelo.GananciaDia = gananciaDia;
                modelo.MixtoPeso = datosMixtoPeso;
                modelo.ConversionTomaFisica = conversionTomaFisica;
                modelo.ConversionTomaFisicaDiv = conversionTomaFisicaDivTemp;
                modelo.GananciaDiaria = datosGanancia;
                modelo.MachosPeso = machosPeso;
                modelo.HembrasPeso = hembrasPeso;

                return modelo;
            }
            catch (Exception ex)
            {
                // The full exception, stack included, goes to the log because the caller receives
                // only an empty record.
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: CalcularValoresRegistroDiario >> Excepción: " + ex);

                // An empty DetalleLote has IdLote 0, which callers can use to detect the failure.
                return new DetalleLote();
            }
        }

        /// <summary>
        /// Obtener decimal de un string
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static decimal ObtenerValorDecimalDeString(string valor)
        {
            // Stays 0 for empty input or the skipped encoded value.
            decimal decimalValor = 0;

            // Empty input and one specific encoded form of zero both give 0; any other text, with a
            // decimal comma read as a point, must parse with invariant culture or a FormatException
            // propagates.
            if (!string.IsNullOrEmpty(valor) && !object.Equals(valor, "0%2C000"))
            {
                // A comma is turned into a point before parsing, so "12,5" and "12.5" both give
                // 12.5; text with both separators, such as "1.234,5", becomes "1.234.5" and
                // throws.
                decimalValor = decimal.Parse(valor.Replace(',', '.'), CultureInfo.InvariantCulture);
            }

            return decimalValor;
        }

        /// <summary>
        /// Obtener string de valor decimal
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        public static string ObtenerStringDeValorDecimal(decimal valor)
        {
            // Invariant formatting writes a point and no group separators and keeps the decimal's
            // scale, so 1234.50m becomes "1234.50", which ObtenerValorDecimalDeString reads back
            // to the same value.
            return valor.ToString(CultureInfo.InvariantCulture).Replace(",",".");
        }

        /// <summary>
        /// Obtener edad dada la fecha
        /// </summary>
        /// <param name="idLote"></param>
        /// <param name="fechaVenta"></param>
        /// <returns></returns>
        public static int ObtenerDiaCrianzaDeRegistroDiario(int idLote, string fechaVenta)
        {
            // Returns the age of the lot's record on the given day, or 0 when there is none.
            int edad = 0;

            // The text must match exactly two-digit day, two-digit month and four-digit year
            // separated by slashes, otherwise FormatException reaches the caller.
            DateTime fecha = DateTime.ParseExact(fechaVenta, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            // The upper bound is the next midnight, giving a half-open range for the whole day.
            DateTime fechaFin = fecha.AddDays(1); // Cambio solicitado

            using (var entidad = new QuataNoEntities())
            {
                // Any time on that day matches, since the range includes midnight and excludes the
                // next one; records are matched regardless of their Habilitado or EsBorrado flags.
                var registroDiario = entidad.DetalleLote.FirstOrDefault(x => x.IdLote == idLote && (x.Fecha >= fecha && x.Fecha < fechaFin)); // Cambio solicitado

                if (registroDiario != null)
                {
                    edad = registroDiario.Edad;
                }
            }

            return edad;
        }

        /// <summary>
        /// Obtener un registro diario por numero de lote
        /// </summary>
        /// <param name="idLote"></param>
        /// <param name="fechaRegistro"></param>
        /// <returns></returns>
        public static DetalleLote BuscarRegistroDiarioPorLote(int idLote, string fechaRegistro)
        {
            // An empty DetalleLote is returned when no active record exists for that day.
            DetalleLote resultado = new DetalleLote();

            // Same exact day-month-year format as ObtenerDiaCrianzaDeRegistroDiario; the time part
            // is dropped.
            DateTime fecha = DateTime.ParseExact(fechaRegistro, "dd/MM/yyyy", CultureInfo.InvariantCulture).Date;

            using (var entidad = new QuataNoEntities())
            {
                // DbFunctions.TruncateTime lets the database compare only the date part, so a
                // record stored at 18:00 still matches; unlike ObtenerDiaCrianzaDeRegistroDiario,
                // only active records count.
                var registroDiario = entidad.DetalleLote.FirstOrDefault(x => x.IdLote == idLote && DbFunctions.TruncateTime(x.Fecha) == fecha.Date && x.Habilitado == true && x.EsBorrado == false);

                if (registroDiario != null)
                {
                    resultado = registroDiario;
                }
            }

            return resultado;
        }

        /// <summary>
        /// Eliminar lote
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        public static bool EliminarLote(Lote modelo)
        {
            // A hard delete of the lot with its daily records and sales; returns false only on
            // validation errors.
            bool resultado = true;
            Lote loteEliminado = new Lote();

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // Eliminar registros diarios
                    var listRegistrosDiarios = entidad.DetalleLote.Where(x => x.IdLote == modelo.IdLote).Distinct().ToList();
                    foreach (var registroDiario in listRegistrosDiarios)
                    {
                        entidad.DetalleLote.Remove(registroDiario);
                        // Each removal is saved on its own, so the records and sales are gone from
                        // the database before the lot row is removed; if a later step fails, the
                        // deletions already saved stay in place.
                        entidad.SaveChanges();
                    }

                    // Eliminar ventas relacionadas
                    var listVentas = entidad.Venta.Where(x => x.IdLote == modelo.IdLote).ToList();
                    foreach (var venta in listVentas)
                    {
                        entidad.Venta.Remove(venta);
                        entidad.SaveChanges();
                    }

                    // Eliminar el lote
                    loteEliminado = entidad.Lote.FirstOrDefault(x => x.IdLote == modelo.IdLote);

                    if (loteEliminado != null)
                    {
                        entidad.Lote.Remove(loteEliminado);
                    }

                    entidad.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: EliminarLote >> Excepción: " + fullError);
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Obtener lista de lotes con detalles registros diarios
        /// </summary>
        /// <param name="idLote"></param>
        /// <returns></returns>
        public static PaginacionModel<DetalleLote> ObtenerRegistroDiarioPorLoteParaExportacion(int idLote)
        {
            // The result is a single fixed page.
            int page = 1; // Numero de página
            int pageSize = 0; // Numero de registros mostrados
            int totCount;

            PaginacionModel<DetalleLote> resultado = new PaginacionModel<DetalleLote>();
            var items = new List<DetalleLote>();

            using (var entidad = new QuataNoEntities())
            {
                // Only active records of the lot are exported.
                var detalles = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (detalles.Any())
                {
                    items.AddRange(detalles);
                }
            }

            // TotalCount is the number of active records.
            totCount = items.Count();
            // Sorted by age ascending in memory; AsQueryable followed by ToList only copies the
            // sorted sequence.
            items = items.OrderBy(r => r.Edad).AsQueryable<DetalleLote>().ToList();

            resultado.Collection = items;
            resultado.TotalCount = totCount;
            resultado.Page = page;
            resultado.NumberOfPages = (int)Math.Ceiling((double)totCount / pageSize);
            resultado.PageSize = pageSize;

            return resultado;
        }

        /// <summary>
        /// Actualizar Número Ducumento Dordalix
        /// </summary>
        /// <param name="modelo">detalle de lote</param>
        /// <returns>booleano</returns>
        public static bool ActualizarNumeroDocumentoDordalixRegistroDiario(DetalleLote modelo)
        {
            // Returns false only on validation errors; other exceptions reach the caller.
            bool resultado = true;
            DetalleLote saveRegistroDiario = new DetalleLote();

            try
            {
                using (var entidad = new QuataNoEntities())
                {
                    // Looked up by id alone, without the soft-deletion filters.
                    saveRegistroDiario = entidad.DetalleLote.FirstOrDefault(x => x.IdDetalleLote == modelo.IdDetalleLote);

                    if (saveRegistroDiario != null)
                    {
                        // Only the document number and the update time change; all computed values
                        // stay as they are.
                        saveRegistroDiario.NumeroDocumentoDordalix = modelo.NumeroDocumentoDordalix;
                        saveRegistroDiario.FechaActualizacion = DateTime.Now;
                    }

                    // With an unknown id nothing is tracked, nothing is written and the result
                    // stays true.
                    entidad.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                var error = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullError = string.Join("; ", error);

                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: ActualizarNumeroDocumentoDordalixRegistroDiario >> Excepción: " + fullError);
                resultado = false;
            }

            return resultado;
        }

        /// <summary>
        /// Validar fecha de registro diario
        /// </summary>
        /// <param name="idLote">id del lote</param>
        /// <param name="fecha">fecha de registro diario</param>
        /// <returns>booleano de validación</returns>
        public static bool ValidarRegistroDiarioPorFecha(int idLote, DateTime fecha)
        {
            // False when the lot has no active records, so any date is accepted for a first
            // record.
            bool respuesta = false;

            // The latest record by Fecha, or null when there is none.
            DetalleLote registro = ObtenerUltimoRegistroDiarioIngresadoDadoIdLote(idLote);

            if (registro != null)
            {
                var date = registro.Fecha.Date;

                // True when the given date is on or before the latest record's day: with the last
                // record on day D, D gives true and D+1 gives false.
                if (date.Equals(fecha.Date) || date > fecha.Date)
                {
                    respuesta = true;
                }
            }

            return respuesta;
        }

        /// <summary>
        /// Validar lotes activos dado IdIncubadora
        /// </summary>
        /// <param name="idIncubadora"></param>
        /// <returns></returns>
        public static bool ValidarLoteActivoDadoIdIncubadora(int idIncubadora)
        {
            // True when an open, active lot uses this incubator.
            bool validacion = false;

            using (var entidad = new QuataNoEntities())
            {
                // Closed or deleted lots do not count.
                var lote = entidad.Lote.FirstOrDefault(x => x.IdIncubadora == idIncubadora && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false);

                if (lote != null)
                {
                    validacion = true;
                }
            }

            return validacion;
        }

        /// <summary>
        /// Validar lotes activos dado IdGalpon
        /// </summary>
        /// <param name="idGalpon"></param>
        /// <returns></returns>
        public static bool ValidarLoteActivoDadoIdGalpon(int idGalpon)
        {
            // True when the galpón has an open, active lot.
            bool validacion = false;

            using (var entidad = new QuataNoEntities())
            {
                // Closed or deleted lots do not count.
                var lote = entidad.Lote.FirstOrDefault(x => x.IdGalpon == idGalpon && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false);

                if (lote != null)
                {
                    validacion = true;
                }
            }

            return validacion;
        }

        /// <summary>
        /// Validar lotes activos dado IdSupervisor
        /// </summary>
        /// <param name="idSupervisor"></param>
        /// <returns></returns>
        public static bool ValidarLoteActivoDadoIdSupervisor(int idSupervisor)
        {
            // False only when the supervisor has active galpones and none of them holds an open
            // lot.
            bool validacion = false;

            using (var entidad = new QuataNoEntities())
            {
                // Checks whether the supervisor has any active galpón at all.
                var galpon = entidad.Galpon.FirstOrDefault(x => x.IdSupervisor == idSupervisor && x.Habilitado == true && x.EsBorrado == false);

                if (galpon != null)
                {
                    // The Any subquery covers every active galpón of the supervisor, not just the
                    // one found above, and runs as one SQL query.
                    var lote = entidad.Lote.FirstOrDefault(x => entidad.Galpon.Any(g => g.IdGalpon == x.IdGalpon && g.IdSupervisor == idSupervisor && g.Habilitado == true && g.EsBorrado == false) && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false);

                    if (lote != null)
                    {
                        validacion = true;
                    }
                }
                else
                {
                    // A supervisor without active galpones also yields true.
                    validacion = true;
                }
            }

            return validacion;
        }

        /// <summary>
        /// Validar lotes activos dado IdGalponero
        /// </summary>
        /// <param name="idGalponero"></param>
        /// <returns></returns>
        public static bool ValidarLoteActivoDadoIdGalponero(int idGalponero)
        {
            // False only when the galponero has active galpones and none of them holds an open
            // lot.
            bool validacion = false;

            using (var entidad = new QuataNoEntities())
            {
                // Checks whether the galponero has any active galpón at all.
                var galpon = entidad.Galpon.FirstOrDefault(x => x.IdGalponero == idGalponero && x.Habilitado == true && x.EsBorrado == false);

                if (galpon != null)
                {
                    // As for supervisors, every active galpón of the galponero is considered in
                    // one SQL query.
                    var lote = entidad.Lote.FirstOrDefault(x => entidad.Galpon.Any(g => g.IdGalpon == x.IdGalpon && g.IdGalponero == idGalponero && g.Habilitado == true && g.EsBorrado == false) && x.EsLoteAbierto == true && x.Habilitado == true && x.EsBorrado == false);

                    if (lote != null)
                    {
                        validacion = true;
                    }
                }
                else
                {
                    // A galponero without active galpones also yields true.
                    validacion = true;
                }
            }

            return validacion;
        }

        /// <summary>
        /// Obtener modelo registro diario para hacer cálculos
        /// </summary>
        /// <param name="modeloInicial"></param>
        /// <returns></returns>
        public static DetalleLoteModel ObtenerModeloRegistroDiarioParaCalculos(DetalleLote modeloInicial)
        {
            // The reverse of the parsing in CalcularValoresRegistroDiario: decimal fields become
            // invariant strings through ObtenerStringDeValorDecimal so they parse back to the same
            // values. A failure, such as a null argument, is logged and an empty model is
            // returned.
            try
            {
                // The lot navigation, deletion flags, timestamps and NumeroDocumentoDordalix are
                // not copied into the model.
                var modelo = new DetalleLoteModel
                {
                    IdDetalleLote = modeloInicial.IdDetalleLote,
                    IdLote = modeloInicial.IdLote,
                    Edad = modeloInicial.Edad,
                    Dia = modeloInicial.Dia,
                    Fecha = modeloInicial.Fecha,
                    IdGalponero = modeloInicial.IdGalponero,
                    Secos = modeloInicial.Secos,
                    Asciticos = modeloInicial.Asciticos,
                    Descartes = modeloInicial.Descartes,
                    Eliminados = modeloInicial.Eliminados,
                    MortalidadDiaria = modeloInicial.MortalidadDiaria,
                    MortalidadAcumulada = modeloInicial.MortalidadAcumulada,
                    PorcentajeMortalidadDiaria = modeloInicial.PorcentajeMortalidadDiaria,
                    PorcentajeMortalidadAcumulada = modeloInicial.PorcentajeMortalidadAcumulada,
                    SaldoPollos = modeloInicial.SaldoPollos,
                    Sacos = modeloInicial.Sacos,
                    GramosDia = modeloInicial.GramosDia,
                    AcumuladoGramosDia = modeloInicial.AcumuladoGramosDia,
                    Ingreso = ObtenerStringDeValorDecimal(modeloInicial.Ingreso),
                    AcumuladoIngresos = ObtenerStringDeValorDecimal(modeloInicial.AcumuladoIngresos),
                    TipoAlimento = modeloInicial.TipoAlimento,
                    ConsumoB1 = ObtenerStringDeValorDecimal(modeloInicial.ConsumoB1),
                    TipoAlimentoB1 = modeloInicial.TipoAlimentoB1,
                    ConsumoB2 = ObtenerStringDeValorDecimal(modeloInicial.ConsumoB2),
                    TipoAlimentoB2 = modeloInicial.TipoAlimentoB2,
                    ConsumoB3 = ObtenerStringDeValorDecimal(modeloInicial.ConsumoB3),
                    TipoAlimentoB3 = modeloInicial.TipoAlimentoB3,
                    ConsumoB4 = ObtenerStringDeValorDecimal(modeloInicial.ConsumoB4),
                    TipoAlimentoB4 = modeloInicial.TipoAlimentoB4,
                    CatalogoAlimento = modeloInicial.CatalogoAlimento,
                    ConsumoAlimentoComercial = modeloInicial.ConsumoAlimentoComercial,
                    TipoAlimentoComercial = modeloInicial.TipoAlimentoComercial,
                    ConsumoDiaSacosRegistro = ObtenerStringDeValorDecimal(modeloInicial.ConsumoDiaSacosRegistro),
                    ConsumoAcumulado = ObtenerStringDeValorDecimal(modeloInicial.ConsumoAcumulado),
                    Saldo = ObtenerStringDeValorDecimal(modeloInicial.Saldo),
                    TomaFisicaSilosSacos = modeloInicial.TomaFisicaSilosSacos,
                    GramosRegistro = modeloInicial.GramosRegistro,
                    ConsumoAcumuladoRealGramos = modeloInicial.ConsumoAcumuladoRealGramos,
                    ConsumoSacosTomaFisica = ObtenerStringDeValorDecimal(modeloInicial.ConsumoSacosTomaFisica),
                    GramosTomaFisica = modeloInicial.GramosTomaFisica,
                    ConsumoAcumuladoTomaFisicaGramos = ObtenerStringDeValorDecimal(modeloInicial.ConsumoAcumuladoTomaFisicaGramos),
                    PorcentajeConsumoReferencia = modeloInicial.PorcentajeConsumoReferencia,
                    PesoMachos = ObtenerStringDeValorDecimal(modeloInicial.PesoMachos),
                    PesoHembras = ObtenerStringDeValorDecimal(modeloInicial.PesoHembras),
                    DiferenciaMaHe = modeloInicial.DiferenciaMaHe,
                    PesoMixto = modeloInicial.PesoMixto,
                    GananciaDia = modeloInicial.GananciaDia,
                    DatosBalanzaCV = ObtenerStringDeValorDecimal(modeloInicial.DatosBalanzaCV),
                    DatosBalanzaPP = ObtenerStringDeValorDecimal(modeloInicial.DatosBalanzaPP),
                    DatosBalanzaP = ObtenerStringDeValorDecimal(modeloInicial.DatosBalanzaP),
                    DatosBalanzaGana = ObtenerStringDeValorDecimal(modeloInicial.DatosBalanzaGana),
                    DatosReferenciaMixtoPeso = modeloInicial.DatosReferenciaMixtoPeso,
                    DatosReferenciaMixtoConversion = modeloInicial.DatosReferenciaMixtoConversion,
                    DatosReferenciaMixtoGanancia = modeloInicial.DatosReferenciaMixtoGanancia,
                    DatosReferenciaMachoPeso = modeloInicial.DatosReferenciaMachoPeso,
                    DatosReferenciaMachoConversion = modeloInicial.DatosReferenciaMachoConversion,
                    DatosReferenciaMachoGanancia = modeloInicial.DatosReferenciaMachoGanancia,
                    DatosReferenciaHembraPeso = modeloInicial.DatosReferenciaHembraPeso,
                    DatosReferenciaHembraConversion = modeloInicial.DatosReferenciaHembraConversion,
                    DatosReferenciaHembraGanancia = modeloInicial.DatosReferenciaHembraGanancia,
                    MixtoPeso = modeloInicial.MixtoPeso,
                    ConversionTomaFisica = modeloInicial.ConversionTomaFisica,
                    ConversionTomaFisicaDiv = modeloInicial.ConversionTomaFisicaDiv,
                    GananciaDiaria = modeloInicial.GananciaDiaria,
                    MachosPeso = modeloInicial.MachosPeso,
                    HembrasPeso = modeloInicial.HembrasPeso,
                    Temperatura = ObtenerStringDeValorDecimal(modeloInicial.Temperatura),
                    TemperaturaMaxima = ObtenerStringDeValorDecimal(modeloInicial.TemperaturaMaxima),
                    TemperaturaMinima = ObtenerStringDeValorDecimal(modeloInicial.TemperaturaMinima),
                    CrianzaM2Piso = modeloInicial.CrianzaM2Piso,
                    CrianzaM2Papel = modeloInicial.CrianzaM2Papel,
                    FugasAberturas = modeloInicial.FugasAberturas,
                    ConsumoGas = ObtenerStringDeValorDecimal(modeloInicial.ConsumoGas),
                    HumedadRelativa = ObtenerStringDeValorDecimal(modeloInicial.HumedadRelativa),
                    CalidadCama = modeloInicial.CalidadCama,
                    CalefacionVentilacion = modeloInicial.CalefacionVentilacion,
                    CriadorasVentiladores = modeloInicial.CriadorasVentiladores,
                    ManejoComederos = modeloInicial.ManejoComederos,
                    CantidadManejoComederos = modeloInicial.CantidadManejoComederos,
                    AlturaComederos = modeloInicial.AlturaComederos,
                    AlturaBebederos = modeloInicial.AlturaBebederos,
                    ProgramaLuzHorarios = !string.IsNullOrEmpty(modeloInicial.ProgramaLuzHorarios) ? modeloInicial.ProgramaLuzHorarios : "0",
                    LecturasAgua = ObtenerStringDeValorDecimal(modeloInicial.LecturasAgua),
                    ConsumoAguaLitros = ObtenerStringDeValorDecimal(modeloInicial.ConsumoAguaLitros),
                    CloroPrimerBebedero = ObtenerStringDeValorDecimal(modeloInicial.CloroPrimerBebedero),
                    CloroUltimoBebedero = ObtenerStringDeValorDecimal(modeloInicial.CloroUltimoBebedero),
                    MedicacionesVacunaciones = modeloInicial.MedicacionesVacunaciones,
                    Fumigaciones = modeloInicial.Fumigaciones,
                    Observaciones = !string.IsNullOrEmpty(modeloInicial.Observaciones) ? modeloInicial.Observaciones : string.Empty,
                    CostoReferenteDiario = modeloInicial.CostoReferenteDiario
                };

                // The model carries the stored derived values, which CalcularValoresRegistroDiario
                // recomputes.
                return modelo;
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> LoteLogic >> Método: ObtenerModeloRegistroDiarioParaCalculos >> Excepción: " + ex);

                return new DetalleLoteModel();
            }
        }

        /// <summary>
        /// Validar registro diario de DORDALIX
        /// </summary>
        /// <param name="idLote"></param>
        /// <returns></returns>
        public static bool ValidarLoteConRegistrosDordalixPendientes(int idLote)
        {
            // True means at least one of the lot's document numbers was not confirmed by
            // DatosDordalixLogic.
            bool validacion = false;

            using (var entidad = new QuataNoEntities())
            {
                // Non-empty only when this lot is active and its IdGalpon equals 14; in that case
                // the per-document check below is skipped and false is returned.
                var lotes = entidad.Lote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false && x.IdGalpon == 14).Select(x => x).ToList();

                // Document numbers of every active record of the lot, in whatever order the
                // database returns them.
                var numerosDocumento = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).Select(x => x.NumeroDocumentoDordalix).ToList();

                if (!lotes.Any())
                {
                    foreach (var numeroDocumento in numerosDocumento)
                    {
                        // Validar en la tabla de registro de envío DORDALIX
                        bool validacionDordalix = DatosDordalixLogic.ValidarEstadoEnvioDordalixDadoNumeroDocumento(numeroDocumento);
                        // Stops at the first document whose status check returns false; the
                        // remaining ones are not checked.
                        if (!validacionDordalix)
                        {
                            validacion = true;
                            break;
                        }
                    }
                }
            }

            return validacion;
        }

        /// <summary>
        /// Obtenner la edad para ingresarla en el registro diario de un lote
        /// </summary>
        /// <param name="idLote"></param>
        /// <returns></returns>
        public static int CalcularEdadParaRegistroDiarioPorLote(int idLote)
        {
            // La edad por defecto para un lote recién creado es 1
            int edadActual = 1;

            // Returns 1 for a lot with no active records.
            using (var entidad = new QuataNoEntities())
            {
                var registrosDiarios = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Habilitado == true && x.EsBorrado == false).ToList();

                if (registrosDiarios.Any())
                {
                    // The next age is one more than the highest active age, not the record count:
                    // ages 1, 2 and 5 give 6.
                    var registroDiarioMaxEdad = registrosDiarios.OrderByDescending(x => x.Edad).FirstOrDefault();
                    if (registroDiarioMaxEdad != null)
                    {
                        edadActual = registroDiarioMaxEdad.Edad + 1;
                    }
                }
            }

            return edadActual;
        }

        /// <summary>
        /// Obtener consumos por registro diario para dordalix
        /// </summary>
        /// <returns></returns>
        public static List<Tuple<string, decimal>> ObtenerConsumosPorRegistroDiarioParaDordalix(DetalleLote registroDiario)
        {
            // Builds the list of feed types with their consumption, in the order B1, B2, B3, B4
            // and then commercial feed.
            var items = new List<Tuple<string, decimal>>();

            // Each B consumption is included only when it is greater than 0.001, so 0.001 itself
            // and smaller values are left out: B1 3.5, B3 0.0005 and commercial 2 give two
            // entries.
            if (registroDiario.ConsumoB1 > 0.001m)
            {
                string nombreComida;
                try
                {
                    // A catalogue lookup that throws gives an empty name, but the consumption is
                    // still added.
                    nombreComida = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(registroDiario.TipoAlimentoB1).Valor;
                }
                catch (Exception)
                {
                    nombreComida = string.Empty;
                }

                items.Add(Tuple.Create(nombreComida, registroDiario.ConsumoB1));
            }

            if (registroDiario.ConsumoB2 > 0.001m)
            {
                string nombreComida;
                try
                {
                    nombreComida = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(registroDiario.TipoAlimentoB2).Valor;
                }
                catch (Exception)
                {
                    nombreComida = string.Empty;
                }

                items.Add(Tuple.Create(nombreComida, registroDiario.ConsumoB2));
            }

            if (registroDiario.ConsumoB3 > 0.001m)
            {
                string nombreComida;
                try
                {
                    nombreComida = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(registroDiario.TipoAlimentoB3).Valor;
                }
                catch (Exception)
                {
                    nombreComida = string.Empty;
                }

                items.Add(Tuple.Create(nombreComida, registroDiario.ConsumoB3));
            }

            if (registroDiario.ConsumoB4 > 0.001m)
            {
                string nombreComida;
                try
                {
                    nombreComida = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(registroDiario.TipoAlimentoB4).Valor;
                }
                catch (Exception)
                {
                    nombreComida = string.Empty;
                }

                items.Add(Tuple.Create(nombreComida, registroDiario.ConsumoB4));
            }

            // Commercial feed uses a plain greater-than-zero test instead of the 0.001 threshold.
            if (registroDiario.ConsumoAlimentoComercial > 0)
            {
                string nombreComida;
                try
                {
                    nombreComida = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(registroDiario.TipoAlimentoComercial).Valor;
                }
                catch (Exception)
                {
                    nombreComida = string.Empty;
                }

                // The commercial consumption is cast to decimal to fit the tuple type.
                items.Add(Tuple.Create(nombreComida, (decimal)registroDiario.ConsumoAlimentoComercial));
            }

            return items;
        }

        #region FILTROS

        /// <summary>
        /// Obtener lista de lotes habilitados con ventas
        /// </summary>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitadosVentas(int IdLote, int estado)
        {
            // Lists active lots that have at least one non-deleted sale, narrowed by FiltrarLotes.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // The join yields one row per sale, and Distinct in SQL reduces this to one per
                // lot; the sale's Habilitado flag is not checked.
                listLotes = (from l in entidad.Lote
                             join v in entidad.Venta on l.IdLote equals v.IdLote
                             where v.EsBorrado == false && l.EsBorrado == false && l.Habilitado == true
                             select l).Distinct().ToList();
            }

            // The lot id and the state code are applied in memory afterwards.
            return FiltrarLotes(IdLote, estado, listLotes);
        }

        /// <summary>
        /// Obtener lista de lotes habilitados
        /// </summary>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitados(int IdLote, int estado)
        {
            // Lists every active lot, narrowed by FiltrarLotes.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Distinct over whole rows adds nothing to a single-table query and returns the
                // same rows.
                listLotes = entidad.Lote.Where(x => x.EsBorrado == false && x.Habilitado == true).Distinct().ToList();
            }

            return FiltrarLotes(IdLote, estado, listLotes);
        }

        /// <summary>
        /// Obtener lista de lotes abiertos asignados a supervisor
        /// </summary>
        /// <param name="idSupervisor"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitadosAsignadosASupervisor(int IdLote, int estado, int IdSupervisor)
        {
            // The estado argument is not used; only open lots of the supervisor are returned.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // The query already requires open lots.
                var lotesAbiertos = entidad.Lote.Where(x => x.Galpon.IdSupervisor == IdSupervisor && x.Habilitado == true && x.EsBorrado == false && x.EsLoteAbierto == true).ToList();

                if (lotesAbiertos.Any())
                {
                    listLotes = lotesAbiertos;
                }
            }

            // State 1 means open, matching the query above.
            return FiltrarLotes(IdLote, 1, listLotes);
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registro diarios
        /// </summary>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitadosConRegistroDiarios(int IdLote, int estado)
        {
            // Lists active lots with at least one active daily record, narrowed by FiltrarLotes.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // The join yields one row per record, and Distinct reduces this to one per lot.
                listLotes = (from l in entidad.Lote
                             join dlote in entidad.DetalleLote on l.IdLote equals dlote.IdLote
                             where dlote.EsBorrado == false && l.EsBorrado == false && dlote.Habilitado == true && l.Habilitado == true
                             select l).Distinct().ToList();
            }

            return FiltrarLotes(IdLote, estado, listLotes);
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registro diarios asignados a supervisor
        /// </summary>
        /// <param name="idSupervisor"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoASupervisor(int IdLote, int estado, int idSupervisor)
        {
            // The estado argument is not used; the query and the filter both keep only open lots.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // The supervisor is reached through the record's lot and galpón, inside the same
                // SQL query.
                listLotes = (from l in entidad.Lote
                             join dlote in entidad.DetalleLote on l.IdLote equals dlote.IdLote
                             where dlote.EsBorrado == false && l.EsBorrado == false && dlote.Habilitado == true && l.Habilitado == true && l.EsLoteAbierto == true && dlote.Lote.Galpon.IdSupervisor == idSupervisor
                             select l).Distinct().ToList();
            }

            return FiltrarLotes(IdLote, 1, listLotes);
        }

        /// <summary>
        /// Obtener lista de lotes abiertos con registro diarios asignados a galponero
        /// </summary>
        /// <param name="idGalponero"></param>
        /// <returns></returns>
        public static List<Lote> ObtenerListaLotesHabilitadosConRegistroDiariosAsignadoAGalponero(int IdLote, int estado, int idGalponero)
        {
            // The estado argument is not used; only open lots are returned.
            var listLotes = new List<Lote>();

            using (var entidad = new QuataNoEntities())
            {
                // Same join as the supervisor variant, matched on the galpón's galponero.
                listLotes = (from l in entidad.Lote
                             join dlote in entidad.DetalleLote on l.IdLote equals dlote.IdLote
                             where dlote.EsBorrado == false && l.EsBorrado == false && dlote.Habilitado == true && l.Habilitado == true && l.EsLoteAbierto == true && dlote.Lote.Galpon.IdGalponero == idGalponero
                             select l).Distinct().ToList();
            }

            return FiltrarLotes(IdLote, 1, listLotes);
        }

        /// <summary>
        /// Obtener el primer registro diario de un lote
        /// </summary>
        /// <param name="idLote"></param>
        /// <returns></returns>
        public static DetalleLoteModel ObtenerPrimerRegistroDiarioDelLote(int idLote)
        {
            // Returns an empty model when the lot has no matching record.
            var item = new DetalleLote();
            var itemReturn = new DetalleLoteModel();

            using (var entidad = new QuataNoEntities())
            {
                // The earliest record by Fecha; the parent lot must not be soft-deleted and the
                // record must be enabled, while the record's own EsBorrado is not checked.
                item = entidad.DetalleLote.Where(x => x.IdLote == idLote && x.Lote.EsBorrado == false && x.Habilitado == true).OrderBy(x => x.Fecha).FirstOrDefault();

                if(item != null)
                {
                    itemReturn.AcumuladoGramosDia = item.AcumuladoGramosDia;
                    // Decimals use ToString in the current culture, unlike
                    // ObtenerModeloRegistroDiarioParaCalculos, so 12.5 may appear as "12,5" under
                    // a comma culture; ObtenerValorDecimalDeString still reads either form back.
                    itemReturn.AcumuladoIngresos = item.AcumuladoIngresos.ToString();
                    itemReturn.AlturaBebederos = item.AlturaBebederos;
                    itemReturn.AlturaComederos = item.AlturaComederos;
                    itemReturn.Asciticos = item.Asciticos;
                    itemReturn.CalefacionVentilacion = item.CalefacionVentilacion;
                    itemReturn.CalidadCama = item.CalidadCama;
                    itemReturn.CantidadManejoComederos = item.CantidadManejoComederos;
                    itemReturn.CatalogoAlimento = item.CatalogoAlimento;
                    itemReturn.CloroPrimerBebedero = item.CloroPrimerBebedero.ToString();
                    itemReturn.CloroUltimoBebedero = item.CloroUltimoBebedero.ToString();
                    itemReturn.ConsumoAcumulado = item.ConsumoAcumulado.ToString();
                    itemReturn.ConsumoAcumuladoRealGramos = item.ConsumoAcumuladoRealGramos;
                    itemReturn.ConsumoAcumuladoTomaFisicaGramos = item.ConsumoAcumuladoTomaFisicaGramos.ToString();
                    itemReturn.ConsumoAguaLitros = item.ConsumoAguaLitros.ToString();
                    itemReturn.ConsumoAlimentoComercial = item.ConsumoAlimentoComercial;
                    itemReturn.ConsumoB1 = item.ConsumoB1.ToString();
                    itemReturn.ConsumoB2 = item.ConsumoB2.ToString();
                    itemReturn.ConsumoB3 = item.ConsumoB3.ToString();
                    itemReturn.ConsumoB4 = item.ConsumoB4.ToString();
                    itemReturn.ConsumoDiaSacosRegistro = item.ConsumoDiaSacosRegistro.ToString();
                    itemReturn.ConsumoGas = item.ConsumoGas.ToString();
                    itemReturn.ConsumoSacosTomaFisica = item.ConsumoSacosTomaFisica.ToString();
                    itemReturn.ConversionTomaFisica = item.ConversionTomaFisica;
                    itemReturn.ConversionTomaFisicaDiv = item.ConversionTomaFisicaDiv;
                    itemReturn.CostoReferenteDiario = item.CostoReferenteDiario;
                    itemReturn.CriadorasVentiladores = item.CriadorasVentiladores;
                    itemReturn.CrianzaM2Papel = item.CrianzaM2Papel;
                    itemReturn.CrianzaM2Piso = item.CrianzaM2Piso;
                    itemReturn.DatosBalanzaCV = item.DatosBalanzaCV.ToString();
                    itemReturn.DatosBalanzaGana = item.DatosBalanzaGana.ToString();
                    itemReturn.DatosBalanzaP = item.DatosBalanzaP.ToString();
                    itemReturn.DatosBalanzaPP = item.DatosBalanzaPP.ToString();
                    itemReturn.DatosReferenciaHembraConversion = item.DatosReferenciaHembraConversion;
                    itemReturn.DatosReferenciaHembraGanancia = item.DatosReferenciaHembraGanancia;
                    itemReturn.DatosReferenciaHembraPeso = item.DatosReferenciaHembraPeso;
                    itemReturn.DatosReferenciaMachoConversion = item.DatosReferenciaMachoConversion;
                    itemReturn.DatosReferenciaMachoGanancia = item.DatosReferenciaMachoGanancia;
                    itemReturn.DatosReferenciaMachoPeso = item.DatosReferenciaMachoPeso;
                    itemReturn.DatosReferenciaMixtoConversion = item.DatosReferenciaMixtoConversion;
                    itemReturn.DatosReferenciaMixtoGanancia = item.DatosReferenciaMixtoGanancia;
                    itemReturn.DatosReferenciaMixtoPeso = item.DatosReferenciaMixtoPeso;
                    itemReturn.Descartes = item.Descartes;
                    itemReturn.Dia = item.Dia;
                    itemReturn.DiferenciaMaHe = item.DiferenciaMaHe;
                    itemReturn.Edad = item.Edad;
                    itemReturn.Eliminados = item.Eliminados;
                    itemReturn.EsBorrado = item.EsBorrado;
                    itemReturn.Fecha = item.Fecha;
                    itemReturn.FechaActualizacion = item.FechaActualizacion;
                    itemReturn.FechaCreacion = item.FechaCreacion;
                    itemReturn.FugasAberturas = item.FugasAberturas;
                    itemReturn.Fumigaciones = item.Fumigaciones;
                    itemReturn.GananciaDia = item.GananciaDia;
                    itemReturn.GananciaDiaria = item.GananciaDiaria;
                    itemReturn.GramosDia = item.GramosDia;
                    itemReturn.GramosRegistro = item.GramosRegistro;
                    itemReturn.GramosTomaFisica = item.GramosTomaFisica;
                    itemReturn.Habilitado = item.Habilitado;
                    itemReturn.HembrasPeso = item.HembrasPeso;
                    itemReturn.HumedadRelativa = item.HumedadRelativa.ToString();
                    itemReturn.IdDetalleLote = item.IdDetalleLote;
                    itemReturn.IdGalponero = item.IdGalponero;
                    itemReturn.IdLote = item.IdLote;
                    itemReturn.Ingreso = item.Ingreso.ToString();
                    itemReturn.LecturasAgua = item.LecturasAgua.ToString();
                    // The lot navigation is passed through as loaded; the context is disposed when
                    // the method returns.
                    itemReturn.Lote = item.Lote;
                    itemReturn.MachosPeso = item.MachosPeso;
                    itemReturn.ManejoComederos = item.ManejoComederos;
                    itemReturn.MedicacionesVacunaciones = item.MedicacionesVacunaciones;
                    itemReturn.MixtoPeso = item.MixtoPeso;
                    itemReturn.MortalidadAcumulada = item.MortalidadAcumulada;
                    itemReturn.MortalidadDiaria = item.MortalidadDiaria;
                    itemReturn.Observaciones = item.Observaciones;
                    itemReturn.PesoHembras = item.PesoHembras.ToString();
                    itemReturn.PesoMachos = item.PesoMachos.ToString();
                    itemReturn.PesoMixto = item.PesoMixto;
                    itemReturn.PorcentajeConsumoReferencia = item.PorcentajeConsumoReferencia;
                    itemReturn.PorcentajeMortalidadAcumulada = item.PorcentajeMortalidadAcumulada;
                    itemReturn.PorcentajeMortalidadDiaria = item.PorcentajeMortalidadDiaria;
                    itemReturn.ProgramaLuzHorarios = item.ProgramaLuzHorarios;
                    itemReturn.Sacos = item.Sacos;
                    itemReturn.Saldo = item.Saldo.ToString();
                    itemReturn.SaldoPollos = item.SaldoPollos;
                    itemReturn.Secos = item.Secos;
                    itemReturn.Temperatura = item.Temperatura.ToString();
                    itemReturn.TemperaturaMaxima = item.TemperaturaMaxima.ToString();
                    itemReturn.TemperaturaMinima = item.TemperaturaMinima.ToString();
                    itemReturn.TipoAlimento = item.TipoAlimento;
                    itemReturn.TipoAlimentoB1 = item.TipoAlimentoB1;
                    itemReturn.TipoAlimentoB2 = item.TipoAlimentoB2;
                    itemReturn.TipoAlimentoB3 = item.TipoAlimentoB3;
                    itemReturn.TipoAlimentoB4 = item.TipoAlimentoB4;
                    itemReturn.TipoAlimentoComercial = item.TipoAlimentoComercial;
                    itemReturn.TomaFisicaSilosSacos = item.TomaFisicaSilosSacos;
                }
            }

            return itemReturn;
        }

        /// <summary>
        /// Filtrar lotes
        /// </summary>
        /// <param name="IdLote"></param>
        /// <param name="estado"></param>
        /// <param name="resultado"></param>
        /// <returns></returns>
        private static List<Lote> FiltrarLotes(int IdLote, int estado, List<Lote> resultado)
        {
            // State codes: 1 keeps open lots, 3 keeps every state, and any other value, such as 2,
            // keeps closed lots.
            bool estadoAbierto = estado == 1 ? true : false;

            // A non-zero IdLote narrows the result to at most that one lot.
            if (IdLote != 0) // Llegó algún lote específico
            {
                Lote loteResultado = new Lote();

                if (estado != 3)
                {
                    // The lot is kept only when its state matches the code: asking for lot 7 with
                    // state 2 while it is open returns an empty list.
                    loteResultado = resultado.FirstOrDefault(x => x.IdLote == IdLote && x.EsLoteAbierto == estadoAbierto);
                }
                else
                {
                    loteResultado = resultado.FirstOrDefault(x => x.IdLote == IdLote); // El lote específico con todas las variantes de estado
                }

                // The list is rebuilt, so it holds the matched lot or nothing.
                resultado = new List<Lote>();
                if (loteResultado != null)
                {
                    resultado.Add(loteResultado);
                }
            }
            else
            {
                if (estado != 3)
                {
                    // Without a specific lot, every lot in the requested state is kept; state 3
                    // leaves the list unfiltered.
                    resultado = resultado.Distinct().Where(x => x.EsLoteAbierto == estadoAbierto).ToList();
                } // No entra en estado "Cualquiera"
            }

            // The newest lots by FechaCreacion come first, whichever branch was taken.
            return resultado.OrderByDescending(x => x.FechaCreacion).ToList();
        }

        #endregion
    }
}
