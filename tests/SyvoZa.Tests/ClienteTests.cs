/*
 * Drives ClienteController through register, list, update and delete of one customer. It also
 * checks that a second customer with the same identification is refused and not stored, and that
 * identification and name are trimmed on the way in.
 */
using System.Collections.Generic;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    public class ClienteTests : PruebaAltas
    {
        /// <summary>
        /// Builds a complete RUC customer, so each test varies only the identification and the
        /// name.
        /// </summary>
        private static Cliente NuevoCliente(string identificacion, string nombre) => new Cliente
        {
            Identificacion = identificacion,
            TipoIdentificacion = IdCatalogo("RUC"),
            Nombre = nombre,
            Ciudad = "Guayaquil",
            Telefono = "042345678",
            Direccion = "Km 10 vía a la costa"
        };

        [Fact]
        public void RegistroListadoActualizacionYEliminacionDeCliente()
        {
            var controlador = Controlador<ClienteController>();
            // Padded identification and name are sent to show that register trims them.
            Redirige(controlador.Registro(NuevoCliente(" 0990011223001 ", " Avícola Sur ")), "Confirmacion", "Index");

            var cliente = Assert.Single(Modelo<List<Cliente>>(controlador.Listado()));
            Assert.Equal("0990011223001", cliente.Identificacion);
            Assert.Equal("Avícola Sur", cliente.Nombre);
            Assert.Equal(IdCatalogo("RUC"), cliente.TipoIdentificacion);
            Assert.Equal("Guayaquil", cliente.Ciudad);

            // The identification is kept on update.
            var cambios = NuevoCliente("1799999999001", "Avícola Norte ");
            // Only IdCliente ties the changes to the stored row.
            cambios.IdCliente = cliente.IdCliente;
            cambios.Ciudad = "Quito";
            Redirige(controlador.Actualizar(cambios), "Confirmacion", "ActualizarDatos");
            var actualizado = ClienteLogic.ObtenerClienteDadoIdCliente(cliente.IdCliente);
            Assert.Equal("Avícola Norte", actualizado.Nombre);
            Assert.Equal("Quito", actualizado.Ciudad);
            Assert.Equal("0990011223001", actualizado.Identificacion);

            Redirige(controlador.Eliminar(new Cliente { IdCliente = cliente.IdCliente }), "Confirmacion", "EliminarRegistro");
            Assert.Empty(Modelo<List<Cliente>>(controlador.Listado()));
        }

        [Fact]
        public void RegistroRechazaIdentificacionRepetida()
        {
            Redirige(Controlador<ClienteController>().Registro(NuevoCliente("0990011223001", "Avícola Sur")), "Confirmacion", "Index");
            var controlador = Controlador<ClienteController>();
            // A leading space does not make the identification new: trimmed, it matches the stored
            // one, and register answers with MensajeErrorDatosRegistrados.
            Rechaza(controlador, controlador.Registro(NuevoCliente(" 0990011223001", "Otra avícola")), MensajeErrorDatosRegistrados);
            // The refused customer is not stored; the first one stays the only active customer.
            Assert.Equal("Avícola Sur", Assert.Single(ClienteLogic.ObtenerListaClientesActivos()).Nombre);
        }
    }
}
