using System.Collections.Generic;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    public class IncubadoraTests : PruebaAltas
    {
        [Fact]
        public void RegistroListadoActualizacionYEliminacionDeIncubadora()
        {
            var controlador = Controlador<IncubadoraController>();
            // The padded name and description must come back trimmed.
            Redirige(controlador.Registro(new Incubadora { Nombre = " Incubadora Norte ", Descripcion = " Pronaca " }), "Confirmacion", "Index");

            var listado = Assert.IsType<System.Web.Mvc.ViewResult>(controlador.Listado());
            // Listado names its view explicitly as "Listado".
            Assert.Equal("Listado", listado.ViewName);
            var incubadora = Assert.Single(Assert.IsType<List<Incubadora>>(listado.Model));
            Assert.Equal("Incubadora Norte", incubadora.Nombre);
            Assert.Equal("Pronaca", incubadora.Descripcion);

            Redirige(controlador.Actualizar(new Incubadora { IdIncubadora = incubadora.IdIncubadora, Nombre = "Incubadora Sur ", Descripcion = "Andina" }), "Confirmacion", "ActualizarDatos");
            var actualizada = IncubadoraLogic.ObtenerIncubadoraDadoIdIncubadora(incubadora.IdIncubadora);
            Assert.Equal("Incubadora Sur", actualizada.Nombre);
            Assert.Equal("Andina", actualizada.Descripcion);

            Redirige(controlador.Eliminar(new Incubadora { IdIncubadora = incubadora.IdIncubadora }), "Confirmacion", "EliminarRegistro");
            Assert.Empty(Modelo<List<Incubadora>>(controlador.Listado()));
        }

        [Fact]
        public void RegistroRechazaNombreRepetido()
        {
            NuevaIncubadora("Incubadora Norte");
            var controlador = Controlador<IncubadoraController>();
            // The trailing space is trimmed, so the name clashes with the stored incubator.
            Rechaza(controlador, controlador.Registro(new Incubadora { Nombre = "Incubadora Norte ", Descripcion = "Otra" }), MensajeErrorDatosRegistrados);
            // Only the first incubator was stored.
            Assert.Single(IncubadoraLogic.ObtenerListaIncubadorasActivas());
        }
    }
}
