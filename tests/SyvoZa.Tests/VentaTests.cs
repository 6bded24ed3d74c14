/*
 * Covers sales through VentaController: the values it works out before saving, registration,
 * listing, update and deletion, order numbers that repeat within a lot, the weight unit that
 * follows the customer type, and forms that are refused. Lots and their daily records come from
 * the PruebaGranja helpers. Customers are registered directly through ClienteLogic. The stored
 * sales are then read back through VentaLogic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using SyvoZa.DataAccess.Models;
using Xunit;

namespace SyvoZa.Tests
{
    public class VentaTests : PruebaGranja
    {
        /// <summary>A customer whose type (kept in TipoIdentificacion as a catalogue id) is the named TipoCliente entry.</summary>
        private static int Cliente(string identificacion, string tipo)
        {
            Assert.True(ClienteLogic.RegistrarCliente(new Cliente { Identificacion = identificacion, TipoIdentificacion = CatalogoLogic.ObtenerIdCatalogoDadoNombre(tipo), Nombre = "Cliente " + tipo, Ciudad = "Quito", Telefono = "022000000", Direccion = "Av. Principal" }));
            // Registration returns only a bool, so the id is found again by identification among
            // the active customers.
            return ClienteLogic.ObtenerListaClientesActivos().Single(x => x.Identificacion == identificacion).IdCliente;
        }

        private static VentaModel Venta(int idCliente, int idLote, string pedido)
        {
            // A fixed sale of 100 birds, 452 of live weight and 1.25 per pound. The tests change
            // the lot, order number and individual fields from here.
            return new VentaModel { IdCliente = idCliente, IdLote = idLote, FechaVenta = new DateTime(2025, 3, 15), CantidadPollos = 100, NumeroPedido = pedido, PesoVivo = "452", DiaCrianza = 2, PrecioLibra = "1.25", TipoPollo = 15 };
        }

        [Fact]
        public void VentaSeRegistraConSusValoresSeListaSeActualizaYSeElimina()
        {
            var idLote = CrearLote();
            RegistrarDia(PrimerDia(idLote));
            RegistrarDia(SegundoDia(idLote));
            var idCliente = Cliente("1790000000001", "Procesadora");
            var controlador = Controlador<VentaController>();

            // With two days recorded for the lot, the date 15/03/2025 maps to day 2 of raising.
            Assert.Equal("2", Datos(controlador.ObtenerDiaCrianza(idLote, "15/03/2025"))["DiaCrianza"]);
            // A customer of type Procesadora weighs in kilograms.
            Assert.Equal("(kilogramos)", Datos(controlador.ObtenerUnidadPeso(idCliente))["UnidadPeso"]);
            var valores = Datos(controlador.ObtenerValoresRegistroVenta(Venta(idCliente, idLote, "P-001")));
            // The average weight is 452 / 100 = 4.52, and the total is 452 × 1.25 = 565.
            Assert.Equal("4.52", valores["PromedioPeso"]);
            Assert.Equal("565", valores["ValorTotal"]);

            // Registration works the same values out again; the asserts below check that the
            // stored sale matches the preview.
            Redirige(controlador.Registro(Venta(idCliente, idLote, "P-001")), "Confirmacion", "Index");
            var venta = Assert.Single(VentaLogic.ObtenerListaVentasDadoIdLote(idLote));
            Assert.Equal(4.52m, venta.PromedioPeso);
            Assert.Equal(565m, venta.ValorTotal);
            Assert.Equal(CatalogoLogic.ObtenerIdCatalogoDadoNombre("KG"), venta.UnidadPeso);
            Assert.Equal("OP-1", venta.OrdenProduccion);

            var listado = Assert.IsType<ViewResult>(controlador.Listado(new Lote { IdLote = idLote }));
            Assert.Equal("DetalleVenta", listado.ViewName);
            // The listing for the lot holds exactly the one sale just registered.
            Assert.Equal(new[] { venta.IdVenta }, ((List<Venta>)listado.Model).Select(x => x.IdVenta));

            var cambio = Venta(idCliente, idLote, "P-002");
            cambio.IdVenta = venta.IdVenta;
            cambio.CantidadPollos = 80;
            cambio.PesoVivo = "400";
            cambio.PrecioLibra = "1.5";
            Redirige(controlador.Actualizar(cambio), "Confirmacion", "ActualizarDatos");
            var actualizada = VentaLogic.ObtenerVentaDadoIdVenta(venta.IdVenta);
            Assert.Equal("P-002", actualizada.NumeroPedido);
            // The update recomputes the derived values: 400 / 80 = 5 and 400 × 1.5 = 600.
            Assert.Equal(5m, actualizada.PromedioPeso);
            Assert.Equal(600m, actualizada.ValorTotal);

            Redirige(controlador.Eliminar(new VentaModel { IdVenta = venta.IdVenta }), "Confirmacion", "EliminarRegistro");
            Assert.Empty(VentaLogic.ObtenerListaVentasDadoIdLote(idLote));
        }

        [Fact]
        public void PedidoRepetidoEnElLoteSeAvisaYUnidadDePesoDeClienteNoProcesadoraEsLibra()
        {
            // With no flock the partial listing is an empty one (a child action cannot redirect).
            Assert.Empty(Assert.IsType<List<Lote>>(Assert.IsType<PartialViewResult>(Controlador<VentaController>()._ListadoResultado()).Model));
            var loteA = CrearLote("Lote A", 1);
            var loteB = CrearLote("Lote B", 2);
            var idCliente = Cliente("0990000000001", "Distribuidor");
            var controlador = Controlador<VentaController>();
            Redirige(controlador.Registro(Venta(idCliente, loteA, "P-7")), "Confirmacion", "Index");

            // The check returns how many sales of the lot use that number, so "P-7" counts in lot
            // A but not in lot B.
            Assert.Equal(1, controlador.ValidarNumeroPedido(loteA, "P-7").Data);
            Assert.Equal(0, controlador.ValidarNumeroPedido(loteA, "P-8").Data);
            Assert.Equal(0, controlador.ValidarNumeroPedido(loteB, "P-7").Data);

            // A Distribuidor customer weighs in pounds, and the registered sale stores the LB
            // catalogue id.
            Assert.Equal("(libras)", Datos(controlador.ObtenerUnidadPeso(idCliente))["UnidadPeso"]);
            Assert.Equal(CatalogoLogic.ObtenerIdCatalogoDadoNombre("LB"), VentaLogic.ObtenerListaVentasDadoIdLote(loteA).Single().UnidadPeso);

            // A decimal comma is a decimal point; a weight that is no number saves nothing.
            var coma = Venta(idCliente, loteB, "P-9");
            coma.PesoVivo = "450,5";
            Redirige(controlador.Registro(coma), "Confirmacion", "Index");
            Assert.Equal(450.5m, VentaLogic.ObtenerListaVentasDadoIdLote(loteB).Single().PesoVivo);
            coma.PesoVivo = "cuatrocientos";
            // A new order number ensures that only the weight that is no number causes the
            // refusal.
            coma.NumeroPedido = "P-10";
            Assert.IsNotType<RedirectToRouteResult>(controlador.Registro(coma));
            Assert.Single(VentaLogic.ObtenerListaVentasDadoIdLote(loteB));

            // Incomplete forms come back with what their pages list.
            var invalido = Controlador<VentaController>();
            // One model error sends each action below down its invalid-form path, whatever the
            // model holds.
            invalido.ModelState.AddModelError("IdLote", "requerido");
            Assert.IsType<ViewResult>(invalido.Registro(coma));
            Assert.NotEmpty((List<Cliente>)invalido.ViewBag.ListaClientes);
            Assert.NotEmpty((List<Lote>)invalido.ViewBag.ListaLotes);
            Assert.IsType<ViewResult>(invalido.Listado(new Lote()));
            Assert.Equal(1, invalido.ViewBag.IdEstado);
            // An empty Venta gives DetalleVenta an empty list.
            Assert.Empty(Modelo<List<Venta>>(invalido.DetalleVenta(new Venta())));
        }
    }
}
