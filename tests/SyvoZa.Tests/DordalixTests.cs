/*
 * Starts the local accounting service once for the test class, or reuses one already listening on
 * its port. Against it, the tests check how daily flock records become accounting documents:
 * numbering from the SYZ prefix, the pending list, sending and updating, the connection check and
 * the listing's refusals. What the service received is read from its log lines: either the child's
 * output captured here, or a log file when another process owns the port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Web.Mvc;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using Xunit;

namespace SyvoZa.Tests
{
    /// <summary>
    /// The accounting service stand-in (stubs/ServiceDordalix, built with the solution) on the port of
    /// Web.config's client endpoint. When that port is already served (the running application's
    /// stand-in), that one is used, and what it received is read from start.sh's log of it.
    /// </summary>
    public sealed class ServicioDordalix : IDisposable
    {
        private const int Puerto = 8090;
        /// <summary>
        /// Five folders up from the test binary; the executable and the .run log are found from
        /// there.
        /// </summary>
        private static readonly string Raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        private readonly Process proceso;
        /// <summary>
        /// Lines the child printed. They are guarded by a lock because output events arrive on
        /// another thread while Recibio reads them.
        /// </summary>
        private readonly List<string> salida = new List<string>();

        public ServicioDordalix()
        {
            var exe = Path.Combine(Raiz, "stubs/ServiceDordalix/bin/Debug/net48/ServiceDordalix.exe");
            // Set when the child prints its "listening" line, which the service does only once its
            // host is open.
            var listo = new ManualResetEventSlim();
            proceso = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Puerto) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true });
            proceso.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                lock (salida) salida.Add(e.Data);
                if (e.Data.Contains("listening")) listo.Set();
            };
            // Standard error is read and dropped, so a full error pipe cannot stall the child.
            proceso.ErrorDataReceived += (s, e) => { };
            proceso.BeginOutputReadLine();
            proceso.BeginErrorReadLine();
            // Waits in 200 ms slices for up to 60 s, and stops early if the child exits, for
            // example when its host cannot open the port.
            var limite = DateTime.UtcNow.AddSeconds(60);
            while (!listo.Wait(200) && !proceso.HasExited && DateTime.UtcNow < limite) { }
            if (listo.IsSet) return;

            // The child failed, so it is released and proceso is set to null. Recibio then reads
            // the log file and Dispose does nothing. Construction succeeds only if something
            // already answers on the port.
            Dispose();
            proceso = null;
            if (!Escucha()) throw new InvalidOperationException("The accounting stand-in did not start: " + exe);
        }

        private static bool Escucha()
        {
            // Opening a TCP connection is the whole check; a refused connection counts as not
            // listening.
            try { using (new TcpClient("127.0.0.1", Puerto)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>Whether the stand-in logged a line holding every one of the texts (waits a little for it).</summary>
        public bool Recibio(params string[] textos)
        {
            var log = Path.Combine(Raiz, ".run/dordalix.log");
            // Polls every 100 ms for up to 10 s, because captured output arrives asynchronously
            // and may lag behind the call that caused it.
            for (var limite = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < limite; Thread.Sleep(100))
            {
                string[] lineas;
                lock (salida) lineas = proceso != null ? salida.ToArray() : File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                // Each text is a substring of the line, in any order; a trailing space, as in
                // "valor=20 ", keeps it from matching a longer number such as 200.
                if (lineas.Any(l => textos.All(l.Contains))) return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (proceso == null) return;
            if (!proceso.HasExited) { proceso.Kill(); proceso.WaitForExit(10000); }
            proceso.Dispose();
        }
    }

    /// <summary>
    /// xUnit builds one ServicioDordalix for the whole class and disposes it after the last test.
    /// </summary>
    public class DordalixTests : PruebaGranja, IClassFixture<ServicioDordalix>
    {
        private readonly ServicioDordalix servicio;

        public DordalixTests(ServicioDordalix servicio) { this.servicio = servicio; }

        private static List<RegistroDiarioDordalixModel> Pendientes(int idLote)
        {
            return Assert.IsType<List<RegistroDiarioDordalixModel>>(Controlador<DordalixController>().ObtenerDatosDordalix(idLote).Data);
        }

        [Fact]
        public void DocumentosPendientesSeEnvianYDejanDeListarseYLaConexionSeValida()
        {
            // The stand-in keeps the lines it received while it runs and refuses one it already has, and
            // the one on this port may outlive this test: earlier documents (already sent) make this
            // run's numbers ones that no earlier run used.
            var previos = new Random().Next(1, 90000);
            // A recursive CTE inserts previos already-sent documents, PREVIO1 to PREVIO{previos},
            // each a single MOR line. Document numbering continues after them.
            using (var entidades = new QuataNoEntities())
            {
                entidades.Database.ExecuteSqlCommand(
                    "WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < " + previos + ") " +
                    "INSERT INTO DatosDordalix (Numdoc, Tiporg, Numren, Cantot, Cosuni, Costot, Totven, Numite, Cantid, Preuni, Totren, Valcot, Totext, EsInsertadoDordalix, FechaCreacion, FechaActualizacion, EsBorrado) " +
                    "SELECT 'PREVIO' || i, 'MOR', 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, datetime('now'), datetime('now'), 0 FROM n");
            }
            var idLote = CrearLote();
            RegistrarDia(PrimerDia(idLote));
            RegistrarDia(SegundoDia(idLote));
            // With previos = 41, these are SYZ00042 and SYZ00043. D5 pads to five digits, and
            // previos below 90000 keeps even previos + 2 at five.
            var primero = "SYZ" + (previos + 1).ToString("D5");
            var segundo = "SYZ" + (previos + 2).ToString("D5");

            var pendientes = Pendientes(idLote);
            Assert.Equal(new[] { primero, segundo }, pendientes.Select(x => x.DocumentoDordalix));
            Assert.Equal(new[] { "1", "2" }, pendientes.Select(x => x.Edad));
            Assert.Equal("14/03/2025", pendientes[0].Fecha);

            // Passing the same number twice must still redirect. The service itself refuses a line
            // whose document, type and line number it already holds.
            Redirige(Controlador<DordalixController>().InsertarRegistroDordalix(new[] { primero, primero }), "Confirmacion", "Index");
            Assert.All(DatosDordalixLogic.ObtenerListaDatosDordalixDadoNumeroDocumento(primero), x => Assert.True(x.EsInsertadoDordalix));
            Assert.All(DatosDordalixLogic.ObtenerListaDatosDordalixDadoNumeroDocumento(segundo), x => Assert.False(x.EsInsertadoDordalix));
            Assert.Equal(new[] { segundo }, Pendientes(idLote).Select(x => x.DocumentoDordalix));

            // A signed-in user updates the sent document: its accumulated mortality (20) and consumption reach the stand-in.
            Controlador<DordalixController>().ActualizarRegistroDordalix(int.Parse(pendientes[0].IdDetalleLote));
            // Matches the service's own log line. It ends in "-> True" only when at least one
            // stored line of that document and type was changed.
            Assert.True(servicio.Recibio("ActualizarRegistroDordalix numdoc=" + primero + " tipoDato=MOR valor=20 ", "-> True"));
            Assert.True(servicio.Recibio("ActualizarRegistroDordalix numdoc=" + primero + " tipoDato=EBA ", "-> True"));

            var controlador = Controlador<DordalixController>();
            Assert.IsType<ViewResult>(controlador.ValidarConexion());
            Assert.Equal(WebResource.Resource.MensajeGeneralConexionDordalix + "Exitosa", controlador.ViewBag.MensajeConexionDordalix);
            Assert.Null(controlador.ViewBag.MensajeErrorConexionDordalix);
        }

        [Fact]
        public void ListadoConRegistroDeHoyOIncompletoVuelveConLaListaDeLotes()
        {
            var idLote = CrearLote();
            var hoy = PrimerDia(idLote);
            hoy.FechaNuevoRegistro = DateTime.Today.ToString("dd/MM/yyyy");
            RegistrarDia(hoy);

            var controlador = Controlador<DordalixController>();
            // A record dated today makes Listado refuse the flock, and the refusal still refills
            // ViewBag.ListaLotes, so the returned view keeps its flock list.
            Rechaza(controlador, controlador.Listado(new Lote { IdLote = idLote }), WebResource.Resource.MensajeErrorFechaRegistro);
            Assert.Equal(new[] { idLote }, ((List<Lote>)controlador.ViewBag.ListaLotes).Select(x => x.IdLote));
            controlador = Controlador<DordalixController>();
            controlador.ModelState.AddModelError("IdLote", "requerido");
            Rechaza(controlador, controlador.Listado(new Lote()), WebResource.Resource.MensajeErrorDatosIncompletos);
            Assert.Equal(new[] { idLote }, ((List<Lote>)controlador.ViewBag.ListaLotes).Select(x => x.IdLote));
        }

        [Fact]
        public void NumeroDeDocumentoContableSiguePrefijoYCuentaTambienParaUnDiaSinDocumento()
        {
            var idLote = CrearLote();
            RegistrarDia(PrimerDia(idLote));
            RegistrarDia(SegundoDia(idLote));
            // Each registered day gets the next number right away, because this test adds no
            // earlier documents.
            Assert.Equal(new[] { "SYZ00001", "SYZ00002" }, Dias(idLote).Select(x => x.NumeroDocumentoDordalix));

            // A day stored without its accounting document gets the next number when the pending list is asked for.
            var tercero = SegundoDia(idLote);
            // Saving through LoteLogic.RegistroDiarioLote leaves this day without a document
            // number, as the assertion below checks.
            tercero.Edad = 3;
            tercero.Dia = "domingo";
            tercero.Fecha = new DateTime(2025, 3, 16);
            Assert.True(LoteLogic.RegistroDiarioLote(LoteLogic.CalcularValoresRegistroDiario(tercero)) > 0);
            Assert.Null(Dias(idLote)[2].NumeroDocumentoDordalix);

            Assert.Equal(new[] { "SYZ00001", "SYZ00002", "SYZ00003" }, Pendientes(idLote).Select(x => x.DocumentoDordalix));
            Assert.Equal("SYZ00003", Dias(idLote)[2].NumeroDocumentoDordalix);
            // Ordered by Numren, mortality (MOR) comes before consumption (EBA); the quantities 10
            // and 120 come from the record copied from SegundoDia.
            var lineas = DatosDordalixLogic.ObtenerListaDatosDordalixDadoNumeroDocumento("SYZ00003").OrderBy(x => x.Numren).ToList();
            Assert.Equal(new[] { "MOR", "EBA" }, lineas.Select(x => x.Tiporg));
            Assert.Equal(new[] { 10m, 120m }, lineas.Select(x => x.Cantot));
        }
    }
}
